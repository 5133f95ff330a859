/*
 * Formats vectors as space-separated integer text, either truncating or rounding each component
 * first.
 */
using UnityEngine;


public sealed class VectorUtils {
    //---------------------------------------
    public VectorUtils() {
    }
    //---------------------------------------
    public static string VectorToString(Vector3 vector) {
        // Casting truncates toward zero, so (1.7, -1.7, 0.5) gives "1 -1 0".
        return VectorToString((int)vector.x, (int)vector.y, (int)vector.z);
    }
    //-------------------
    public static string VectorRoundToString(Vector3 vector) {
        // Mathf.Round sends halves to the even number, so (1.7, -1.7, 0.5) gives "2 -2 0".
        return VectorToString((int)Mathf.Round(vector.x), (int)Mathf.Round(vector.y), (int)Mathf.Round(vector.z));
    }
    //---------------------------------------
    public static string VectorToString(int x, int y, int z) {
        return x + " " + y + " " + z;
    }
    //---------------------------------------
}
