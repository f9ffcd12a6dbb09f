// Stand-in for the game's servers: the lobby and zone sockets (TCP, events with a two-byte size header that counts itself).
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

using ION.Engine;
using ION.Rule;

namespace Server
{
    /// <summary>
    /// What a lobby or zone does with its connections.
    /// </summary>
    public interface IServerEventHandler
    {
        void OnOpen(CServerConnection rConnection);
        void Execute(CServerConnection rConnection, CEventReader rInstruction);
        void OnClose(CServerConnection rConnection);
    }

    /// <summary>
    /// One client connection. Events go out sealed with the license the client opens them with
    /// (index 13, CClientSocketManager.ExecuteEvent), headed by the magic index this side counts.
    /// </summary>
    public class CServerConnection
    {
        private const ushort REPLY_MAGIC = 13;

        private Socket          m_rPeer;
        private Func<ushort, string> m_fnLicense;
        private ushort          m_idxMagic;

        public uint             pkAccount;
        public uint             idAvatar;
        public object           Tag;

        public CServerConnection(Socket rPeer, Func<ushort, string> fnLicense)
        {
            m_rPeer = rPeer;
            m_fnLicense = fnLicense;
        }

        /// <summary>
        /// The magic index the client is to seal its next event with (sent in the accept event).
        /// </summary>
        public ushort MagicIndex
        {
            get { return m_idxMagic; }
            set { m_idxMagic = value; }
        }

        public void Send(CEventWriter rWriter)
        {
            rWriter.SetHeader(REPLY_MAGIC);
            rWriter.EncryptPayload(m_fnLicense(REPLY_MAGIC));
            lock (m_rPeer)
            {
                try { m_rPeer.Send(rWriter.Buffer, 0, rWriter.Size, SocketFlags.None); }
                catch (Exception rException) { Console.WriteLine("socket: send " + rException.Message); }
            }
        }

        public void Send<T>(OPCODE_TYPE eOpcode, T sOperand) where T : struct
        {
            CEventWriter rWriter = new CEventWriter(System.Runtime.InteropServices.Marshal.SizeOf(typeof(T)));
            rWriter.SetBody(eOpcode, sOperand);
            Send(rWriter);
        }

        /// <summary>
        /// An event whose handler reads no operand: the opcode alone, as the client sends its own.
        /// </summary>
        public void Send(OPCODE_TYPE eOpcode)
        {
            CEventWriter rWriter = new CEventWriter();
            rWriter.SetBody(eOpcode);
            Send(rWriter);
        }

        /// <summary>
        /// Sends a list the way the client reads one (a fragment byte before the entries, non-zero while
        /// more fragments follow), in as many events as the client's
        /// 1028-byte receive buffer takes.
        /// </summary>
        public void SendList<T>(OPCODE_TYPE eOpcode, List<T> ltOperand) where T : struct
        {
            int nEntry = System.Runtime.InteropServices.Marshal.SizeOf(typeof(T));
            int nPerEvent = System.Math.Max(1, (1000 - 1) / System.Math.Max(1, nEntry));
            int nIndex = 0;
            do
            {
                List<T> ltPart = ltOperand.GetRange(nIndex, System.Math.Min(nPerEvent, ltOperand.Count - nIndex));
                CEventWriter rWriter = new CEventWriter(1 + ltPart.Count * nEntry);
                rWriter.SetBody<T>(eOpcode, ltPart, nIndex + ltPart.Count < ltOperand.Count);
                Send(rWriter);
                nIndex += ltPart.Count;
            }
            while (nIndex < ltOperand.Count);
        }

