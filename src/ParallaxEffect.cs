using UnityEngine;

public class ParallaxEffect : MonoBehaviour
{
    public Transform cameraTransform; // Reference to the camera's transform
    public Vector2 parallaxMultiplier; // The multiplier that controls parallax effect for x and y axis

    private Vector3 lastCameraPosition; // The last position of the camera

    void Start()
    {
        if (cameraTransform == null)
        {
            cameraTransform = Camera.main.transform; // If camera is not set, use the main camera
        }
        lastCameraPosition = cameraTransform.position; // Initialize the last camera position
    }

    void LateUpdate()
    {
        Vector3 deltaMovement = cameraTransform.position - lastCameraPosition; // The amount the camera has moved since the last frame
        // A multiplier of 1 moves the layer with the camera so it looks fixed; 0 leaves it static
        // in the world.
        transform.position += new Vector3(deltaMovement.x * parallaxMultiplier.x, deltaMovement.y * parallaxMultiplier.y, 0);

        lastCameraPosition = cameraTransform.position; // Update the last camera position
    }
}
