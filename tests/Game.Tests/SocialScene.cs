// Test harness (not a Unity or game type): small helpers of the social tests, and a second account on the server stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Threading;

using ION;
using ION.Engine;
using ION.Network;
using ION.Rule;
using ION.Simulation;
using Server;
using UnityEngine;

namespace Game.Tests
{
    /// <summary>The social tests' helpers (the dialogs and their windows are in the player's scene lists, PlayerScene).</summary>
    public static class SocialScene
    {
        public static CClientSimulationComponent Simulation { get { return CClientSimulationComponent.Instance; } }

        /// <summary>Into town (GameClient), its boxes closed.</summary>
        public static NGUI_PageController_Town EnterTown()
        {
            NGUI_PageController_Town rTown = GameClient.EnterTown();
            CloseBoxes();
            return rTown;
        }

        /// <summary>The window a dialog shows now, or null.</summary>
        public static T Window<T>(UI_UNIT_ID eID) where T : Component
        {
            View_PrefabBase rView = null;
            if (!DlgMgr.instance.Lookup_PrefabbaseView(eID, ref rView) || rView == null) { return null; }
            return rView.GetComponentInChildren<T>();
        }

        /// <summary>The player's tap on the object (and the function its button would send). Rows of a list
        /// share a name, and a path finds the first: there the same touch goes to the row itself.</summary>
        public static string Tap(Component rTarget, string strFunction)
        {
            string strPath = PlayerScene.PathOf(rTarget.gameObject);
            if (PlayerScene.Find(strPath) == rTarget.gameObject)
            {
                return PlayerScene.Execute("tap " + strPath + (strFunction == null ? string.Empty : " " + strFunction), PlayerLoop.RunFrames);
            }
            if (!UICamera.Tap(rTarget.gameObject)) { return strPath + " can't be touched"; }
            if (strFunction != null) { rTarget.gameObject.SendMessage(strFunction, rTarget.gameObject, SendMessageOptions.DontRequireReceiver); }
            PlayerLoop.RunFrames(1);
            return string.Empty;
        }

        /// <summary>The text of the box shown now (after the frames it takes to come up), or null.</summary>
        public static string BoxText()
        {
            GameClient.RunUntil(() => Mgr_EventBox.CurrentBoxID == UI_UNIT_ID.Dlg_MessageBox, 2f);
            View_PrefabBase rView = null;
            GameClient.RunUntil(() => DlgMgr.instance.Lookup_PrefabbaseView(UI_UNIT_ID.Dlg_MessageBox, ref rView) && rView != null && rView.IsStarted, 2f);
            if (rView is View_MessageBox) { return ((View_MessageBox)rView).Text_Message.text; }
            if (rView is View_MB_TwoButton) { return ((View_MB_TwoButton.Config)rView.UserData).message; }
            return null;
        }

        /// <summary>Taps a button of the box shown now (OnClick_Right: a two-button box's OK).</summary>
        public static void TapBox(string strFunction)
        {
            BoxText();
            View_PrefabBase rView = null;
            Xunit.Assert.True(DlgMgr.instance.Lookup_PrefabbaseView(UI_UNIT_ID.Dlg_MessageBox, ref rView), "no box");
            Xunit.Assert.Equal(string.Empty, Tap(rView, strFunction));
            PlayerLoop.RunFrames(2);
        }

        /// <summary>Closes the boxes shown and queued, as a player would.</summary>
        public static void CloseBoxes()
        {
            for (int i = 0; i < 20 && GameClient.RunUntil(() => Mgr_EventBox.CurrentBoxID == UI_UNIT_ID.Dlg_MessageBox, 0.3f); ++i)
            {
                View_PrefabBase rView = null;
                if (DlgMgr.instance.Lookup_PrefabbaseView(UI_UNIT_ID.Dlg_MessageBox, ref rView) && rView != null) { Tap(rView, "OnClick_Close"); }
                PlayerLoop.RunFrames(2);
            }
        }

