/*
 * Drop slot that records its starting position and grows to 1.2 scale while a collider tagged
 * Draggable overlaps it.
 */
using UnityEngine;

public class EmptySlot : MonoBehaviour
{
    public Vector2 InitPos;
    public int placeholderIndex;
    void Start()
    {
        InitPos = transform.position;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.CompareTag("Draggable"))
        {
            transform.localScale = Vector2.one * 1.2f;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        // Any exiting collider resets the scale, whether tagged or not.
        transform.localScale = Vector2.one;
    }

}
