/*
 * Handles the main menu's quit button and swaps the button group for the level select panel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuController : MonoBehaviour
{
    [SerializeField]
    private GameObject levelSelect;
    [SerializeField]
    private GameObject buttons;

    public void Exit()
    {
        AudioController.PlayUIClick();
        Application.Quit();
    }

    public void StartGame()
    {
        levelSelect.SetActive(true);
        buttons.SetActive(false);
        AudioController.PlayUIClick();
    }

    private void Start()
    {
        // Removes any existing player instance when the menu starts.
        if (PlayerController.instance != null)
            Destroy(PlayerController.instance.gameObject);
    }
}
