/*
 * A simulation object that owns content objects keyed by their packed identity value and keeps a
 * separate list of subscriber identity values. Adding content stamps this field's identity as the
 * content's Owner. DeleteContent only drops the map entry, while RemoveContent calls Save on each
 * content object before clearing the map. Saving the field runs the base Save first, which fires
 * the destroy callback and clears the loaded flag, and then saves and clears all content.
 * Duplicate adds and removals of absent entries return false through CDebugRule.ErrorReturn.
 */
using System.Collections.Generic;
using ION.Rule;

namespace ION.Simulation
{
    public class CSimulationField : CSimulationObject, IContentHelper, ISubscriberHelper
    {
        /// <summary>
        /// Keyed by CSimulationIdentity.Identity, so separate identity objects holding the same
        /// value address the same entry.
        /// </summary>
        Dictionary<ulong, CSimulationObject> m_mapContent = new Dictionary<ulong, CSimulationObject>();
        /// <summary>
        /// Holds raw identity values; membership is checked by a linear scan, so adding and
        /// checking cost O(n).
        /// </summary>
        List<ulong> m_ltSubscriber = new List<ulong>();

        public CSimulationField(CSimulationIdentity rObjectIdentity)
            : base(rObjectIdentity)
        {
        }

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
            base.Save();
            RemoveContent();
        }

        public IEnumerable<CSimulationObject> IterateContent()
        {
            return m_mapContent.Values;
        }
        
        public virtual bool AddContent(CSimulationObject rContent)
        {
            if (IsExistContent(rContent.Self))
            {
                return CDebugRule.ErrorReturn(false);
            }

            m_mapContent.Add(rContent.Self.Identity, rContent);
            rContent.Owner = Self;

            return true;
        }

        /// <summary>
        /// Unlike RemoveContent, the removed object is not saved and its Owner still names this
        /// field.
        /// </summary>
        public virtual bool DeleteContent(CSimulationIdentity rContentIdentity)
        {
            if (!IsExistContent(rContentIdentity))
            {
                return CDebugRule.ErrorReturn(false);
            }

            m_mapContent.Remove(rContentIdentity.Identity);
            return true;
        }

        public virtual void RemoveContent()
        {
            foreach(var entity in m_mapContent.Values)
            {
                CDebugRule.Assert(entity != null);
                entity.Save();
            }
            m_mapContent.Clear();
        }

        /// <summary>
        /// When the key is absent, this returns false and leaves rContent untouched. When the key
        /// is present but the object is not a T, rContent becomes null and true is still returned.
        /// </summary>
        public bool LookupContent<T>(CSimulationIdentity rContentIdentity, ref T rContent)
            where T : CSimulationObject
        {
            if (!IsExistContent(rContentIdentity))
            {
                return false;
            }

            rContent = m_mapContent[rContentIdentity.Identity] as T;
            return true;
        }

        public int SizeContent()
        {
            return m_mapContent.Count;
        }

        public bool IsEmptyContent()
        {
            return m_mapContent.Count > 0 ? false : true;
        }

        public bool IsExistContent(CSimulationIdentity rContentIdentity)
        {
            return m_mapContent.ContainsKey(rContentIdentity.Identity);
        }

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

            // List.Remove drops only the first match, which is enough because AddSubscriber
            // refuses duplicates.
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

        public bool IsExistSubscriber(CSimulationIdentity rSubscriberIdentity)
        {
            foreach(ulong id in m_ltSubscriber)
            {
                if(id == rSubscriberIdentity.Identity)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
