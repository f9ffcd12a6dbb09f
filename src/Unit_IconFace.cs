/*
 * Face icon chosen by avatar kind, with a toggle between full and half scale.
 */
using UnityEngine;
using System;
using ION.Share;

public class Unit_IconFace : Unit_IconBase
{
    private UInt32 m_KindIndex = 0;
    public UInt32 KindIndex
    {
        get { return m_KindIndex; }
        set
        {
            SetKind_impl(value);
        }
    }
    
	private bool m_bBig = true;
	public bool IsBigSize
	{
		get { return m_bBig; }
		set
		{
			// Scale changes only on a real toggle. The small size is 0.5 in x and y and keeps z at
			// 1.
			if(m_bBig != value)
			{
				if(value == true)
				{
					gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				}
				else
				{
					gameObject.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
				}
				m_bBig = value;
			}
		}
	}
    private void SetKind_impl(UInt32 idxKind)
    {
        // Zero always goes through, so clearing is never skipped, while a repeated nonzero kind is
        // ignored.
        if(idxKind == 0 || m_KindIndex != idxKind)
        {
            Unit_IconBase.SetFaceIcon(this, idxKind);
            m_KindIndex = idxKind;
        }
    }
}
