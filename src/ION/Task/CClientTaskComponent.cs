/*
 * Lazily created singleton that drives the client's connection lifecycle. The domain is reached
 * through a URL looked up in the domain server table; the lobby is connected and joined; a lobby
 * disconnect records the zone target; then the zone is connected and joined. It also sends account
 * requests, handles suspend and resume, and runs a per-tick update. Each lobby or zone step uses
 * the socket manager or the route manager according to ClientOption.IsSocket. The ConnectLobby,
 * DisconnectLobby and ReconnectZone overloads store the acception type, identities, indexes,
 * address, port and the secret and open flags, which JoinLobby, ConnectZone and JoinZone later
 * read, so those setters must run first. Update counts played minutes and, while not paused, keeps
 * lobby and zone pings going.
 */
namespace ION.Task
{
    using System;
    using System.Diagnostics;
    using ION.Engine;
    using ION.Link;
    using ION.Network;
    using ION.Rule;
    using ION.Share;
    using ION.Simulation;

    /// <summary>
    /// CClientTaskComponent class that can be handled.
    /// </summary>
    public class CClientTaskComponent : CBaseTaskComponent
    {
        #region Member variables
        /// <summary>
        /// Created by Instance on first access. The constructor is private, so every use goes
        /// through that property.
        /// </summary>
        private static CClientTaskComponent s_kInstance = null;

        /// <summary>
        /// The identities, indexes, address and port below are written by the ConnectLobby,
        /// DisconnectLobby and ReconnectZone overloads. JoinLobby, ConnectZone and JoinZone read
        /// them back to build their requests.
        /// </summary>
        private CSimulationIdentity m_rAvatarIdentity = null;
        private CSimulationIdentity m_rAreaIdentity = null;
        private uint m_idxArea = 0;
        private uint m_idxChannel = 0;
        private int m_nAddress = 0;
        private ushort m_idxPort = 0;
        /// <summary>
        /// Set by the ConnectLobby overloads to VERIFY, FRIEND or EXPLORE. JoinLobby branches on it
        /// and reports any other value as an error.
        /// </summary>
        private ACCEPTION_TYPE m_eAcceptionType;
        private bool m_bSecret = false;
        /// <summary>
        /// True makes JoinZone send an open request, false an enter request. The six-argument
        /// DisconnectLobby sets it true; the four-argument DisconnectLobby and the four-argument
        /// ReconnectZone set it false.
        /// </summary>
        private bool m_bOpen = false;
        /// <summary>
        /// Deadline five minutes after a suspend. Resume compares it with the timer to choose
        /// between simply resuming the hero and detaching it.
        /// </summary>
        private DateTime m_sPauseTime = DateTime.MinValue;
        /// <summary>
        /// Time at which Update next counts a played minute. ClearPlayTime and UpdatePlayTime both
        /// push it one minute past the current time.
        /// </summary>
        private DateTime m_sPlayTime = DateTime.MinValue;
        /// <summary>
        /// Seeded from ClientOption.PlayMinute by ClearPlayTime, then grown by one minute on each
        /// UpdatePlayTime call.
        /// </summary>
        private TimeSpan m_sPlaySpan = new TimeSpan();
        /// <summary>
        /// Set true by StartUp and false by ShutDown. IsLand requires it.
        /// </summary>
        private bool m_bAvailable = false;
        /// <summary>
        /// Set by Suspend when it suspends the hero and cleared by Resume. While it is true, Update
        /// skips ping upkeep.
        /// </summary>
        private bool m_bPause = false;
        #endregion

        #region Constructor
        /// <summary>
        /// CClientTaskComponent object constructor.
        /// </summary>
        [DebuggerHidden]
        private CClientTaskComponent()
        {
        }
        #endregion

        #region Property
        /// <summary>
        /// Avatar Identity
        /// </summary>
        public CSimulationIdentity AvatarIdentity
        {
            // The getter is protected and the setter public, so outside code can assign the
            // identity but only this class and its subclasses read it.
            [DebuggerHidden]
            protected get { return m_rAvatarIdentity; }

            [DebuggerHidden]
            set { m_rAvatarIdentity = value; }
        }        

        /// <summary>
        /// Area Identity
        /// </summary>
        public CSimulationIdentity AreaIdentity
        {
            [DebuggerHidden]
            protected get { return m_rAreaIdentity; }

            [DebuggerHidden]
            set { m_rAreaIdentity = value; }
        }

        /// <summary>
        /// Acception Type
        /// </summary>
        public ACCEPTION_TYPE AcceptionType
        {
            [DebuggerHidden]
            get { return m_eAcceptionType; }

            [DebuggerHidden]
            protected set { m_eAcceptionType = value; }
        }

