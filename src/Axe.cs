using UnityEngine;

public class Axe : MonoBehaviour
{
    [SerializeField]
    float speed;
    // Update is called once per frame
    void Update()
    {
        // Moves in local space each frame; a positive speed drifts it left regardless of facing.
        this.gameObject.transform.Translate(Vector3.left*Time.deltaTime*speed);
    }
}
