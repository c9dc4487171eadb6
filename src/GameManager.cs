/*
 * Holds state and scene control shared by the puzzle scenes: Awake sets the static Instance, keeps
 * the app running in the background with the screen awake, and reads the saved jigsaw and grid
 * image indexes. Other scripts set flags such as IsRetry, isNext and LastSelectMode, then call
 * ReloadScene or LoadScene, and read those flags back in the next scene's Start. After every scene
 * load the PauseMenu reference is looked up again, and Escape opens it. Piece and drag handlers
 * check IsGameInterruted to ignore input while a pause, settings or victory panel is showing.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using DG.Tweening;

using JigsawPuzzle;


public class GameManager : PuzzleUtiliy
{
    public static GameManager Instance;

    public AudioMixer audioMixer;
    public int MainMenuButtonSceneIndex;
    public int LastImageIndex;
    public int JigsawLastImageIndex;
    public int GridLastImageIndex;
    public int LastLoadedMode;

    public bool IsRetry;
    public bool isNext;
    public int LastSelectMode;
    public int vib_Value;
    public GameObject PauseMenu;

    private GameManager()
    {
    }

    /// <summary>
    /// True while the pause object, the settings panel or the victory panel is active; input
    /// handlers return early on it.
    /// </summary>
    public bool IsGameInterruted
    {
        get
        {
            return PauseManager.Instance.gameObject.activeSelf ||
                   UI_Manager.Instance.Setting_Panel.activeSelf ||
                   UI_Manager.Instance.Victory.activeSelf;
        }
    }


    void Awake()
    {
        Instance = this;

        Application.runInBackground = true;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // GetInt falls back to 0 when the key has never been saved, so a first launch starts at
        // image 0.
        JigsawLastImageIndex = PlayerPrefs.GetInt(JIGSAW_LASTIMAGE_INDEX, 0);

        GridLastImageIndex = PlayerPrefs.GetInt(Grid_LASTIMAGE_INDEX, 0);


    }

    private void Start()
    {
        print(LastImageIndex);
    }

    public void CacheMainMenuScene(int sceneindex)
    {
        MainMenuButtonSceneIndex = sceneindex;
    }

    private void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            print("P");
            // The reference must already exist; OnSceneLoaded refreshes it after each load.
            PauseMenu.SetActive(true);


        }
    }

    /// <summary>
    /// loads particular scene (mode)
    /// </summary>
    /// <param name="sceneindex">scene index</param>
    public void LoadScene(int sceneindex)
    {
        LastSelectMode = -1;
        SceneManager.LoadScene(sceneindex);
    }

    public void ReloadScene()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
    /// <summary>
    /// cache image by last index;
    /// </summary>
    /// <param name="imageindex"></param>
    public void RetryImageIndex(int imageindex)
    {
        LastImageIndex = imageindex;
    }

    /// <summary>
    ///  loads main menu Scene
    ///  reset image last index value to -1
    /// </summary>
    public void ReturnToMainMenu()
    {
        LastImageIndex = -1;
        SceneManager.LoadScene(0);
    }

    public void QuitApp()
    {
        Application.Quit();
        print("Exit");

    }
    private void OnEnable()
    {

        // Paired with the removals in OnDestroy so a destroyed manager is no longer called on
        // later loads.
        SceneManager.sceneLoaded += OnSceneLoaded;
        SceneManager.sceneUnloaded += OnSceneUnLoaded;

    }

    private void OnDestroy()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
        SceneManager.sceneUnloaded -= OnSceneUnLoaded;
    }




    void OnSceneLoaded(Scene scene, LoadSceneMode sceneMode)
    {
        // Passing true includes inactive objects, so the pause menu is found while hidden; the
        // lookup is repeated each load because the previous scene's object is gone.
        PauseMenu = FindObjectOfType<PauseManager>(true).gameObject;
        print("OnSceneLoaded");
    }
    void OnSceneUnLoaded(Scene scene)
    {
        print("OnSceneUnLoaded");


    }

}
