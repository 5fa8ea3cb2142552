// Stand-in for Unity: time, logging, the application, PlayerPrefs, audio and rendering as plain
// state that the host can print.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        public static float fixedDeltaTime = Host.FrameTime;
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static bool isPlaying => true;
        /// <summary>
        /// Here this only sets Host.quit, which ends Program's command loop; Unity closes the
        /// player.
        /// </summary>
        public static void Quit() => Host.quit = true;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Only ints, kept in memory for one run and cleared by Host.Clear; Unity's PlayerPrefs
        /// also holds floats and strings and keeps them on disk.
        /// </summary>
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out var value) ? value : defaultValue;
        public static void SetInt(string key, int value) => ints[key] = value;
        public static void DeleteAll() => ints.Clear();
    }

    public class AudioClip : Object { }
    public class Texture2D : Object { }
    public class Canvas : Behaviour { }

    // The stand-in for the speakers: a clip played prints its name.
    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) => Debug.Log("Sound " + clip.name);
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
        public bool enabled = true;
        public override string ToString() => "sprite " + color + (enabled ? "" : " hidden");
    }

    // Parameters as set; a trigger counts how often it was set.
    public class Animator : Behaviour
    {
        public readonly Dictionary<string, float> values = new Dictionary<string, float>();
        public void SetFloat(string name, float value) => values[name] = value;
        public void SetBool(string name, bool value) => values[name] = value ? 1 : 0;
        public void SetTrigger(string name) => values[name] = values.GetValueOrDefault(name) + 1;
        public override string ToString() => "animator " + string.Join(" ", values.Select(v => $"{v.Key}={v.Value:0.##}"));
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = Color.white;
        public override string ToString() => "image " + color;
    }

    public class RawImage : Behaviour
    {
        public Rect uvRect = new Rect(Vector2.zero, new Vector2(1, 1));
        public override string ToString() => "uv " + uvRect.position;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public override string ToString() => interactable ? "button" : "button locked";
    }
}

namespace UnityEngine.Tilemaps
{
    public class TileBase : ScriptableObject { }
    public class AnimatedTile : TileBase { }

    // Cells are one unit, counted from the tilemap's position.
    public class Tilemap : Component
    {
        public Color color = Color.white;
        readonly Dictionary<Vector3Int, TileBase> tiles = new Dictionary<Vector3Int, TileBase>();

        public TileBase GetTile(Vector3Int position) => tiles.GetValueOrDefault(position);

        public void SetTile(Vector3Int position, TileBase tile)
        {
            if (tile == null)
                tiles.Remove(position);
            else
                tiles[position] = tile;
        }

        /// <summary>
        /// The tilemap's rotation and scale are ignored here, unlike Unity, which converts through
        /// the grid's cell layout.
        /// </summary>
        public Vector3Int WorldToCell(Vector3 worldPosition)
        {
            var cell = worldPosition - transform.position;
            return new Vector3Int((int)MathF.Floor(cell.x), (int)MathF.Floor(cell.y), 0);
        }

        public override string ToString() => "tilemap " + color + string.Concat(tiles.Select(t => $" {t.Key} {t.Value.name}"));
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Component
    {
        public string text;
        public override string ToString() => $"text \"{text}\"";
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
        public string name;
    }

    // A load destroys every object not kept by DontDestroyOnLoad, then builds the scene.
    public static class SceneManager
    {
        static Scene active;

        public static int sceneCountInBuildSettings => Host.scenes.Count;
        public static Scene GetActiveScene() => active;

        /// <summary>
        /// This destroys the old objects and builds the new scene at once, while Unity finishes a
        /// LoadScene on the next frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            active = new Scene { buildIndex = sceneBuildIndex, name = Host.scenes[sceneBuildIndex].name };
            Host.LoadScene(sceneBuildIndex);
        }

        public static void LoadScene(string sceneName) => LoadScene(Host.scenes.FindIndex(s => s.name == sceneName));

        /// <summary>
        /// The scene is already loaded when this returns and the operation is done; Unity loads
        /// over several frames.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            LoadScene(sceneBuildIndex);
            return new AsyncOperation { isDone = true };
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            LoadScene(sceneName);
            return new AsyncOperation { isDone = true };
        }
    }
}

namespace UnityEngine.InputSystem
{
    public class InputActionAsset : ScriptableObject
    {
        readonly List<InputAction> actions = new List<InputAction>();

        // Reads the action names of an .inputactions file.
        public static InputActionAsset FromJson(string json)
        {
            var asset = CreateInstance<InputActionAsset>();
            using var document = System.Text.Json.JsonDocument.Parse(json);
            asset.name = document.RootElement.GetProperty("name").GetString();
            foreach (var map in document.RootElement.GetProperty("maps").EnumerateArray())
                foreach (var action in map.GetProperty("actions").EnumerateArray())
                    asset.actions.Add(new InputAction { name = action.GetProperty("name").GetString() });
            return asset;
        }

        /// <summary>
        /// Only an exact name matches here and a miss gives null; Unity also accepts an id or a
        /// map/action path.
        /// </summary>
        public InputAction FindAction(string actionNameOrId) => actions.Find(a => a.name == actionNameOrId);
    }

    public sealed class InputAction
    {
        public string name;
        public event Action<CallbackContext> performed;
        object value;

        public T ReadValue<T>() where T : struct => value is T held ? held : default;

        // The host's, the stand-in for the keyboard: perform the action, or hold a value on it.
        public void Perform() => performed?.Invoke(new CallbackContext());
        public void Hold(object value) => this.value = value;

        public struct CallbackContext { }
    }
}
