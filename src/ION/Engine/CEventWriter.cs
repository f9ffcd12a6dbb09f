using System;
using System.Collections.Generic;
using ION.Rule;

namespace ION.Engine
{
    /// <summary>
    /// An outgoing socket event. The frame it builds in Buffer is:
    /// [0] UInt16 size of the whole frame, counting these two bytes; [2] UInt16 magic index;
    /// [4] UInt16 opcode; [6] the operand. All numbers are little-endian. The operand is the
    /// message struct as the marshaller lays it out, or, for a list, one fragment byte (non-zero
    /// when more fragments of the list follow) and then the entries one after another; a list read
    /// with a header (CEventReader.GetOperand(0x08, ...)) has the header, the UInt64 object
    /// identity, before its fragment byte. An event with no operand is the header alone. Only the
    /// operand is encrypted.
    /// </summary>
    public class CEventWriter : CInstruction
    {
        /// <summary>
        /// Bytes before the operand: size, magic index and opcode.
        /// </summary>
        public const int HEADER_SIZE = 6;

        private byte[] m_aBuffer;
        private int m_nSize = HEADER_SIZE;

        /// <summary>
        /// A writer for an event that carries no operand.
        /// </summary>
        public CEventWriter()
            : this(0)
        {
        }

        /// <summary>
        /// nOperandSize is the expected operand length; the buffer grows if the operand is longer.
        /// </summary>
        public CEventWriter(int nOperandSize)
        {
            m_aBuffer = new byte[HEADER_SIZE + System.Math.Max(0, nOperandSize)];
        }

        /// <summary>
        /// The frame; only its first Size bytes are sent.
        /// </summary>
        public byte[] Buffer
        {
            get { return m_aBuffer; }
        }

        public int Size
        {
            get { return m_nSize; }
        }

        public ushort Magic
        {
            get { return BitConverter.ToUInt16(m_aBuffer, 2); }
        }

        /// <summary>
        /// An event with no operand: the opcode alone.
        /// </summary>
        public void SetBody(OPCODE_TYPE eOpcode)
        {
            SetOpcode(eOpcode);
        }

        public void SetBody<T>(OPCODE_TYPE eOpcode, T tOperand)
        {
            SetOpcode(eOpcode);
            Append(ConvertToBytes<T>(tOperand));
        }

        /// <summary>
        /// A list goes out as its fragment byte and its entries. bContinue marks a fragment that
        /// more fragments of the same list follow.
        /// </summary>
        public void SetBody<T>(OPCODE_TYPE eOpcode, List<T> lstOperand, bool bContinue = false)
        {
            SetOpcode(eOpcode);
            Append(new byte[] { (byte)(bContinue ? 1 : 0) });
            foreach (T tOperand in lstOperand)
            {
                Append(ConvertToBytes<T>(tOperand));
            }
        }

        /// <summary>
        /// Writes the frame size and the magic index that the receiver decrypts the operand with.
        /// </summary>
        public void SetHeader(ushort idxMagic)
        {
            WriteUInt16(0, (ushort)m_nSize);
            WriteUInt16(2, idxMagic);
        }

        public void EncryptPayload(string strLicense)
        {
            ApplyLicense(m_aBuffer, HEADER_SIZE, m_nSize - HEADER_SIZE, strLicense);
        }

        private void SetOpcode(OPCODE_TYPE eOpcode)
        {
            Opcode = eOpcode;
            m_nSize = HEADER_SIZE;
            WriteUInt16(4, (ushort)eOpcode);
            WriteUInt16(0, (ushort)m_nSize);
        }

        private void Append(byte[] aBytes)
        {
            if (m_nSize + aBytes.Length > m_aBuffer.Length)
            {
                Array.Resize(ref m_aBuffer, m_nSize + aBytes.Length);
            }

            Array.Copy(aBytes, 0, m_aBuffer, m_nSize, aBytes.Length);
            m_nSize += aBytes.Length;
            WriteUInt16(0, (ushort)m_nSize);
        }

        private void WriteUInt16(int nOffset, ushort wValue)
        {
            m_aBuffer[nOffset] = (byte)(wValue & 0xFF);
            m_aBuffer[nOffset + 1] = (byte)(wValue >> 8);
        }
    }
}
