/*
 * Makes the camera follow the player only on x. The y position stays fixed at cameraOffset and z
 * at -10, and the camera stops moving once the player reference is gone.
 */
using UnityEngine;

public class PlayerCam : MonoBehaviour
{
    [SerializeField]
    Transform player;
    public float cameraOffset;
    void Start()
    {
        
    }
    void Update()
    {
        //follows the player while running
        if (player != null)
        {
            this.transform.position = new Vector3(player.position.x, cameraOffset, -10);
        }

    }
}
