// Stand-in for the image-effects BlurEffect: a camera behaviour that draws nothing; the UI only
// turns it on and off.

/// <summary>
/// Background blur that draws nothing.
/// </summary>
public class BlurEffect : UnityEngine.MonoBehaviour
{
}
