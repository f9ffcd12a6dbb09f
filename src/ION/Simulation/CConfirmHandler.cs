/*
 * Handles account replies read through a CDocumentReader: each handler builds its DTOC_ result
 * from the reader's Operand, updates ClientOption, the client land or SimulationComponent fields,
 * and in most cases calls a matching SimulationComponent callback. Failures come back two ways, as
 * CDebugRule.ErrorReturn(false) or as a thrown CSimulationException, so callers must handle both.
 * OnAccountLogin and OnAccountDelete persist ClientOption to the file given by
 * CPathRule.PathOptionFile.
 */
using ION.Rule;
using ION.Engine;

namespace ION.Simulation
{
    /// <summary>
    /// ∼ CConfirmHandler class:
    /// </summary>
    public class CConfirmHandler : CBaseHandler
    {
        /// <summary>
        /// ∼ CConfirmHandler::CConfirmHandler function:
        /// </summary>
        public CConfirmHandler()
        {
        }

        /// <summary>
        /// ∼ CConfirmHandler::OnDomainMessage function:
        /// </summary>
        public bool OnDomainMessage(CDocumentReader rInstruction)
        {
            DTOC_ACCOUNT_MESSAGE sResult = new DTOC_ACCOUNT_MESSAGE(rInstruction.Operand);
            // The message and process types are passed on unchanged; a false return from the
            // callback becomes a false return here.
            if (!SimulationComponent.OnDomainMessage(sResult.eMessageType, sResult.eProcessType)) return CDebugRule.ErrorReturn(false);

            return true;
        }

        /// <summary>
        /// ∼ CConfirmHandler::OnAccountLoad function:
        /// </summary>
        public bool OnAccountLoad(CDocumentReader rInstruction)
        {
            DTOC_ACCOUNT_LOAD sResult = new DTOC_ACCOUNT_LOAD(rInstruction.Operand);
            // Each account is reported before OnAccountLoad; the first failing item returns false,
            // and OnAccountLoad is then never called.
            foreach (LIST_ACCOUNT_DATA kAccount in sResult.aAccount)
            {
                if (!SimulationComponent.OnAccountItem(kAccount.pkShard, kAccount.pkAccount, kAccount.strUser)) return CDebugRule.ErrorReturn(false);
            }

            if (!SimulationComponent.OnAccountLoad()) return CDebugRule.ErrorReturn(false);
            return true;
        }

        /// <summary>
        /// ∼ CConfirmHandler::OnAccountLogin function:
        /// </summary>
        public bool OnAccountLogin(CDocumentReader rInstruction)
        {
            DTOC_ACCOUNT_LOGIN sResult = new DTOC_ACCOUNT_LOGIN(rInstruction.Operand);

            // Every login field is copied into ClientOption before the save below, so the saved
            // file holds the new session.
            ClientOption.User = sResult.strUser;
            ClientOption.ShardKey = sResult.pkShard;
            ClientOption.AccountKey = sResult.pkAccount;
            ClientOption.DailyIndex = sResult.idxDaily;
            ClientOption.MarketType = sResult.eMarketType;
            ClientOption.Nickname = sResult.strNickname;
            ClientOption.Country = sResult.strCountry;
            ClientOption.ImageLink = sResult.strImageLink;
            ClientOption.MacAddress = sResult.strMacAddress;
            ClientOption.Platform = sResult.cPlatform;
            ClientOption.Gender = sResult.cGender;
            ClientOption.IsGuest = sResult.bGuest;

            // The option file is saved before the login callback, so it is written even if the
            // callback then throws.
            string strFile = CPathRule.PathOptionFile();
            ClientOption.Save(strFile);

            if (!SimulationComponent.OnAccountLogin()) throw new CSimulationException("CConfirmHandler::OnAccountLogin");
            return true;
        }

