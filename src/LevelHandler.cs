/*
 * Hides the door at start. In TopLeftScene or BottomRightScene it turns the door on every physics
 * step once PlayerHandler reports level 3 or level 4 complete. In other scenes this script never
 * shows it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelHandler : MonoBehaviour
{

    [SerializeField]
    private GameObject door;

    private bool isLevel3, isLevel4;

    void Start()
    {
        door.SetActive(false);

        if(SceneManager.GetActiveScene().name == "TopLeftScene")
        {
            isLevel3 = true;
        }

        if(SceneManager.GetActiveScene().name == "BottomRightScene")
        {
            isLevel4 = true;
        }
    }

    void FixedUpdate()
    {
        if(isLevel3 && PlayerHandler.level3Complete)
        {
            door.SetActive(true);
        }

        if(isLevel4 && PlayerHandler.level4Complete)
        {
            door.SetActive(true);
        }
    }

}
