/*
 * Launches a snowball sideways from beside the player, in the direction the sprite faces, and
 * destroys it once it is snowballRange from its start. Hitting an enemy destroys both the ball and
 * the enemy. In TopLeftScene each kill lowers level3Enemies, and reaching zero completes level 3.
 * A Boss trigger in BottomRightScene costs the boss one health, and at zero the boss is destroyed
 * and level 4 completes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SnowballThrow : MonoBehaviour
{

    public float snowballSpeed = 5f, ballOffset = 2f, snowballRange = 5f;

    private Vector3 initalLocation;
    private GameObject player;
    private SpriteRenderer playerSr;
    private Rigidbody2D snowballBody;

    void Awake()
    {
        snowballBody = GetComponent<Rigidbody2D>();        
    }

    void OnEnable()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        playerSr = player.GetComponent<SpriteRenderer>();
        snowballBody.velocity = new Vector2(snowballSpeed, 0);

        if(playerSr.flipX)
        {
            // Facing left mirrors both the offset and the velocity, so the ball appears 2 units to
            // the player's left and flies left.
            ballOffset = -ballOffset;
            snowballBody.velocity = -snowballBody.velocity;
        }

        initalLocation = new Vector3(ballOffset, 0f, 0f) + player.transform.position;
        transform.position = initalLocation;
    }

    void Update()
    {
        if(Mathf.Abs(initalLocation.x - transform.position.x) > snowballRange)
        {
            Destroy(gameObject);
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.collider.CompareTag("Enemy"))
        {
            Destroy(collision.gameObject);
            Destroy(gameObject);
            
            handleLevel3Logic();
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // Any trigger contact destroys the ball, not only enemies; Destroy takes effect at the end
        // of the frame, so the checks below still run.
        Destroy(gameObject);

        if(collision.CompareTag("Enemy"))
        {
            Destroy(collision.gameObject);

            handleLevel3Logic();

        }

        if(collision.CompareTag("Boss"))
        {
            handleLevel4Logic(collision);
        }

    }

    private void handleLevel3Logic()
    {
        if(SceneManager.GetActiveScene().name == "TopLeftScene")
        {
            PlayerHandler.level3Enemies = PlayerHandler.level3Enemies - 1;

            if(PlayerHandler.level3Enemies <= 0)
            {
                PlayerHandler.level3Complete = true;
            }
        }
    }

    private void handleLevel4Logic(Collider2D collision)
    {
        if(SceneManager.GetActiveScene().name == "BottomRightScene")
        {
            PlayerHandler.bossHealth = PlayerHandler.bossHealth - 1;

            if(PlayerHandler.bossHealth <= 0)
            {
                Destroy(collision.gameObject);
                PlayerHandler.level4Complete = true;
            }

            Debug.Log("Health is " + PlayerHandler.bossHealth);
        }
    }

}
