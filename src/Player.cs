/*
 * One-button runner for a 2D rigidbody. The first Jump press starts walking and later presses
 * jump, and all input is ignored while dialogue is showing. Update senses the ground and walls and
 * plays footsteps, FixedUpdate applies velocity, and trigger contacts end the run by dying,
 * unlocking a door or finishing the level.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    public float speed = 0f;
    public float jumpForce = 0f;

    public Transform groundCheck; //Para verificar se o player está no chão
    public Transform wallCheck; //Para verificar se o player encosta numa parede
    
    public LayerMask layerGroundAndWall; //Responsavel por selecionar a camada (de layers)
    public LayerMask layerPlatform; //Responsavel por selecionar a camada (de layers)
    
    public float radiusCheck;

    private Animator anim;
    private Rigidbody2D body;
    private SpriteRenderer sprite;

    public bool isJumping = false;
    public bool isOnFloor = false;
    private bool isOnWall = false;

    public AudioSource fxSteps;
    public AudioSource fxDuck;
    public AudioSource fxLevelComplete;
    public AudioSource fxJump;

    enum State
    {
        IDLE,
        WALK,
        DUCK,
        HAPPY
    }

    /// <summary>
    /// Only WALK moves the body: DUCK (dead) and HAPPY (finished) both fall into Stop and also
    /// never reach Jump.
    /// </summary>
    State playerState = State.IDLE; //Para setar o estado inicial do player (evitar nulos)

    // Start is called before the first frame update
    void Start()
    {
        playerState = State.IDLE;
        body = GetComponent<Rigidbody2D>();
        sprite = GetComponentInChildren<SpriteRenderer>();
        anim = GetComponentInChildren<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // The player counts as on the floor if the circle touches either layer mask, so platforms
        // count as floor but not as walls.
        isOnFloor = Physics2D.OverlapCircle(groundCheck.position, radiusCheck, layerGroundAndWall) || 
                    Physics2D.OverlapCircle(groundCheck.position, radiusCheck, layerPlatform);

        isOnWall = Physics2D.OverlapCircle(wallCheck.position, radiusCheck, layerGroundAndWall);

        // Touching a wall reverses the running direction instead of stopping the player.
        if (isOnWall)
        {
            Flip();
        }

        if (Input.GetButtonDown("Jump") && !GameManager.game.showDialogue)
        {
            // From IDLE a press only switches to WALK; the jump itself needs a second press.
            if (playerState == State.IDLE)
            {
                StartWalk();
            }
            else
            {
                PressJump();
            }
        }

        //Animations
        anim.SetBool("IsOnFloor", isOnFloor);
        anim.SetBool("Idle", playerState == State.IDLE);
        //FX
        if(playerState == State.WALK && isOnFloor)
        {
            if (!fxSteps.isPlaying)
            {
                fxSteps.Play();
            }
        }
        else
        {
            fxSteps.Stop();
        }
    }

    private void FixedUpdate()
    {
        if (playerState == State.WALK)
        {
            // Move runs every physics step while walking and also applies any jump that PressJump
            // queued.
            Move();
        }
        else
        {
            Stop();
        }
    }

    private void StartWalk()
    {
        playerState = State.WALK;
    }

    private void Move()
    {
        if (!isOnFloor)
        {
            // In the air the player moves at 85% of speed, so speed 4 gives 3.4 horizontally.
            body.velocity = new Vector2(speed * 0.85f, body.velocity.y);
        }
        else
        {
            body.velocity = new Vector2(speed, body.velocity.y);
        }
        
        Jump();
    }

    private void Stop()
    {
        body.velocity = new Vector2(0f, body.velocity.y);
    }

    public void PressJump()
    {
        // A jump is only queued while on the floor; Jump consumes the flag on the next walking
        // physics step.
        if (isOnFloor)
        {
            isJumping = true;
            fxJump.Play();
        }
    }

    private void Jump()
    {
        if (isJumping)
        {
            // Vertical velocity is cleared before the impulse, so every jump reaches the same
            // height whatever the fall speed was.
            body.velocity = new Vector2(body.velocity.x, 0f);
            body.AddForce(new Vector2(0f, jumpForce), ForceMode2D.Impulse);
            isJumping = false;
        }
    }

    private void Flip()
    {
        sprite.flipX = !sprite.flipX;
        // The wall probe is mirrored to the new front, and speed is negated, so a speed of 4
        // becomes -4.
        wallCheck.localPosition = new Vector2(-wallCheck.localPosition.x , wallCheck.localPosition.y) ;
        speed *= -1;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Obstacle"))
        {
            // The DUCK check makes only the first obstacle hit play the effects and schedule a
            // reload.
            if(playerState != State.DUCK)
            {
                playerState = State.DUCK;
                anim.SetTrigger("Duck");
                fxDuck.Play();
                GameManager.game.PlayerDie();
            }
        }
        else if (collision.CompareTag("Key"))
        {
            // The key opens its door and destroys itself, so it cannot be collected twice.
            collision.GetComponent<Key>().OpenDoor();
        }
        else if (collision.CompareTag("Door"))
        {
           // A closed door is ignored; the level ends with the default 0.5 second delay once it is
           // open.
           if(collision.GetComponent<Door>().isOpen)
           {
                playerState = State.HAPPY;
                anim.SetTrigger("Happy");
                fxLevelComplete.Play();

                GameManager.game.LevelCompleted();
           }
        }
        else if (collision.CompareTag("Portal"))
        {
            playerState = State.HAPPY;
            anim.SetTrigger("Happy");

            // A portal moves to the next scene with no delay, and no completion sound is played
            // here.
            GameManager.game.LevelCompleted(0f);
        }
    }
}
