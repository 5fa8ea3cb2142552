/*
 * On player entry, raises the saved unlocked level to at least the next index and loads that
 * scene, or scene 0 when the build has no next scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ExitController : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            // Max keeps a higher unlock value that is already saved.
            PlayerPrefs.SetInt("LevelUnlocked", Mathf.Max(LevelManager.CurrentLevelIndex + 1, PlayerPrefs.GetInt("LevelUnlocked", -1)));
            if (LevelManager.CurrentLevelIndex + 1 < SceneManager.sceneCountInBuildSettings)
                LevelManager.LoadScene(LevelManager.CurrentLevelIndex + 1);
            else
                LevelManager.LoadScene(0);
        }
    }
}
