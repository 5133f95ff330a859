/*
 * Holds a mutable position and radius. The parameterless and position-only constructors default to
 * the origin and a radius of 0.
 */
using UnityEngine;

public sealed class Sphere
{
   private Vector3 m_Position;
   private float m_Radius;

   public Sphere(): this(Vector3.zero, 0)
   {
   }

   public Sphere(Vector3 position): this(position, 0)
   {
   }

   /// <summary>
   /// The radius is stored as given; negative values are not rejected.
   /// </summary>
   public Sphere(Vector3 position, float radius)
   {
      m_Position = position;
      m_Radius = radius;
   }

   public void setPosition(Vector3 position)
   {
      m_Position = position;
   }

   public Vector3 getPosition()
   {
      return m_Position;
   }

   public void setRadius(float radius)
   {
      m_Radius = radius;
   }

   public float getRadius()
   {
      return m_Radius;
   }
}
