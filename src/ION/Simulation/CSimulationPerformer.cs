/*
 * Abstract simulation object carrying spawn, publish and pause flags plus a list of subscriber
 * identity values; subclasses implement Spawn and Publish. Save resets the spawn and publish flags
 * only when the object is published, leaves IsPause alone, then runs the base Save. The subscriber
 * list is not cleared by Save; only RemoveSubscriber empties it.
 */
using System.Collections.Generic;
using ION.Rule;

namespace ION.Simulation
{
    public abstract class CSimulationPerformer : CSimulationObject, ISubscriberHelper
    {
        bool m_bSpawn;
        bool m_bPublish;
        bool m_bPause;

        public CSimulationPerformer(CSimulationIdentity rObjectIdentity)
            : base(rObjectIdentity)
        {
        }

        public bool IsSpawn
        {
            get { return m_bSpawn; }
            set { m_bSpawn = value; }
        }

        public bool IsPublish
        {
            get { return m_bPublish; }
            set { m_bPublish = value; }
        }

        public bool IsPause
        {
            get { return m_bPause; }
            set { m_bPause = value; }
        }

        public abstract bool Spawn();
        public abstract bool Publish();

        public override bool Load(ISimulationStream rStream)
        {
            if (!base.Load(rStream))
            {
                return CDebugRule.ErrorReturn(false);
            }
            return true;
        }

        public override void Save()
        {
            // An object that was spawned but never published keeps IsSpawn true after Save.
            if (IsPublish)
            {
                IsSpawn = false;
                IsPublish = false;
            }
            base.Save();
        }

        /// <summary>
        /// Raw identity values; AddSubscriber refuses duplicates, so Remove's first-match behaviour
        /// removes the only copy.
        /// </summary>
        List<ulong> m_ltSubscriber = new List<ulong>();

        public IEnumerable<ulong> IterateSubscriber()
        {
            return m_ltSubscriber;
        }

        public virtual bool AddSubscriber(CSimulationIdentity rSubscriberIdentity)
        {
            if (IsExistSubscriber(rSubscriberIdentity))
            {
                return CDebugRule.ErrorReturn(false);
            }

            m_ltSubscriber.Add(rSubscriberIdentity.Identity);
            return true;
        }

        public virtual bool DeleteSubscriber(CSimulationIdentity rSubscriberIdentity)
        {
            if (!IsExistSubscriber(rSubscriberIdentity))
            {
                return CDebugRule.ErrorReturn(false);
            }

            m_ltSubscriber.Remove(rSubscriberIdentity.Identity);
            return true;
        }

        public virtual void RemoveSubscriber()
        {
            m_ltSubscriber.Clear();
        }

        public bool IsEmptySubscriber()
        {
            return m_ltSubscriber.Count > 0 ? false : true;
        }

        /// <summary>
        /// Linear scan over packed values, so distinct identity instances with equal values match.
        /// </summary>
        public bool IsExistSubscriber(CSimulationIdentity rSubscriberIdentity)
        {
            foreach (var id in m_ltSubscriber)
            {
                if (id == rSubscriberIdentity.Identity)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