        /// <summary>
        /// A list headed by the identity of the object it belongs to, as the client reads it with
        /// GetOperand(0x08, ...): the identity, the fragment byte, the entries. The writer takes the
        /// operand as one run of bytes.
        /// </summary>
        public void SendList<T>(OPCODE_TYPE eOpcode, ulong idObject, List<T> ltOperand) where T : struct
        {
            int nEntry = System.Runtime.InteropServices.Marshal.SizeOf(typeof(T));
            byte[] aOperand = new byte[sizeof(ulong) + 1 + ltOperand.Count * nEntry];
            BitConverter.GetBytes(idObject).CopyTo(aOperand, 0);
            IntPtr pEntry = System.Runtime.InteropServices.Marshal.AllocHGlobal(nEntry);
            try
            {
                for (int i = 0; i < ltOperand.Count; ++i)
                {
                    System.Runtime.InteropServices.Marshal.StructureToPtr(ltOperand[i], pEntry, false);
                    System.Runtime.InteropServices.Marshal.Copy(pEntry, aOperand, sizeof(ulong) + 1 + i * nEntry, nEntry);
                }
            }
            finally { System.Runtime.InteropServices.Marshal.FreeHGlobal(pEntry); }

            // A list of single bytes is written as its fragment byte and the bytes: one byte short
            // of the operand, which then overwrites the whole run.
            CEventWriter rWriter = new CEventWriter(aOperand.Length);
            rWriter.SetBody(eOpcode, new List<OCTET>(new OCTET[aOperand.Length - 1]), false);
            Array.Copy(aOperand, 0, rWriter.Buffer, CEventWriter.HEADER_SIZE, aOperand.Length);
            Send(rWriter);
        }

        /// <summary>
        /// Reads events until the client closes; each is opened with the license of the magic
        /// index it carries.
        /// </summary>
        public void Run(IServerEventHandler rHandler)
        {
            byte[] aHeader = new byte[2];
            try
            {
                while (true)
                {
                    if (!Read(aHeader, 2)) { break; }
                    ushort shSize = BitConverter.ToUInt16(aHeader, 0);
                    if (shSize < 2) { break; }
                    byte[] aBody = new byte[shSize - 2];
                    if (!Read(aBody, aBody.Length)) { break; }

                    CEventReader rReader = new CEventReader(shSize);
                    rReader.SetPayload(aBody, aBody.Length);
                    rReader.DecryptPayload(m_fnLicense(rReader.Magic));
                    m_idxMagic = (ushort)(rReader.Magic + 1);
                    rHandler.Execute(this, rReader);
                }
            }
            catch (Exception rException)
            {
                Console.WriteLine("socket: " + rException.Message);
            }
            rHandler.OnClose(this);
            try { m_rPeer.Close(); } catch (Exception) { }
        }

        private bool Read(byte[] aBuffer, int nSize)
        {
            int nRead = 0;
            while (nRead < nSize)
            {
                int nCount = m_rPeer.Receive(aBuffer, nRead, nSize - nRead, SocketFlags.None);
                if (nCount <= 0) { return false; }
                nRead += nCount;
            }
            return true;
        }

        public void Close()
        {
            try { m_rPeer.Shutdown(SocketShutdown.Both); } catch (Exception) { }
        }
    }

    /// <summary>
    /// One byte of an operand written as a run of bytes (CServerConnection.SendList with a header).
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
    public struct OCTET
    {
        public byte b;
    }

    /// <summary>
    /// Listens on 127.0.0.1 and runs each connection on its own thread.
    /// </summary>
    public class CServerSocket
    {
        private string              m_strName;
        private TcpListener         m_rListener;
        private IServerEventHandler m_rHandler;
        private Func<ushort, string> m_fnLicense;

        public CServerSocket(string strName, string strHost, int nPort, Func<ushort, string> fnLicense, IServerEventHandler rHandler)
        {
            m_strName = strName;
            m_rListener = new TcpListener(IPAddress.Parse(strHost), nPort);
            m_fnLicense = fnLicense;
            m_rHandler = rHandler;
        }

        public void Start()
        {
            m_rListener.Start();
            Thread rThread = new Thread(Run);
            rThread.IsBackground = true;
            rThread.Start();
        }

        public void Stop()
        {
            m_rListener.Stop();
        }

        private void Run()
        {
            while (true)
            {
                Socket rPeer = null;
                try { rPeer = m_rListener.AcceptSocket(); }
                catch (Exception) { return; }

                Console.WriteLine(m_strName + ": connection from " + rPeer.RemoteEndPoint);
                CServerConnection rConnection = new CServerConnection(rPeer, m_fnLicense);
                Thread rThread = new Thread(() =>
                {
                    m_rHandler.OnOpen(rConnection);
                    rConnection.Run(m_rHandler);
                });
                rThread.IsBackground = true;
                rThread.Start();
            }
        }
    }
}
