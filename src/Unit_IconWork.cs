/*
 * Shows a work's icon. Setting WorkIndex to a new value looks the work up in the work data table
 * and copies its icon index. 0 clears the icon, and an unknown index logs an error and keeps the
 * previous icon.
 */
using System;
using ION.Rule;
using ION.Share;
using UnityEngine;
public class Unit_IconWork : Unit_IconBase
{
	private UInt32 m_idxWork;

    public UInt32 WorkIndex
    {
        get { return m_idxWork; }
        set
        {
            if(m_idxWork != value)
            {
                m_idxWork = value;
                SetWorkIndex(m_idxWork);
            }
        }
    }

    private void SetWorkIndex(uint idxWork)
    {
        if(idxWork == 0)
        {
            IconIndex = 0;
            return;
        }

        CWorkData workData = null;
        if (UITableHelper.instance.WorkDataTable.LookupData(idxWork, ref workData) == true)
        {
            IconIndex = workData.IconIndex;
        }
        else
        {
            CDebugRule.Error("Work Icon Error : idxWork " + idxWork);
        }
    }
}
