/*
 * Stores one packed 64-bit object id and converts between it and its shard, type and key parts.
 * The constructors and SetIdentity either take a raw value or pack the three parts, and the Shard,
 * Type and Object properties unpack them. Zero counts as empty. Comparison uses the packed value,
 * so separate instances with equal values are the same.
 */
using System;
using ION.Rule;
using ION.Engine;

namespace ION.Simulation
{
    public class CSimulationIdentity : CBaseObject
    {
        // Composite identity is ( shard index | object type | local key )
        // 16bit - 16bit - 32bit : ulong

        private ulong m_idObject;

        public CSimulationIdentity()
        {
            m_idObject = 0;
        }

        public CSimulationIdentity(ulong idObject)
        {
            SetIdentity(idObject);
        }

        public CSimulationIdentity(SOB_TYPE eObjectType, uint pkObject)
        {
            SetIdentity(eObjectType, pkObject, 0);
        }

        public CSimulationIdentity(SOB_TYPE eObjectType, uint pkObject, ushort pkShard)
        {         
            SetIdentity(eObjectType, pkObject, pkShard);
        }

        public ulong Identity
        {
            get { return m_idObject; }
            protected set { m_idObject = value; }
        }

        public ushort Shard
        {
            // Shifting 48 bits in total leaves only the top 16, e.g. 0x000300050000002A gives
            // shard 3.
            get { return (ushort)((m_idObject >> 32) >> 16); }
        }

        public uint Object
        {
            get { return (uint)(m_idObject & 0xFFFFFFFF); }
        }

        public SOB_TYPE Type
        {
            // The mask removes the shard bits, leaving bits 32 to 47, e.g. 0x000300050000002A
            // gives type 5.
            get { return (SOB_TYPE)((SOB_TYPE)((m_idObject >> 32) & 0xFFFF)); }
        }

        public override string ToString()
        {
            return string.Format("{0}", m_idObject);
        }

        public void ClearIdentity()
        {
            m_idObject = 0;
        }

        public void SetIdentity(ulong idObject)
        {
            Identity = idObject;
        }

        public void SetIdentity(SOB_TYPE eObjectType, uint pkObject, ushort pkShard)
        {
            // Shard 3, type 5 and key 42 pack to 0x00030005, which is shifted up and then ORed
            // with the key, giving 0x000300050000002A; the ushort cast keeps only 16 bits of the
            // type.
            uint dwShardAndType = ((uint)pkShard << 16) | ((ushort)eObjectType);
            m_idObject = (ulong)dwShardAndType << 32 | pkObject;
        }

        public bool IsEmpty()
        {
            return m_idObject == 0 ? true : false;
        }

        public bool IsSame(CSimulationIdentity rOtherIdentity)
        {
            if (rOtherIdentity == null)
            {
                return false;
            }

            return Identity == rOtherIdentity.Identity ? true : false;
        }

        public static bool IsSame(CSimulationIdentity left, CSimulationIdentity right)
        {
            // Two null references compare equal here, while a single null makes the result false.
            if (object.ReferenceEquals(left, right))
            {
                return true;
            }

            return (((object)left != null) && ((object)right != null) && left.IsSame(right));
        }

        /// <summary>
        /// Reading Identity through a null reference throws NullReferenceException.
        /// </summary>
        public static implicit operator ulong(CSimulationIdentity rObjectIdentity)
        {
            return rObjectIdentity.Identity; 
        }

        public static explicit operator CSimulationIdentity(ulong idObject)
        {
            CSimulationIdentity kIdentity = new CSimulationIdentity(idObject);   
            return kIdentity;
        }
    }
}
