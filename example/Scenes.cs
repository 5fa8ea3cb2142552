// The host's part: builds the menu and level scenes in code, as a scene file would hold them,
// with blank placeholder art.
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

/// <summary>
/// Builds each scene's objects in code, as a loaded scene would hold them. MainMenu builds a
/// Managers object whose LevelManager and AudioController outlive later loads, the menu with its
/// hidden level select, and a background. Level builds the player with its controllers and a row of
/// level objects along x, from the spawn near x -5 to the exit at x 22. Private serialized fields
/// are filled by name through Host.Set, so renaming such a field breaks the build here. The
/// builders only create objects; Host.LoadScene activates the roots afterwards, so Awake runs after
/// every field has been set.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// A layer number, not a mask: Level turns it into the mask 1 &lt;&lt; 6 = 64 for the movement
    /// controller.
    /// </summary>
    public const int GroundLayer = 6;
    /// <summary>
    /// Set once by Program.Start; every level's PlayerInputController gets this same asset.
    /// </summary>
    public static InputActionAsset Controls;

    public static void MainMenu()
    {
        // Each return to the menu builds another Managers, and the singletons' Awake destroys the
        // new copy, so the first one is kept.
        var managers = new GameObject("Managers");
        var levelManager = managers.AddComponent<LevelManager>();
        // The loading screen is a child of Managers, so it is kept with Managers across loads.
        var loading = Child(managers, "LoadingScreen", 1920, 0).AddComponent<LoadingScreenController>();
        Host.Set(levelManager, "loadingScreen", loading);
        var audio = managers.AddComponent<AudioController>();
        Host.Set(audio, "source", managers.AddComponent<AudioSource>());
        // The first name of each pair must match a private field of AudioController; the second is
        // the clip name that the audio source prints.
        foreach (var (field, clip) in new[] { ("jumpClip", "jump"), ("bounceClip", "bounce"), ("checkpointClip", "checkpoint"),
            ("changeLensClip", "change lens"), ("paintBucketClip", "paint bucket"), ("uiClickClip", "UI click") })
            Host.Set(audio, field, new AudioClip { name = clip });

        var menu = new GameObject("Menu").AddComponent<MenuController>();
        var buttons = Child(menu.gameObject, "Buttons");
        Button(buttons, "start");
        Button(buttons, "exit");
        var levelSelect = Child(menu.gameObject, "LevelSelect");
        // Starts inactive, so its buttons cannot be clicked and are not listed by Status until
        // something activates it.
        levelSelect.SetActive(false);
        Host.Set(menu, "buttons", buttons);
        Host.Set(menu, "levelSelect", levelSelect);
        // Button names "level 1" and "level 2" match the click argument, and levelIndex equals the
        // build index of Level1 and Level2.
        for (int level = 1; level <= 2; level++)
        {
            var button = Button(levelSelect, "level " + level);
            button.AddComponent<Image>();
            // Status prints this label's text after "level".
            Child(button, "Label").AddComponent<TMP_Text>();
            Host.Set(button.AddComponent<LevelSelectButtonController>(), "levelIndex", level);
        }

        var background = new GameObject("Background");
        var scroll = background.AddComponent<NewMonoBehaviourScript>();
        Host.Set(scroll, "_img", background.AddComponent<RawImage>());
        Host.Set(scroll, "x", 0.1f);
        Host.Set(scroll, "y", 0.05f);
    }

    /// <summary>
    /// The levels share one layout; only the paint bucket's colour differs.
    /// </summary>
    public static void Level1() => Level(PaintBucketController.PaintColor.Red);
    public static void Level2() => Level(PaintBucketController.PaintColor.Blue);

    static void Level(PaintBucketController.PaintColor bucketColor)
    {
        var player = new GameObject("Player") { tag = "Player" };
        player.transform.position = new Vector3(-5, 0.5f, 0);
        var body = player.AddComponent<Rigidbody2D>();
        player.AddComponent<BoxCollider2D>();
        Host.Set(player.AddComponent<PlayerController>(), "slimeSpriteRenderer", player.AddComponent<SpriteRenderer>());
        var movement = player.AddComponent<PlayerMovementController>();
        movement.rb = body;
        // A mask with only bit 6 set, matching the layer given to the ground and the colour block.
        movement.groundLayer = 1 << GroundLayer;
        Host.Set(player.AddComponent<PlayerInputController>(), "inputMap", Controls);
        Host.Set(player.AddComponent<PlayerAnimationController>(), "anim", player.AddComponent<Animator>());
        var hud = Child(player, "HUD");
        Host.Set(hud.AddComponent<ColorWheelController>(), "tintOverlay", hud.AddComponent<Image>());

        var tiles = new GameObject("Tiles").AddComponent<TilesController>();
        tiles.propMap = Child(tiles.gameObject, "Props").AddComponent<Tilemap>();
        tiles.bgPropMap = Child(tiles.gameObject, "BackgroundProps").AddComponent<Tilemap>();
        var spawns = new GameObject("Spawns").AddComponent<Tilemap>();
        // The spawn point sits 0.5 above the Spawns origin, and the spawn tile fills cell (0, 0).
        Child(spawns.gameObject, "SpawnPoint", 0, 0.5f).AddComponent<SpawnPointController>();
        spawns.SetTile(new Vector3Int(0, 0, 0), Tile<TileBase>("spawn"));

        // Centre (10, -1) and size 40 by 2 give a box from x -10 to 30 and y -2 to 0, so the
        // ground's top is y 0.
        Box("Ground", 10, -1, 40, 2).layer = GroundLayer;

        // A trigger, so the player passes through; its text child starts hidden and is handed to
        // SignController as a Canvas.
        var sign = Box("Sign", 3, 1, 2, 2, true);
        var text = Child(sign, "Text");
        text.AddComponent<TMP_Text>().text = "Q turns the lens";
        Host.Set(sign.AddComponent<SignController>(), "text", text.AddComponent<Canvas>());
        text.SetActive(false);

        // Centre (7.5, 0.5) and size 3 by 1 span x 6 to 9 and y 0 to 1, so the block rests on the
        // ground; it is static and on GroundLayer, like the ground.
        var block = Box("ColorBlock", 7.5f, 0.5f, 3, 1);
        block.layer = GroundLayer;
        var blockBody = block.AddComponent<Rigidbody2D>();
        blockBody.bodyType = RigidbodyType2D.Static;
        var colorBlock = block.AddComponent<ColorBlockController>();
        Host.Set(colorBlock, "rb", blockBody);
        Host.Set(colorBlock, "map", block.AddComponent<Tilemap>());

        var bucket = Box("PaintBucket", 12, 0.5f, 1, 1, true);
        var paint = bucket.AddComponent<PaintBucketController>();
        paint.currentColor = bucketColor;
        Host.Set(paint, "paintRenderer", bucket.AddComponent<SpriteRenderer>());
        // Each part name is also the name of the PaintBucketController field it fills, and each
        // part starts inactive.
        foreach (var part in new[] { "leftOut", "rightOut", "splash" })
        {
            var piece = Child(bucket, part);
            piece.AddComponent<SpriteRenderer>();
            piece.AddComponent<Animator>();
            piece.SetActive(false);
            Host.Set(paint, part, piece);
        }

        var checkpoint = Box("Checkpoint", 15, 1, 1, 2, true).AddComponent<CheckpointController>();
        Host.Set(checkpoint, "raisingTile", Tile<AnimatedTile>("raising"));
        Host.Set(checkpoint, "wavingTile", Tile<AnimatedTile>("waving"));
        // Later triggers along x: checkpoint 15, barrier 18, exit 22.
        Box("Barrier", 18, 0.25f, 1, 0.5f, true).AddComponent<Barrier>();
        Box("Exit", 22, 1, 1, 2, true).AddComponent<ExitController>();

        var camera = new GameObject("Camera").AddComponent<CameraContrller>();
        camera.transform.position = new Vector3(0, 0, -10);
        camera.maxWidth = 20;
        camera.maxHeight = 5;

        var pause = new GameObject("PauseMenu").AddComponent<PauseMenuController>();
        var panel = Child(pause.gameObject, "Panel");
        Button(panel, "resume");
        Button(panel, "menu");
        // Hidden at the start, so resume and menu can only be clicked once the panel is active.
        panel.SetActive(false);
        Host.Set(pause, "menuObject", panel);
    }

    /// <summary>
    /// The parent is set before localPosition, so x and y are offsets from the parent.
    /// </summary>
    static GameObject Child(GameObject parent, string name, float x = 0, float y = 0)
    {
        var child = new GameObject(name);
        child.transform.parent = parent.transform;
        child.transform.localPosition = new Vector3(x, y, 0);
        return child;
    }

    static GameObject Button(GameObject parent, string name)
    {
        var button = Child(parent, name);
        button.AddComponent<Button>();
        return button;
    }

    /// <summary>
    /// Places the box in world space, with a collider of the given size centred on that point;
    /// trigger boxes detect overlaps without blocking.
    /// </summary>
    static GameObject Box(string name, float x, float y, float width, float height, bool trigger = false)
    {
        var box = new GameObject(name);
        box.transform.position = new Vector3(x, y, 0);
        var collider = box.AddComponent<BoxCollider2D>();
        collider.size = new Vector2(width, height);
        collider.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// Tiles are ScriptableObjects, so they are made through CreateInstance; the name is what a
    /// tilemap prints for the tile.
    /// </summary>
    static T Tile<T>(string name) where T : TileBase, new()
    {
        var tile = ScriptableObject.CreateInstance<T>();
        tile.name = name;
        return tile;
    }
}
