/*
 * Exposes static per-stat lookups for an avatar kind, each resolved through two shared tables. A
 * call first fetches the AVATAR_ABILITY table from CClientShareComponent.Instance, then asks
 * AbilityIndex to map the kind to an ability index via the AVATAR_DATA table, and finally returns
 * one field of the matching CAvatarAbility. Nothing is cached, so both tables must already be
 * registered with the share component, and every call repeats all of these lookups.
 */
namespace ION.Simulation
{
	using ION.Rule;
    using ION.Engine;
    using ION.Share;

	public class CAvatarFactor
	{
        /// <summary>
        /// Read on every access, so Instance must be set before any Calc method runs; a null
        /// Instance makes the LookupTable calls throw.
        /// </summary>
        protected static CClientShareComponent ShareComponent
        {
            get { return CClientShareComponent.Instance; }
        }
        //----------------------------------------------------------------------
        public static int CalcCAP(uint idxKind)
        {
            // Returns nCAP. The ability table is fetched before the kind is mapped, so a missing
            // AVATAR_ABILITY table fails here without touching AVATAR_DATA.
            CAvatarAbilityTable rAvatarAbilityTable = null;
            if (false == ShareComponent.LookupTable<CAvatarAbilityTable>(TABLE_TYPE.AVATAR_ABILITY, ref rAvatarAbilityTable))
            {
                return CDebugRule.ErrorReturn<int>(0);
            }

            CAvatarAbility rAvatarAbility = null;
			// A failed AbilityIndex hands back its ErrorReturn result, which is then looked up
			// here like any real ability index.
			if( false == rAvatarAbilityTable.LookupData(AbilityIndex(idxKind), ref rAvatarAbility) )
            {
				return CDebugRule.ErrorReturn<int>(0) ;
			}
			return rAvatarAbility.nCAP;
        }
        //----------------------------------------------------------------------
        public static int CalcCMP(uint idxKind)
        {
            // Returns nCMP through the same two-step lookup as CalcCAP, with each failed step
            // returning through ErrorReturn.
            CAvatarAbilityTable rAvatarAbilityTable = null;
            if (false == ShareComponent.LookupTable<CAvatarAbilityTable>(TABLE_TYPE.AVATAR_ABILITY, ref rAvatarAbilityTable))
            {
                return CDebugRule.ErrorReturn<int>(0);
            }

            CAvatarAbility rAvatarAbility = null;
			if( false == rAvatarAbilityTable.LookupData(AbilityIndex(idxKind), ref rAvatarAbility) )
            {
				return CDebugRule.ErrorReturn<int>(0) ;
			}
			return rAvatarAbility.nCMP;
        }
        //----------------------------------------------------------------------
        public static int CalcCDP(uint idxKind)
        {
            // Returns nCDP; a kind that maps fine but whose ability index has no record fails at
            // the second check, separately from a missing kind.
            CAvatarAbilityTable rAvatarAbilityTable = null;
            if (false == ShareComponent.LookupTable<CAvatarAbilityTable>(TABLE_TYPE.AVATAR_ABILITY, ref rAvatarAbilityTable))
            {
                return CDebugRule.ErrorReturn<int>(0);
            }

            CAvatarAbility rAvatarAbility = null;
			if( false == rAvatarAbilityTable.LookupData(AbilityIndex(idxKind), ref rAvatarAbility) )
            {
				return CDebugRule.ErrorReturn<int>(0) ;
			}
			return rAvatarAbility.nCDP;
        }
        //----------------------------------------------------------------------
        public static int CalcCH(uint idxKind)
        {
            // Returns nCH; for example a kind whose data row names ability index 7 returns nCH of
            // ability record 7.
            CAvatarAbilityTable rAvatarAbilityTable = null;
            if (false == ShareComponent.LookupTable<CAvatarAbilityTable>(TABLE_TYPE.AVATAR_ABILITY, ref rAvatarAbilityTable))
            {
                return CDebugRule.ErrorReturn<int>(0);
            }

            CAvatarAbility rAvatarAbility = null;
			if( false == rAvatarAbilityTable.LookupData(AbilityIndex(idxKind), ref rAvatarAbility) )
            {
				return CDebugRule.ErrorReturn<int>(0) ;
			}
			return rAvatarAbility.nCH;
        }
        //----------------------------------------------------------------------
        public static int CalcCAR(uint idxKind)
        {
            // Returns nCAR. Each call does two table lookups and two record lookups, so a caller
            // needing several stats for one kind repeats all of them per stat.
            CAvatarAbilityTable rAvatarAbilityTable = null;
            if (false == ShareComponent.LookupTable<CAvatarAbilityTable>(TABLE_TYPE.AVATAR_ABILITY, ref rAvatarAbilityTable))
            {
                return CDebugRule.ErrorReturn<int>(0);
            }

            CAvatarAbility rAvatarAbility = null;
			if( false == rAvatarAbilityTable.LookupData(AbilityIndex(idxKind), ref rAvatarAbility) )
            {
				return CDebugRule.ErrorReturn<int>(0) ;
			}
			return rAvatarAbility.nCAR;
        }
        //----------------------------------------------------------------------
        public static int CalcCER(uint idxKind)
        {
            // Returns nCER, falling back to ErrorReturn<int> on any failed step.
            CAvatarAbilityTable rAvatarAbilityTable = null;
            if (false == ShareComponent.LookupTable<CAvatarAbilityTable>(TABLE_TYPE.AVATAR_ABILITY, ref rAvatarAbilityTable))
            {
                return CDebugRule.ErrorReturn<int>(0);
            }

            CAvatarAbility rAvatarAbility = null;
			if( false == rAvatarAbilityTable.LookupData(AbilityIndex(idxKind), ref rAvatarAbility) )
            {
				return CDebugRule.ErrorReturn<int>(0) ;
			}
			return rAvatarAbility.nCER;
        }
        //----------------------------------------------------------------------
        public static int CalcCCR(uint idxKind)
        {
            // Returns nCCR; idxKind must be an AVATAR_DATA key, not an ability index, since it
            // always passes through AbilityIndex first.
            CAvatarAbilityTable rAvatarAbilityTable = null;
            if (false == ShareComponent.LookupTable<CAvatarAbilityTable>(TABLE_TYPE.AVATAR_ABILITY, ref rAvatarAbilityTable))
            {
                return CDebugRule.ErrorReturn<int>(0);
            }

            CAvatarAbility rAvatarAbility = null;
			if( false == rAvatarAbilityTable.LookupData(AbilityIndex(idxKind), ref rAvatarAbility) )
            {
				return CDebugRule.ErrorReturn<int>(0) ;
			}
			return rAvatarAbility.nCCR;
        }
        //----------------------------------------------------------------------
        public static float CalcCOS(uint idxKind)
        {
            // Float variant: returns fCOS, and failures go through ErrorReturn<float> instead of
            // the int form.
            CAvatarAbilityTable rAvatarAbilityTable = null;
            if (false == ShareComponent.LookupTable<CAvatarAbilityTable>(TABLE_TYPE.AVATAR_ABILITY, ref rAvatarAbilityTable))
            {
                return CDebugRule.ErrorReturn<float>(0) ;
            }

            CAvatarAbility rAvatarAbility = null;
			if( false == rAvatarAbilityTable.LookupData(AbilityIndex(idxKind), ref rAvatarAbility) )
            {
				return CDebugRule.ErrorReturn<float>(0) ;
			}
            return rAvatarAbility.fCOS;
        }
        //----------------------------------------------------------------------
        public static float CalcCDS(uint idxKind)
        {
            // Returns fCDS using the same float error path as CalcCOS.
            CAvatarAbilityTable rAvatarAbilityTable = null;
            if (false == ShareComponent.LookupTable<CAvatarAbilityTable>(TABLE_TYPE.AVATAR_ABILITY, ref rAvatarAbilityTable))
            {
                return CDebugRule.ErrorReturn<float>(0) ;
            }

            CAvatarAbility rAvatarAbility = null;
			if( false == rAvatarAbilityTable.LookupData(AbilityIndex(idxKind), ref rAvatarAbility) )
            {
				return CDebugRule.ErrorReturn<float>(0) ;
			}
            return rAvatarAbility.fCDS;
        }
        //----------------------------------------------------------------------
        public static float CalcCAS(uint idxKind)
        {
            // Returns fCAS; the float lookups match the int ones except for the error return type.
            CAvatarAbilityTable rAvatarAbilityTable = null;
            if (false == ShareComponent.LookupTable<CAvatarAbilityTable>(TABLE_TYPE.AVATAR_ABILITY, ref rAvatarAbilityTable))
            {
                return CDebugRule.ErrorReturn<float>(0);
            }

            CAvatarAbility rAvatarAbility = null;
			if( false == rAvatarAbilityTable.LookupData(AbilityIndex(idxKind), ref rAvatarAbility) )
            {
				return CDebugRule.ErrorReturn<float>(0) ;
			}
            return rAvatarAbility.fCAS;
        }
        //----------------------------------------------------------------------
        public static int CalcLRP(uint idxKind)
        {
            // Returns nLRP from the ability record mapped for this kind.
            CAvatarAbilityTable rAvatarAbilityTable = null;
            if (false == ShareComponent.LookupTable<CAvatarAbilityTable>(TABLE_TYPE.AVATAR_ABILITY, ref rAvatarAbilityTable))
            {
                return CDebugRule.ErrorReturn<int>(0);
            }

            CAvatarAbility rAvatarAbility = null;
			if( false == rAvatarAbilityTable.LookupData(AbilityIndex(idxKind), ref rAvatarAbility) )
            {
				return CDebugRule.ErrorReturn<int>(0) ;
			}
			return rAvatarAbility.nLRP;
        }
        //----------------------------------------------------------------------
        public static int CalcCPR(uint idxKind)
        {
            // Returns the record's nCP field, whose name differs from the method's.
            CAvatarAbilityTable rAvatarAbilityTable = null;
            if (false == ShareComponent.LookupTable<CAvatarAbilityTable>(TABLE_TYPE.AVATAR_ABILITY, ref rAvatarAbilityTable))
            {
                return CDebugRule.ErrorReturn<int>(0);
            }

            CAvatarAbility rAvatarAbility = null;
			if( false == rAvatarAbilityTable.LookupData(AbilityIndex(idxKind), ref rAvatarAbility) )
            {
				return CDebugRule.ErrorReturn<int>(0) ;
			}
			return rAvatarAbility.nCP;
        }
        //----------------------------------------------------------------------
        public static int CalcCPF(uint idxKind)
        {
            // Returns nCPF, with the same failure handling as the other int lookups.
            CAvatarAbilityTable rAvatarAbilityTable = null;
            if (false == ShareComponent.LookupTable<CAvatarAbilityTable>(TABLE_TYPE.AVATAR_ABILITY, ref rAvatarAbilityTable))
            {
                return CDebugRule.ErrorReturn<int>(0);
            }

            CAvatarAbility rAvatarAbility = null;
			if( false == rAvatarAbilityTable.LookupData(AbilityIndex(idxKind), ref rAvatarAbility) )
            {
				return CDebugRule.ErrorReturn<int>(0) ;
			}
			return rAvatarAbility.nCPF;
        }
        //----------------------------------------------------------------------
        public static int CalcCCC(uint idxKind)
        {
            // Returns nCCC after the same AVATAR_ABILITY then AVATAR_DATA lookups.
            CAvatarAbilityTable rAvatarAbilityTable = null;
            if (false == ShareComponent.LookupTable<CAvatarAbilityTable>(TABLE_TYPE.AVATAR_ABILITY, ref rAvatarAbilityTable))
            {
                return CDebugRule.ErrorReturn<int>(0);
            }

            CAvatarAbility rAvatarAbility = null;
			if( false == rAvatarAbilityTable.LookupData(AbilityIndex(idxKind), ref rAvatarAbility) )
            {
				return CDebugRule.ErrorReturn<int>(0) ;
			}
			return rAvatarAbility.nCCC;
        }
        //----------------------------------------------------------------------
        public static int CalcCCD(uint idxKind)
        {
            // Returns nCCD; a kind missing from AVATAR_DATA is handled as noted for CalcCAP.
            CAvatarAbilityTable rAvatarAbilityTable = null;
            if (false == ShareComponent.LookupTable<CAvatarAbilityTable>(TABLE_TYPE.AVATAR_ABILITY, ref rAvatarAbilityTable))
            {
                return CDebugRule.ErrorReturn<int>(0);
            }

            CAvatarAbility rAvatarAbility = null;
			if( false == rAvatarAbilityTable.LookupData(AbilityIndex(idxKind), ref rAvatarAbility) )
            {
				return CDebugRule.ErrorReturn<int>(0) ;
			}
			return rAvatarAbility.nCCD;
        }
        //----------------------------------------------------------------------
        //----------------------------------------------------------------------
        //  Avatar - Ability Table 참조 
        //
        public static uint AbilityIndex(uint idxKind)
        {
            // Maps a kind to the ability index its CAvatarData row names, and every Calc method
            // goes through it. A missing AVATAR_DATA table or kind returns through
            // ErrorReturn<uint>.
            CAvatarDataTable rAvatarDataTable = null;
            if (false == ShareComponent.LookupTable<CAvatarDataTable>(TABLE_TYPE.AVATAR_DATA, ref rAvatarDataTable))
            {
                return CDebugRule.ErrorReturn<uint>(0);
            }

            CAvatarData rAvatarData = null;
			if( false == rAvatarDataTable.LookupData(idxKind, ref rAvatarData) )
            {
				return CDebugRule.ErrorReturn<uint>(0) ;
			}
            return rAvatarData.AbilityIndex;
        }
        //----------------------------------------------------------------------
    }
}
