/*
 * Maps a block index to a 5 by 5 area on a grid six blocks wide, filled row by row.
 */
using UnityEngine;

public class TileBlock
{
    private int m_nBlockIndex;
    private Rect m_BlockArea;

    public int BlockIndex
    {
        get { return m_nBlockIndex; }
        set { m_nBlockIndex = value; }
    }

    public Rect BlockArea
    {
        get { return m_BlockArea; }
        set { m_BlockArea = value; }
    }
    
    public TileBlock(int idxBlock)
    {
        m_nBlockIndex = idxBlock;

        if(m_nBlockIndex >= Mathf.Exp(6f) - 1)
        {
            ION.Rule.CDebugRule.Error("Invalid Index :" + m_nBlockIndex);
        }

        // Example: for index 13, idxY is 2 and idxX is 1, so the area starts at x 5, y 10.
        int idxY = m_nBlockIndex / 6;
        int idxX = m_nBlockIndex - 6 * idxY;
                
        m_BlockArea.x = 5f * idxX;
        m_BlockArea.width = 5f;

        m_BlockArea.y = 5f * idxY;
        m_BlockArea.height = 5f;
    }
}
