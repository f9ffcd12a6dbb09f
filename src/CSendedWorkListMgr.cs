/*
 * Keeps one shared, process-wide list of client units that have a pending work request. Callers
 * add or remove a unit directly or through a GameObject that resolves to one, and can ask whether
 * a given unit or any unit at all is pending.
 */
using System.Collections;
using UnityEngine;
using ION.Rule;
using ION.Simulation;

public static class CSendedWorkListMgr
{
	/// <summary>
	/// Adding a unit twice stores it twice, and one RemoveSendDoWork call removes only the first
	/// copy.
	/// </summary>
	static private ArrayList List_SendDoWork = new ArrayList();

	static public void AddSendDoWork(GameObject go)
	{
		CClientUnit rUnit = UIHelper.GetSimulUnit(go);
		if (rUnit != null)
		{
			AddSendDoWork(rUnit);
		}
		else
		{
			// A GameObject that resolves to no unit only logs a warning, and the list is left
			// unchanged.
			CDebugRule.Log(LOG_TYPE.WARNING, "Can not found SimulUnit : " + go.name);
		}
	}
	static public void AddSendDoWork(CClientUnit rUnit)
	{
		CDebugRule.Log(LOG_TYPE.DEBUG, "AddSendDoWork()" + rUnit.ItemIndex);
		List_SendDoWork.Add(rUnit);
	}

	static public bool IsExistSendDoWork(CClientUnit rUnit)
	{
		return List_SendDoWork.Contains(rUnit);
	}

	static public bool IsExistSendDoWork()
	{
		return (List_SendDoWork.Count == 0) ? false : true;
	}

	static public void RemoveSendDoWork(CClientUnit rUnit)
	{
		CDebugRule.Log(LOG_TYPE.DEBUG, "RemoveSendDoWork() : " + rUnit.ItemIndex);
		List_SendDoWork.Remove(rUnit);
	}
	static public void RemoveSendDoWork(GameObject go)
	{
		CClientUnit rUnit = UIHelper.GetSimulUnit(go);
		if (rUnit != null)
		{
			RemoveSendDoWork(rUnit);
		}
		else
		{
			CDebugRule.Log(LOG_TYPE.WARNING, "Can not found SimulUnit : " + go.name);
		}
	}

	static public void ClearAll()
	{
		List_SendDoWork.Clear();
	}
}
