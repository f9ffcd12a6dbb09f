/*
 * Keeps the client's areas in a table keyed by each area's identity value, and routes subscriber
 * changes to the area found by identity. An area is saved before it is removed, either one at a
 * time through DeleteArea or all together through RemoveArea. Disconnect runs RemoveArea before
 * the base class disconnects. Each subscriber call passes the actor's Self identity to the area,
 * and a missing area counts as an error in all three.
 */
using System.Collections;
using System.Collections.Generic;
using ION.Engine;
using ION.Share;
using ION.Rule;

namespace ION.Simulation
{
public class CClientAreaManager : CClientSimulationManager
{
    protected Hashtable m_mapArea = new Hashtable();

    public CClientAreaManager()
    {
    }

    public override bool Connect(CClientSimulationComponent rSimulationComponent)
    {
        if (!base.Connect(rSimulationComponent))
            return CDebugRule.ErrorReturn(false);

        return true;
    }

    public override void Disconnect()
    {
        this.RemoveArea();

        base.Disconnect();
    }

    public bool AddArea(CClientArea rArea)
    {
        // Hashtable.Add throws on an existing key, so a duplicate identity is refused here through
        // ErrorReturn.
        if (this.IsExistArea(rArea.Self))
            return CDebugRule.ErrorReturn(false);

        m_mapArea.Add(rArea.Self.Identity, rArea);
        return true;
    }

    public bool DeleteArea(CSimulationIdentity rAreaIdentity)
    {
        CClientArea rArea = null;
        // Unlike DeleteActor, an unknown identity counts as an error here and nothing is saved.
        if (!this.LookupArea(rAreaIdentity, ref rArea))
            return CDebugRule.ErrorReturn(false);

        rArea.Save();
        m_mapArea.Remove(rAreaIdentity.Identity);
        return true;
    }

    public void RemoveArea()
    {
        ISimulationObject rArea = null;
        foreach (DictionaryEntry rEntry in m_mapArea)
        {
            rArea = rEntry.Value as ISimulationObject;
            CDebugRule.Assert(rArea != null);
            rArea.Save();
        }
        // Cleared only after the loop, because changing a Hashtable while enumerating it throws.
        m_mapArea.Clear();
    }

    public bool LookupArea<T>(CSimulationIdentity rAreaIdentity, ref T rArea)
    {
        if (!this.IsExistArea(rAreaIdentity))
            return false;

        rArea = (T)m_mapArea[rAreaIdentity.Identity];
        return true;
    }

    public bool IsEmptyArea()
    {
        return m_mapArea.Count > 0 ? false : true;
    }

    public bool IsExistArea(CSimulationIdentity rAreaIdentity)
    {
        return m_mapArea.ContainsKey(rAreaIdentity.Identity);
    }

    public bool AddSubscriber(CSimulationIdentity rAreaIdentity, CClientActor rActor)
    {
        CClientArea rArea = null;
        if (!this.LookupArea(rAreaIdentity, ref rArea))
            return CDebugRule.ErrorReturn(false);

        if (!rArea.AddSubscriber(rActor.Self))
            return CDebugRule.ErrorReturn(false);

        return true;
    }

    public bool DeleteSubscriber(CSimulationIdentity rAreaIdentity, CClientActor rActor)
    {
        CClientArea rArea = null;
        if (!this.LookupArea(rAreaIdentity, ref rArea))
            return CDebugRule.ErrorReturn(false);

        if (!rArea.DeleteSubscriber(rActor.Self))
            return CDebugRule.ErrorReturn(false);

        return true;
    }

    public bool IsExistSubscriber(CSimulationIdentity rAreaIdentity, CClientActor rActor)
    {
        CClientArea rArea = null;
        // A missing area reports through ErrorReturn with false, whereas a known area that lacks
        // the subscriber just returns the area's own answer.
        if (!this.LookupArea(rAreaIdentity, ref rArea))
            return CDebugRule.ErrorReturn(false);

        return rArea.IsExistSubscriber(rActor.Self);
    }
}
}
