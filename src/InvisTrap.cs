using UnityEngine;

public class InvisTrap : MonoBehaviour
{
    private SpriteRenderer spriteRenderer; // Reference to the SpriteRenderer component
    /// <summary>
    /// Hidden from the first frame; only touching the player by trigger or solid contact reveals
    /// it.
    /// </summary>
    private void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        spriteRenderer.enabled = false; // Disable the SpriteRenderer initially
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            spriteRenderer.enabled = true; // Enable the SpriteRenderer
        }
    }

    /// <summary>
    /// Handles non-trigger colliders too, so the trap reveals itself whichever way its collider is
    /// set.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.CompareTag("Player"))
        {
            spriteRenderer.enabled = true; // Enable the SpriteRenderer
        }
    }
}
