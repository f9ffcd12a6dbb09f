using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ION.Rule;

namespace ION.Engine
{
    /// <summary>
    /// An incoming socket event (the frame CEventWriter describes). It holds the frame without its
    /// two size bytes: [0] UInt16 magic index, [2] UInt16 opcode, [4] the operand.
    /// </summary>
    public class CEventReader : CInstruction
    {
        private const int OPERAND_OFFSET = 4;

        private byte[] m_aPayload;
        private int m_nSize;
        private bool m_bContinue = false;

        /// <summary>
        /// nSize is the size header of the frame, which counts its own two bytes.
        /// </summary>
        public CEventReader(int nSize)
        {
            m_nSize = nSize;
            m_aPayload = new byte[System.Math.Max(0, nSize - 2)];
        }

        public int Size
        {
            get { return m_nSize; }
        }

        public ushort Magic
        {
            get { return m_aPayload.Length < 2 ? (ushort)0 : BitConverter.ToUInt16(m_aPayload, 0); }
        }

        /// <summary>
        /// True after a list operand whose fragment byte says that more fragments follow.
        /// </summary>
        public bool IsContinue
        {
            get { return m_bContinue; }
        }

        /// <summary>
        /// The frame past its size bytes, ending where the operand ends.
        /// </summary>
        public byte[] Buffer
        {
            get
            {
                int nLength = OPERAND_OFFSET + OperandLength;
                if (m_aPayload.Length == nLength)
                {
                    return m_aPayload;
                }

                byte[] aBuffer = new byte[nLength];
                Array.Copy(m_aPayload, aBuffer, System.Math.Min(nLength, m_aPayload.Length));
                return aBuffer;
            }
        }

        /// <summary>
        /// The UInt64 object identity at the start of the operand: the header of a list operand
        /// read with GetOperand(0x08, ...).
        /// </summary>
        public UInt64 ObjectIdentity
        {
            get { return OperandLength < sizeof(UInt64) ? 0UL : BitConverter.ToUInt64(m_aPayload, OPERAND_OFFSET); }
        }

        public void SetPayload(byte[] aBuffer, int nCount)
        {
            SetPayload(aBuffer, nCount, 0);
        }

        /// <summary>
        /// Takes nCount bytes of the frame from aBuffer at nOffset (the frame past its size bytes).
        /// </summary>
        public void SetPayload(byte[] aBuffer, int nCount, int nOffset)
        {
            if (m_aPayload.Length < nCount)
            {
                m_aPayload = new byte[nCount];
            }

            Array.Copy(aBuffer, nOffset, m_aPayload, 0, nCount);
            if (nCount >= OPERAND_OFFSET)
            {
                Opcode = (OPCODE_TYPE)BitConverter.ToUInt16(m_aPayload, 2);
            }
        }

        public void DecryptPayload(string strLicense)
        {
            ApplyLicense(m_aPayload, OPERAND_OFFSET, OperandLength, strLicense);
        }

        public bool GetOperand<T>(ref T tOperand)
        {
            int nSize = Marshal.SizeOf(typeof(T));
            if (OperandLength < nSize)
            {
                return false;
            }

            tOperand = ConvertFromBytes<T>(m_aPayload, OPERAND_OFFSET, nSize);
            return true;
        }

        /// <summary>
        /// Reads a list operand: the fragment byte, then as many whole entries as the frame holds.
        /// </summary>
        public bool GetOperand<T>(ref List<T> lstOperand)
        {
            return GetOperand<T>(0, ref lstOperand);
        }

        /// <summary>
        /// Reads a list operand that starts with a header of nHeaderSize bytes (ObjectIdentity
        /// reads it): the header, the fragment byte, then as many whole entries as the frame holds.
        /// </summary>
        public bool GetOperand<T>(int nHeaderSize, ref List<T> lstOperand)
        {
            if (OperandLength < nHeaderSize + 1)
            {
                return false;
            }

            m_bContinue = m_aPayload[OPERAND_OFFSET + nHeaderSize] != 0;

            int nSize = Marshal.SizeOf(typeof(T));
            int nOffset = OPERAND_OFFSET + nHeaderSize + 1;
            while (nOffset + nSize <= OPERAND_OFFSET + OperandLength)
            {
                lstOperand.Add(ConvertFromBytes<T>(m_aPayload, nOffset, nSize));
                nOffset += nSize;
            }
            return true;
        }

        private int OperandLength
        {
            get { return System.Math.Max(0, System.Math.Min(m_aPayload.Length, m_nSize - 2) - OPERAND_OFFSET); }
        }
    }
}
