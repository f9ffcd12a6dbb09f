using System;
using System.Runtime.InteropServices;
using ION.Rule;

namespace ION.Engine
{
    /// <summary>
    /// One message between the client and a daemon: a binary event (CEventReader/CEventWriter)
    /// for the lobby and zone servers, or a JSON document (CDocumentReader/CDocumentWriter) for
    /// the web daemon.
    /// </summary>
    public class CInstruction : CBaseObject
    {
        private OPCODE_TYPE m_eOpcode = OPCODE_TYPE.UNKNOWN;

        public CInstruction()
        {
        }

        public OPCODE_TYPE Opcode
        {
            get { return m_eOpcode; }
            protected set { m_eOpcode = value; }
        }

        /// <summary>
        /// The daemon is told by the opcode's thousand: 1xxx CTOD and 2xxx DTOC are the web
        /// daemon's, 3xxx CTOL and 4xxx LTOC the lobby's, 5xxx CTOZ and 6xxx ZTOC the zone's.
        /// </summary>
        public DAEMON_TYPE Daemon
        {
            get
            {
                switch ((ushort)m_eOpcode / 1000)
                {
                    case 1:
                    case 2:
                        return DAEMON_TYPE.DOMAIN;
                    case 3:
                    case 4:
                        return DAEMON_TYPE.LOBBY;
                    case 5:
                    case 6:
                        return DAEMON_TYPE.ZONE;
                    default:
                        return DAEMON_TYPE.UNKNOWN;
                }
            }
        }

        /// <summary>
        /// The bytes of a message struct as the marshaller lays it out: fields in order with the
        /// struct's packing, strings and arrays as fixed fields by their MarshalAs sizes.
        /// </summary>
        protected static byte[] ConvertToBytes<T>(T tOperand)
        {
            int nSize = Marshal.SizeOf(typeof(T));
            byte[] aBuffer = new byte[nSize];
            IntPtr pBuffer = Marshal.AllocHGlobal(nSize);
            try
            {
                Marshal.StructureToPtr<T>(tOperand, pBuffer, false);
                Marshal.Copy(pBuffer, aBuffer, 0, nSize);
            }
            finally
            {
                Marshal.FreeHGlobal(pBuffer);
            }
            return aBuffer;
        }

        /// <summary>
        /// The message struct held in nSize bytes at nOffset, the reverse of ConvertToBytes.
        /// </summary>
        protected static T ConvertFromBytes<T>(byte[] aBuffer, int nOffset, int nSize)
        {
            IntPtr pBuffer = Marshal.AllocHGlobal(nSize);
            try
            {
                Marshal.Copy(aBuffer, nOffset, pBuffer, nSize);
                return Marshal.PtrToStructure<T>(pBuffer);
            }
            finally
            {
                Marshal.FreeHGlobal(pBuffer);
            }
        }

        /// <summary>
        /// XORs the bytes with the license code's UTF-8 bytes, repeated; an empty code leaves them
        /// as they are. Applying it twice gives the bytes back, so it both encrypts and decrypts.
        /// </summary>
        protected static void ApplyLicense(byte[] aBuffer, int nOffset, int nCount, string strLicense)
        {
            if (string.IsNullOrEmpty(strLicense))
            {
                return;
            }

            byte[] aKey = System.Text.Encoding.UTF8.GetBytes(strLicense);
            for (int i = 0; i < nCount; i++)
            {
                aBuffer[nOffset + i] ^= aKey[i % aKey.Length];
            }
        }
    }
}
