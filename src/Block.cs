/*
 * Holds the mutable state of one level block: its position, whether it is broken, and its
 * BlockType. Location keeps these blocks in its list and indexes their positions for lookup.
 */
using UnityEngine;

public sealed class Block
{
    #region member fields

    Vector3 m_Position;
    bool m_IsBroken;
    BlockType m_Type;

    #endregion

    #region constructors

    /// <summary>
    /// The shorter constructors chain down to the three-argument one, so new Block(p) gives an
    /// unbroken Portal block.
    /// </summary>
    public Block(Vector3 position)
        : this(position, false)
    { }

    public Block(Vector3 position, bool isBroken)
        : this(position, BlockType.Portal, isBroken)
    { }

    public Block(Vector3 position, BlockType type, bool isBroken)
    {
        this.m_Position = position;
        this.m_IsBroken = isBroken;
        this.m_Type = type;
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

    public void setBroken(bool isBroken)
    {
        this.m_IsBroken = isBroken;
    }

    public bool isBroken()
    {
        return this.m_IsBroken;
    }

    public void setType(BlockType type)
    {
        this.m_Type = type;
    }

    public BlockType getType()
    {
        return this.m_Type;
    }

    #endregion
}
