using UnityEngine;

public class CamCollider : MonoBehaviour
{
    public SpriteRenderer BgRect;
    // Use this for initialization
    void Awake()
    {
        // Orthographic size is half the view height, so this makes the visible width exactly the
        // width of BgRect at any screen aspect.
        Camera.main.orthographicSize = BgRect.bounds.size.x * Screen.height / Screen.width *0.5f;
    }


    public static Bounds OrthographicBounds()
    {
        // The float cast avoids integer division, which would truncate an aspect such as 1080/1920
        // to 0.
        float screenAspect = (float)Screen.width / Screen.height;
        float cameraHeight = Camera.main.orthographicSize * 2f;
        return new Bounds(
            Camera.main.transform.position,
            
            new Vector3(cameraHeight * screenAspect, cameraHeight, 0));
    }
}