        public static CClientFriend Friend(uint pkAccount)
        {
            CClientFriend rFriend = null;
            Simulation.Home.FriendInventory.LookupContent<CClientFriend>(new CSimulationIdentity(SOB_TYPE.FRIEND, pkAccount), ref rFriend);
            return rFriend;
        }

        /// <summary>The client's own account on the server.</summary>
        public static CServerAccount Me
        {
            get { lock (Server.Program.World.SyncRoot) { return Server.Program.World.LookupAccount(CClientOption.Instance.AccountKey); } }
        }

        /// <summary>
        /// A friend of the client's account: the other asks (its own session on the server), and the
        /// client asks back with the request its note box's add button sends (that path has a test of
        /// its own).
        /// </summary>
        public static COther MakeFriend()
        {
            COther rOther = new COther();
            rOther.Do(OPCODE_TYPE.CTOD_FRIEND_REQUEST, "strUser", Me.strUser);
            Xunit.Assert.True(Simulation.SendFriendRequest(rOther.Account.strUser));
            Xunit.Assert.True(GameClient.RunUntil(() => Friend(rOther.Account.pkAccount) != null && Friend(rOther.Account.pkAccount).StateType == FRIEND_STATE_TYPE.FS_ADMIT, 5f));
            CloseBoxes();
            return rOther;
        }
    }

    /// <summary>A second account, made on the server stand-in by a login of its own, acting through the server's domain.</summary>
    public class COther
    {
        private static uint ms_pkNext = 7100;

        public CServerSession Session = new CServerSession();
        public CServerAccount Account;
        public JsonDocument Reply;

        public COther()
        {
            uint pkAccount = ++ms_pkNext;
            Do(OPCODE_TYPE.CTOD_ACCOUNT_LOGIN, "pkAccount", pkAccount);
            lock (Server.Program.World.SyncRoot) { Account = Server.Program.World.LookupAccount(pkAccount); }
        }

        /// <summary>A request as this account's client sends it (field, value, ...); returns the reply's opcode.</summary>
        public OPCODE_TYPE Do(OPCODE_TYPE eOpcode, params object[] aField)
        {
            JsonDocument rOperand = new JsonDocument();
            for (int i = 0; i + 1 < aField.Length; i += 2)
            {
                object rValue = aField[i + 1];
                if (rValue is string) { rOperand.AddField((string)aField[i], (string)rValue); }
                else if (rValue is uint) { rOperand.AddField((string)aField[i], (uint)rValue); }
                else { rOperand.AddField((string)aField[i], Convert.ToInt32(rValue)); }
            }
            OPCODE_TYPE eReply = OPCODE_TYPE.UNKNOWN;
            JsonDocument rReply = null;
            Server.Program.Domain.Execute(Session, eOpcode, JsonDocument.Parse(rOperand.ToString()), ref eReply, ref rReply);
            Reply = rReply;
            return eReply;
        }
    }

    /// <summary>
    /// The second account's hero on the zone stand-in, over a socket of its own as its client would
    /// connect (events sealed with the magic index the zone gives, as CClientSocketManager does):
    /// it opens an area and keeps the events the zone sends it.
    /// </summary>
    public class CZoneOther : IDisposable
    {
        private TcpClient m_rClient = new TcpClient();
        private ushort m_idxMagic;
        private List<CEventReader> m_ltEvent = new List<CEventReader>();

        public COther Other;
        public ulong HeroIdentity;

