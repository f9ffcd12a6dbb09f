/*
 * A simulation object, asserted to have an INVENTORY-typed identity, that holds content objects
 * keyed by their packed identity value. Adding content stamps the inventory's identity as its
 * Owner. Unlike CSimulationField, DeleteContent saves the object before removing it, and Save
 * saves and clears every content object before running the base Save.
 */
using System;
using System.Collections.Generic;

using ION.Rule;

namespace ION.Simulation
{
    public class CSimulationInventory : CSimulationObject, IContentHelper
    {
        /// <summary>
        /// Keyed by the packed identity value, so equal identities from separate instances hit the
        /// same entry.
        /// </summary>
        Dictionary<ulong, CSimulationObject> m_mapContent = new Dictionary<ulong, CSimulationObject>();

        public CSimulationInventory(CSimulationIdentity rObjectIdentity)
            : base(rObjectIdentity)
        {
            CDebugRule.Assert(rObjectIdentity.Type == SOB_TYPE.INVENTORY);
        }

        public int Number
        {
            get { return m_mapContent.Count; }
        }

        /// <summary>
        /// Reads nothing of its own; the base Load marks it loaded.
        /// </summary>
        public override bool Load(ISimulationStream rStream)
        {
            return base.Load(rStream);
        }

        public override void Save()
        {
            RemoveContent();
            base.Save();
        }

        public IEnumerable<CSimulationObject> IterateContent()
        {
            return m_mapContent.Values;
        }
        
        public bool AddContent(CSimulationObject rContent)
        {
            if (IsExistContent(rContent.Self))
            {
                return CDebugRule.ErrorReturn(false);
            }

            m_mapContent.Add(rContent.Self.Identity, rContent);
            // Deleting content later does not clear this Owner value.
            rContent.Owner = Self;

            return true;
        }

        public bool DeleteContent(CSimulationIdentity rContentIdentity)
        {
            CSimulationObject rContent = null;
            // Looked up as CSimulationObject, so the cast inside LookupContent cannot yield null
            // once the key exists.
            if(!LookupContent(rContentIdentity, ref rContent))
            {
                return CDebugRule.ErrorReturn(false);
            }

            // Saved before removal, so its destroy callback fires and its loaded flag is cleared.
            rContent.Save();
            m_mapContent.Remove(rContentIdentity.Identity);
            return true;
        }

        public void RemoveContent()
        {
            foreach(var content in m_mapContent.Values)
            {
                content.Save();
            }
            m_mapContent.Clear();
        }

        public bool LookupContent<T>(CSimulationIdentity rContentIdentity, ref T rContent)
            where T : CSimulationObject
        {
            if(!IsExistContent(rContentIdentity))
            {
                return false;
            }

            // When the stored object is not a T, rContent becomes null while true is still
            // returned.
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
    }
}
