/*
 * Works as a kill boundary: a Player touching it is marked not alive and the current scene
 * reloads, and any other colliding object is destroyed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LowerBand : MonoBehaviour
{

    void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.gameObject.tag == "Player")
        {
            PlayerHandler.isAlive = false;
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
        else
        {
            Destroy(collision.gameObject);
        }
    }

}
