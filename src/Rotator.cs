using UnityEngine;

public class Rotator : MonoBehaviour
{

    float rotateTimer;


    // Start is called before the first frame update
    void Start()
    {
        rotateTimer = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (rotateTimer <= 0)
        {
            // Steps 60 degrees every 0.2 seconds, a full turn in 1.2 seconds rather than a smooth
            // spin.
            this.transform.Rotate(new Vector3(0, 0, 60));
            rotateTimer = 0.2f;
        }
        rotateTimer -= Time.deltaTime;
    }
}