        /// <summary>
        /// Open
        /// </summary>
        public bool IsOpen
        {
            [DebuggerHidden]
            protected get { return m_bOpen; }

            [DebuggerHidden]
            set { m_bOpen = value; }
        }

        /// <summary>
        /// Area Index
        /// </summary>
        private uint AreaIndex
        {
            [DebuggerHidden]
            get { return m_idxArea; }

            [DebuggerHidden]
            set { m_idxArea = value; }
        }

        /// <summary>
        /// Channel Index
        /// </summary>
        private uint ChannelIndex
        {
            [DebuggerHidden]
            get { return m_idxChannel; }

            [DebuggerHidden]
            set { m_idxChannel = value; }
        }

        /// <summary>
        /// Address
        /// </summary>
        private int Address
        {
            [DebuggerHidden]
            get { return m_nAddress; }

            [DebuggerHidden]
            set { m_nAddress = value; }
        }

        /// <summary>
        /// Port
        /// </summary>
        private ushort Port
        {
            [DebuggerHidden]
            get { return m_idxPort; }

            [DebuggerHidden]
            set { m_idxPort = value; }
        }

        /// <summary>
        /// Secret
        /// </summary>
        public bool IsSecret
        {
            [DebuggerHidden]
            get { return m_bSecret; }

            [DebuggerHidden]
            set { m_bSecret = value; }
        }
        #endregion

        #region Function Public
        /// <summary>
        /// Connect to the Domain Server
        /// </summary>
        public bool ConnectDomain()
        {
            #region Search
            CDomainServerTable rServerTable = null;
            // If the domain server table cannot be found in the share component, the method fails
            // before any network call.
            if (!ShareComponent.LookupTable<CDomainServerTable>(TABLE_TYPE.DOMAIN_SERVER, ref rServerTable))
            {
                return CDebugRule.ErrorReturn(false);
            }

            CDomainServer rServer = null;
            // The table is keyed by the client's service type, and the entry found supplies the
            // URL to connect to.
            if (!rServerTable.LookupData(CClientRule.ServiceType, ref rServer))
            {
                return CDebugRule.ErrorReturn(false);
            }
            #endregion

            #region Connection
            // The domain connection always uses the web manager, whatever ClientOption.IsSocket
            // says, unlike the lobby and zone methods.
            if (!NetworkComponent.WebManager.ConnectDocument(DAEMON_TYPE.DOMAIN, rServer.Url))
            {
                return CDebugRule.ErrorReturn(false);
            }
            #endregion

            return true;
        }

        /// <summary>
        /// Disconnect to the Domain Server
        /// </summary>
        public bool DisconnectDomain()
        {
            #region Connection
            if (!NetworkComponent.WebManager.DisconnectDocument(DAEMON_TYPE.DOMAIN))
            {
                return CDebugRule.ErrorReturn(false);
            }
            #endregion

            return true;
        }

        /// <summary>
        /// Connect to the Lobby Server
        /// </summary>
        public bool ConnectLobby(string strHost, int nPort)
        {
            #region Handler
            // In socket mode the host and port are used directly. In route mode they are not used,
            // and the route manager connects by daemon type alone.
            if (ClientOption.IsSocket)
            {
                if (!NetworkComponent.SocketManager.ConnectEvent(DAEMON_TYPE.LOBBY, strHost, nPort))
                {
                    // A failed connect returns false without CDebugRule.ErrorReturn, while a
                    // failed send below does go through it.
                    return false;
                }
            }
            else
            {
                if (!NetworkComponent.RouteManager.ConnectEvent(DAEMON_TYPE.LOBBY))
                {
                    return false;
                }

                // The verify request is sent here only in route mode. In socket mode nothing is
                // sent yet; JoinLobby's VERIFY branch sends it later.
                if (!SimulationComponent.SendAreaVerify())
                {
                    return CDebugRule.ErrorReturn(false);
                }
            }
            #endregion

            // Recorded only after the connect succeeds, so a failed connect leaves the previous
            // acception type in place for JoinLobby.
            AcceptionType = ACCEPTION_TYPE.VERIFY;

            return true;
        }

        /// <summary>
        /// Connect to the Lobby Server
        /// </summary>
        public bool ConnectLobby(string strHost, int nPort, CSimulationIdentity rAvatarIdentity)
        {
            #region Connection
            if (ClientOption.IsSocket)
            {
                if (!NetworkComponent.SocketManager.ConnectEvent(DAEMON_TYPE.LOBBY, strHost, nPort))
                {
                    return false;
                }
            }
            else
            {
                // Route mode sends nothing here either. The FRIEND request is sent later by
                // JoinLobby.
                if (!NetworkComponent.RouteManager.ConnectEvent(DAEMON_TYPE.LOBBY))
                {
                    return false;
                }
            }
            #endregion

            #region Set
            AvatarIdentity = rAvatarIdentity;
            AcceptionType = ACCEPTION_TYPE.FRIEND;
            #endregion

            return true;
        }

