/*
 * Mutable integer grid coordinate, built from components or from a Vector3. A Vector3 is converted
 * by rounding each axis with Mathf.Round, which rounds halves to the even integer, so 0.5 becomes
 * 0 and 1.5 becomes 2. The + and - operators build a new instance and leave their operands
 * unchanged. toVector3 returns the whole-number point, which callers use to snap world positions
 * onto block cells.
 */
using UnityEngine;

public sealed class Vector3i
{
   private int m_X;
   private int m_Y;
   private int m_Z;

   public Vector3i()
   {
      m_X = 0;
      m_Y = 0;
      m_Z = 0;
   }

   public Vector3i(Vector3 v)
   {
      set(v);
   }

   public Vector3i(int x, int y, int z)
   {
      m_X = x;
      m_Y = y;
      m_Z = z;
   }

   public int getX()
   {
      return m_X;
   }

   public int getY()
   {
      return m_Y;
   }

   public int getZ()
   {
      return m_Z;
   }

   public void setX(int x)
   {
      m_X = (int)Mathf.Round(x);
   }

   public void setY(int y)
   {
      m_Y = (int)Mathf.Round(y);
   }

   public void setZ(int z)
   {
      m_Z = (int)Mathf.Round(z);
   }

   public void set(Vector3 v)
   {
      // For example, (0.4, 1.5, -2.6) becomes (0, 2, -3).
      m_X = (int)Mathf.Round(v.x);
      m_Y = (int)Mathf.Round(v.y);
      m_Z = (int)Mathf.Round(v.z);
   }

   public override string ToString()
   {
      // Formats as, for example, "[1, -2, 3]".
      return "[" + m_X + ", " + m_Y + ", " + m_Z + "]";
   }

   public Vector3 toVector3()
   {
      return new Vector3(m_X, m_Y, m_Z);
   }

   public static Vector3i operator+(Vector3i v1, Vector3i v2)
   {
      return new Vector3i(v1.m_X + v2.m_X, v1.m_Y + v2.m_Y, v1.m_Z + v2.m_Z);
   }

   public static Vector3i operator-(Vector3i v1, Vector3i v2)
   {
      return new Vector3i(v1.m_X - v2.m_X, v1.m_Y - v2.m_Y, v1.m_Z - v2.m_Z);
   }
}
