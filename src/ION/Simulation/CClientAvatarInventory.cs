/*
 * Holds the client's avatars in one content slot and runs per-avatar work over them: timed
 * updates, countdown shortening, clearing, renaming, and picking the lowest free seat among 1 to
 * 3. Each method walks the base inventory's content and casts every entry to CClientAvatar, so the
 * inventory must hold avatars only.
 */
using ION.Rule;
using ION.Share;
using ION.Math;
using ION.Engine;
using Debug=ION.Rule.CDebugRule;

namespace ION.Simulation
{
    public class CClientAvatarInventory : CClientSimulationInventory
    {
        #region ( Creation & Termination )

        public CClientAvatarInventory(CSimulationIdentity rObjectIdentity, CClientSimulationComponent rSimulationComponent) : base(rObjectIdentity, rSimulationComponent)
        {
            Debug.Assert(rObjectIdentity.Object == (uint)OID_CONTENT.AVATAR);
        }

        #endregion  // SimulationInventory

        #region ( Member Method )

        public CAvatarIterator Iterator()
        {
            return new CAvatarIterator(IterateContent());
        }

        /// <summary>
        /// Updates every avatar with the shared timer and stops at the first avatar whose update
        /// fails, so later avatars are not updated on that tick.
        /// </summary>
        public bool ConditionAvatar(CShareTimer rTimer)
        {
            Debug.Assert(rTimer != null);

            if (!IsEmptyContent())
            {
                foreach (CClientAvatar pkAvatar in IterateContent())
                {
                    if (!pkAvatar.Update(rTimer, true))
                        return Debug.ErrorReturn<bool>(false);
                }
            }

            return true;
        }

        public bool AccelerateAvatar(CSimulationIdentity rAvatarIdentity, int uCountdown)
        {
            CClientAvatar pkAvatar = null;
            if (!LookupContent<CClientAvatar>(rAvatarIdentity, ref pkAvatar))
                return Debug.ErrorReturn<bool>(false);

            // Moves ConditionTime earlier by uCountdown seconds: 30 turns a 12:00:30 condition
            // time into 12:00:00, and a negative count moves it later.
            System.TimeSpan rSpan = new System.TimeSpan(0, 0, uCountdown);

            Debug.Assert(true);
            pkAvatar.ConditionTime = pkAvatar.ConditionTime.Subtract(rSpan);
            return true;
        }

        public void SweepAvatar()
        {
            foreach (CClientAvatar pkAvatar in IterateContent())
            {
                pkAvatar.Sweep();
            }
        }

        public bool UpdateAvatar(string strNickname)
        {
            foreach (CClientAvatar pkAvatar in IterateContent())
            {
                pkAvatar.Name = strNickname;
            }

            return true;
        }

        /// <summary>
        /// Returns the lowest seat from 1 to 3 that no avatar holds. With avatars on seats 1 and 3
        /// it sets rSeat to 2. With all three held it returns false and leaves rSeat as it was.
        /// </summary>
        public bool LookupSeat(ref int rSeat)
        {
            //  - 작은 숫자부터 체크한다.
            for (int eSeat = 1; eSeat <= 3; eSeat++)
            {
                //  - 아바타가 소유하지 않은 번호가 있다면!
                if (!IsExistSeat((int)eSeat))
                {
                    rSeat = (int)eSeat;
                    return true;
                }
            }

            return false;
        }

        protected bool IsExistSeat(int nSeat)
        {
            foreach (CClientAvatar pkAvatar in IterateContent())
            {
                if (nSeat == pkAvatar.UpgradeProxy.Seat)
                    return true;
            }

            return false;
        }

        #endregion  // CClientAvatarInventory
    }
}
