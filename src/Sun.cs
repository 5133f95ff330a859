using UnityEngine;

public class Sun: MonoBehaviour
{
   /// <summary>
   /// Keeps the light turned with whichever camera is rendering.
   /// </summary>
   private void FixedUpdate()
   {
      if (Camera.current != null) {
         base.gameObject.transform.rotation = Camera.current.transform.rotation;
      }
   }
}