        /// <summary>
        /// Connect to the Lobby Server
        /// </summary>
        public bool ConnectLobby(string strHost, int nPort, CSimulationIdentity rAvatarIdentity, uint idxArea, bool bSecret)
        {
            #region Handler
            if (ClientOption.IsSocket)
            {
                if (!NetworkComponent.SocketManager.ConnectEvent(DAEMON_TYPE.LOBBY, strHost, nPort))
                {
                    return false;
                }
            }
            else
            {
                if (!NetworkComponent.RouteManager.ConnectEvent(DAEMON_TYPE.LOBBY))
                {
                    return false;
                }

                // In route mode the explore request goes out at once with the given arguments. In
                // socket mode, JoinLobby later sends it from the stored AvatarIdentity, AreaIndex
                // and IsSecret.
                if (!SimulationComponent.SendAreaExplore(rAvatarIdentity, idxArea, bSecret))
                {
                    return CDebugRule.ErrorReturn(false);
                }
            }
            #endregion

            #region Set
            // Stored only after the connect (and the route-mode send) succeed, so JoinLobby's
            // EXPLORE branch can rebuild the same request.
            AvatarIdentity = rAvatarIdentity;
            AreaIndex = idxArea;
            IsSecret = bSecret;
            AcceptionType = ACCEPTION_TYPE.EXPLORE;
            #endregion

            return true;
        }

        /// <summary>
        /// Join to the Lobby Server
        /// </summary>
        public bool JoinLobby()
        {
            #region Condition
            // Sends the request that matches the last successful ConnectLobby overload. Before any
            // ConnectLobby, AcceptionType still holds the enum's zero value.
            switch (AcceptionType)
            {
                case ACCEPTION_TYPE.VERIFY:
                    {
                        if (!SimulationComponent.SendAreaVerify())
                        {
                            return CDebugRule.ErrorReturn(false);
                        }
                        break;
                    }

                case ACCEPTION_TYPE.EXPLORE:
                    {
                        if (!SimulationComponent.SendAreaExplore(AvatarIdentity, AreaIndex, IsSecret))
                        {
                            return CDebugRule.ErrorReturn(false);
                        }
                        break;
                    }

                case ACCEPTION_TYPE.FRIEND:
                    {
                        if (!SimulationComponent.SendAreaFriend())
                        {
                            return CDebugRule.ErrorReturn(false);
                        }
                        break;
                    }

                // For any other acception type an error is reported and nothing is sent.
                default:
                    {
                        return CDebugRule.ErrorReturn(false);
                    }
            }
            #endregion

            return true;
        }

        /// <summary>
        /// Disconnect to the Lobby Server
        /// </summary>
        public bool DisconnectLobby()
        {
            #region Handler
            // Closes the lobby handler of whichever transport ClientOption.IsSocket selects and
            // changes no stored state.
            if (ClientOption.IsSocket)
            {
                if (!NetworkComponent.SocketManager.DisconnectEvent(DAEMON_TYPE.LOBBY))
                {
                    return CDebugRule.ErrorReturn(false);
                }
            }
            else
            {
                if (!NetworkComponent.RouteManager.DisconnectEvent(DAEMON_TYPE.LOBBY))
                {
                    return CDebugRule.ErrorReturn(false);
                }
            }
            #endregion

            return true;
        }

        /// <summary>
        /// Disconnect to the Lobby Server
        /// </summary>
        public bool DisconnectLobby(int nAddress, ushort idxPort, CSimulationIdentity rAvatarIdentity, uint idxArea, uint idxChannel, bool bSecret)
        {
            #region Handler
            // First closes the lobby connection, then records where and how the zone will be
            // opened. If the close fails, no state is recorded.
            if (ClientOption.IsSocket)
            {
                if (!NetworkComponent.SocketManager.DisconnectEvent(DAEMON_TYPE.LOBBY))
                {
                    return CDebugRule.ErrorReturn(false);
                }
            }
            else
            {
                if (!NetworkComponent.RouteManager.DisconnectEvent(DAEMON_TYPE.LOBBY))
                {
                    return CDebugRule.ErrorReturn(false);
                }
            }
            #endregion

            #region Set
            // These are the target ConnectZone uses in socket mode.
            Address = nAddress;
            Port = idxPort;

            AvatarIdentity = rAvatarIdentity;
            AreaIndex = idxArea;
            ChannelIndex = idxChannel;
            IsSecret = bSecret;

            // Makes the next JoinZone send SendAreaOpen with the stored AreaIndex, ChannelIndex
            // and IsSecret.
            IsOpen = true;
            #endregion

            return true;
        }

