/*
 * Activates one of four door objects according to the furthest level flag set in PlayerHandler,
 * checking level 3 first so the highest progress wins; mainDoors needs at least four entries.
 */
using UnityEngine;

public class DoorHandler : MonoBehaviour
{

    [SerializeField]
    private GameObject[] mainDoors;
    
    void Start()
    {
        if(PlayerHandler.level3Complete)
        {
            mainDoors[3].SetActive(true);
        }
        else if(PlayerHandler.level2Complete)
        {
            mainDoors[2].SetActive(true);
        }
        else if(PlayerHandler.level1Complete)
        {
            mainDoors[1].SetActive(true);
        }
        else
        {
            mainDoors[0].SetActive(true);
        }

    }
}
