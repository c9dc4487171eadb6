/*
 * A draggable shape in the shape-matching game. A press raises its sorting order, plays the click
 * sound and enlarges it, and dragging moves it by the pointer's offset from where the press began.
 * Overlapping an "Empty Slot" whose placeholderIndex equals ObjectIndex and releasing within 3
 * units moves the shape under the slot's parent, sets isDragging, asks Spawner to check for a win
 * and removes the slot's circle collider. Once isDragging is true, later drags and returns to the
 * start are skipped; a release without a match sends the shape back to its starting position.
 */
using UnityEngine;

public class OriginalObject : MonoBehaviour
{
    public GameObject EmptySlot;
    public Vector2 intialPos;
    public Vector2 PositionA;
    public Vector2 PositionB;
    public AudioSource audioSource;
    public AudioClip click;
    public AudioClip PlacedClip;
    public bool isDragging;

    /// <summary>
    /// Must equal the placeholderIndex of the one slot this shape may snap to.
    /// </summary>
    public int ObjectIndex;


    void Start()
    {
        audioSource = GetComponent<AudioSource>();

        audioSource.clip = click;
        intialPos = transform.position;
        
    }

    private void OnMouseDown()
    {
        if(GameManager.Instance.IsGameInterruted) 
            return;
        
        transform.GetComponent<SpriteRenderer>().sortingOrder = 3;

        audioSource.Stop();
        audioSource.Play();


        if (isDragging == false)
        {
            GetComponent<SpriteRenderer>().color = new Color(255, 255, 255, 0.8f);
            transform.localScale = Vector3.one * 1.2f;
        }

        // PositionA anchors the drag; OnMouseDrag measures the pointer's movement from here.
        PositionA = Camera.main.ScreenToWorldPoint(Input.mousePosition);
         

    }


    private void OnMouseDrag()
    {
        if(GameManager.Instance.IsGameInterruted) return;
        if (isDragging == false)
        {
            PositionB = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Vector2 dif = PositionB - PositionA;
            // Example: pressing at (1,1) and moving the pointer to (3,2) puts the shape 2 right
            // and 1 up from its start, wherever on the sprite it was grabbed.
            transform.position = intialPos + dif;
        }
    }

    private void OnMouseUp()
    {
        if(GameManager.Instance.IsGameInterruted) return;
        transform.GetComponent<SpriteRenderer>().sortingOrder = 0;


        transform.localScale = Vector2.one;
        GetComponent<SpriteRenderer>().color = new Color(255, 255, 255, 1f);

        // A release in a frame with no physics step still snaps onto the matching slot last touched.
        if (isDragging == false && EmptySlot != null) OnTriggerStay2D(EmptySlot.GetComponent<Collider2D>());
        // If the snap above did not set isDragging, the shape returns to its start, and the phone
        // vibrates when the UI vibration option is on.
        if (isDragging == false)
        {
            transform.position = intialPos;

            if (UI_Manager.Instance.vibration)
            {
                print("vibrated");
                Handheld.Vibrate();
            }
        }
    }




    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Empty Slot"))
        {
            // Distance is measured between centres in world units.
            var Distance = Vector2.Distance(transform.position, collision.transform.position);

            if (collision.GetComponent<EmptySlot>().placeholderIndex == ObjectIndex)
            {
                // The matching slot is remembered so OnMouseUp can retry the snap.
                EmptySlot = collision.gameObject;
                // Snapping needs a matching index, centres under 3 units apart, and the button
                // released in this frame.
                if (Distance < 3 && Input.GetMouseButtonUp(0))
                {
                    // The shape becomes a sibling of the slot, which gives that parent the two
                    // children Spawner.CheckPosition counts.
                    transform.SetParent(collision.transform.parent.transform);

                    transform.localPosition = Vector2.zero;

                    isDragging = true;

                    Spawner.Instance.CheckPosition();
                    Spawner.Instance.audioSource.clip = PlacedClip;
                    Spawner.Instance.audioSource.Play();
                    if (isDragging == true)
                    {
                        print("destoyed");
                        // Removing the slot's trigger collider stops any further snapping to that
                        // slot.
                        Destroy(collision.GetComponent<CircleCollider2D>());
                    }

                }
            }

        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        // The remembered slot is cleared only when leaving that same slot.
        if (collision.gameObject == EmptySlot) EmptySlot = null;
    }



}
