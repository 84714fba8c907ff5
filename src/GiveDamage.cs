/*
 * When a collider tagged Player enters this trigger, it calls PlayerController.Die, which loads
 * the death scene.
 */
using UnityEngine;

public class GiveDamage : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            collision.gameObject.GetComponent<PlayerController>().Die();
        }
    }
}
