/*
 * Runs the player's sideways movement, jumps, snowball throws and animation every frame. Abilities
 * unlock through PlayerHandler's static flags: double jump after level 1 and throwing after level
 * 2. On enable it positions the player for the active scene and resets counters for some levels.
 * Touching an enemy or the boss reloads the scene. Standing in a door moves the player between the
 * hub MainScene and the four level scenes and records where to reappear on return.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Player : MonoBehaviour
{

    private SpriteRenderer sr;
    private Rigidbody2D body;
    private Animator anim;

    [SerializeField]
    private GameObject ball;

    [SerializeField]
    private float jumpForce, movementSpeed;

    private float movementX;
    private bool isJumping, isDoubleJumping;

    private string WALK_ANIMATION = "Walk";
    private string JUMP_ANIMATION = "Jump";

    void Awake()
    {
        sr = GetComponent<SpriteRenderer>();
        body = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
    }

    void OnEnable()
    {
        HandleScenePosition();
    }

    void Update()
    {
        PlayerMove();
        // DoubleJump runs before HandleJump, so the press that starts a jump can't also double
        // jump that frame, because isJumping is still false at that point.
        DoubleJump();
        HandleAnimations();
        HandleJump();
        HandleThrow();
    }

    private void PlayerMove()
    {
        movementX = Input.GetAxisRaw("Horizontal");

        // This moves the transform directly rather than setting velocity, so sideways speed is
        // movementSpeed per second whatever the physics does.
        transform.position += new Vector3(movementX, 0f, 0f) * movementSpeed * Time.deltaTime;
    }

    private void HandleAnimations()
    {
        // Only exactly -1 and 0 are checked, so any other axis value counts as walking right.
        if(movementX == -1)
        {
            anim.SetBool(WALK_ANIMATION, true);
            sr.flipX = true;
        } 
        else if(movementX == 0)
        {
            anim.SetBool(WALK_ANIMATION, false);
        }
        else
        {
            anim.SetBool(WALK_ANIMATION, true);
            sr.flipX = false;
        }
    }

    private void HandleJump()
    {
        // isJumping is cleared only on hitting a Ground-tagged collider, so a new jump needs a
        // landing first.
        if(Input.GetButtonDown("Jump") && !isJumping)
        {
            anim.SetBool(JUMP_ANIMATION, true);
            isJumping = true;
            body.AddForce(new Vector2(0f, jumpForce), ForceMode2D.Impulse);
        }
    }

    private void DoubleJump()
    {
        if(PlayerHandler.level1Complete && isJumping && !isDoubleJumping)
        {
            if(Input.GetButtonDown("Jump"))
            {
                isDoubleJumping = true;
                body.AddForce(new Vector2(0f, jumpForce), ForceMode2D.Impulse);
            }
        }
    }

    private void HandleThrow()
    {
        if(PlayerHandler.level2Complete)
        {
            if(Input.GetKeyUp("f"))
            {
                Instantiate(ball);
            }
        }
    }

    private void HandleScenePosition()
    {
        if(SceneManager.GetActiveScene().name == "MainScene")
        {
            // Returning to the hub puts the player 2 units beside the door last used, as stored in
            // OnTriggerStay2D.
            transform.localPosition = PlayerHandler.prevDoorLocation;
        } 
        else if(SceneManager.GetActiveScene().name == "TopLeftScene")
        {
            transform.localPosition = new Vector3(0f, -65f, 0f);
            // Resets the kill counter that SnowballThrow lowers to complete level 3.
            PlayerHandler.level3Enemies = 9; //9 initial value
        }
        else if(SceneManager.GetActiveScene().name == "TopRightScene")
        {
            transform.localPosition = new Vector3(0f, 0f, 0f);
        }
        else if(SceneManager.GetActiveScene().name == "BottomLeftScene")
        {
            transform.localPosition = new Vector3(0f, -35f, 0f);
        }
        else if(SceneManager.GetActiveScene().name == "BottomRightScene")
        {
            // This scene keeps the prefab's position and instead resets the boss health read by
            // GhostCircle and SpawnGhosts.
            PlayerHandler.bossHealth = 50;
        }
        else
        {
            transform.localPosition = new Vector3(0f, 0f, 0f);
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.collider.CompareTag("Ground"))
        {
            anim.SetBool(JUMP_ANIMATION, false);
            isJumping = false;
            isDoubleJumping = false;
        }
        if(collision.collider.CompareTag("Enemy"))
        {
            PlayerHandler.isAlive = false;
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.CompareTag("Enemy") || collision.CompareTag("Boss"))
        {
            PlayerHandler.isAlive = false;
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }

    }

    void OnTriggerStay2D(Collider2D collision)
    {
        if(collision.CompareTag("Door"))
        {

            if(SceneManager.GetActiveScene().name == "MainScene")
            {

                PlayerHandler.isAlive = false;

                if(collision.name == "DoorTR")
                {
                    // Right-hand doors store a point 2 units left and left-hand doors a point 2
                    // units right, because reappearing inside the door trigger would send the
                    // player straight back through it.
                    PlayerHandler.prevDoorLocation = collision.transform.position - new Vector3(2f, 0f, 0f);
                    SceneManager.LoadScene("TopRightScene");
                }
                else if(collision.name == "DoorBR")
                {
                    PlayerHandler.prevDoorLocation = collision.transform.position - new Vector3(2f, 0f, 0f);
                    SceneManager.LoadScene("BottomRightScene");
                }
                else if(collision.name == "DoorTL")
                {
                    PlayerHandler.prevDoorLocation = collision.transform.position + new Vector3(2f, 0f, 0f);
                    SceneManager.LoadScene("TopLeftScene");
                }
                else if(collision.name == "DoorBL")
                {
                    PlayerHandler.prevDoorLocation = collision.transform.position + new Vector3(2f, 0f, 0f);
                    SceneManager.LoadScene("BottomLeftScene");
                }

                Debug.Log("Setting Prev Door Location " + PlayerHandler.prevDoorLocation);

            } 
            else
            {
                
                // Inside a level, the door marks TopRightScene as level 1 or BottomLeftScene as
                // level 2 and returns to the hub. Levels 3 and 4 set their flags in SnowballThrow,
                // and the BottomRightScene door leads to EndScene instead.
                if(SceneManager.GetActiveScene().name == "TopRightScene")
                {
                    PlayerHandler.level1Complete = true;
                }
                else if(SceneManager.GetActiveScene().name == "BottomLeftScene")
                {
                    PlayerHandler.level2Complete = true;
                }
                else if(SceneManager.GetActiveScene().name == "BottomRightScene")
                {
                    SceneManager.LoadScene("EndScene");
                    return;
                }

                SceneManager.LoadScene("MainScene");
            }

        }
    }

}
