/*
 * Immutable description of a group of levels: its environment, a BlockType and its name. All three
 * fields are readonly and are set only by the constructor. PreferencesManager keys saved progress
 * by the name.
 */
using System;

public sealed class LevelGroup
{
    #region private members

    private readonly Environment m_Environment;
    private readonly LevelGroupName m_Name;
    private readonly BlockType m_BlockType;

    #endregion

    #region constructors

    public LevelGroup(Environment environment, BlockType blockType, LevelGroupName name) 
    {
        this.m_Environment = environment;
        this.m_BlockType = blockType;
        this.m_Name = name;
    }

    #endregion

    #region public functions

    public Environment getEnvironment()
    {
        return this.m_Environment;
    }

    public BlockType getBlockType()
    {
        return this.m_BlockType;
    }

    public LevelGroupName getName()
    {
        return this.m_Name;
    }

    #endregion
}
