/*
 * Lays out the jigsaw pieces for the current level and detects completion. Start shuffles the
 * piece prefabs, shows the chosen picture as a faded backdrop and spawns one piece per
 * JigsawManager placeholder. PieceMove then spawns further pieces using SpawnedCount and calls
 * CheckAllChildren after each placement.
 */
using JigsawPuzzle;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class JigsawSpawner : MonoBehaviour
{
    public static JigsawSpawner Instance;
    public List<GameObject> PieceImage_Spawner =new List<GameObject>();
    public List<Transform> PlaceHolder_Pivot =new List<Transform>();
    public List<GameObject> InstantiatedObj = new List<GameObject>();

    public GameObject fadedImage;
    public GameObject victory;
    public int SpawnedCount;
    public Sprite[] AllSprite;
    public AudioSource audioSource;
    public AudioClip clickClip, placedClip;
    JigsawSpawner() {}

    private void Awake()
    {
        Instance = this;
        audioSource = GetComponent<AudioSource>();
        audioSource.clip = clickClip;
    }
    public void Start()
    {
        // Start can run more than once, since JigsawManager calls it directly, so pieces from an
        // earlier run are destroyed first.
        foreach(GameObject obj in InstantiatedObj)
        {
            Destroy(obj);
        }
        InstantiatedObj.Clear();
        List<GameObject> temp = new List<GameObject>();
        // Loops over a copy so it runs once per original prefab while the real list shrinks;
        // integer Random.Range excludes its upper bound, so the drawn index stays valid.
        foreach (GameObject obj in PieceImage_Spawner.ToList())
        {
            int randomObj = Random.Range(0, PieceImage_Spawner.Count);
            temp.Add(PieceImage_Spawner[randomObj]);
            PieceImage_Spawner.RemoveAt(randomObj);
        }
        PieceImage_Spawner = temp;
        Instance.fadedImage.GetComponent<Image>().sprite = JigsawManager.Instance.JigsawImage_Collection[JigsawManager.Instance.imageIndex];
        for (int i = 0; i < JigsawManager.Instance.Placeholder.Count; i++)
        {
            GameObject go = Instantiate(PieceImage_Spawner[i], JigsawManager.Instance.Placeholder[i].transform.position, Quaternion.identity, JigsawManager.Instance.Placeholder[i].transform);
            go.transform.GetChild(1).GetChild(0).GetComponent<Image>().sprite = JigsawManager.Instance.JigsawImage_Collection[JigsawManager.Instance.imageIndex];
            InstantiatedObj.Add(go);
             SpawnedCount = InstantiatedObj.Count;
        }
    }
    public void CheckAllChildren()
    {
        // The puzzle is won only when every pivot holds a child; PieceMove supplies that child by
        // reparenting a placed piece.
        foreach (Transform t in PlaceHolder_Pivot)
        {
            if (t.childCount == 0)
            {
                return;
            }
        }
        print("Winner");
        Invoke("Victory", 0.5f);
    }
    public void Victory()
    {
        victory.SetActive(true);
    }
}