        /// <summary>
        /// Disconnect to the Lobby Server
        /// </summary>
        public bool DisconnectLobby(int nAddress, ushort idxPort, CSimulationIdentity rAvatarIdentity, CSimulationIdentity rAreaIdentity)
        {
            #region Connection
            // Prepares an enter into an existing area identity. It stores that identity, clears
            // IsSecret and IsOpen, and leaves AreaIndex and ChannelIndex as they were.
            if (ClientOption.IsSocket)
            {
                if (!NetworkComponent.SocketManager.DisconnectEvent(DAEMON_TYPE.LOBBY))
                {
                    return CDebugRule.ErrorReturn(false);
                }
            }
            else
            {
                if (!NetworkComponent.RouteManager.DisconnectEvent(DAEMON_TYPE.LOBBY))
                {
                    return false;
                }
            }
            #endregion

            #region Set
            Address = nAddress;
            Port = idxPort;

            AvatarIdentity = rAvatarIdentity;
            AreaIdentity = rAreaIdentity;
            IsSecret = false;

            IsOpen = false;
            #endregion

            return true;
        }

        /// <summary>
        /// Connect to the Zone Server
        /// </summary>
        public bool ConnectZone()
        {
            #region Connection
            if (ClientOption.IsSocket)
            {
                // Uses the Address and Port stored by a DisconnectLobby overload. If neither
                // overload has run, both are still 0.
                if (!NetworkComponent.SocketManager.ConnectEvent(DAEMON_TYPE.ZONE, Address, Port))
                {
                    return false;
                }
            }
            else
            {
                if (!NetworkComponent.RouteManager.ConnectEvent(DAEMON_TYPE.ZONE))
                {
                    return false;
                }
                
                // In route mode the open request is sent here without checking IsOpen. The choice
                // between open and enter is made only in JoinZone.
                if (!SimulationComponent.SendAreaOpen(AvatarIdentity, AreaIndex, ChannelIndex, IsSecret))
                {
                    return CDebugRule.ErrorReturn(false);
                }
            }
            #endregion

            return true;
        }

        /// <summary>
        /// Reconnect to the Zone Server
        /// </summary>
        public bool ReconnectZone()
        {
            #region Connection
            // Goes straight to the socket manager with no IsSocket check, and changes no stored
            // state.
            if (!NetworkComponent.SocketManager.ReconnectEvent(DAEMON_TYPE.ZONE))
            {
                return false;
            }
            #endregion

            return true;
        }

        /// <summary>
        /// Reconnect to the Zone Server
        /// </summary>
        public bool ReconnectZone(int nAddress, ushort idxPort, CSimulationIdentity rAvatarIdentity, CSimulationIdentity rAreaIdentity)
        {
            // This overload works only in socket mode. In route mode it reports an error before
            // touching any connection.
            if (!ClientOption.IsSocket)
            {
                return CDebugRule.ErrorReturn(false);
            }

            #region Connection
            if (!NetworkComponent.SocketManager.ReconnectEvent(DAEMON_TYPE.ZONE, nAddress, idxPort))
            {
                return false;
            }
            #endregion

            #region Set
            // Set only after the reconnect succeeds, matching the four-argument DisconnectLobby,
            // so the next JoinZone sends an enter request.
            AvatarIdentity = rAvatarIdentity;
            AreaIdentity = rAreaIdentity;
            IsSecret = false;

            IsOpen = false;
            #endregion

            return true;
        }

        /// <summary>
        /// Join to the Zone Server
        /// </summary>
        public bool JoinZone()
        {
            #region Handler
            // IsOpen picks the request. True sends open with the stored area index, channel and
            // secret flag; false sends enter with the stored avatar and area identities.
            if (IsOpen)
            {
                if (!SimulationComponent.SendAreaOpen(AvatarIdentity, AreaIndex, ChannelIndex, IsSecret))
                {
                    return CDebugRule.ErrorReturn(false);
                }
            }
            else
            {
                if (!SimulationComponent.SendAreaEnter(AvatarIdentity, AreaIdentity))
                {
                    return CDebugRule.ErrorReturn(false);
                }
            }
            #endregion

            return true;
        }

        /// <summary>
        /// Disconnect to the Zone Server
        /// </summary>
        public bool DisconnectZone()
        {
            #region Connection
            // The stored zone address and identities are left intact, so ConnectZone can be called
            // again with the same target.
            if (ClientOption.IsSocket)
            {
                if (!NetworkComponent.SocketManager.DisconnectEvent(DAEMON_TYPE.ZONE))
                {
                    return CDebugRule.ErrorReturn(false);
                }
            }
            else
            {
                if (!NetworkComponent.RouteManager.DisconnectEvent(DAEMON_TYPE.ZONE))
                {
                    return CDebugRule.ErrorReturn(false);
                }
            }
            #endregion

            return true;
        }
        #endregion

