/*
 * Holds one loaded level: gravity, start and finish, the blocks, other objects, the collect and
 * time targets, and a bounding sphere around the blocks. addBlock works in a fixed order: it
 * records the block's position string in m_Scene, appends the block, then recomputes the sphere.
 * Because of this, hasBlock can answer occupancy queries from the dictionary without scanning the
 * list. Key and coin counts are worked out on each call by scanning the object tags.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class Location
{
    #region private members

    Vector3 m_Gravity;
    Start m_Start;
    Finish m_Finish;

    List<Block> m_Blocks;
    List<CommonObject> m_Objects;
    TargetCollect m_TargetCollect;
    TargetTime m_TargetTime;
    /// <summary>
    /// Maps a position string to true for each added block. Only the keys are used, so it acts as a
    /// set.
    /// </summary>
    IDictionary<string, bool> m_Scene;

    Sphere m_BoundSphere;

    #endregion

    #region constructors

    public Location()
    {
        // A new location has no timer (m_TargetTime is null) and a collect target that requires
        // zero items. getBoundSphere returns this same Sphere instance, which updateBoundSphere
        // later changes in place.
        m_Scene = new Dictionary<string, bool>();
        m_Blocks = new List<Block>();
        m_Objects = new List<CommonObject>();
        m_TargetCollect = new TargetCollect(0);
        m_BoundSphere = new Sphere();
        m_TargetTime = null;
    }

    #endregion

    #region public functions

    public void setGravity(Vector3 gravity)
    {
        this.m_Gravity = gravity;
    }

    public Vector3 getGravity()
    {
        return m_Gravity;
    }

    public void setStart(Start start)
    {
        this.m_Start = start;
    }

    public Start getStart()
    {
        return this.m_Start;
    }

    public void setFinish(Finish finish)
    {
        this.m_Finish = finish;
    }

    public Finish getFinish()
    {
        return this.m_Finish;
    }

    public void addBlock(Block block)
    {
        // Dictionary.Add throws if a block already has the same position string. Because this runs
        // first, the block is then not appended either.
        m_Scene.Add(VectorUtils.VectorToString(block.getPosition()), true);

        m_Blocks.Add(block);
        updateBoundSphere();
    }

    public void removeBlock(Vector3 position)
    {
        // Only the position key is dropped. The Block stays in m_Blocks and the bound sphere is
        // not recomputed.
        m_Scene.Remove(VectorUtils.VectorToString(position));
    }

    public List<Block> getBlocks()
    {
        // Returns the live list, so changes made through it bypass m_Scene and the bound sphere.
        return m_Blocks;
    }

    public void addObject(CommonObject commonObject)
    {
        m_Objects.Add(commonObject);
    }

    public List<CommonObject> getObjects()
    {
        return m_Objects;
    }

    public int getKeysCount()
    {
        int total = 0;
        foreach (CommonObject current in m_Objects)
        {
            if (Tags.Key == current.getTag())
            {
                ++total;
            }
        }

        return total;
    }

    public int getCoinsCount()
    {
        int total = 0;
        foreach (CommonObject current in m_Objects)
        {
            if (Tags.Coin == current.getTag())
            {
                ++total;
            }
        }

        return total;
    }

    public TargetCollect getTargetCollect()
    {
        return m_TargetCollect;
    }

    public void setTargetCollect(TargetCollect target)
    {
        this.m_TargetCollect = target;
    }

    public TargetTime getTargetTime()
    {
        return this.m_TargetTime;
    }

    public void setTargetTime(TargetTime target)
    {
        this.m_TargetTime = target;
    }

    public bool hasBlock(Vector3 position)
    {
        return m_Scene.ContainsKey(VectorUtils.VectorRoundToString(position));
    }

    public Sphere getBoundSphere()
    {
        return m_BoundSphere;
    }

    #endregion

    #region private functions

    /// <summary>
    /// Centers the sphere on the average block position and sets the radius to the farthest block's
    /// distance from that center. For example, blocks at (0,0,0) and (2,0,0) give center (1,0,0)
    /// and radius 1. It is only called right after a block is added, so the count is at least one
    /// when dividing.
    /// </summary>
    private void updateBoundSphere()
    {
        Vector3 center = Vector3.zero;
        foreach (Block current in m_Blocks)
        {
            center += current.getPosition();
        }
        center /= m_Blocks.Count;

        float R = 0;
        foreach (Block current in m_Blocks)
        {
            R = Mathf.Max(R, Vector3.Distance(center, current.getPosition()));
        }

        m_BoundSphere.setPosition(center);
        m_BoundSphere.setRadius(R);
    }

    #endregion
}
