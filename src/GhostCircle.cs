/*
 * Moves the object around a circle of radius 30 in local space and flips its scale to match which
 * half of the circle it is on. Its angular speed follows PlayerHandler.bossHealth through a
 * straight-line map set in Start. At the health seen in Start, deltaDeg is its starting value of
 * 40, and at zero health it reaches 500.
 */
using UnityEngine;

public class GhostCircle : MonoBehaviour
{

    private float radius = 30f, xPosition, yPosition;
    public float deltaDeg = 40f;
    private float minDeltaDeg = 500f;
    private float degrees, steps, slope;

    void Start()
    {
        xPosition = transform.localPosition.x;
        yPosition = transform.localPosition.y;
        
        // bossHealth is the divisor, so it must be nonzero when Start runs.
        slope = (deltaDeg - minDeltaDeg) / PlayerHandler.bossHealth;
    }


    void FixedUpdate()
    {
        deltaDeg = handleDeltaDeg();
        // Larger deltaDeg means a smaller step per frame, so the boss circles more slowly as it
        // loses health.
        steps = 360f / deltaDeg * Time.deltaTime;

        xPosition = radius * Mathf.Cos(degrees * Mathf.Deg2Rad);
        yPosition = radius * Mathf.Sin(degrees * Mathf.Deg2Rad);

        if(xPosition < 0)
        {
            transform.localScale = new Vector3(5f, 5f, 0f);
        }
        else
        {
            transform.localScale = new Vector3(-5f, 5f, 0f);
        }

        transform.localPosition = new Vector3(xPosition, yPosition, 0);

        degrees += steps;

        if(degrees > 360)
        {
            degrees %= 360;
        }
    }

    private float handleDeltaDeg()
    {
        return (slope * PlayerHandler.bossHealth) + minDeltaDeg;
    }

}
