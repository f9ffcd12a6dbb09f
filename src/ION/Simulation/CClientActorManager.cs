/*
 * Keeps the client's live actors in a table keyed by each actor's identity value. Callers use it
 * to add, find, delete, tick and snapshot them. DeleteActor and RemoveActor (and so Disconnect)
 * call Save on each actor before dropping it. UpdateActor advances each actor's cooltime and
 * dynashot inventories from one shared timer. CActorIterator copies the current actors into a
 * list, so callers can walk them apart from the table.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ION.Engine;
using ION.Rule;
using ION.Share;

namespace ION.Simulation
{
public class CClientActorManager : CClientSimulationManager
{
    /// <summary>
    /// Keyed by CSimulationIdentity.Identity and valued by the actor; the table is non-generic,
    /// which is why lookups cast and why loops read values with as.
    /// </summary>
    protected Hashtable m_mapActor = new Hashtable();

    public CClientActorManager()
    {
    }

    public CActorIterator Iterator()
    {
        // The iterator copies the values at this moment, so later adds or deletes do not show in
        // it.
        return new CActorIterator(m_mapActor);
    }

    public override bool Connect(CClientSimulationComponent rSimulationComponent)
    {
        if (!base.Connect(rSimulationComponent))
            return CDebugRule.ErrorReturn(false);

        return true;
    }

    public override void Disconnect()
    {
        // Actors are saved and dropped before the base class disconnects.
        this.RemoveActor();

        base.Disconnect();
    }

    public bool AddActor(CClientActor rActor)
    {
        // Hashtable.Add throws on an existing key, so a duplicate identity is refused here through
        // ErrorReturn instead.
        if (this.IsExistActor(rActor.Self))
            return CDebugRule.ErrorReturn(false);

        m_mapActor.Add(rActor.Self.Identity, rActor);
        return true;
    }

    public bool DeleteActor(CSimulationIdentity rActorIdentity)
    {
        CClientActor rActor = null;
        if (this.LookupActor(rActorIdentity, ref rActor))
        {
            rActor.Save();
            m_mapActor.Remove(rActorIdentity.Identity);
        }
        // Returns true even when no actor had that identity.
        return true;
    }

    public void RemoveActor()
    {
        ISimulationObject rActor = null;
        foreach (DictionaryEntry rEntry in m_mapActor)
        {
            rActor = rEntry.Value as ISimulationObject;
            CDebugRule.Assert(rActor != null);
            rActor.Save();
        }
        // Cleared only after the loop, because changing a Hashtable while enumerating it throws.
        m_mapActor.Clear();
    }

    public bool SuspendActor(CClientActor rHero)
    {
        CDebugRule.Assert(rHero != null);
        return true;
    }

    /// <summary>
    /// Leaves rHero as the only actor: every other actor is saved, the table is cleared and rHero
    /// is added back unsaved; with the table empty, AddActor finds no duplicate.
    /// </summary>
    public bool ResumeActor(CClientActor rHero)
    {
        CDebugRule.Assert(rHero != null);

        CClientActor rActor = null;
        foreach (DictionaryEntry rEntry in m_mapActor)
        {
            rActor = rEntry.Value as CClientActor;
            CDebugRule.Assert(rActor != null);
            if (ReferenceEquals(rHero, rActor))
            {
                // 언급한 내용과 같으니 더이상 작업하지 않는다.
                continue;
            }

            rActor.Save();
        }
        m_mapActor.Clear();

        return this.AddActor(rHero);
    }

    /// <summary>
    /// The first inventory update that fails ends the whole pass with false, so actors later in the
    /// table's unordered enumeration miss this tick.
    /// </summary>
    public bool UpdateActor(CShareTimer rTimer)
    {
        CDebugRule.Assert(rTimer != null);

        CClientActor rActor = null;
        foreach (DictionaryEntry rEntry in m_mapActor)
        {
            rActor = rEntry.Value as CClientActor;
            CDebugRule.Assert(rActor != null);

            // update cooltime
            if (!rActor.CooltimeInventory.UpdateCooltime(rTimer))
                return CDebugRule.ErrorReturn(false);

            // update dynashot
            if (!rActor.DynashotInventory.UpdateDynashot(rTimer))
                return CDebugRule.ErrorReturn(false);
        }
        return true;
    }

    public bool LookupActor<T>(CSimulationIdentity rActorIdentity, ref T rActor)
    {
        if (!this.IsExistActor(rActorIdentity))
            return false;

        // The cast throws if T does not match the stored actor's type; on a missing identity
        // rActor is left as passed in.
        rActor = (T)m_mapActor[rActorIdentity.Identity];
        return true;
    }

    public bool IsEmptyActor()
    {
        return m_mapActor.Count > 0 ? false : true;
    }

    public bool IsExistActor(CSimulationIdentity rActorIdentity)
    {
        return m_mapActor.ContainsKey(rActorIdentity.Identity);
    }
}

/// <summary>
/// Holds the actors a manager's table had at construction; ActorList hands out the list itself, so
/// a caller that changes it changes this snapshot.
/// </summary>
public class CActorIterator
{
    List<ISimulationObject> m_ltActor = new List<ISimulationObject>();

    public CActorIterator(Hashtable rContent)
    {
        CClientActor rActor = null;
        foreach (DictionaryEntry rPair in rContent)
        {
            rActor = rPair.Value as CClientActor;
            CDebugRule.Assert(rActor != null);
            m_ltActor.Add(rActor);
        }
    }

    public List<ISimulationObject> ActorList
    {
        get { return m_ltActor; }
    }

    public int Size
    {
        get { return m_ltActor.Count; }
    }
}
}
