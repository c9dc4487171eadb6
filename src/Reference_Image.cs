/*
 * Shows or hides the reference image that GridPuzzleManager fills: each call flips flipflop and
 * fires PopUp or PopDown on the panel's Animator, first activating the panel, which Awake hides.
 */
using DG.Tweening.Core.Easing;
using UnityEngine;
using UnityEngine.UI;

public class Reference_Image : MonoBehaviour
{
    public static Reference_Image Instance { get; private set; }
    public GameObject Reference_Panel;
    public Image ref_Image_Obj;
    public Texture2D Ref_2DTexture;
    public Vector2 new_Pivot;

    public Vector2 rectposit;
    public Vector2 rectSize;
    public Animator Animator;
    public bool flipflop;

    private Reference_Image()
    {
    }

    private void Awake()
    {
        Instance = this;

        Animator = Reference_Panel.GetComponent<Animator>();
        Reference_Panel.SetActive(false);
    }

    public void RefrenceImageToggler()
    {
        flipflop = !flipflop;

        // The panel is switched on here and never switched off, so the animator can run both
        // triggers.
        if (!Reference_Panel.activeSelf) Reference_Panel.SetActive(true);
        if (flipflop)
        {
            Animator.SetTrigger("PopUp");
        }
        else
        {
            Animator.SetTrigger("PopDown");
        }

    }

}
