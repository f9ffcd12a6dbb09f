/*
 * Client-side note entity holding a user, a writer, a message, an insertion time and a gift
 * inventory. Load runs the base load, then loads the gift inventory from the same stream, then
 * copies the four fields from a CNoteStream. Save saves the inventory before the base.
 * GiftInventory must be assigned before either call, because both call into it.
 */
using System;

using ION.Rule;

namespace ION.Simulation
{
    public class CClientNote : CSimulationEntity
    {
        public CClientNote(CSimulationIdentity rObjectIdentity)
            : base(rObjectIdentity)
        {
            CDebugRule.Assert(rObjectIdentity.Type == SOB_TYPE.NOTE);
        }

        private CClientGiftInventory m_rGiftInventory = null;
        public CClientGiftInventory GiftInventory
        {
            get { return m_rGiftInventory; }
            set
            {
                // The value must be non-null, since its Owner is set to this note right away.
                m_rGiftInventory = value;
                m_rGiftInventory.Owner = Self;
            }
        }

        private string m_strUser = string.Empty;
        public string User
        {
            get { return m_strUser; }
            set { m_strUser = value; }
        }

        private string m_strWriter = string.Empty;
        public string Writer
        {
            get { return m_strWriter; }
            set { m_strWriter = value; }
        }

        private string m_strMessage = string.Empty;
        public string Message
        {
            get { return m_strMessage; }
            set { m_strMessage = value; }
        }

        /// <summary>
        /// Holds the default DateTime until Load copies dtInsertion. Only this class and subclasses
        /// can set it.
        /// </summary>
        private DateTime m_dtInsertion;
        public DateTime InsertionTime
        {
            get { return m_dtInsertion; }
            protected set { m_dtInsertion = value; }
        }

        public override bool Load(ISimulationStream rStream)
        {
            #region Base Process
            if (!base.Load(rStream))
                return CDebugRule.ErrorReturn<bool>(false);

            if (!GiftInventory.Load(rStream))
                return CDebugRule.ErrorReturn<bool>(false);
            #endregion

            // The cast runs after the inventory load, so the same stream must serve both the
            // inventory and the note fields.
            CNoteStream rNoteStream = rStream as CNoteStream;
            CDebugRule.Assert(rNoteStream != null);

            User = rNoteStream.strUser;
            Writer = rNoteStream.strWriter;
            Message = rNoteStream.strMessage;
            InsertionTime = rNoteStream.dtInsertion;


            return true;
        }

        public override void Save()
        {
            GiftInventory.Save();
            base.Save();
        }

        public override string ToString()
        {
            // Shows only the writer, so two notes by one writer print the same.
            return string.Format("{0}", Writer);
        }
    }
}
