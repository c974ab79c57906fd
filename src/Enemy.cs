/*
 * Pushes a Rigidbody2D sideways at a set speed each physics step and leaves its vertical velocity
 * as it is.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{

    [HideInInspector]
    public float speed;

    private Rigidbody2D body;

    void Awake()
    {
        body = GetComponent<Rigidbody2D>();
        // This default is replaced by EnemySpawner after Instantiate, since Awake has already run
        // by then.
        speed = 7f;
    }

    void FixedUpdate()
    {
        body.velocity = new Vector2(speed, body.velocity.y);
    }

}
