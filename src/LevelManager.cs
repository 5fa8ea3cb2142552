/*
 * Changes scenes behind a loading screen, through static calls that run on the single kept
 * instance. Both LoadScene overloads start the same coroutine. It raises OnSceneChangeStarted,
 * turns off player input, waits for the loading screen to show, runs the load, raises
 * OnSceneLoaded, and waits for the screen to hide before input comes back on. As with
 * AudioController, the first instance to wake survives loads and later copies destroy themselves.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

[DisallowMultipleComponent]
public class LevelManager : MonoBehaviour
{
    public static System.Action OnSceneChangeStarted;
    public static System.Action OnSceneLoaded;

    /// <summary>
    /// With Program's registration this is 0 in the menu and 1 or 2 in a level.
    /// </summary>
    public static int CurrentLevelIndex => SceneManager.GetActiveScene().buildIndex;

    private static LevelManager instance;

    [SerializeField]
    private LoadingScreenController loadingScreen;

    private void Awake()
    {
        // Kept across scenes; the copy built again with the main menu destroys itself.
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public static void LoadScene(int index)
    {
        instance.StartCoroutine(instance.ChangeScene(() => SceneManager.LoadSceneAsync(index)));
    }

    public static void LoadScene(string name)
    {
        instance.StartCoroutine(instance.ChangeScene(() => SceneManager.LoadSceneAsync(name)));
    }

    /// <summary>
    /// The load is passed as a function, so it starts only after Show has finished and the screen
    /// already covers the change.
    /// </summary>
    private IEnumerator ChangeScene(System.Func<AsyncOperation> load)
    {
        OnSceneChangeStarted?.Invoke();
        // Input stays off while the loading screen covers the change.
        PlayerInputController.ReadInput = false;
        yield return loadingScreen.Show();
        yield return load();
        OnSceneLoaded?.Invoke();
        yield return loadingScreen.Hide();
        PlayerInputController.ReadInput = true;
    }
}
