/*
 * Shows or hides the pause menu from the pause input or the UI buttons, freezing game time with a
 * timeScale of 0 while it is shown.
 */
using UnityEngine;

public class PauseMenuController : MonoBehaviour
{
    [SerializeField]
    private GameObject menuObject;

    private bool showing = false;

    private void Start()
    {
        PlayerInputController.OnPause += ToggleMenu;
    }

    private void OnDestroy()
    {
        PlayerInputController.OnPause -= ToggleMenu;
    }

    public void ToggleMenu()
    {
        AudioController.PlayUIClick();
        Debug.Log("Toggling Pause Menu");
        showing = !showing;
        menuObject.SetActive(showing);
        Time.timeScale = showing ? 0 : 1;
    }

    public void CloseMenu()
    {
        AudioController.PlayUIClick();
        showing = false;
        menuObject.SetActive(false);
        Time.timeScale = 1;
    }

    public void ReturnToMenu()
    {
        AudioController.PlayUIClick();
        // Restores time before loading so the main menu does not start frozen.
        Time.timeScale = 1;
        LevelManager.LoadScene("MainMenu");
    }
}
