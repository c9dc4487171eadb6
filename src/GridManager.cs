/*
 * Prepares each grid-puzzle scene: Awake loads every texture under one Resources folder, and Start
 * picks which image the level uses. A retry replays the cached mode, while a next clears the
 * current pieces and placeholders, advances to the following image and replays the mode. The
 * chosen index is written back to GameManager and PlayerPrefs. Retry and Next only set a flag on
 * GameManager and reload the scene, so the work happens in the Start of the reloaded scene.
 */
using JigsawPuzzle;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GridManager : PuzzleUtiliy
{
    public static GridManager Instance { get; private set; }

    public GameObject[] level_Object;

    public GameObject levelObject;

    public Texture2D[] ImageTexture;

    public int LastImageIdx;

    public string prefs;

    private GridManager()
    {
    }

    private void Awake()
    {
        Instance = this;
        prefs = "lastImageIndex";
        // ImageTexture is indexed by LastImageIdx, so the saved index must stay below the number
        // of textures found here.
        ImageTexture = Resources.LoadAll<Texture2D>("Jigssow_&_Grid_Puzzle/");

    }

    private void Start()
    {
        LastImageIdx = PlayerPrefs.GetInt(Grid_LASTIMAGE_INDEX, 0);

        if (GameManager.Instance.IsRetry)
        {
            levelObject.SetActive(false);
            // LastSelectMode holds the side length cached by CacheLevelMode, which Level itself
            // calls.
            GridPuzzleManager.Instance.Level(GameManager.Instance.LastSelectMode);
            LastImageIdx = GameManager.Instance.GridLastImageIndex;

            // Each flag is cleared once consumed so later plain loads of the scene skip these
            // branches.
            GameManager.Instance.IsRetry = false;
        }
        if (GameManager.Instance.isNext)
        {

            levelObject.SetActive(false);

            // Pieces and placeholders are destroyed and the lists emptied before Level, which
            // appends to both lists.
            foreach (var item in GridPuzzleManager.Instance.Placeholder)
                Destroy(item.gameObject);

            GridPuzzleManager.Instance.Placeholder.Clear();

            foreach (var item in GridPuzzleManager.Instance.gridPuzzlePieces)
                Destroy(item.gameObject);

            GridPuzzleManager.Instance.gridPuzzlePieces.Clear();
            // The index wraps: with 10 textures, index 9 goes back to 0 and any lower index steps
            // up by one.
            if (LastImageIdx < ImageTexture.Length - 1)            
                LastImageIdx++;            
            else            
                LastImageIdx = 0;


            GridPuzzleManager.Instance.Level(GameManager.Instance.LastSelectMode);
            GameManager.Instance.isNext = false;
        }
        else
        {
            print("LastSelectMode else");
            LastImageIdx = PlayerPrefs.GetInt(Grid_LASTIMAGE_INDEX);

        }
        // Both stores get the final index so the next reload and the next launch start from the
        // same image.
        GameManager.Instance.GridLastImageIndex = LastImageIdx;
        PlayerPrefs.SetInt(Grid_LASTIMAGE_INDEX, LastImageIdx);
    }


    public void CacheLevelMode(int modeIndex)
    {
        GameManager.Instance.LastSelectMode = modeIndex;
    }

    public void Retry()
    {
        GameManager.Instance.IsRetry = true;
        GameManager.Instance.ReloadScene();
    }

    public void Next()
    {
        GameManager.Instance.isNext = true;
        GameManager.Instance.ReloadScene();
    }
}
