/*
 * PlayerPrefs key names shared by JigsawManager and UI_Manager, which inherit this component to
 * use them.
 */
using UnityEngine;
namespace JigsawPuzzle
{
    public class PuzzleUtiliy : MonoBehaviour
    {
        public const string MUSIC = "music";
        public const string SFX = "sfx";
        public const string VIBRATION = "Vibration";
        public const string JIGSAW_LASTIMAGE_INDEX= "jigsawimageindex";
        public const string Grid_LASTIMAGE_INDEX= "gridimageindex";
    }
}
