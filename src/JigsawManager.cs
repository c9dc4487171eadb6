/*
 * Chooses which puzzle picture and level mode a jigsaw scene shows, and carries that choice across
 * scene reloads. Start loads every sprite from one Resources folder, whose order fixes what each
 * image index means. It then reads the flags that Retry or Next left on GameManager before
 * reloading: both show the saved mode's level object and rerun its JigsawSpawner, and Next also
 * moves on to the following picture. The final index is written back to GameManager and
 * PlayerPrefs.
 */
using JigsawPuzzle;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class JigsawManager : PuzzleUtiliy
{
    public static JigsawManager Instance;
    public List<Sprite> JigsawImage_Collection = new List<Sprite>();
    public List<GameObject> Placeholder = new List<GameObject>();
    public GameObject[] level_Object;
    public GameObject[] level_Prefab;

    public GameObject temp;
    public int imageIndex;

    public GameObject levelObject, pieceParent;
    JigsawManager() { }
    
    private void Start()
    {
        imageIndex = PlayerPrefs.GetInt(JIGSAW_LASTIMAGE_INDEX);
        print(imageIndex);
        print("GameManager.Instance.LastSelectMode: "+ GameManager.Instance.LastSelectMode);
        // Instance has to be set before the JigsawSpawner.Start calls below, because they read the
        // image list and index through it.
        Instance = this;
        JigsawImage_Collection = Resources.LoadAll<Sprite>("Jigssow_&_Grid_Puzzle/").ToList();
        
        if(GameManager.Instance.IsRetry)
        {
            levelObject.SetActive(false);
            pieceParent.SetActive(true);
            print("LastSelectMode IF");
            // LastSelectMode indexes level_Object; a value below 0 skips spawning.
            if(GameManager.Instance.LastSelectMode>-1){
                level_Object[GameManager.Instance.LastSelectMode].SetActive(true);
                level_Object[GameManager.Instance.LastSelectMode].GetComponent<JigsawSpawner>().Start();
                imageIndex = GameManager.Instance.JigsawLastImageIndex;
                GameManager.Instance.IsRetry = false;
            }
            
        }
        if (GameManager.Instance.isNext)
        {
            levelObject.SetActive(false);
            pieceParent.SetActive(true);
            if (GameManager.Instance.LastSelectMode > -1)
            {
                level_Object[GameManager.Instance.LastSelectMode].SetActive(true);
                level_Object[GameManager.Instance.LastSelectMode].GetComponent<JigsawSpawner>().Start();
                // Advances and wraps around: with 5 images, index 2 becomes 3 and index 4 becomes
                // 0.
                if (imageIndex < JigsawImage_Collection.Count-1)
                {
                    imageIndex += 1;
                }
                else
                {
                    print("LastSelectMode else IF");
                    imageIndex = 0;
                }
                GameManager.Instance.isNext = false;
            }
        }
        else
        {
            print("LastSelectMode else");
            imageIndex = PlayerPrefs.GetInt(JIGSAW_LASTIMAGE_INDEX);
        }
        GameManager.Instance.JigsawLastImageIndex = imageIndex;
        PlayerPrefs.SetInt(JIGSAW_LASTIMAGE_INDEX, imageIndex);
    }

    public void CacheLevelMode(int modeIndex)
    {
        // Only stored here; Start reads it after the next reload to pick the level object.
        GameManager.Instance.LastSelectMode = modeIndex;
    }
    public void Retry()
    {
        // Retry and Next only record state and reload; the real work happens in Start of the
        // reloaded scene, which resets the flag once it acts on it.
        GameManager.Instance.JigsawLastImageIndex = imageIndex;
        GameManager.Instance.IsRetry = true;
        GameManager.Instance.ReloadScene();
    }
    public void Next()
    {
        GameManager.Instance.JigsawLastImageIndex = imageIndex;
        GameManager.Instance.isNext = true;
        GameManager.Instance.ReloadScene();
    }
    
}
