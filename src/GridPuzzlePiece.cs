/*
 * One tile of the sliding grid. A press turns off the tile's own collider, then casts rays left,
 * right, up and down in that order looking for the object named "empty"; the first direction whose
 * nearest hit is that object wins, and the tile and the empty piece trade parents. Update then
 * eases the tile toward its anchor target while the empty piece jumps at once. Release turns the
 * collider back on and asks GridPuzzleManager whether the puzzle is solved.
 */
using UnityEngine;
using UnityEngine.UI;

public class GridPuzzlePiece : MonoBehaviour
{
  
    public Vector2 targetPos;
    public int MyPlaceHolderIndex; 
    public Vector2 TargetAnchorPosition;

    public RectTransform rt;
    RaycastHit2D hit;
    public BoxCollider2D bx2D;
    public bool CanLerpMovement;
    Transform Parent;
    public AudioSource audioSource;

    private void Awake()
    {
        targetPos = transform.position;
        rt = GetComponent<RectTransform>();
        bx2D = GetComponent<BoxCollider2D>();
        audioSource = GetComponent<AudioSource>();
    }


    public void MySprite(Sprite sprite)
    {
        transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = sprite;
    }


    private void Update()
    {
        if (CanLerpMovement)
        {
            // The lerp factor is GridPuzzleManager.time each frame with no deltaTime, so the speed
            // depends on the frame rate.
            rt.anchoredPosition = Vector2.Lerp(rt.anchoredPosition, TargetAnchorPosition, GridPuzzleManager.Instance.time);
        }


        // Only an exact zero ends the movement.
        if (rt.anchoredPosition == Vector2.zero)
        {

            CanLerpMovement = false;
        }
    }

    private void OnMouseDown()
    {
        if(GameManager.Instance.IsGameInterruted) return;
        print("OnMouseDown");
        bool isSearching = true;
        // Turned off so the rays cast from this tile's centre do not hit its own box first;
        // OnMouseUp turns it back on.
        bx2D.enabled = false;

        // A ray stops at the nearest collider, so a direction fails when another real tile lies
        // between this one and the empty piece.
        hit = CheckRayhit(transform.position, -transform.right);

        if (isSearching && hit && hit.collider.gameObject.name == "empty")
        {


            print("Left: " + hit.transform.gameObject.name);
            isSearching = false;
        }

        if (isSearching) hit = CheckRayhit(transform.position, transform.right);
        if (isSearching && hit && hit.transform.gameObject.name == "empty")
        {

            print("Right: " + hit.transform.gameObject.name);
            isSearching = false;
        }

        if (isSearching) hit = CheckRayhit(transform.position, transform.up);
        if (isSearching && hit && hit.transform.gameObject.name == "empty")
        {
            print("up: " + hit.transform.gameObject.name);
            isSearching = false;
        }

        if (isSearching) hit = CheckRayhit(transform.position, -transform.up);
        if (isSearching && hit && hit.transform.gameObject.name == "empty")
        {
            print("down: " + hit.transform.gameObject.name);

        }




        // hit holds the last cast made, so when no direction matched this checks the downward
        // result and finds no empty piece.
        if (hit && hit.transform.name == "empty")
            SwapEmptySot(transform, hit.transform);
        else
        {
            print("hit is blank");
        }

    }

    private void OnMouseUp()
    {
        bx2D.enabled = true;
        if(GameManager.Instance.IsGameInterruted) return;
        print("OnMouseUp");

        GridPuzzleManager.Instance.CheckPiecesAreSerialised();
    }

    public RaycastHit2D CheckRayhit(Vector2 origin, Vector2 diretion)
    {
        // Ray2D normalises its direction, so the reach comes from the RayLength distance passed to
        // Raycast.
        Ray2D ray = new Ray2D(origin, diretion * GridPuzzleManager.Instance.RayLength);
        Debug.DrawRay(ray.origin, ray.direction * GridPuzzleManager.Instance.RayLength, Color.blue);
        return Physics2D.Raycast(ray.origin, ray.direction, GridPuzzleManager.Instance.RayLength);
    }

    public void SwapEmptySot(Transform piece, Transform hitpiece)
    {
        // The old parent is saved first because the next line replaces it.
        Transform parent = piece.parent;

        piece.SetParent(hitpiece.parent);
        hitpiece.SetParent(parent);
        // The empty piece snaps to the centre of its new cell while this tile slides there through
        // Update.
        hitpiece.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        CanLerpMovement = true;
        audioSource.Stop();
        audioSource.Play();
    }



}
