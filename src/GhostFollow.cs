/*
 * When enabled, places the object at the Boss's local position. Each physics step it then moves
 * straight toward the local origin at 3 units per second. The angle is worked out again each step
 * from the current position. The signs of x and y come from the boss's quadrant as it was at
 * enable time.
 */
using UnityEngine;

public class GhostFollow : MonoBehaviour
{

    private Vector3 boss, currentPos;
    private float distance, yDistance, xDistance, newX, newY;
    private float theta;

    void OnEnable()
    {
        boss = GameObject.FindGameObjectWithTag("Boss").transform.localPosition;
        transform.localPosition = boss;

        if(boss.x < 0f)
        {
            transform.localScale = new Vector3(-1f, 1f, 0);
        }
    }

    void FixedUpdate()
    {
        currentPos = transform.localPosition;
        xDistance = currentPos.x;
        yDistance = currentPos.y;
        distance = Vector3.Distance(new Vector3(0f, 0f, 0f), currentPos);
        // Atan of |x/y| gives the angle from the y-axis, between 0 and 90 degrees; the quadrant
        // branches below put the signs back.
        theta = Mathf.Atan(Mathf.Abs((xDistance / yDistance)));        

        distance = distance - (3f * Time.deltaTime);

        if(boss.x > 0f && boss.y > 0f)
        {
            newX = distance * Mathf.Sin(theta);
            newY = distance * Mathf.Cos(theta);
        } 
        else if(boss.x < 0f && boss.y < 0)
        {
            newX = -distance * Mathf.Sin(theta);
            newY = -distance * Mathf.Cos(theta);
        }
        else if(boss.x > 0f && boss.y < 0)
        {
            newX = distance * Mathf.Sin(theta);
            newY = -distance * Mathf.Cos(theta);
        }
        else
        {
            newX = -distance * Mathf.Sin(theta);
            newY = distance * Mathf.Cos(theta);
        }

        transform.localPosition = new Vector3(newX, newY, 0);
    }


}
