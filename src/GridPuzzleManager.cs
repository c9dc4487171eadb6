/*
 * Builds and judges a sliding-tile puzzle. Level(n), for n of 3, 4 or 5, activates the matching
 * grid, creates n*n placeholders, cuts the current image into n*n square sprites, fills all but
 * the last placeholder with pieces, puts a piece named "empty" in the last one, and shuffles the
 * real pieces. Each piece stores the placeholder it belongs in; after every move a piece calls
 * CheckPiecesAreSerialised, which shows the hidden last tile and schedules Victory once every
 * piece is home.
 */
using System.Linq;
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GridPuzzleManager : MonoBehaviour
{
    /// <summary>
    /// Each value is the side length, so casting to int gives the rows and columns, and the value
    /// minus 3 indexes GridParents and PiecePrefabs.
    /// </summary>
    public enum GridPuzzleType
    {
        _3x3 = 3,
        _4x4 = 4,
        _5x5 = 5
    }
    public static GridPuzzleManager Instance;

    public GridPuzzleType gridPuzzleType;

    public Transform GridParent;
    public List<GridPuzzlePiece> gridPuzzlePieces = new List<GridPuzzlePiece>();
    public List<RectTransform> Placeholder = new List<RectTransform>();

    public Vector2 rectPosition;
    public Vector2 rectSize;
    public Vector2 newPivot;
    public GridLayoutGroup gridLayout;
    public Sprite[] RImg;

    public float RayLength;
    public bool isShuffled;
    public bool isLevel_complete;
    public int lastEnumIndex;
    public string URI;
    public Texture2D image;
    public float time;
    public int EmptyPlaceholder;

    public GameObject PlaceHolderPrefab;
    public GameObject EmptyPrefab;
    public GameObject victory;
    public GameObject[] GridParents;
    public GameObject[] PiecePrefabs;


    public Sprite[] GridPuzzleSprites;

    private GridPuzzleManager()
    {
    }

    // ------------------------------------------------------------

    public void Awake()
    {
        Instance = this;

        gridPuzzleType = GridPuzzleType._3x3;

    }


    public void CheckPiecesAreSerialised()
    {
        foreach (var p in Placeholder)
        {
            // Stops at the first placeholder whose child was made for a different slot; the empty
            // piece carries index n*n-1, so it too must sit in the last placeholder.
            if (p.GetSiblingIndex() != p.GetChild(0).GetComponent<GridPuzzlePiece>().MyPlaceHolderIndex)
                return;
        }
        // The lookup depends on the name set in Level; turning its Image on reveals the last tile
        // to complete the picture.
        GameObject.Find("empty").transform.GetComponent<Image>().enabled = true;
        print("Game Finish");

        // Invoke calls Victory by name after a 0.5 second delay.
        Invoke("Victory", 0.5f);
    }

    private void Shuffle()
    {
        List<GridPuzzlePiece> tmpList = new List<GridPuzzlePiece>();


        // The loop walks a copy because it removes from gridPuzzlePieces; each pass moves one
        // random remaining piece into tmpList.
        foreach (var itemInGridInfo in gridPuzzlePieces.ToList())
        {
            int rndIndex = UnityEngine.Random.Range(0, gridPuzzlePieces.Count);
            tmpList.Add(gridPuzzlePieces[rndIndex]);
            gridPuzzlePieces.RemoveAt(rndIndex);

        }
        // With the empty cell fixed last, only an even order of the pieces can be solved, so an
        // odd one trades the first two.
        int inversions = 0;
        for (int i = 0; i < tmpList.Count; i++)
        {
            for (int j = i + 1; j < tmpList.Count; j++)
            {
                if (tmpList[i].MyPlaceHolderIndex > tmpList[j].MyPlaceHolderIndex) inversions++;
            }
        }
        // Example: home indices [2,0,1] have two inversions and stay; [1,0,2] has one and becomes
        // [0,1,2].
        if (inversions % 2 == 1) tmpList.Reverse(0, 2);
        gridPuzzlePieces = tmpList;
        for (int i = 0; i < gridPuzzlePieces.Count; i++)
        {
            // Passing false keeps local values, so the layout group places each piece in its new
            // cell; the empty piece is not in the list and stays in the last placeholder.
            gridPuzzlePieces[i].transform.SetParent(Placeholder[i], false);
        }
        isShuffled = true;
    }


    public void Level(int gridType)
    {
        GridManager.Instance.CacheLevelMode(gridType);
        print(gridType - 3 + " | " + gridType);

        gridPuzzleType = (GridPuzzleType)gridType;
        // gridType must be 3, 4 or 5, or these array lookups fall outside GridParents and
        // PiecePrefabs.
        GridParents[gridType - 3].SetActive(true);
        GameObject Placeholderobj;
        int PlaceholderCount = (int)gridPuzzleType * (int)gridPuzzleType;
        print(PlaceholderCount + "|" + (int)gridPuzzleType * (int)gridPuzzleType);

        //Create Placehoders
        for (int i = 0; i < PlaceholderCount; i++)
        {
            Placeholderobj = Instantiate(PlaceHolderPrefab, GridParents[gridType - 3].transform);
            Placeholder.Add(Placeholderobj.GetComponent<RectTransform>());
        }


        image = GridManager.Instance.ImageTexture[GridManager.Instance.LastImageIdx];

        Reference_Image.Instance.ref_Image_Obj.sprite = Sprite.Create(image, new Rect(Vector2.zero, new Vector2(image.width, image.height)), Vector2.zero);


        var ImageRect = new Vector2(image.width, image.height);
        // Example: a 900x900 image on a 3x3 grid gives 300x300 cells.
        rectSize = ImageRect / (float)gridPuzzleType;
        

        gridLayout = GridParents[gridType - 3].GetComponent<GridLayoutGroup>();
        gridLayout.constraintCount = (int)gridPuzzleType;

        //Creating Sprites
        if (rectSize.x != rectSize.y)
        {
            Debug.Log("Image Ratio miss match");
            return;
        }
        GridPuzzleSprites = new Sprite[PlaceholderCount];

        PlaceholderCount = 0;

        // Rows run from the top because sprite rects start at the texture's bottom-left; on 3x3
        // with 300 cells, row 2, col 0 is the rect at (0,600), the top-left tile, which becomes
        // sprite 0.
        for (int row = (int)gridPuzzleType - 1; row >= 0; row--)
        {
            for (int col = 0; col < (int)gridPuzzleType; col++)
            {
                // Both coordinates use rectSize.x, which equals rectSize.y past the check above.
                rectPosition = new Vector2(rectSize.x * col, rectSize.x * row);


                // PlaceholderCount is reused as the running sprite index and ends back at n*n.
                GridPuzzleSprites[PlaceholderCount++] = Sprite.Create(image, new Rect(rectPosition, rectSize), newPivot, 100.0f);

            }

        }


        //Create puzzle game Object
        for (int i = 0; i < PlaceholderCount - 1; i++)
        {
            // Piece i gets sprite i and home slot i; the last sprite is kept for the empty piece.
            var obj = Instantiate(PiecePrefabs[gridType - 3], Placeholder[i].transform);
            obj.GetComponent<GridPuzzlePiece>().MySprite(GridPuzzleSprites[i]);
            obj.GetComponent<GridPuzzlePiece>().MyPlaceHolderIndex = i;
            gridPuzzlePieces.Add(obj.GetComponent<GridPuzzlePiece>());

        }

        Placeholderobj = Instantiate(EmptyPrefab, Placeholder[PlaceholderCount - 1].transform);
        // The empty piece's home index is n*n-1, one past the last real piece.
        Placeholderobj.GetComponent<GridPuzzlePiece>().MyPlaceHolderIndex = gridPuzzlePieces.Count;
        Placeholderobj.GetComponent<Image>().sprite = GridPuzzleSprites[GridPuzzleSprites.Length - 1];
        Placeholderobj.name = "empty";
        // Shuffling after the empty piece exists moves only the listed real pieces.
        Shuffle();



    }

    public void Victory()
    {

        victory.SetActive(true);
    }

}