        #region Property
        /// <summary>
        /// Singleton
        /// </summary>
        public static CClientTaskComponent Instance
        {
            [DebuggerHidden]
            get
            {
                #region Lazy Evaluation
                // Created on first access and kept in the static field. No code here ever resets
                // it.
                if (s_kInstance == null)
                {
                    s_kInstance = new CClientTaskComponent();                    
                }
                #endregion

                return s_kInstance;
            }
        }    

        /// <summary>
        /// Play Span
        /// </summary>
        public TimeSpan PlaySpan
        {
            [DebuggerHidden]
            get { return m_sPlaySpan; }

            [DebuggerHidden]
            protected set { m_sPlaySpan = value; }
        }

        /// <summary>
        /// Available
        /// </summary>
        public bool IsAvailable
        {
            [DebuggerHidden]
            get { return m_bAvailable; }

            [DebuggerHidden]
            set { m_bAvailable = value; }
        }

        /// <summary>
        /// Login
        /// </summary>
        public bool IsLogin
        {
            // Derived from ClientOption.AccountKey with no field behind it. Any non-zero key
            // counts as logged in.
            [DebuggerHidden]
            get { return (ClientOption.AccountKey != 0) ? true : false; }
        }

        /// <summary>
        /// Pause
        /// </summary>
        public bool IsPause
        {
            [DebuggerHidden]
            get { return m_bPause; }

            [DebuggerHidden]
            protected set { m_bPause = value; }
        }

        /// <summary>
        /// Land
        /// </summary>
        public bool IsLand
        {
            [DebuggerHidden]
            get
            {
                #region Required condition
                // True only while the component is started and the simulation has no area. For
                // example, right after StartUp with no area it is true; once an area exists it
                // turns false.
                if (!IsAvailable)
                {
                    return false;
                }

                if (SimulationComponent.IsExistArea())
                {
                    return false;
                }
                #endregion

                return true;
            }
        }        

        /// <summary>
        /// CClientOption object property
        /// </summary>
        protected CClientOption ClientOption
        {
            // This and the accessors below fetch the other components' singletons on every call
            // rather than caching them.
            [DebuggerHidden]
            get { return CClientOption.Instance; }
        }

        /// <summary>
        /// CClientShareComponent object property
        /// </summary>
        protected CClientShareComponent ShareComponent
        {
            [DebuggerHidden]
            get { return CClientShareComponent.Instance; }
        }

        /// <summary>
        /// CClientNetworkComponent object property
        /// </summary>
        protected CClientNetworkComponent NetworkComponent
        {
            [DebuggerHidden]
            get { return CClientNetworkComponent.Instance; }
        }        

        /// <summary>
        /// CClientLinkComponent object property
        /// </summary>
        public CClientLinkComponent LinkComponent
        {
            [DebuggerHidden]
            get { return CClientLinkComponent.Instance; }
        }  

        /// <summary>
        /// CClientSimulationComponent object property
        /// </summary>
        protected CClientSimulationComponent SimulationComponent
        {
            [DebuggerHidden]
            get { return CClientSimulationComponent.Instance; }
        }

        /// <summary>
        /// CShareTimer object property
        /// </summary>
        protected CShareTimer Timer
        {
            [DebuggerHidden]
            get { return CShareTimer.Instance; }
        }
        #endregion

        #region Function Public
        /// <summary>
        /// Start-up
        /// </summary>
        public override bool StartUp()
        {
            #region Required condition
            // The attached component, assigned through CClientTaskFactory.Connect, must start
            // first. If it fails, the play time is not reset and IsAvailable stays false.
            if (!Component.StartUp())
            {
                return CDebugRule.ErrorReturn(false);
            }
            #endregion

            #region Transaction
            // Schedules the first counted minute for one minute after start-up and loads PlaySpan
            // from the saved minutes.
            ClearPlayTime();
            #endregion

            IsAvailable = true;

            // The base start-up runs last, after IsAvailable is already true.
            return base.StartUp();
        }

        /// <summary>
        /// Shut-down
        /// </summary>
        public override void ShutDown()
        {
            #region Connection
            // If the domain disconnect fails, the method returns here. IsAvailable stays true and
            // neither the base nor the attached component is shut down.
            if (!DisconnectDomain())
            {
                CDebugRule.Error();
                return;
            }
            #endregion

            IsAvailable = false;

            #region Transaction
            // Runs in the reverse order of StartUp: availability off, then the base shut down,
            // then the attached component.
            base.ShutDown();
            #endregion

            #region Destory
            Component.ShutDown();
            #endregion            
        }

