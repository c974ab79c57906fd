/*
 * Keeps exactly one of the first two ground objects active. It picks which one at random, then
 * swaps them every 3 or 4 seconds, since integer Random.Range excludes 5. The two flags always
 * hold opposite values, so flipping both together keeps one ground on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ToggleGround : MonoBehaviour
{

    [SerializeField]
    private GameObject[] grounds;

    private int startVal;
    private bool leftGroundActive = true, rightGroundActive;

    void Start()
    {
        startVal = Random.Range(0, 2);

        if(startVal == 0)
        {
            leftGroundActive = false;
            rightGroundActive = true;
        }
        else
        {
            leftGroundActive = true;
            rightGroundActive = false;
        }

        grounds[0].SetActive(leftGroundActive);
        grounds[1].SetActive(rightGroundActive);

        StartCoroutine(ToggleSelf());
    }

    IEnumerator ToggleSelf()
    {

        while(true)
        {

        yield return new WaitForSeconds(Random.Range(3, 5));

        leftGroundActive = !leftGroundActive;
        rightGroundActive = !rightGroundActive;

        grounds[0].SetActive(leftGroundActive);
        grounds[1].SetActive(rightGroundActive);

        }
        
    }
}
