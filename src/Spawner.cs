/*
 * Sets up one round of the shape-matching game. Start loads 30 numbered shape, shadow and
 * placeholder sprites from Resources, picks numOfObject distinct ones at random, fills the
 * collector renderers with copies, adds colliders and writes the names into ShapeText. It then
 * shuffles the emptyPlace slots along with their labels and moves the first numOfObject under
 * emptyParent. OriginalObject calls CheckPosition after each placement, and Victory runs once
 * every slot holds a shape.
 */
using JigsawPuzzle;
using System.Collections.Generic;
using TMPro;
using Unity.VisualScripting;
using UnityEngine;

public class Spawner : MonoBehaviour
{
    public static Spawner Instance;

    public List<Shapes> ShapeCollections = new List<Shapes>();
   
    public TextMeshProUGUI[] ShapeText;

    public List<SpriteRenderer> Shadow_Collector = new List<SpriteRenderer>();
    public List<SpriteRenderer> Mainshape_Collector = new List<SpriteRenderer>();
    public List<SpriteRenderer> PlaceHolder_Collector = new List<SpriteRenderer>();
    
    private Shapes shapes = new Shapes();
    private string[] shapeNames;
    private List<int> picks = new List<int>();

    private int numOfObject = 3;
    public GameObject[] emptyPlace;
    public GameObject[] emptyParent;
    public GameObject[] MainShape;
    public Transform EmptyObjects;
    public Transform MainObjects;
    public GameObject victory;
    public AudioClip victoryClip;
    public AudioSource audioSource;

    private Spawner()
    {
    }

    void Start()
    {
        audioSource = GetComponent<AudioSource>();

        Instance = this;

        shapeNames = Shapes.ShapeNames;
        Sprite shape; Sprite Shadow; Sprite placeHolder;


        // Files are named 1 to 30, and file i takes shapeNames[i - 1], so shapeNames needs at
        // least 30 entries.
        for (int i = 1; i <= 30; i++)
        {
            shape = Resources.Load<Sprite>("Drag_Game/Shape Objects/" + i);
            Shadow = Resources.Load<Sprite>("Drag_Game/Shadow Objects/" + i);
            placeHolder = Resources.Load<Sprite>("Drag_Game/PlaceHolder Objects/" + i);

            ShapeCollections.Add(new Shapes(shapeNames[i - 1], shape, Shadow, placeHolder));

        }

        for (int i = 0; i < numOfObject; i++)
        {
            int r = Random.Range(0, ShapeCollections.Count);

            // Draws again until the index is new, so the picks are distinct; this needs
            // numOfObject no larger than ShapeCollections.Count or the loop never ends.
            while (picks.Contains(r))
            {
                r = Random.Range(0, ShapeCollections.Count);
            }

            picks.Add(r);

            // Instantiate gives each renderer its own copy of the sprite.
            Shadow_Collector[i].sprite = Instantiate(ShapeCollections[r].Shadow);
            Mainshape_Collector[i].sprite = Instantiate(ShapeCollections[r].Shape);
            Mainshape_Collector[i].AddComponent<CircleCollider2D>();

            PlaceHolder_Collector[i].sprite = Instantiate(ShapeCollections[r].PlaceHolder);
            // The placeholder's collider is a trigger so OriginalObject receives OnTriggerStay2D;
            // the main shape's plain collider receives the mouse events.
            PlaceHolder_Collector[i].AddComponent<CircleCollider2D>().isTrigger = true;


            ShapeText[i].text = shapeNames[r];

        }



        System.Random random = new System.Random();

        // Fisher-Yates Shuffle algorithm
        for (int i = 0; i < emptyPlace.Length-1; i++)
        {
            // j runs from i to the last index inclusive, so a slot may stay in place; its label is
            // swapped with it so each label keeps its slot.
            int j = random.Next(i, emptyPlace.Length);

            // Swap GameObjects
            GameObject tempPlaceHolder = emptyPlace[i];
            string Textvalue = ShapeText[i].text;
            ShapeText[i].text = ShapeText[j].text;
            ShapeText[j].text = Textvalue;
            emptyPlace[i] = emptyPlace[j];
            emptyPlace[j] = tempPlaceHolder;
        }


        for (int i = 0;i < numOfObject;i++)
        {
            // Only the first numOfObject shuffled slots are placed, one under each parent, centred
            // on it.
            emptyPlace[i].transform.SetParent(emptyParent[i].transform);
            emptyPlace[i].transform.localPosition = Vector3.zero;
        }

    }

    public void CheckPosition()
    {
     
        // Each of the numOfObject parents must hold exactly two children: the slot and a placed
        // shape.
        for (int i = 0; i < numOfObject; i++)
        {
            if (EmptyObjects.GetChild(i).childCount != 2)
            {
                print(EmptyObjects.GetChild(i).childCount);
                return;
            }

        }

        print("winner");

        // The 0.5 second delay lets the placed sound start before the victory panel appears.
        Invoke("Victory", 0.5f);

    }

    public void Victory()
    {
        victory.SetActive(true);
        // The victory clip replaces the placed clip on the shared source and starts from the
        // beginning.
        audioSource.clip = victoryClip;
        audioSource.Stop();
        audioSource.Play();
    }

}
