/*
 * Builds each scene's objects in code and registers one builder per build index with the engine.
 * Make and Add create named objects at local positions. Common gives every scene a camera, a pause
 * manager and a UI with sliders, inactive panels and a vibration button. Each builder then fills
 * its manager's public fields with what it creates, and templates go under an inactive Prefabs
 * root so their scripts do not wake. The engine runs a builder with loading set, so Awake and
 * OnEnable come only after it returns, through the active roots.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// Creates in code the objects that each scene would hold, one builder for each build index:
/// 0 the menu, 1 the sliding grid puzzle, 2 the jigsaw, 3 the shape matching game, 4 the shape puzzle.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Engine.Register(0, Menu);
        Engine.Register(1, Grid);
        Engine.Register(2, Jigsaw);
        Engine.Register(3, Matching);
        Engine.Register(4, ShapePuzzle);
    }

    /// <summary>
    /// The parent is set before the position, so x and y are local to it. Passing active = false
    /// keeps the object and its subtree asleep when the new roots are activated.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, bool active = true)
    {
        var made = new GameObject(name);
        made.transform.SetParent(parent, false);
        made.transform.localPosition = new Vector3(x, y, 0);
        made.SetActive(active);
        return made;
    }

    /// <summary>
    /// Each call makes a new object holding one component; to add more to that object, call
    /// AddComponent on it.
    /// </summary>
    static T Add<T>(string name, Transform parent = null, float x = 0, float y = 0) where T : Component
    {
        return Make(name, parent, x, y).AddComponent<T>();
    }

    /// <summary>What every scene holds.</summary>
    static UI_Manager Common()
    {
        Add<Camera>("Main Camera");
        Add<PauseManager>("PauseMenu");
        UI_Manager ui = Add<UI_Manager>("UI");
        ui.MusicSlider = Add<Slider>("MusicSlider", ui.transform);
        ui.SFXSlider = Add<Slider>("SFXSlider", ui.transform);
        ui.MusicSlider.value = ui.SFXSlider.value = 1;
        ui.Setting_Panel = Make("SettingPanel", ui.transform, active: false);
        // The Victory panel is built inactive and handed to the manager of each game scene.
        ui.Victory = Make("Victory", ui.transform, active: false);
        ui.vibration_btn = Add<Image>("VibrationButton", ui.transform);
        ui.button_txt = Add<TextMeshProUGUI>("Label", ui.vibration_btn.transform);
        return ui;
    }

    static void Menu()
    {
        GameObject manager = Make("GameManager");
        // Only the menu builder creates the GameManager object and its Dnd script; the other
        // builders make none.
        manager.AddComponent<GameManager>().audioMixer = new AudioMixer();
        manager.AddComponent<Dnd>();
        Common();
        ExtraAnimation menu = Add<ExtraAnimation>("Menu");
        menu.LoaderBar = Make("LoaderBar", menu.transform, active: false);
    }

    static void Grid()
    {
        UI_Manager ui = Common();
        Add<GridManager>("GridManager").levelObject = Make("LevelSelect");
        GridPuzzleManager puzzle = Add<GridPuzzleManager>("GridPuzzleManager");
        Transform prefabs = Make("Prefabs", active: false).transform;
        puzzle.GridParents = new GameObject[3];
        puzzle.PiecePrefabs = new GameObject[3];
        // i = 0, 1, 2 gives sizes 3x3, 4x4 and 5x5; for example, i = 2 makes Grid5x5 and Piece5x5.
        for (int i = 0; i < 3; i++)
        {
            string size = (i + 3) + "x" + (i + 3);
            // Every grid parent is an inactive root at (-2, 2), and its layout places active
            // children from there, one cell apart, with rows going down.
            puzzle.GridParents[i] = Make("Grid" + size, null, -2, 2, false);
            puzzle.GridParents[i].AddComponent<GridLayoutGroup>();
            puzzle.PiecePrefabs[i] = Tile("Piece" + size, prefabs);
            Add<Image>("Picture", Make("Frame", puzzle.PiecePrefabs[i].transform).transform);
        }
        puzzle.PlaceHolderPrefab = Make("PlaceHolder", prefabs);
        puzzle.EmptyPrefab = Tile("Empty", prefabs);
        // The empty tile's image is disabled, so Show reports it as hidden.
        puzzle.EmptyPrefab.AddComponent<Image>().enabled = false;
        puzzle.victory = ui.Victory;
        puzzle.RayLength = 1;
        puzzle.time = 0.3f;

        Reference_Image reference = Add<Reference_Image>("Reference");
        reference.Reference_Panel = Make("ReferencePanel", reference.transform);
        reference.Reference_Panel.AddComponent<Animator>();
        reference.ref_Image_Obj = Add<Image>("ReferenceImage", reference.Reference_Panel.transform);
        // Just under the bottom-left cell of the 5x5 board; the ray reaches that of the 3x3 one.
        DirectionProbe probe = Add<DirectionProbe>("Probe", null, -2, -3);
        // From y -3, a ray of 3 ends at y 0. With one-unit cells, the 3x3 board's bottom row is at
        // 2 - 2 = 0 and the 5x5's at 2 - 4 = -2.
        probe.RayLength = 3;
        // Deactivated after creation, so the load wakes no probe script; its Awake and Start wait
        // until it is activated.
        probe.gameObject.SetActive(false);
    }

    static GameObject Tile(string name, Transform parent)
    {
        GameObject tile = Make(name, parent);
        // 0.9 leaves a 0.1 gap between tiles one unit apart, so neighbouring colliders do not
        // overlap.
        tile.AddComponent<BoxCollider2D>().size = new Vector2(0.9f, 0.9f);
        tile.AddComponent<AudioSource>().clip = new AudioClip("slide");
        tile.AddComponent<GridPuzzlePiece>();
        return tile;
    }

    static void Jigsaw()
    {
        UI_Manager ui = Common();
        JigsawManager manager = Add<JigsawManager>("JigsawManager");
        manager.levelObject = Make("LevelSelect");
        // Pieces starts inactive, and so does every level object built under it.
        manager.pieceParent = Make("Pieces", active: false);
        Make("TempObject");
        Transform prefabs = Make("Prefabs", active: false).transform;
        for (int i = 0; i < 3; i++)
        {
            // Trays sit at x = 2i - 2, that is -2, 0 and 2, all at y -4.
            manager.Placeholder.Add(Make("Tray" + i, null, 2 * i - 2, -4));
        }
        // Piece counts for levels 0, 1 and 2; the loop below builds that many pivots and piece
        // templates per level.
        int[] pieces = { 4, 6, 9 };
        manager.level_Object = new GameObject[3];
        for (int level = 0; level < 3; level++)
        {
            GameObject levelObject = manager.level_Object[level] = Make("Level" + level, manager.pieceParent.transform, active: false);
            JigsawSpawner spawner = levelObject.AddComponent<JigsawSpawner>();
            levelObject.AddComponent<AudioSource>();
            spawner.clickClip = new AudioClip("click");
            spawner.placedClip = new AudioClip("placed");
            spawner.fadedImage = Add<Image>("Faded", levelObject.transform).gameObject;
            spawner.victory = ui.Victory;
            for (int k = 0; k < pieces[level]; k++)
            {
                // Pivot k sits in column k % 3 and row k / 3 (integer division), 1.5 apart: k = 4
                // gives (0, 2) and k = 8 gives (1.5, 0.5).
                spawner.PlaceHolder_Pivot.Add(Make("Pivot" + k, levelObject.transform, k % 3 * 1.5f - 1.5f, 3.5f - k / 3 * 1.5f).transform);
                GameObject piece = Make("Level" + level + "Piece" + k, prefabs);
                Make("Back", piece.transform);
                GameObject picture = Make("Piece" + k, piece.transform);
                picture.AddComponent<PieceMove>().ShapeIndex = k;
                picture.AddComponent<BoxCollider2D>();
                Add<Image>("Picture", picture.transform);
                spawner.PieceImage_Spawner.Add(piece);
            }
        }
    }

    /// <summary>The camera, with a 1080 x 1920 px background whose width it fits.</summary>
    static void Fit()
    {
        // Camera.main must already exist, so Common has to run before Fit.
        CamCollider fit = Camera.main.gameObject.AddComponent<CamCollider>();
        fit.BgRect = Add<SpriteRenderer>("Background");
        // 1080 x 1920 pixels at the default 100 pixels per unit make a background of 10.8 by 19.2
        // units.
        fit.BgRect.sprite = Sprite.Create(new Texture2D(1080, 1920) { name = "Background" }, new Rect(Vector2.zero, new Vector2(1080, 1920)), Vector2.zero);
    }

    static void Matching()
    {
        UI_Manager ui = Common();
        Fit();
        Spawner spawner = Add<Spawner>("Spawner");
        spawner.gameObject.AddComponent<AudioSource>();
        spawner.victoryClip = new AudioClip("victory");
        spawner.victory = ui.Victory;
        spawner.EmptyObjects = Make("EmptyObjects").transform;
        spawner.MainObjects = Make("MainObjects").transform;
        Transform shadows = Make("Shadows").transform;
        Transform labels = Make("Labels").transform;
        spawner.emptyPlace = new GameObject[3];
        spawner.emptyParent = new GameObject[3];
        spawner.MainShape = new GameObject[3];
        spawner.ShapeText = new TextMeshProUGUI[3];
        for (int i = 0; i < 3; i++)
        {
            // Column i is at x = 3i - 3 (-3, 0, 3), with slots at y 3, labels at 1.5, shapes at -3
            // and shadows at -6.
            spawner.emptyParent[i] = Make("Parent" + i, spawner.EmptyObjects, 3 * i - 3, 3);
            GameObject slot = spawner.emptyPlace[i] = Make("Slot" + i, spawner.emptyParent[i].transform);
            slot.tag = "Empty Slot";
            // Slot i and shape i receive the same index i.
            slot.AddComponent<EmptySlot>().placeholderIndex = i;
            spawner.PlaceHolder_Collector.Add(slot.AddComponent<SpriteRenderer>());

            GameObject shape = spawner.MainShape[i] = Make("Shape" + i, spawner.MainObjects, 3 * i - 3, -3);
            shape.tag = "Draggable";
            spawner.Mainshape_Collector.Add(shape.AddComponent<SpriteRenderer>());
            shape.AddComponent<AudioSource>();
            OriginalObject original = shape.AddComponent<OriginalObject>();
            original.ObjectIndex = i;
            original.click = new AudioClip("click");
            original.PlacedClip = new AudioClip("placed");

            spawner.Shadow_Collector.Add(Add<SpriteRenderer>("Shadow" + i, shadows, 3 * i - 3, -6));
            spawner.ShapeText[i] = Add<TextMeshProUGUI>("Label" + i, labels, 3 * i - 3, 1.5f);
        }
    }

    static void ShapePuzzle()
    {
        UI_Manager ui = Common();
        Fit();
        LevelSpawner spawner = Add<LevelSpawner>("LevelSpawner");
        spawner.gameObject.AddComponent<AudioSource>();
        spawner.clickClip = new AudioClip("click");
        spawner.placedClip = new AudioClip("placed");
        spawner.completedClip = new AudioClip("completed");
        spawner.victory = ui.Victory;
        Transform prefabs = Make("Prefabs", active: false).transform;
        for (int shape = 0; shape < 2; shape++)
        {
            GameObject root = Make("Shape" + shape, prefabs);
            // Shape s has s + 2 parts: two for Shape0 and three for Shape1.
            for (int k = 0; k < shape + 2; k++)
            {
                // Outline k sits at x = 2k - 2 and y 2. Its piece is at local (0, -5) below it, so
                // at y -3 when the roots sit at the origin.
                Transform outline = Add<SpriteRenderer>("Outline" + k, root.transform, 2 * k - 2, 2).transform;
                GameObject piece = Make("Piece" + k, outline, 0, -5);
                MainPiece main = Add<MainPiece>("Part" + k, piece.transform);
                main.parentObject = outline;
                main.pieceObject = piece;
                main.gameObject.AddComponent<SpriteRenderer>();
                main.gameObject.AddComponent<BoxCollider2D>();
            }
            spawner.Prefabs.Add(root);
        }
    }
}
