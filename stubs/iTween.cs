// Stand-in for the iTween tweening library: MoveTo (a position or a path) and RotateAdd (degrees
// about world or local axes, by time or speed) advance linearly each frame as a component of the
// object they move; at the end "oncomplete" is sent to the object. Stop ends them without it.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public sealed class iTween : MonoBehaviour
{
    #region fields

    private Vector3[] m_Path;
    private Vector3 m_Amount;
    private Space m_Space;
    private float m_Duration;
    private float m_Elapsed;
    private float m_Done;
    private string m_OnComplete;
    private bool m_IsStopped;

    #endregion

    #region public functions

    /// <summary>
    /// Tweens need nothing prepared beforehand.
    /// </summary>
    public static void Init(GameObject target)
    {
    }

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            hash[((string)args[i]).ToLower()] = args[i + 1];
        }
        return hash;
    }

    /// <summary>
    /// Moves to "position", or through the points of "path", from where the object is now.
    /// </summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        iTween tween = create(target, args);
        List<Vector3> points = new List<Vector3>();
        points.Add(target.transform.position);
        if (args.ContainsKey("path"))
        {
            points.AddRange((Vector3[])args["path"]);
        }
        else
        {
            points.Add((Vector3)args["position"]);
        }
        tween.m_Path = points.ToArray();
        tween.m_Duration = System.Convert.ToSingle(args["time"]);
    }

    /// <summary>
    /// Turns by "amount" (Euler degrees) over "time", or at "speed" degrees a second.
    /// </summary>
    public static void RotateAdd(GameObject target, Hashtable args)
    {
        iTween tween = create(target, args);
        tween.m_Amount = (Vector3)args["amount"];
        tween.m_Space = args.ContainsKey("space") ? (Space)args["space"] : Space.Self;
        tween.m_Duration = args.ContainsKey("time") ? System.Convert.ToSingle(args["time"]) : tween.m_Amount.magnitude / System.Convert.ToSingle(args["speed"]);
    }

    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            tween.stop();
        }
    }

    #endregion

    #region private functions

    private static iTween create(GameObject target, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.m_OnComplete = args.ContainsKey("oncomplete") ? (string)args["oncomplete"] : null;
        return tween;
    }

    private void stop()
    {
        m_IsStopped = true;
        Destroy(this);
    }

    private void Update()
    {
        if (m_IsStopped)
        {
            return;
        }
        m_Elapsed += Time.deltaTime;
        float done = m_Duration > 0 ? Mathf.Min(1, m_Elapsed / m_Duration) : 1;
        if (m_Path != null)
        {
            transform.position = pointAt(done);
        }
        else
        {
            transform.Rotate(m_Amount * (done - m_Done), m_Space);
        }
        m_Done = done;
        if (done >= 1)
        {
            stop();
            if (m_OnComplete != null)
            {
                gameObject.SendMessage(m_OnComplete);
            }
        }
    }

    /// <summary>
    /// The point at that share of the path's length.
    /// </summary>
    private Vector3 pointAt(float share)
    {
        float length = 0;
        for (int i = 1; i < m_Path.Length; i++)
        {
            length += Vector3.Distance(m_Path[i - 1], m_Path[i]);
        }
        float left = share * length;
        for (int i = 1; i < m_Path.Length; i++)
        {
            float segment = Vector3.Distance(m_Path[i - 1], m_Path[i]);
            if (left <= segment && segment > 0)
            {
                return Vector3.Lerp(m_Path[i - 1], m_Path[i], left / segment);
            }
            left -= segment;
        }
        return m_Path[m_Path.Length - 1];
    }

    #endregion
}
