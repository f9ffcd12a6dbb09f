// Test harness (not a Unity or game type): what the town scene and the social prefabs hold for these jobs, and a second account on the server stand-in.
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
    /// <summary>
    /// Scenes and prefabs are not written. The town scene holds the social dialogs under its page
    /// (the page's OnConnect registers its children with DlgMgr; these are registered the same way
    /// once the page is up), and each dialog's window prefab holds its views and the cards they add:
    /// this class says what they hold, as the editor would have wired it, and nothing else.
    /// </summary>
    public static class SocialScene
    {
        private static bool ms_bHooked;

        public static CClientSimulationComponent Simulation { get { return CClientSimulationComponent.Instance; } }

        /// <summary>Into town (GameClient) with the social dialogs in place.</summary>
        public static NGUI_PageController_Town EnterTown()
        {
            if (!ms_bHooked)
            {
                PlayerLoop.PrefabMade += OnPrefabMade;
                PlayerLoop.LevelLoaded += OnLevelLoaded;
                ms_bHooked = true;
            }
            NGUI_PageController_Town rTown = GameClient.EnterTown();
            MessageBoxViews();
            PopupViews();
            CloseBoxes();
            return rTown;
        }

        /// <summary>The dialogs of each page's scene, under its page (whose OnConnect registers them),
        /// once the level's objects are made (the player makes them after this is told).</summary>
        private static void OnLevelLoaded(string strLevel, bool bAdditive)
        {
            if (strLevel == "NGUIPage_Town" || strLevel == "NGUIPage_Dungeon")
            {
                new GameObject("SocialScene").AddComponent<CSocialScenePlacer>();
            }
        }

        public static void PlaceDialogs()
        {
            NGUI_PageControllerBase rPage = PlayerLoop.SceneObjects().Select(o => o.GetComponent<NGUI_PageControllerBase>()).LastOrDefault(p => p != null);
            List<MyUIUnit_DLG> ltDlg = new List<MyUIUnit_DLG>();
            if (rPage is NGUI_PageController_Town)
            {
                ltDlg.Add(Dlg<Dlg_PrefabBase>(rPage.transform, UI_UNIT_ID.Dlg_New_Friend, "View_NewFriend"));
                ltDlg.Add(Dlg<Dlg_PrefabBase>(rPage.transform, UI_UNIT_ID.Dlg_NoteBox, "View_NoteBox"));
                ltDlg.Add(Dlg<Dlg_PrefabBase>(rPage.transform, UI_UNIT_ID.Dlg_Gift, "View_Gift"));
                Dlg_Note rNote = Dlg<Dlg_Note>(rPage.transform, UI_UNIT_ID.Dlg_Note, null);
                rNote.prefabNote = Resources.Load<GameObject>("Line_Note");
                ltDlg.Add(rNote);
            }
            else if (rPage is NGUI_PageController_Dungeon)
            {
                // The chat bar (its input tells the dialog), the emotion picker, and the chat card the card manager makes.
                Dlg_Chat rChat = Dlg<Dlg_Chat>(rPage.transform, UI_UNIT_ID.Dlg_Chat, null);
                rChat.TextInput.eventReceiver = rChat.gameObject;
                ltDlg.Add(rChat);
                ltDlg.Add(Dlg<Dlg_PrefabBase>(rPage.transform, UI_UNIT_ID.Dlg_DungeonEmotion, "View_DungeonEmotion"));
                ltDlg.Add(Dlg<Dlg_PrefabBase>(rPage.transform, UI_UNIT_ID.Dlg_Friend, "View_Friend"));
                Mgr_ChatCard rCards = PlayerLoop.SceneObjects().Select(o => o.GetComponent<Mgr_ChatCard>()).LastOrDefault(c => c != null);
                if (rCards != null) { rCards.PrefabChatCard = Resources.Load<GameObject>("View_ChatCard"); }
            }
            // A page already connected has registered its children: these go the same way.
            if (rPage != null && rPage.IsConnect) { DlgMgr.instance.AddDlg(ltDlg.ToArray()); }
        }

        private static T Dlg<T>(Transform rPage, UI_UNIT_ID eID, string strWindow) where T : MyUIUnit_DLG
        {
            GameObject rObject = new GameObject(eID.ToString());
            rObject.transform.parent = rPage;
            T rDlg = rObject.AddComponent<T>();
            rDlg.UnitID = eID;
            rDlg.UnitType = MyUIUnitBase.UNIT_TYPE.DLG;
            if (strWindow != null) { (rDlg as Dlg_PrefabBase).PrefabView = Resources.Load<GameObject>(strWindow); }
            return rDlg;
        }

        /// <summary>The first scene's message box holds a view for each box type these jobs open.</summary>
        private static void MessageBoxViews()
        {
            MyUIUnitBase rUnit = null;
            Xunit.Assert.True(DlgMgr.instance.LookupUnit(UI_UNIT_ID.Dlg_MessageBox, ref rUnit));
            Dlg_MessageBox rBox = (Dlg_MessageBox)rUnit;
            foreach (View_MessageBox.MB_Type eType in new[] { View_MessageBox.MB_Type.TwoButton, View_MessageBox.MB_Type.Note_Item, View_MessageBox.MB_Type.Note_Messgae })
            {
                if (rBox.Views.Any(v => v.MBType == eType)) { continue; }
                Dlg_MessageBox.ViewGroup rGroup = new Dlg_MessageBox.ViewGroup();
                rGroup.MBType = eType;
                rGroup.prefabView = Resources.Load<GameObject>(eType == View_MessageBox.MB_Type.TwoButton ? "View_MB_TwoButton" : eType == View_MessageBox.MB_Type.Note_Item ? "View_MB_Note_Item" : "View_MB_Note_Message");
                rBox.Views = rBox.Views.Concat(new[] { rGroup }).ToArray();
            }
        }

        /// <summary>The first scene's popup holds a view for the friend-invite mission's popup and the invite messages'.</summary>
        private static void PopupViews()
        {
            MyUIUnitBase rUnit = null;
            Xunit.Assert.True(DlgMgr.instance.LookupUnit(UI_UNIT_ID.Dlg_Popup, ref rUnit));
            Dlg_Popup rPopup = (Dlg_Popup)rUnit;
            foreach (Dlg_Popup.Popup_Type eType in new[] { Dlg_Popup.Popup_Type.FriendInviteMission, Dlg_Popup.Popup_Type.DungeonInviteMessage })
            {
                if (rPopup.Views.Any(v => v.PopupType == eType)) { continue; }
                Dlg_Popup.ViewGroup rGroup = new Dlg_Popup.ViewGroup();
                rGroup.PopupType = eType;
                rGroup.prefabView = Resources.Load<GameObject>(eType == Dlg_Popup.Popup_Type.FriendInviteMission ? "View_Popup_FriendInviteMission" : "View_Popup_InviteMessage");
                rPopup.Views = rPopup.Views.Concat(new[] { rGroup }).ToArray();
            }
        }

        /// <summary>What each prefab holds beyond the script of its name.</summary>
        private static void OnPrefabMade(string strName, GameObject rPrefab)
        {
            switch (strName)
            {
                case "View_NewFriend":
                    {
                        // Its tabs: the ranking, the add list, the invite list (View_NewFriend.eTAB.FRIEND_CALL).
                        View_MultiViewBase rWindow = rPrefab.GetComponent<View_MultiViewBase>();
                        View_New_Friend_Rank rRank = View<View_New_Friend_Rank>(rPrefab, rWindow);
                        rRank.prefabRankUnit = Resources.Load<GameObject>("Unit_NewFriend_Rank");
                        View_New_Friend_Add rAdd = View<View_New_Friend_Add>(rPrefab, rWindow);
                        rAdd.prefabNote = Resources.Load<GameObject>("Unit_NewFriend_Edit");
                        View_New_Friend_Invite rInvite = View<View_New_Friend_Invite>(rPrefab, rWindow);
                        rInvite.prefabNote = Resources.Load<GameObject>("Unit_NewFriend_Invite");
                        break;
                    }
                case "View_NoteBox":
                    {
                        View_NoteBox_Recv rRecv = View<View_NoteBox_Recv>(rPrefab, rPrefab.AddComponent<View_MultiViewBase>());
                        rRecv.prefabNote = Resources.Load<GameObject>("NoteBox_Note");
                        break;
                    }
                case "View_Gift":
                    {
                        // The gift workshop: its tabs choose, by gem, by materials (View_Gift_Select, View_Gift_Main twice).
                        View_MultiViewBase rWindow = rPrefab.AddComponent<View_MultiViewBase>();
                        View<View_Gift_Select>(rPrefab, rWindow);
                        View<View_Gift_Main>(rPrefab, rWindow, "View_Gift_Gem").prefabMaterialItem = Resources.Load<GameObject>("Item_ForgeTarget");
                        View<View_Gift_Main>(rPrefab, rWindow, "View_Gift_Item").prefabMaterialItem = Resources.Load<GameObject>("Item_ForgeTarget");
                        GameObject rTabs = new GameObject("Tabs");
                        rTabs.transform.parent = rPrefab.transform;
                        List<UICheckbox> ltTab = new List<UICheckbox>();
                        for (int i = 1; i <= 3; ++i)
                        {
                            GameObject rTab = new GameObject("Tab" + i);
                            rTab.transform.parent = rTabs.transform;
                            UICheckbox rBox = rTab.AddComponent<UICheckbox>();
                            rBox.startsChecked = false;
                            rBox.radioButtonRoot = rTabs.transform;
                            rBox.eventReceiver = rPrefab;
                            rBox.activeMessage = "OnChange_Tab";
                            ltTab.Add(rBox);
                        }
                        rWindow.m_Tabs = ltTab.ToArray();
                        break;
                    }
                case "Item_ForgeTarget":
                    rPrefab.AddComponent<UICheckbox>().startsChecked = false;
                    break;
                case "View_Popup_InviteMessage":
                    rPrefab.GetComponent<View_Popup_InviteMessage>().prefabMessageUnit = Resources.Load<GameObject>("Unit_InviteMessage");
                    break;
                case "Unit_InviteMessage":
                    // A message row is a button (the popup points it at itself).
                    rPrefab.AddComponent<UIButtonMessage>();
                    break;
                case "View_Friend":
                    {
                        // The friend window slides in (its tween tells it when it is in place), holding the help list.
                        rPrefab.AddComponent<TweenPosition>();
                        GameObject rObject = new GameObject("View_Friend_KaKao_Help");
                        rObject.transform.parent = rPrefab.transform;
                        View_Friend_KaKao_Help rHelp = rObject.AddComponent<View_Friend_KaKao_Help>();
                        rHelp.UnitID = UI_UNIT_ID.View_Friend_Help;
                        rHelp.UnitType = MyUIUnitBase.UNIT_TYPE.View;
                        rHelp.prefabListItem = Resources.Load<GameObject>("FriendCard_KaKao_Help");
                        rPrefab.AddComponent<UIPanel>();
                        break;
                    }
                case "FriendCard_KaKao_Help":
                    // A friend's card is a button (the list points it at itself).
                    rPrefab.AddComponent<UIButtonMessage>().functionName = "OnClick_Friend";
                    break;
                case "View_DungeonEmotion":
                    // Each emotion's button: an icon with its name, telling the picker its emotion.
                    rPrefab.GetComponent<View_DungeonEmotion>().PrefabItem = Resources.Load<GameObject>("Icon_Emotion");
                    break;
                case "Icon_Emotion":
                    {
                        rPrefab.AddComponent<Unit_IconBase>();
                        rPrefab.AddComponent<UIButtonDataMessage>().functionName = "OnClick_Emotion";
                        GameObject rName = new GameObject("Name");
                        rName.transform.parent = rPrefab.transform;
                        rName.AddComponent<UILabel>();
                        break;
                    }
                case "Line_Note":
                    {
                        // A board line: a body for a friend's note and one for the owner's.
                        Line_Note rLine = rPrefab.GetComponent<Line_Note>();
                        rLine.FriendPart.AddComponent<NoteBody_Base>();
                        rLine.MyPart.AddComponent<NoteBody_Base>();
                        break;
                    }
                case "Unit_NewFriend_Rank":
                    {
                        // The card's button: a tap on it tells the list (View_New_Friend_Rank sets the target);
                        // the friend mark's and the energy buttons tell the card.
                        rPrefab.AddComponent<UIButtonMessage>().functionName = "OnClick_Friend";
                        Unit_NewFriend_Rank rCard = rPrefab.GetComponent<Unit_NewFriend_Rank>();
                        Button(rCard.energyButtonMgr.gameObject, rPrefab, "OnClick_Energy");
                        Button(rCard.realFriendOn, rPrefab, "OnClick_ToggleFriend");
                        Button(rCard.realFriendOff, rPrefab, "OnClick_ToggleFriend");
                        break;
                    }
            }
        }

        private static void Button(GameObject rButton, GameObject rTarget, string strFunction)
        {
            UIButtonMessage rMessage = rButton.AddComponent<UIButtonMessage>();
            rMessage.target = rTarget;
            rMessage.functionName = strFunction;
        }

        /// <summary>A window's next view, under a panel as NGUI has it.</summary>
        private static T View<T>(GameObject rWindow, View_MultiViewBase rMulti, string strName = null) where T : MyUIUnit_MultiViewBase
        {
            if (rWindow.GetComponent<UIPanel>() == null) { rWindow.AddComponent<UIPanel>(); }
            GameObject rObject = new GameObject(strName ?? typeof(T).Name);
            rObject.transform.parent = rWindow.transform;
            T rView = rObject.AddComponent<T>();
            rView.UnitType = MyUIUnitBase.UNIT_TYPE.View;
            rMulti.m_Views = rMulti.m_Views.Concat(new MyUIUnit_MultiViewBase[] { rView }).ToArray();
            return rView;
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

    /// <summary>Places the page's dialogs at its first frame (SocialScene.PlaceDialogs).</summary>
    public class CSocialScenePlacer : MonoBehaviour
    {
        private void Start()
        {
            SocialScene.PlaceDialogs();
            Destroy(gameObject);
        }
    }

    /// <summary>A second account, made on the server stand-in by a login of its own, acting through the server's domain.</summary>
    public class COther
    {
        private static uint ms_pkNext = 7100;

        public CServerSession Session = new CServerSession();
        public CServerAccount Account;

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

        public CZoneOther(COther rOther, uint idxArea)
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
            Send(OPCODE_TYPE.CTOZ_AREA_OPEN, sOpen);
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