        /// <summary>
        /// Excute
        /// </summary>
        public override bool Execute(CInstruction rInstruction)
        {
            #region Handler
            // Instructions go entirely to the attached component. Any it does not handle are
            // reported as a failure along with their opcode.
            if (Component.Execute(rInstruction))
            {
                return true;
            }
            #endregion

            #region Debug additional information
            string strDebug = string.Format("Opcode : {0}", rInstruction.Opcode);
            #endregion

            return CDebugRule.ErrorReturn(strDebug, false);
        }

        /// <summary>
        /// Auth
        /// </summary>
        public bool Auth(string strNickname, MARKET_TYPE eMarketType, char cPlatform, string strMacAddress, string strUser, string strImageLink, string strClient, string strToken, string strVersion)
        {
            #region Required condition
            // The nickname is saved to ClientOption only after the account request is sent. A
            // failed send leaves the previous nickname in place.
            if (!SimulationComponent.SendAccountKakao(eMarketType, cPlatform, strMacAddress, strNickname, strUser, strImageLink, strClient, strToken, strVersion))
            {
                return CDebugRule.ErrorReturn(false);
            }
            #endregion

            #region Transaction
            ClientOption.Nickname = strNickname;
            #endregion

            return true;
        }

        /// <summary>
        /// Auth
        /// </summary>
        public bool Auth(string strNickname, MARKET_TYPE eMarketType, char cPlatform, string strMacAddress, string strUser, string strDevice, string strSessionKey)
        {
            #region Required condition
            // Same order as the other Auth overload, but this one sends a device and session-key
            // account request.
            if (!SimulationComponent.SendAccountHub(eMarketType, cPlatform, strMacAddress, strNickname, strUser, strDevice, strSessionKey))
            {
                return CDebugRule.ErrorReturn(false);
            }
            #endregion

            #region Transaction
            ClientOption.Nickname = strNickname;
            #endregion

            return true;
        }

        /// <summary>
        /// Load
        /// </summary>
        public bool Load(uint pkAccount)
        {
            #region Required condition
            // Sends the same login request as Login(uint), and stores nothing.
            if (!SimulationComponent.SendAccountLogin(pkAccount))
            {
                return CDebugRule.ErrorReturn(false);
            }
            #endregion

            return true;
        }

        /// <summary>
        /// Load
        /// </summary>
        public bool Load(string strNickname)
        {
            #region Required condition
            if (!SimulationComponent.SendAccountLoad(strNickname))
            {
                return CDebugRule.ErrorReturn(false);
            }
            #endregion

            return true;
        }

        /// <summary>
        /// Login
        /// </summary>
        public bool Login(uint pkAccount)
        {
            #region Required condition
            if (!SimulationComponent.SendAccountLogin(pkAccount))
            {
                return CDebugRule.ErrorReturn(false);
            }
            #endregion

            return true;
        }

        /// <summary>
        /// Login
        /// </summary>
        public bool Login(string strNickname, uint pkAccount)
        {
            #region Required condition
            // Unlike Login(uint), this overload also stores the nickname once the login request
            // has been sent.
            if (!SimulationComponent.SendAccountLogin(pkAccount))
            {
                return CDebugRule.ErrorReturn(false);
            }
            #endregion

            #region Transaction
            ClientOption.Nickname = strNickname;
            #endregion

            return true;
        }

        /// <summary>
        /// Logout
        /// </summary>
        public bool Logout()
        {
            #region Required condition
            if (!SimulationComponent.SendAccountLogout())
            {
                return CDebugRule.ErrorReturn(false);
            }
            #endregion

            return true;
        }

        /// <summary>
        /// Suspend
        /// </summary>
        public bool Suspend()
        {
            // The hero is suspended only once. A second Suspend while already paused, or a call
            // with no area, skips straight to clearing the ping and play timers.
            if (!IsPause && SimulationComponent.IsExistArea())
            {                
                CClientAvatar rHero = SimulationComponent.Hero;
                CDebugRule.Assert(rHero != null);

                #region Hero
                // The suspend request goes to the server before the local actor is suspended.
                if (!SimulationComponent.SendAvatarSuspend(rHero))
                {
                    return CDebugRule.ErrorReturn(false);
                }

                if (!SimulationComponent.ActorManager.SuspendActor(rHero))
                {
                    return CDebugRule.ErrorReturn(false);
                }
                #endregion

                #region Transaction
                // IsPause stops Update's ping upkeep and makes Resume act. The simulation is also
                // marked overdue.
                IsPause = true;
                SimulationComponent.IsOverdue = true;

                // Starts the five-minute window that Resume checks.
                SetPauseTime();
                #endregion
            }

            #region Handler
            // The lobby and zone ping counters are cleared on every call, paused or not. A daemon
            // without an enabled handler is skipped.
            if (!ClearPingTime(DAEMON_TYPE.LOBBY))
            {
                return CDebugRule.ErrorReturn(false);
            }

            if (!ClearPingTime(DAEMON_TYPE.ZONE))
            {
                return CDebugRule.ErrorReturn(false);
            }
            #endregion

            #region Transaction
            // Moves the next counted minute to one minute from now and reloads PlaySpan from
            // ClientOption.PlayMinute.
            ClearPlayTime();
            #endregion

            return true;
        }

