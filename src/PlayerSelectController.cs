/*
 * Reads the clicked button's name as an integer character index, stores it on the PlayerHandler
 * singleton and loads MainScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class PlayerSelectController : MonoBehaviour
{
    public void PlayGame()
    {
        int index = int.Parse(EventSystem.current.currentSelectedGameObject.name);
        PlayerHandler.instance.CharIndex = index;
        SceneManager.LoadScene("MainScene");
    }
}