        /// <summary>
        /// ∼ CConfirmHandler::OnAccountChange function:
        /// </summary>
        public bool OnAccountChange(CDocumentReader rInstruction)
        {
            DTOC_ACCOUNT_CHANGE sResult = new DTOC_ACCOUNT_CHANGE(rInstruction.Operand);
            // ENABLE_BIND applies the new nickname; EXIST_ACCOUNT and REFUSAL_HUB change nothing
            // but still reach the callback; any other result throws.
            switch (sResult.eResultType)
            {
                case BIND_RESULT_TYPE.ENABLE_BIND:
                    CClientLand kLand = SimulationComponent.Land; CDebugRule.Assert(kLand != null);
                    kLand.Nickname = sResult.strNickname;

                    // If this update fails, kLand.Nickname has already changed while
                    // ClientOption.Nickname has not.
                    if (!kLand.AvatarInventory.UpdateAvatar(sResult.strNickname)) return CDebugRule.ErrorReturn(false);

                    ClientOption.Nickname = sResult.strNickname;
                    break;

                case BIND_RESULT_TYPE.EXIST_ACCOUNT:
                case BIND_RESULT_TYPE.REFUSAL_HUB:
                    break;

                default:
                    throw new CSimulationException("CConfirmHandler::OnAccountChange");
            }

            if (!SimulationComponent.OnAccountChange(sResult.eResultType, sResult.strUser)) throw new CSimulationException("CConfirmHandler::OnAccountChange");
            return true;
        }

        /// <summary>
        /// ∼ CConfirmHandler::OnAccountBind function:
        /// </summary>
        public bool OnAccountBind(CDocumentReader rInstruction)
        {
            DTOC_ACCOUNT_BIND sResult = new DTOC_ACCOUNT_BIND(rInstruction.Operand);

            CClientLand kLand = SimulationComponent.Land; CDebugRule.Assert(kLand != null);
            // UpdateNote must read the old ClientOption.User before the line below overwrites it
            // with the bound user.
            if (!kLand.NoteInventory.UpdateNote(ClientOption.User, sResult.strUser, sResult.strNickname)) return CDebugRule.ErrorReturn(false);

            ClientOption.User = sResult.strUser;
            if (!SimulationComponent.OnAccountBind(sResult.strUser)) throw new CSimulationException("CConfirmHandler::OnAccountBind");

            return true;
        }

        /// <summary>
        /// ∼ CConfirmHandler::OnAccountDelete function:
        /// </summary>
        public bool OnAccountDelete(CDocumentReader rInstruction)
        {
            DTOC_ACCOUNT_DELETE sResult = new DTOC_ACCOUNT_DELETE(rInstruction.Operand);

            // Only a successful delete resets PlayMinute to 0 and saves; the handler returns true
            // either way.
            if (sResult.bResult)
            {
                ClientOption.PlayMinute = 0;

                string strFile = CPathRule.PathOptionFile();
                ClientOption.Save(strFile);
            }

            return true;
        }

        /// <summary>
        /// ∼ CConfirmHandler::OnAccountExtension function:
        /// </summary>
        public bool OnAccountExtension(CDocumentReader rInstruction)
        {
            DTOC_ACCOUNT_EXTENSION sResult = new DTOC_ACCOUNT_EXTENSION(rInstruction.Operand);
            if (sResult.bResult)
            {
                // A successful extension moves ExtensionTime 300 seconds past Timer.Now and clears
                // IsExtension.
                SimulationComponent.ExtensionTime = Timer.Now.AddSeconds(300);
                SimulationComponent.IsExtension = false;
            }

            return true;
        }

        /// <summary>
        /// ∼ CConfirmHandler::OnAccountRenewal function:
        /// </summary>
        public bool OnAccountRenewal(CDocumentReader rInstruction)
        {
            DTOC_ACCOUNT_RENEWAL sResult = new DTOC_ACCOUNT_RENEWAL(rInstruction.Operand);
            // A renewal for any account other than the logged-in one throws code 1.
            if (sResult.pkAccount != ClientOption.AccountKey) throw new CSimulationException("CConfirmHandler::OnAccountRenewal", 1);

            // With bReturn set, the home is detached, the account update is reported and land
            // entry is requested, in that order; otherwise nothing happens.
            if (sResult.bReturn)
            {
                if (!SimulationComponent.DetachHome()) throw new CSimulationException("CConfirmHandler::OnAccountRenewal", 2);
                if (!SimulationComponent.OnAccountUpdate()) throw new CSimulationException("CConfirmHandler::OnAccountRenewal", 3);

                // A failed SendLandEnter returns false instead of throwing like the two steps
                // above.
                if (!SimulationComponent.SendLandEnter()) return CDebugRule.ErrorReturn(false);
            }

            return true;
        }
    };
}
