using UnityEngine;

public class WalkerEnemy : Enemy
{
    [SerializeField]
    private float range; // Range of enemy
    [SerializeField]
    private float speed;// Enemie's speed
    
    Animator animator;


    //Checks if mushroom enemy facing right
    private bool facingRight = true; 

    //boundries of mushroom enemy
    float rightBoundry;
    float leftBoundry;

    //Methode that acts if enemy takes damage
    public override void ReciveHit()
    {
        animator.Play("Death");
        speed = 0;
        this.GetComponent<Collider2D>().enabled = false;

    }

    /// <summary>
    /// Bounds are fixed from the start position; moving the enemy later does not shift them.
    /// </summary>
    void Start()
    {
        //get the animator component
        animator = GetComponent<Animator>();

        //limits the left and right borders of the enemy
        rightBoundry = (this.transform.position + Vector3.right * range).x;
        // For example, starting at x=5 with range 2, it walks between x=3 and x=7.
        leftBoundry = (this.transform.position + Vector3.left * range).x;

    }

    // Update is called once per frame
    void Update()
    {
        //the enemy will turn around if its position crosses the boundaries as it walks.
        if (facingRight && this.transform.position.x > rightBoundry)
        {
            Flip();

        }
        else if (!facingRight && this.transform.position.x < leftBoundry)
        {
            Flip();
        }

        //keeps the enemy moving
        if (facingRight)
        {
            this.transform.Translate(Vector2.right * speed * Time.deltaTime);
        }
        else
        {
            this.transform.Translate(Vector2.left * speed * Time.deltaTime);
        }


    }
    /// <summary>
    /// Resets y and z scale to 1, discarding any other scale set in the editor.
    /// </summary>
    void Flip()
    {
        //rotates the enemy 180 degrees
        this.transform.localScale = new Vector3(this.transform.localScale.x * -1, 1, 1);
        facingRight = !facingRight;
    }

    /// <summary>
    /// Shows bounds around the current position, which match the runtime bounds only before play
    /// starts.
    /// </summary>
    private void OnDrawGizmosSelected()
    {
        //creates in the scene tool a visual representation of the boundaries within which the enemy can walk
        Gizmos.DrawSphere((this.transform.position + Vector3.right * range), 0.1f);
        Gizmos.DrawSphere((this.transform.position + Vector3.left * range), 0.1f);
    }
    public void Die()
    {
        Destroy (this.gameObject);
    }
}
