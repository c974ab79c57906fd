/*
 * Counts down the integer shown in this object's UI Text once a second until it reads "0", then
 * activates the door and turns off the spawner. The text must parse as an integer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Level1Handler : MonoBehaviour
{
    private string TimerStr;
    private int TimerInt;

    [SerializeField]
    private GameObject door;
    [SerializeField]
    private GameObject spawner;

    void Start()
    {
        StartCoroutine(Countdown());
    }

    IEnumerator Countdown()
    {
        while(TimerStr != "0")
        {
            TimerInt = int.Parse(gameObject.GetComponent<Text>().text);
            yield return new WaitForSeconds(1);
            TimerInt--;
            TimerStr = TimerInt.ToString();
            gameObject.GetComponent<Text>().text = TimerStr;
        }

        door.SetActive(true);
        spawner.SetActive(false);
    }

}
