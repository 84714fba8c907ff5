/*
 * Each time a collider tagged Player enters this trigger, it fires the configured trigger
 * parameter on the assigned Animator.
 */
using UnityEngine;

public class TrapTrigger : MonoBehaviour
{
    [SerializeField] 
    private Animator animator;

    [SerializeField]
    private string animationTrigger;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            animator.SetTrigger(animationTrigger);
        }
    }


}