        /// <summary>The other's hero opens an area of the index (a secret one is its own: no other opener joins it).</summary>
        public CZoneOther(COther rOther, uint idxArea, bool bSecret = false)
        {
            Other = rOther;
            uint pkAvatar;
            lock (Server.Program.World.SyncRoot) { pkAvatar = rOther.Account.mapAvatar.Keys.First(); }
            HeroIdentity = new CSimulationIdentity(SOB_TYPE.AVATAR, pkAvatar, rOther.Account.pkShard).Identity;
            m_rClient.Connect("127.0.0.1", new CServerOption().ZonePort);
            Thread rThread = new Thread(Read);
            rThread.IsBackground = true;
            rThread.Start();
            ZTOC_CLIENT_ACCEPT sAccept = new ZTOC_CLIENT_ACCEPT();
            Xunit.Assert.True(Wait(OPCODE_TYPE.ZTOC_CLIENT_ACCEPT, ref sAccept));
            m_idxMagic = sAccept.idxMagic;

            CTOZ_AREA_OPEN sOpen = new CTOZ_AREA_OPEN();
            sOpen.nVersionCode = CServerLobby.VERSION_CODE;
            sOpen.idAvatar = HeroIdentity;
            sOpen.idxArea = idxArea;
            sOpen.bSecret = bSecret;
            Send(OPCODE_TYPE.CTOZ_AREA_OPEN, sOpen);
        }

        /// <summary>The other's hero goes into the player's area (the enter a friend's call names).</summary>
        public void EnterPlayersArea()
        {
            CTOZ_AREA_ENTER sEnter = new CTOZ_AREA_ENTER();
            sEnter.idAvatar = HeroIdentity;
            sEnter.idArea = CClientSimulationComponent.Instance.Area.Self.Identity;
            Send(OPCODE_TYPE.CTOZ_AREA_ENTER, sEnter);
        }

        public void Send<T>(OPCODE_TYPE eOpcode, T sOperand) where T : struct
        {
            CEventWriter rWriter = new CEventWriter(System.Runtime.InteropServices.Marshal.SizeOf(typeof(T)));
            rWriter.SetBody(eOpcode, sOperand);
            rWriter.SetHeader(m_idxMagic);
            string strLicense = null;
            Xunit.Assert.True(CClientNetworkComponent.Instance.EncodeLicense(m_idxMagic, ref strLicense));
            rWriter.EncryptPayload(strLicense);
            m_rClient.GetStream().Write(rWriter.Buffer, 0, rWriter.Size);
            ++m_idxMagic;
        }

        /// <summary>Runs the client's frames until the zone has sent this event to the other; reads its operand.</summary>
        public bool Wait<T>(OPCODE_TYPE eOpcode, ref T sOperand) where T : struct
        {
            CEventReader rFound = null;
            bool bFound = GameClient.RunUntil(() => { lock (m_ltEvent) { rFound = m_ltEvent.FirstOrDefault(e => e.Opcode == eOpcode); } return rFound != null; }, 5f);
            if (bFound) { rFound.GetOperand(ref sOperand); lock (m_ltEvent) { m_ltEvent.Remove(rFound); } }
            return bFound;
        }

        private void Read()
        {
            try
            {
                NetworkStream rStream = m_rClient.GetStream();
                byte[] aHeader = new byte[2];
                while (Fill(rStream, aHeader))
                {
                    ushort shSize = BitConverter.ToUInt16(aHeader, 0);
                    byte[] aBody = new byte[shSize - 2];
                    if (!Fill(rStream, aBody)) { break; }
                    CEventReader rReader = new CEventReader(shSize);
                    rReader.SetPayload(aBody, aBody.Length);
                    string strLicense = null;
                    CClientNetworkComponent.Instance.EncodeLicense(rReader.Magic, ref strLicense);
                    rReader.DecryptPayload(strLicense);
                    lock (m_ltEvent) { m_ltEvent.Add(rReader); }
                }
            }
            catch (Exception) { }
        }

        private static bool Fill(NetworkStream rStream, byte[] aBuffer)
        {
            int nRead = 0;
            while (nRead < aBuffer.Length)
            {
                int nCount = rStream.Read(aBuffer, nRead, aBuffer.Length - nRead);
                if (nCount <= 0) { return false; }
                nRead += nCount;
            }
            return true;
        }

        public void Dispose()
        {
            m_rClient.Close();
        }
    }
}