        /// <summary>
        /// Resume
        /// </summary>
        public bool Resume()
        {
            // Acts only if Suspend actually paused and an area still exists. Otherwise only the
            // ping and play timers are reset.
            if (IsPause && SimulationComponent.IsExistArea())
            {                
                CClientAvatar rHero = SimulationComponent.Hero;
                CDebugRule.Assert(rHero != null);

                // Quick path: the hero is published and the window has not passed. For example,
                // suspended at minute 0 and resumed at minute 4 takes this path; resumed at minute
                // 6 does not.
                if (rHero.IsPublish && !IsPassTime())
                {
                    #region Hero
                    // The local actor resumes before the server is told, the reverse of the order
                    // Suspend uses.
                    if (!SimulationComponent.ActorManager.ResumeActor(rHero))
                    {
                        return CDebugRule.ErrorReturn(false);
                    }

                    if (!SimulationComponent.SendAvatarResume(rHero))
                    {
                        return CDebugRule.ErrorReturn(false);
                    }
                    #endregion
                }
                else
                {
                    #region Zone
                    // Slow path: drop the zone socket if one is active, then detach the hero and
                    // the area, renew the account and raise the area notification.
                    if (ClientOption.IsSocket && NetworkComponent.SocketManager.IsEnableHandler(DAEMON_TYPE.ZONE))
                    {
                        if (!NetworkComponent.SocketManager.DisconnectEvent(DAEMON_TYPE.ZONE))
                        {
                            return CDebugRule.ErrorReturn(false);
                        }
                    }
                    #endregion

                    #region Hero
                    if (!SimulationComponent.DetachHero(rHero.Self))
                    {
                        return CDebugRule.ErrorReturn(false);
                    }
                    #endregion

                    #region Area
                    CClientArea rArea = SimulationComponent.Area;
                    CDebugRule.Assert(rArea != null);

                    if (!SimulationComponent.DetachArea(rArea.Self))
                    {
                        return CDebugRule.ErrorReturn(false);
                    }

                    if (!SimulationComponent.SendAccountRenewal(true))
                    {
                        return CDebugRule.ErrorReturn(false);
                    }

                    if (!SimulationComponent.OnAreaNotify())
                    {
                        return CDebugRule.ErrorReturn(false);
                    }
                    #endregion
                }
                
                #region Transaction
                // Cleared on either path, but only when every step above succeeded. An early error
                // return leaves the component paused.
                IsPause = false;
                #endregion                
            }

            #region Handler
            if (!ClearPingTime(DAEMON_TYPE.LOBBY))
            {
                return CDebugRule.ErrorReturn(false);
            }

            if (!ClearPingTime(DAEMON_TYPE.ZONE))
            {
                return CDebugRule.ErrorReturn(false);
            }
            #endregion

            #region Transaction
            ClearPlayTime();
            #endregion

            return true;
        }

        /// <summary>
        /// Update
        /// </summary>
        public override bool Update(CShareTimer rTimer)
        {
            #region Required condition
            CDebugRule.Assert(rTimer != null);
            #endregion

            #region Log
            // At most one minute is counted per call. Each counted minute advances PlaySpan and
            // PlayMinute by one and saves the option file, and the next check is set one minute
            // after now. So a long gap between calls still adds only one minute.
            if (IsPlayTime())
            {
                UpdatePlayTime(rTimer);

                ClientOption.PlayMinute++;

                string strPath = CPathRule.PathOptionFile();
                ClientOption.Save(strPath);
            }
            #endregion

            #region Handler
            // Ping upkeep stops while paused, but the play-minute section above runs either way.
            if (!IsPause)
            {
                if (!UpdatePingTime(rTimer, DAEMON_TYPE.LOBBY))
                {
                    return CDebugRule.ErrorReturn(false);
                }

                if (!UpdatePingTime(rTimer, DAEMON_TYPE.ZONE))
                {
                    return CDebugRule.ErrorReturn(false);
                }
            }
            #endregion

            return true;
        }

        /// <summary>
        /// Clear time of Ping
        /// </summary>
        protected bool ClearPingTime(DAEMON_TYPE eDaemonType)
        {
            #region Handler
            // A daemon without an enabled handler counts as success, so Suspend and Resume work
            // whether or not the lobby and zone are connected.
            if (!NetworkComponent.IsEnableHandler(eDaemonType))
            {
                return true;
            }

            CNetworkHandler rHandler = null;
            if (!NetworkComponent.LookupHandler(eDaemonType, ref rHandler))
            {
                return CDebugRule.ErrorReturn(false);
            }

            rHandler.ClearPingTime();
            #endregion

            return true;
        }

