/*
 * Runs the shape-matching puzzle. Start instantiates one random prefab under this object and
 * collects every MainPiece in the scene. Each MainPiece calls TruePosition after it snaps into
 * place, and Victory shows the win panel and plays the completion clip.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelSpawner : MonoBehaviour
{
    public static LevelSpawner Instance;
    public List<GameObject> Prefabs = new List<GameObject>();
    public MainPiece[] SpawnedPieces;
    public int objectNum ;
    public GameObject victory;

    public AudioSource audioSource;
    public AudioClip clickClip,placedClip,completedClip;
    LevelSpawner() { }

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        Instance = this;
        objectNum = Random.Range(0, Prefabs.Count);
        Instantiate(Prefabs[objectNum], transform.position, Quaternion.identity, transform);
        print(Prefabs[objectNum].transform.GetChild(0).name);
        SpawnedPieces = FindObjectsOfType<MainPiece>();
    }

    public void TruePosition(Transform piece)
    {
        // A piece counts as placed only when its parent's local position is exactly zero; a single
        // unplaced piece ends the check.
        for (int i = 0; i < SpawnedPieces.Length; i++)
        {
            if (SpawnedPieces[i].transform.parent.localPosition != Vector3.zero)
            {
                print("nhk");
                return;
            }
        }
        print("winner");
        Invoke("Victory",0.5f);
    }

    public void Victory()
    {
        victory.SetActive(true);
        audioSource.clip = completedClip;
        audioSource.Stop();
        audioSource.Play();
    }
}
