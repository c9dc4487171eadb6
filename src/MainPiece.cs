/*
 * Lets the player drag a shape piece and drop it on its target. A press enlarges the piece and
 * records the pointer, and a drag moves pieceObject by the pointer's travel. A release either
 * snaps the piece into place and asks LevelSpawner to check for a win, or sends it back and
 * vibrates. isDragging becomes true on a snap and from then on marks the piece as placed.
 */
using UnityEngine;
public class MainPiece : MonoBehaviour
{
    public Transform parentObject;
    public GameObject pieceObject;
    public Vector2 intialPos;
    public Vector2 PositionA;
    public Vector2 PositionB;
    public bool isDragging;
    void Start()
    {
        // The world start position serves both as the drag origin and as the spot a missed drop
        // returns to.
        intialPos = pieceObject.transform.position;

    }

    void OnMouseDown()
    {
        if (GameManager.Instance.IsGameInterruted) return;
        transform.GetComponent<SpriteRenderer>().sortingOrder = 3;
        LevelSpawner.Instance.audioSource.clip = LevelSpawner.Instance.clickClip;
        LevelSpawner.Instance.audioSource.Play();
        if (!isDragging)
        {
            transform.localScale = Vector3.one * 1.2f;
        }
        PositionA = Camera.main.ScreenToWorldPoint(Input.mousePosition);
    }
    void OnMouseDrag()
    {
        if (GameManager.Instance.IsGameInterruted) return;
        if (!isDragging)
        {
            PositionB = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // Example: with a start of (1, 2) and the pointer moved from (0, 0) to (3, -1), the
            // piece lands at (4, 1).
            Vector2 mouseMove = PositionB - PositionA;
            pieceObject.transform.position = intialPos + mouseMove;
        }

    }
    private void OnMouseUp()
    {
        if (GameManager.Instance.IsGameInterruted) return;
        transform.GetComponent<SpriteRenderer>().sortingOrder = 0;
        transform.localScale = Vector2.one;
        // A piece already placed stays placed, with no second sound or win check.
        if (isDragging) return;
        // Anything within 2 world units counts as a hit; pieceObject then sits exactly at its own
        // parent's origin.
        if (Vector2.Distance(pieceObject.transform.position, parentObject.position) < 2f)
        {
            pieceObject.transform.localPosition = Vector3.zero;
            isDragging = true;
            if (isDragging)
            {
                LevelSpawner.Instance.audioSource.clip = LevelSpawner.Instance.placedClip;
                LevelSpawner.Instance.audioSource.Play();
            }
            LevelSpawner.Instance.TruePosition(transform.parent);
            print("if");
        }
        else
        {
            pieceObject.transform.position = intialPos;
            print("else");
            if (UI_Manager.Instance.vibration)
            {
                print("vibrated");
                Handheld.Vibrate();
            }
        }
    }
}
