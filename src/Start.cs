/*
 * Adds nothing to CommonObject; the position and normal pass straight to its constructor.
 */
using UnityEngine;

public sealed class Start: CommonObject
{
   public Start(Vector3 position, Vector3 normal): base(position, normal)
   {
   }
}
