/*
 * Stores a placed level object as a position, a surface normal and a Tags value, and the setters
 * change it in place. Location counts keys and coins by scanning these tags, and Finish builds on
 * this type.
 */
using UnityEngine;

public class CommonObject
{
    #region member fields

    Vector3 m_Position;
    Vector3 m_Normal;
    Tags m_Tag;

    #endregion

    #region constructors

    /// <summary>
    /// Without an explicit tag, the object is tagged Ball.
    /// </summary>
    public CommonObject(Vector3 position, Vector3 normal)
        : this(position, normal, Tags.Ball) { }

    public CommonObject(Vector3 position, Vector3 normal, Tags tag)
    {
        this.m_Position = position;
        this.m_Normal = normal;
        this.m_Tag = tag;
    }

    #endregion

    #region public functions

    public void setPosition(Vector3 position)
    {
        this.m_Position = position;
    }

    public Vector3 getPosition()
    {
        return this.m_Position;
    }

    public void setNormal(Vector3 normal)
    {
        this.m_Normal = normal;
    }

    public Vector3 getNormal()
    {
        return this.m_Normal;
    }

    public void setTag(Tags tag)
    {
        this.m_Tag = tag;
    }

    public Tags getTag()
    {
        return this.m_Tag;
    }

    #endregion
}
