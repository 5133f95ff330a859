/*
 * Represents the level exit. open makes the FinishRays-tagged object visible and plays the opening
 * sound, and TargetsManager calls it when the key target reports reached.
 */
using UnityEngine;

public sealed class Finish : CommonObject
{
    #region constructors

    public Finish(Vector3 position, Vector3 normal)
        : base(position, normal) { }

    #endregion

    #region public functions

    public void open()
    {
        GameObject rays = GameObject.FindGameObjectWithTag(Tags.FinishRays.ToString());
        rays.renderer.enabled = true;

        Singleton<AudioManager>.Instance.finishOpenSound();
    }

    #endregion
}
