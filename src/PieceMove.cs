/*
 * Drags one jigsaw piece and places it. A press remembers the piece's parent and grandparent and
 * resizes it. A drag moves it under TempObject by the pointer's travel from its start. A release
 * within one world unit of the pivot at ShapeIndex snaps it there, moves it under that pivot, asks
 * JigsawSpawner for a win check and spawns the next prefab. isDragging turns true on a snap and
 * from then on marks a placed piece.
 */
using UnityEngine;
using UnityEngine.UI;

public class PieceMove : MonoBehaviour
{
    /// <summary>
    /// Captured when the component is created, so a JigsawSpawner must already have run Awake,
    /// which happens before its Start spawns pieces.
    /// </summary>
    JigsawSpawner spawner = JigsawSpawner.Instance;

    public Vector3 startPos;
    public Vector3 PositionA;
    public Vector3 PositionB;
    public bool isDragging;

    private RectTransform rt;
    public int ShapeIndex;

    public GameObject TempObject;
    public Transform parent;
    public Transform Mainparent;
    public Transform Spawnparent;
    void Start()
    {
        rt = GetComponent<RectTransform>();
        // A scene object named TempObject must exist and be active for Find to return it.
        TempObject = GameObject.Find("TempObject");
        startPos = transform.position;
        // The original parent, restored by Retry.
        Spawnparent = transform.parent;
    }
    void OnMouseDown()
    {
        if (GameManager.Instance.IsGameInterruted) return;

        parent = transform.parent;
        Mainparent = parent.parent;
        if (!isDragging)
        {
            ObjectSize();
        }
        PositionA = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        JigsawSpawner.Instance.audioSource.clip = JigsawSpawner.Instance.clickClip;
        JigsawSpawner.Instance.audioSource.Play();
    }
    void OnMouseDrag()
    {
        if (GameManager.Instance.IsGameInterruted) return;

        if (!isDragging)
        {
            transform.SetParent(TempObject.transform);
            PositionB = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // Example: a startPos of (0, 0, 0) and a pointer moved 2 units to the right give (2,
            // 0, 0).
            Vector3 mouseMove = PositionB - PositionA;
            transform.position = startPos + mouseMove;
        }


    }
    private void OnMouseUp()
    {
        // A placed piece stays placed; a drag cut short by a pause goes back to its spawn slot.
        if (isDragging) return;
        if (GameManager.Instance.IsGameInterruted)
        {
            Retry();
            return;
        }
        // ShapeIndex must be a valid index into PlaceHolder_Pivot; it decides which target this
        // piece accepts.
        Vector2 pivotPosition = spawner.PlaceHolder_Pivot[ShapeIndex].transform.position;
        print(ShapeIndex);
        if (Vector2.Distance(transform.position, pivotPosition) < 1f)
        {
            transform.position = spawner.PlaceHolder_Pivot[ShapeIndex].transform.position;
            isDragging = true;
            ObjectSize();
            // The piece goes back under its old parent, and that parent moves under the pivot,
            // which gives the pivot the child CheckAllChildren looks for.
            transform.SetParent(parent.transform);
            transform.parent.SetParent(spawner.PlaceHolder_Pivot[ShapeIndex].transform);

            if(isDragging)
            {
                JigsawSpawner.Instance.audioSource.clip = JigsawSpawner.Instance.placedClip;
                JigsawSpawner.Instance.audioSource.Play();
            }
            JigsawSpawner.Instance.CheckAllChildren();
            // Pieces beyond the placeholders are spawned one at a time. With 3 placeholders and 8
            // prefabs, the first placement spawns prefab 3 under Mainparent and raises
            // SpawnedCount to 4, and this continues until all 8 exist.
            if (spawner.InstantiatedObj.Count < spawner.PieceImage_Spawner.Count)
            {
                parent.transform.GetChild(0).gameObject.SetActive(false);
                GameObject go = Instantiate(spawner.PieceImage_Spawner[spawner.SpawnedCount], Mainparent.position, Quaternion.identity, Mainparent.transform);
                go.transform.GetChild(1).GetChild(0).GetComponent<Image>().sprite = JigsawManager.Instance.JigsawImage_Collection[JigsawManager.Instance.imageIndex];
                spawner.InstantiatedObj.Add(go);
                spawner.SpawnedCount = spawner.InstantiatedObj.Count;
            }
        }
        else
        {
            transform.position = startPos;
            transform.SetParent(parent.transform);
            if (UI_Manager.Instance.vibration)
            {
                print("vibrated");
                Handheld.Vibrate();
            }

            // 183 is the resting size, and Retry uses it too.
            rt.sizeDelta = new Vector2(183, 183);
        }
    }
    /// <summary>
    /// The size depends on which level object is active and on the mouse button state in the
    /// current frame. Called from OnMouseDown, it sees the button going down and sets 220, or 190
    /// on level 2. After a snap, it sees the button going up and sets 295 on level 0 once placed,
    /// 220 on level 1 or 175 on level 2. If none of the first three level objects is active, it
    /// changes nothing.
    /// </summary>
    public void ObjectSize()
    {
        if (JigsawManager.Instance.level_Object[0].activeInHierarchy)
        {
            if (Input.GetMouseButtonDown(0))
            {
                rt.sizeDelta = new Vector2(220, 220);
            }
            else if(Input.GetMouseButtonUp(0) && isDragging)
            {
                rt.sizeDelta = new Vector2(295, 295);
            }
        }
        else if (JigsawManager.Instance.level_Object[1].activeInHierarchy)
        {
            if (Input.GetMouseButtonDown(0))
            {
                rt.sizeDelta = new Vector2(220, 220);
            }
            else if (Input.GetMouseButtonUp(0))
            {
                rt.sizeDelta = new Vector2(220, 220);
            }
        }
        else if (JigsawManager.Instance.level_Object[2].activeInHierarchy)
        {
            if (Input.GetMouseButtonDown(0))
            {
                rt.sizeDelta = new Vector2(190, 190);
            }
            else if (Input.GetMouseButtonUp(0))
            {
                rt.sizeDelta = new Vector2(175, 175);
            }
        }
    }
    public void Retry()
    {
        transform.parent = Spawnparent;
        // Clearing isDragging lets the piece be picked up again; a zero anchoredPosition centres
        // it on its spawn parent's anchor.
        isDragging = false;
        transform.GetComponent<RectTransform>().sizeDelta = new Vector2(183, 183);
        transform.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
    }

}
