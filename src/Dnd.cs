/*
 * Keeps this GameObject alive through later scene loads once Start has run.
 */
using UnityEngine;

public class Dnd : MonoBehaviour
{

   private void Start()
   {
      DontDestroyOnLoad(gameObject);
   }
}
