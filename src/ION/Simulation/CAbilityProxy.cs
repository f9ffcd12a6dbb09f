namespace ION.Simulation
{
	/// <summary>
	/// CAbilityProxy class
	/// </summary>
	public class CAbilityProxy
	{
		#region Variable

		// TAP
		private int m_nTAP;

		// TMP
		private int m_nTMP;

		// TDP
		private int m_nTDP;

		// TAR
		private int m_nTAR;

		// TER
		private int m_nTER;

		// TCR
		private int m_nTCR;

		// TB
		private int m_nTB;

		// TSD
		private int m_nTSD;

		// TPR
		private int m_nTPR;

		// TPF
		private int m_nTPF;

		// TCN
		private int m_nTCN;

		// TCD
		private int m_nTCD;

		#endregion

		#region Default

		/// <summary>
		/// CAbilityProxy()
		/// 생성자
		/// </summary>
		public CAbilityProxy()
		{
		}

		#endregion

		#region Properties

		/// <summary>
		/// int TAP
		/// 공격력을 설정/얻는다
		/// </summary>
		public int TAP
		{
			// These totals are plain stored values; nothing here derives, clamps or checks them.
			get
			{
				return ( m_nTAP );
			}
			set
			{
				m_nTAP = value;
			}
		}

		/// <summary>
		/// int TMP
		/// 마법력을 설정/얻는다
		/// </summary>
		public int TMP
		{
			get
			{
				return ( m_nTMP );
			}
			set
			{
				m_nTMP = value;
			}
		}

		/// <summary>
		/// int TDP
		/// 방어력을 설정/얻는다
		/// </summary>
		public int TDP
		{
			get
			{
				return ( m_nTDP );
			}
			set
			{
				m_nTDP = value;
			}
		}

		/// <summary>
		/// int TAR
		/// 회피력을 설정/얻는다
		/// </summary>
		public int TAR
		{
			get
			{
				return ( m_nTAR );
			}
			set
			{
				m_nTAR = value;
			}
		}

		/// <summary>
		/// int TER
		/// 민첩력을 설정/얻는다
		/// </summary>
		public int TER
		{
			get
			{
				return ( m_nTER );
			}
			set
			{
				m_nTER = value;
			}
		}

		/// <summary>
		/// int TCR
		/// 명중력을 설정/얻는다
		/// </summary>
		public int TCR
		{
			get
			{
				return ( m_nTCR );
			}
			set
			{
				m_nTCR = value;
			}
		}

		/// <summary>
		/// int TB
		/// 밸런스를 설정/얻는다
		/// </summary>
		public int TB
		{
			get
			{
				return ( m_nTB );
			}
			set
			{
				m_nTB = value;
			}
		}

		/// <summary>
		/// int TSD
		/// 이동속도를 설정/얻는다
		/// </summary>
		public int TSD
		{
			get
			{
				return ( m_nTSD );
			}
			set
			{
				m_nTSD = value;
			}
		}

		/// <summary>
		/// int TPR
		/// 공격사거리을 설정/얻는다
		/// </summary>
		public int TPR
		{
			get
			{
				return ( m_nTPR );
			}
			set
			{
				m_nTPR = value;
			}
		}

		/// <summary>
		/// int TPF
		/// 공격속도을 설정/얻는다
		/// </summary>
		public int TPF
		{
			get
			{
				return ( m_nTPF );
			}
			set
			{
				m_nTPF = value;
			}
		}

		/// <summary>
		/// int TCN
		/// 시전시간을 설정/얻는다
		/// </summary>
		public int TCN
		{
			get
			{
				return ( m_nTCN );
			}
			set
			{
				m_nTCN = value;
			}
		}

		/// <summary>
		/// int TCD
		/// 쿨타임을 설정/얻는다
		/// </summary>
		public int TCD
		{
			get
			{
				return ( m_nTCD );
			}
			set
			{
				m_nTCD = value;
			}
		}

		#endregion
	} // end class CAbilityProxy
} // end namespace
