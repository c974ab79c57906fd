/*
 * Slides the object back and forth along x, up to width units either side of its start, at
 * groundSpeed units per second. Objects whose name starts with 'R' first move right and all others
 * move left.
 */
using UnityEngine;

public class MovingGround : MonoBehaviour
{

    public float width = 5f;
    private bool moveLeft = true;
    public float groundSpeed = 5f;

    private Vector3 groundPositionInit;
    private Vector3 nextPos;

    void Start()
    {
        groundPositionInit = transform.position;

        if(name[0] == 'R')
        {
            moveLeft = !moveLeft;
        }
    }

    void Update()
    {

        if(moveLeft)
        {
            nextPos = transform.position - new Vector3(1f, 0f, 0f) * groundSpeed * Time.deltaTime;
            
            // Overshooting a bound clamps the object to it and reverses direction, so it never
            // leaves the range; with width 5 and a start at x=10 it travels between 5 and 15.
            if(nextPos.x < groundPositionInit.x - width)
            {
                transform.position = new Vector3(groundPositionInit.x - width, groundPositionInit.y, groundPositionInit.z);

                moveLeft = !moveLeft;
            }
            else
            {
                transform.position = nextPos;
            }

        }
        else
        {
            nextPos = transform.position + new Vector3(1f, 0f, 0f) * groundSpeed * Time.deltaTime;

            if(nextPos.x > groundPositionInit.x + width)
            {
                transform.position = new Vector3(groundPositionInit.x + width, groundPositionInit.y, groundPositionInit.z);

                moveLeft = !moveLeft;
            }
            else
            {
                transform.position = nextPos;
            }

        }

    }

}
