using UnityEngine;
using UnityEngine.UI;
using static VFXManager;

public class PlayerController : MonoBehaviour
{
	[SerializeField]
	float downRayDistance = 1.1f;

	Animator animator;

	bool facingRight = true;

	Rigidbody2D rigidbody2;

	BoxCollider2D collider2d;

	[SerializeField]
	float speed; //How fast the character moves forward
	[SerializeField]
	float baseGravityScale; //gravity scale of player in air
	[SerializeField]
	int fallGravityScale; //the player ' s gravity when they release the input button
	[SerializeField]
	int maxFallSpeed; //character ' s max fall speed
	[SerializeField]
	float jumpForce; //the strength of the character ' s jump

	float enemyJumpCD = 0; //jump cooldown to hit enemies
	/// <summary>
	/// Overwritten to 0.1 on the first grounded frame.
	/// </summary>
	float coyoteTimer = 0.2f; //allows the player to jump after leaving a ledge grace period
	float moveX;

	bool isWalking;

	[SerializeField] private AudioClip walkSFX; //walking sound
	[SerializeField] private AudioClip jumpSFX; //jump sound
	[SerializeField] private AudioClip smashSFX; //enemy hit sound

	[SerializeField] private Button restartButton;

	private void Start()
	{
		Initialize();
		// better rigidbody movement
		rigidbody2.interpolation = RigidbodyInterpolation2D.Interpolate;
	}
	void Initialize()
	{
		rigidbody2 = GetComponent<Rigidbody2D>();
		animator = GetComponent<Animator>();
		collider2d = GetComponent<BoxCollider2D>();
	}
	/// <summary>
	/// Input runs before the stomp check and AirControl, so a stomp bounce's velocity is the one
	/// gravity acts on this frame.
	/// </summary>
	void Update()
	{
		JumpInput();
		MoveInput();

		//if player hit the enemie, he'll jump
		if (CheckEnemyHit())
		{
			AudioManager.Instance.PlaySFX(smashSFX);
			Jump();
			
		}

		AirControl();

		//cool down for jump while hitting an enemy
		if(enemyJumpCD > 0)
		{
			enemyJumpCD -= Time.deltaTime;
		}


		//handles animations, while colliding with the ground it will
		//change back to idle
		if (!CheckGround())
		{
			animator.ResetTrigger("standUp");

			//normalizes the time for jump frames
			int jumpFrame = MapYVelocityToInt(rigidbody2.linearVelocity.y, jumpForce, -jumpForce, 0, 3);
			// (jumpFrame+1)/4 picks a quarter of the jump clip, for example jumpFrame 1 gives
			// normalized time 0.5.
			SelectAnimationFrame("Jump", (jumpFrame + 1f) / 4f);
		}
		else
		{
			animator.SetTrigger("standUp");
		}

	}

	//changes the player's y-axis speed from 0 to 3 while jumping
	int MapYVelocityToInt(float yVelocity, float sourceMin, float sourceMax, int targetMin, int targetMax)
	{
		// Example with jumpForce 10: a y velocity of 0 gives (0-10)*3/(-20)=1.5, truncated to 1.
		return (int)(targetMin + ((yVelocity - sourceMin) * (targetMax - targetMin)) / (sourceMax - sourceMin));
	}

	void SelectAnimationFrame(string animationName, float normalizedTime)
	{
		animator.Play(animationName, -1, normalizedTime);
		// Forces the animator to apply the chosen frame now instead of at the next evaluation.
		animator.Update(0f);
	}

	//jump function
	void JumpInput()
	{
		//if player leaves the platform, the game origin jump height will be stored 
		//for 0.1s after that, the jump height will reset and wont move up anymore
		if (!CheckGround())
		{
			coyoteTimer -= Time.deltaTime;
		}
		else
		{
			// Grounded frames refill the grace window; the jump stays allowed until 0.1 seconds
			// after leaving the ground.
			coyoteTimer = 0.1f;
		}
		if (Input.GetKeyDown(KeyCode.W) && coyoteTimer > 0 && enemyJumpCD <= 0)
		{
			// The cooldown also blocks repeated W jumps for half a second.
			enemyJumpCD = 0.5f;
			Jump();
		}
	}

