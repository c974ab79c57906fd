/*
 * Holds game progress in static fields that the other scripts read and write: level flags, the
 * level 3 enemy count, boss health and the hub return position. The first instance persists across
 * scene loads and later copies destroy themselves. After every scene load except PlayerSelect it
 * instantiates the character prefab at CharIndex, which PlayerSelectController sets.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerHandler : MonoBehaviour
{

    public static PlayerHandler instance;

    public static int levelsComplete = 0;
    public static bool isAlive = false;
    public static Vector3 prevDoorLocation = new Vector3(0f, 0f, 0f);
    public static Vector3 sceneEnterLocation = new Vector3(0f, 0f, 0f);


    //Level2 Params
    public static bool level1Complete = false;
    public static bool level2Complete = false;
    public static int level3Enemies = 9;

    //Level4 Params
    public static bool level3Complete = false;
    public static int bossHealth = 50;//50 initial value
    public static bool level4Complete = false;

    [SerializeField]
    private GameObject[] players;

    private int _charIndex = 0;
    public int CharIndex
    {
        get{return _charIndex;}
        set{_charIndex = value;}
    }

    void Awake()
    {
        if(instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            // A copy created by a scene reload destroys itself, keeping the first instance and its
            // chosen CharIndex.
            Destroy(gameObject);
        }
        
    }

    void OnEnable()
    {
        //Tell Unity to call OnLevelFinishedLoading when scene loads
        SceneManager.sceneLoaded += OnLevelFinishedLoading;
    }

    void OnDisable()
    {
        //Unregisted OnLevelFinishedLoading from Sceneloaded
        SceneManager.sceneLoaded -= OnLevelFinishedLoading;
    }

    void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode)
    {
        if(scene.name != "PlayerSelect")
        {
            Instantiate(players[CharIndex]);
        }
    }

}
