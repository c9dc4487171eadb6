/*
 * Casts rays from this object to report what lies beside it. Each frame a 2D ray along the
 * object's up axis is drawn in the Scene view, and any 2D collider it hits is logged. On a click,
 * four 3D rays are tried in turn; CheckRayhit fills the shared hit field, which the click handler
 * reads right after each call.
 */
using UnityEngine;

public class DirectionProbe : MonoBehaviour
{
    public enum Direction
    {
        none,
        Up,
        Down,
        Right,
        Left
    }
    Ray ray;
    RaycastHit hit;
    public Vector3 StartPos;
    public Vector3 DragPos;
    public float RayLength;
    public float MinDistance;
    public Direction navDirection;
    public bool IsDirectionSet;
    private void Update()
    {
        Ray2D ray = new Ray2D(transform.position, transform.up* RayLength);
        Debug.DrawRay(ray.origin, ray.direction * RayLength, Color.blue);

        RaycastHit2D hit2d = Physics2D.Raycast(ray.origin, ray.direction, RayLength);
        if(hit2d)
        {
            print(name + "  |  " + hit2d.transform.gameObject.name);
        }
    }

    private void OnMouseDown()
    {
         if (CheckRayhit(new Ray(transform.position, -transform.right)))
        {
            print("Left: "+hit.transform.gameObject.name);
            return;
        }
         else if (CheckRayhit(new Ray(transform.position, transform.right)))
        {
            print("Right: " + hit.transform.gameObject.name);
            return;
        }
         else if (CheckRayhit(new Ray(transform.position, transform.up)))
        {
            print("Up: " + hit.transform.gameObject.name);
            return;
        }
         else if (CheckRayhit(new Ray(transform.position, -transform.up)))
        {
            print("Down: " + hit.transform.gameObject.name);
            return;
        }

    }
    public bool CheckRayhit(Ray ray)
    {
        return Physics.Raycast(ray, out hit, RayLength);
    }

}
