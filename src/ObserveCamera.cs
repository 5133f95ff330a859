/*
 * Orbits the camera around a focus point. The focus is the object selected in DataManager if there
 * is one, otherwise the Cursor-tagged object, or the Root-tagged object when no cursor exists. Yaw
 * and pitch build up in m_X and m_Y, and every rotate or zoom call rebuilds the transform through
 * refresh.
 */
using UnityEngine;

public sealed class ObserveCamera : MonoBehaviour
{
    #region private fields

    float m_X;
    float m_Y;
    Vector3 m_DistanceVector;
    GameObject m_Cursor;

    #endregion

    #region public fields

    public float c_Distance = 20.0f;

    #endregion

    #region unity functions

    void Start() 
    {
        this.m_Cursor = GameObject.FindGameObjectWithTag(Tags.Cursor.ToString());

        if (this.m_Cursor == null)
        {
            this.m_Cursor = GameObject.FindGameObjectWithTag(Tags.Root.ToString());
        }

        this.m_DistanceVector = new Vector3(0.0f, 0.0f, -c_Distance);

        // Assigning the Euler angles to a Vector2 keeps their x and y, so yaw starts from y and
        // pitch starts from x.
        Vector2 angles = transform.localEulerAngles;
        this.m_X = angles.y;
        this.m_Y = angles.x;

        this.refresh();
    }

    #endregion

    #region public functions

    public void Rotate(Vector2 angles)
    {
        this.Rotate(angles.x, -angles.y);
    }

    public void Rotate(float x, float y)
    {
        this.m_X += x;
        this.m_Y += y;

        this.refresh();
    } 

    private void refresh()
    {
        Transform focus = this.m_Cursor.transform;
        if (Singleton<DataManager>.Instance.getObjectSelected() != null)
        {
            focus = Singleton<DataManager>.Instance.getObjectSelected().transform;
        }

        // The camera sits c_Distance units behind the focus along its own forward axis, so it
        // faces the focus. With zero angles, distance 20 and the focus at the origin, it lands at
        // (0, 0, -20).
        transform.rotation = Quaternion.Euler(m_Y, m_X, 0);
        transform.position = transform.rotation * m_DistanceVector + focus.position;
    }

    public void Zoom(float amount)
    {
        if (Singleton<DataManager>.Instance.getLocation() == null)
        {
            c_Distance -= amount;
        }
        else
        {
            // Example: bound radius 5, distance 20 and amount 30 give Clamp(-10, 6, 40) = 6, which
            // keeps the camera outside the level's bounding sphere. Without a location, the
            // distance is not clamped.
            c_Distance = Mathf.Clamp(c_Distance - amount, 1.0f + Singleton<DataManager>.Instance.getLocation().getBoundSphere().getRadius(), 40.0f);
        }

        this.m_DistanceVector = new Vector3(0.0f, 0.0f, -c_Distance);

        this.refresh();
    }

    #endregion
}
