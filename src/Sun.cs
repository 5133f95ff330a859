using UnityEngine;

public class Sun: MonoBehaviour
{
   /// <summary>
   /// Keeps the light turned with the main camera.
   /// </summary>
   private void FixedUpdate()
   {
      if (Camera.main != null) {
         gameObject.transform.rotation = Camera.main.transform.rotation;
      }
   }
}
