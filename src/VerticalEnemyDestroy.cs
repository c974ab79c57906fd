/*
 * Destroys any Enemy-tagged object that touches this one, whether through a solid collision or a
 * trigger overlap.
 */
using UnityEngine;

public class VerticalEnemyDestroy : MonoBehaviour
{

    void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.collider.CompareTag("Enemy"))
        {
            Destroy(collision.gameObject);
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.CompareTag("Enemy"))
        {
            Destroy(collision.gameObject);
        }
    }

}