	void Jump()
	{
		// Sets vertical velocity directly, so a jump height does not depend on the current fall
		// speed.
		rigidbody2.linearVelocity = new Vector2(rigidbody2.linearVelocity.x, jumpForce);

		//plays jump sound
		AudioManager.Instance.PlaySFX(jumpSFX);
	}

	void MoveInput()
	{
		//gets horizontal input
		moveX = Input.GetAxisRaw("Horizontal");

		//handles facing (flip)
		Flip();

		//moves the player through physics movement
		rigidbody2.linearVelocityX = speed * moveX;

		//walking sound loops while the player moves on the ground
		isWalking = moveX != 0 && CheckGround();
		if (isWalking)
		{
			AudioManager.Instance.StartWalkingSound(walkSFX);
		}
		else
		{
			AudioManager.Instance.StopWalkingSound();
		}


	}
	bool CheckGround()
	{
		//sending mutliple raycasts downwards (.85 is the length of the raycast),
		//to be sure that player will stay on the ground if he ducks
		RaycastHit2D[] hit2DArray = Physics2D.BoxCastAll(transform.position, Vector2.one * 0.45f,0, Vector2.down, 0.85f);

		//checks if the ray is colluding with the ground
		if(hit2DArray.Length > 0)
		{
			foreach (RaycastHit2D hit2D in hit2DArray)
			{
				if (hit2D.collider.tag =="Jumpable")
				{
					return true;
				}
			}
		}
		return false;
	}
	bool CheckEnemyHit()
	{

		// Casts further than the ground check, so enemies register slightly below the feet.
		RaycastHit2D [] hit2DArray = Physics2D.BoxCastAll(transform.position, Vector2.one * 0.45f, 0, Vector2.down, 1.1f);

		if (hit2DArray.Length > 0)
		{
			foreach (RaycastHit2D hit2D in hit2DArray)
			{
				//if something is colluded and has an enemy tag it will hit him
				if (hit2D.collider.CompareTag("Enemy"))
				{
					//instantiates an attack effect on the enemy, which then destroys him 
					hit2D.collider.GetComponent<Enemy>().ReciveHit();
					VFXManager.Instance.PlayVFX("Smash",hit2D.collider.transform.position);
					Vector3 vfxOffset = transform.position + new Vector3(0,-0.5f,0);
					VFXManager.Instance.PlayVFX("Impact Glowing", vfxOffset);
					// Only the first enemy found is hit per frame.
					return true;
				}
			}
		}
		return false;
	}
	void AirControl()
	{
		//game origin gravity of the player
		if (rigidbody2.linearVelocity.y > 0 && Input.GetKey(KeyCode.W))
		{
			rigidbody2.gravityScale = baseGravityScale;
		}

		//gravity-scale while rising after the jump key is released
		if (rigidbody2.linearVelocity.y > 0 && !Input.GetKey(KeyCode.W))
		{
			// Tripled gravity while rising without W held cuts the jump short.
			rigidbody2.gravityScale = fallGravityScale * 3;
		}

		//falling gravity-scale
		if (rigidbody2.linearVelocity.y < 0)
		{
			rigidbody2.gravityScale = fallGravityScale;

		}
		//fall-speed limit
		if (rigidbody2.linearVelocity.y < -maxFallSpeed)
		{
			// Clamps downward speed to maxFallSpeed while keeping horizontal speed.
			rigidbody2.linearVelocity = new Vector2(rigidbody2.linearVelocity.x, -maxFallSpeed);

		}

	}

	void Flip()
	{
		//if moveX is negative, the player sprite will be rotated by 180 degrees
		if (facingRight && moveX < 0)
		{
			// Scale is set to exactly ±1, so any other scale on the player is lost.
			transform.localScale = new Vector3(-1, 1, 1);
			facingRight = !facingRight;
		}

		//if moveX is positive, the player sprite will be rotated by 180 degrees
		if (!facingRight && moveX > 0)
		{
			transform.localScale = new Vector3(1, 1, 1);
			facingRight = !facingRight;
		}
	}

	public void Die()
    {
		GameManager.Instance.LoadDeathScene();
    }
}
