using UnityEngine;

using ION.Rule;

namespace ION.Simulation
{
	/// <summary>
	/// CMoneyProxy class
	/// </summary>
	public class CMoneyProxy
	{
		#region Variable

		// 유료 화폐
		private int m_uGem;
		// 무료 화폐
		private int m_uGold;

		#endregion

		#region Default

		/// <summary>
		/// CMoneyProxy()
		/// 생성자
		/// </summary>
		public CMoneyProxy()
		{
			Gem = 0;
			Gold = 0;
		}

		/// <summary>
		/// CMoneyProxy(PRICE_MONEY)
		/// 생성자
		/// </summary>
		/// <param name="sMoney"></param>
		public CMoneyProxy( PRICE_MONEY sMoney )
		{
			SetMoney( sMoney );
		}

		/// <summary>
		/// CMoneyProxy(int, int)
		/// 생성자
		/// </summary>
		/// <param name="uGem"></param>
		/// <param name="uGold"></param>
		public CMoneyProxy( int uGem, int uGold )
		{
			SetMoney( uGem, uGold );
		}

		#endregion

		#region Properties

		/// <summary>
		/// int Gem
		/// 유료 화폐를 설정/얻는다
		/// </summary>
		public int Gem
		{
			get
			{
				return ( m_uGem );
			}
			set
			{
				m_uGem = value;
			}
		}

		/// <summary>
		/// int Gold
		/// 무료 화폐를 설정/얻는다
		/// </summary>
		public int Gold
		{
			get
			{
				return ( m_uGold );
			}
			set
			{
				m_uGold = value;
			}
		}

		#endregion

		#region Handler

		/// <summary>
		/// SetMoney( PRICE_MONEY )
		/// 지정한 비용을 설정하기
		/// </summary>
		/// <param name="sMoney"></param>
		public void SetMoney( PRICE_MONEY sMoney )
		{
			Gem = sMoney.uGem;
			Gold = sMoney.uGold;
		}

		/// <summary>
		/// SetMoney( int, int )
		/// 지정한 비용을 설정하기
		/// </summary>
		/// <param name="uGem"></param>
		/// <param name="uGold"></param>
		public void SetMoney( int uGem, int uGold )
		{
			Gem = uGem;
			Gold = uGold;
		}

		/// <summary>
		/// bool IncreaseMoney( PRICE_MONEY )
		/// 지정한 비용만큼 증가하기
		/// </summary>
		/// <param name="sMoney"></param>
		/// <returns></returns>
		public bool IncreaseMoney( PRICE_MONEY sMoney )
		{
			// Both limits are checked first so that a failure leaves both balances unchanged.
			if( IsOverGold( sMoney.uGold ) || IsOverGem( sMoney.uGem ) )
			{
				return ( false );
			}

			// After the checks above these calls should not fail; if gold succeeds and gem fails,
			// gold stays increased.
			if( !IncreaseGold( sMoney.uGold ) || !IncreaseGem( sMoney.uGem ) )
			{
				return ( false );
			}

			return ( true );
		}

		/// <summary>
		/// bool IncreaseMoney( int, int )
		/// 지정한 비용만큼 증가하기
		/// </summary>
		/// <param name="uGold"></param>
		/// <param name="uGem"></param>
		/// <returns></returns>
		public bool IncreaseMoney( int uGold, int uGem )
		{
			// Parameter order here is gold then gem, the reverse of SetMoney(int, int).
			if( IsOverGold( uGold ) || IsOverGem( uGem ) )
			{
				return ( false );
			}

			if( !IncreaseGold( uGold ) || !IncreaseGem( uGem ) )
			{
				return ( false );
			}

			return ( true );
		}

		/// <summary>
		/// bool DecreaseMoney( PRICE_MONEY )
		/// 지정한 비용만큼 감소하기
		/// </summary>
		/// <param name="sMoney"></param>
		/// <returns></returns>
		public bool DecreaseMoney( PRICE_MONEY sMoney )
		{
			// Both balances are checked first so a short balance in one currency leaves both
			// untouched.
			if( !IsEnoughGold( sMoney.uGold ) || !IsEnoughGem( sMoney.uGem ) )
			{
				return ( false );
			}

			if( !DecreaseGold( sMoney.uGold ) || !DecreaseGem( sMoney.uGem ) )
			{
				return ( false );
			}

			return ( true );
		}

		/// <summary>
		/// bool DecreaseMoney( int, int )
		/// 지정한 비용만큼 감소하기
		/// </summary>
		/// <param name="uGold"></param>
		/// <param name="uGem"></param>
		/// <returns></returns>
		public bool DecreaseMoney( int uGold, int uGem )
		{
			if( !IsEnoughGold( uGold ) || !IsEnoughGem( uGem ) )
			{
				return ( false );
			}

			if( !DecreaseGold( uGold ) || !DecreaseGem( uGem ) )
			{
				return ( false );
			}

			return ( true );
		}

		#endregion

		#region Function

		// Gem
		public bool	IncreaseGem( int uMoney )
		{
			// Overflow check
			if( IsOverGem( uMoney ) )
			{
				return ( false );
			}

			// Increase
			m_uGem += uMoney;
			return ( true );
		}

		public bool	DecreaseGem( int uMoney )
		{
			// Buy check
			if( !IsEnoughGem( uMoney ) )
			{
				// 유료화폐가 부족하다...
				return ( false );
			}

			// Decrease
			m_uGem -= uMoney;
			return ( true );
		}

		public int	OffsetGem( int uMoney )
		{
			// Positive result is how much more is needed; e.g. price 150 with balance 100 gives
			// 50.
			return ( uMoney - m_uGem );
		}

		public bool IsEmptyGem()
		{
			// Empty...
			return ( ( m_uGem <= 0 ) ? true : false );
		}

		public bool	IsEnoughGem( int uMoney )
		{
			// Enough...
			return ( ( m_uGem >= uMoney ) ? true : false );
		}

		public bool	IsOverGem( int uMoney )
		{
			// Over...
			return ( ( m_uGem + uMoney < 0 || m_uGem + uMoney > 99999999 ) ? true : false );
		}

		// Gold
		public bool	IncreaseGold( int uMoney )
		{
			// Overflow check
			if( IsOverGold( uMoney ) )
			{
				return ( false );
			}

			// Increase
			m_uGold += uMoney;
			return ( true );
		}

		public bool	DecreaseGold( int uMoney )
		{
			// Buy check
			if( !IsEnoughGold( uMoney ) )
			{
				// 무료화폐가 부족하다...
				return ( false );
			}

			// Decrease
			m_uGold -= uMoney;
			return ( true );
		}

		public int	OffsetGold( int uMoney )
		{
			// Positive result is the shortfall; e.g. price 30 with 100 gold gives -70.
			return ( uMoney - m_uGold );
		}

		public bool IsEmptyGold()
		{
			// Empty...
			return ( ( m_uGold <= 0 ) ? true : false );
		}

		public bool	IsEnoughGold( int uMoney )
		{
			// Enough...
			return ( ( m_uGold >= uMoney ) ? true : false );
		}

		public bool	IsOverGold( int uMoney )
		{
			// Over...
			return ( ( m_uGold + uMoney < 0 || m_uGold + uMoney > 99999999 ) ? true : false );
		}

		#endregion
	} // end class CMoneyProxy
} // end namespace