        /// <summary>
        /// Update Ping State
        /// </summary>
        protected bool UpdatePingTime(CShareTimer rTimer, DAEMON_TYPE eDaemonType)
        {
            #region Required condition
            CDebugRule.Assert(rTimer != null);
            #endregion

            #region Handler
            if (!NetworkComponent.IsEnableHandler(eDaemonType))
            {
                return true;
            }

            CNetworkHandler rHandler = null;
            if (!NetworkComponent.LookupHandler(eDaemonType, ref rHandler))
            {
                return CDebugRule.ErrorReturn(false);
            }

            // Nothing happens until the handler reports that a request is due.
            if (rHandler.IsRequestTime)
            {
                // When UpdatePingCount returns false, the lobby raises a delay message asking for
                // reconfirmation and the zone one asking for reconnection. The message handler's
                // result becomes this method's result.
                if (!rHandler.UpdatePingCount())
                {
                    #region Ask
                    switch (eDaemonType)
                    {
                        case DAEMON_TYPE.LOBBY:
                            {
                                return SimulationComponent.OnLobbyMessage(SYSTEM_MESSAGE_TYPE.SERVER_DELAY, SYSTEM_PROCESS_TYPE.RECONFIRM);
                            }

                        case DAEMON_TYPE.ZONE:
                            {
                                return SimulationComponent.OnZoneMessage(SYSTEM_MESSAGE_TYPE.SERVER_DELAY, SYSTEM_PROCESS_TYPE.RECONNECT);
                            }

                        default:
                            {
                                return CDebugRule.ErrorReturn(false);
                            }
                    }
                    #endregion
                }
                else if (rHandler.IsValidCount)
                {
                    #region Try
                    // Otherwise, while the count is valid, a ping carrying the timer's current
                    // ticks is sent. If neither condition holds, nothing is sent.
                    switch (eDaemonType)
                    {
                        case DAEMON_TYPE.LOBBY:
                            {
                                if (!SimulationComponent.SendLobbyPing(rTimer.Now.Ticks))
                                {
                                    return CDebugRule.ErrorReturn(false);
                                }
                                break;
                            }

                        case DAEMON_TYPE.ZONE:
                            {
                                if (!SimulationComponent.SendZonePing(rTimer.Now.Ticks))
                                {
                                    return CDebugRule.ErrorReturn(false);
                                }
                                break;
                            }

                        default:
                            {
                                return CDebugRule.ErrorReturn(false);
                            }
                    }
                    #endregion

                    // Updated only after a successful send.
                    rHandler.UpdatePingTime();
                }
            }
            #endregion

            return true;
        }

        /// <summary>
        /// Clear time of Play
        /// </summary>
        protected void ClearPlayTime()
        {
            // For example, with PlayMinute 30 at time T, the next counted minute is T plus one
            // minute and PlaySpan becomes 30 minutes.
            m_sPlayTime = Timer.Now.AddMinutes(1);
            m_sPlaySpan = new TimeSpan(0, ClientOption.PlayMinute, 0);

            CDebugRule.Assert(true);
        }

        /// <summary>
        /// Update time of Play
        /// </summary>
        protected void UpdatePlayTime(CShareTimer rTimer)
        {
            #region Required condition
            CDebugRule.Assert(rTimer != null);
            #endregion

            // Uses the passed timer's current time, while ClearPlayTime and IsPlayTime read the
            // shared Timer singleton.
            m_sPlayTime = rTimer.Now.AddMinutes(1);
            TimeSpan sSpan = new TimeSpan(0, 1, 0);

            CDebugRule.Assert(true);

            // PlaySpan grows by exactly one minute per call, however late the call is.
            m_sPlaySpan = m_sPlaySpan.Add(sSpan);
        }

        /// <summary>
        /// Confirm of Play
        /// </summary>
        protected bool IsPlayTime()
        {
            // The comparison is inclusive: a minute is due when the clock reaches the scheduled
            // time exactly.
            return (m_sPlayTime <= Timer.Now) ? true : false;
        }

        /// <summary>
        /// Set Pause
        /// </summary>
        protected void SetPauseTime()
        {
            // Resume uses this deadline to decide whether the hero can simply be resumed.
            m_sPauseTime = Timer.Now.AddMinutes(5);
        }

        /// <summary>
        /// Confirm time of Pause
        /// </summary>
        protected bool IsPassTime()
        {
            // The comparison is strict, so a resume exactly five minutes after the suspend still
            // counts as within the window.
            return (m_sPauseTime < Timer.Now) ? true : false;
        }
        #endregion
    }
}
