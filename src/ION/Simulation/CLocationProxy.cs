using ION.Rule;

namespace ION.Simulation
{
	/// <summary>
	/// CLocationProxy class
	/// </summary>
	public class CLocationProxy
	{
		#region Variable

		// 이동 타입
		private MOVE_TYPE m_eMoveType;

		// 원본 좌표
		private ION.Math.CPoint3d m_pt3dSource;
		// 목표 좌표
		private ION.Math.CPoint3d m_pt3dTarget;
		// 방향 [degree]
		private float m_fDirection;

		// 타겟 아이덴티티
		private CSimulationIdentity m_rTargetIdentity;

		#endregion

		#region Default

		/// <summary>
		/// CLocationProxy(POINT_3D, POINT_3D, float)
		/// [생성자] 출발점 + 목표점 + 방향각도
		/// </summary>
		/// <param name="pt3dSource"></param>
		/// <param name="pt3dTarget"></param>
		/// <param name="fDirection"></param>
		public CLocationProxy( POINT_3D<float> pt3dSource, POINT_3D<float> pt3dTarget, float fDirection )
		{
			// The POINT_3D overloads build new CPoint3d objects, so this proxy owns them and later
			// in-place Sets do not touch the caller's data.
			SourcePoint = new ION.Math.CPoint3d( pt3dSource );
			TargetPoint = new ION.Math.CPoint3d( pt3dTarget );
			Direction = fDirection;
		}

		/// <summary>
		/// CLocationProxy(CPoint3d, CPoint3d, float)
		/// [생성자] 출발점 + 목표점 + 방향각도
		/// </summary>
		/// <param name="pt3dSource"></param>
		/// <param name="pt3dTarget"></param>
		/// <param name="fDirection"></param>
		public CLocationProxy( ION.Math.CPoint3d pt3dSource, ION.Math.CPoint3d pt3dTarget, float fDirection )
		{
			// These points are kept by reference; SetSourcePoint and SetTargetPoint with POINT_3D
			// later write into these same objects, changing the caller's instances too.
			SourcePoint = pt3dSource;
			TargetPoint = pt3dTarget;
			Direction = fDirection;
		}

		#endregion

		#region Properties

		/// <summary>
		/// MOVE_TYPE MoveType
		/// 이동 타입을 설정/얻는다
		/// </summary>
		public MOVE_TYPE MoveType
		{
			get
			{
				return ( m_eMoveType );
			}
			set
			{
				m_eMoveType = value;
			}
		}

		/// <summary>
		/// CPoint3d SourcePoint
		/// 공격 원본 위치를 설정/얻는다
		/// </summary>
		public ION.Math.CPoint3d SourcePoint
		{
			get
			{
				// Both points are asserted non-null on every read, so they must be set before use;
				// only the constructors guarantee this.
				CDebugRule.Assert( !( m_pt3dSource == null ) );
				return ( m_pt3dSource );
			}
			protected set
			{
				CDebugRule.Assert( !( value == null ) );
				m_pt3dSource = value;
			}
		}

		/// <summary>
		/// CPoint3d TargetPoint
		/// 공격 목표 위치를 설정/얻는다
		/// </summary>
		public ION.Math.CPoint3d TargetPoint
		{
			get
			{
				CDebugRule.Assert( !( m_pt3dTarget == null ) );
				return ( m_pt3dTarget );
			}
			protected set
			{
				CDebugRule.Assert( !( value == null ) );
				m_pt3dTarget = value;
			}
		}

		/// <summary>
		/// float Direction
		/// 방향 각도를 설정/얻는다
		/// </summary>
		public float Direction
		{
			get
			{
				// Direction is in degrees per the field comment and is stored without normalising.
				return ( m_fDirection );
			}
			set
			{
				m_fDirection = value;
			}
		}

		/// <summary>
		/// CSimulationIdentity TargetIdentity
		/// 타겟 아이덴티티를 설정/얻는다
		/// </summary>
		public CSimulationIdentity TargetIdentity
		{
			get
			{
				// May be null; nothing here sets it at construction.
				return ( m_rTargetIdentity );
			}
			set
			{
				m_rTargetIdentity = value;
			}
		}

		#endregion

		#region Function

		/// <summary>
		/// SetLocation(POINT_3D, POINT_3D, float)
		/// </summary>
		/// <param name="pt3dSource"></param>
		/// <param name="pt3dTarget"></param>
		/// <param name="fDirection"></param>
		public void SetLocation( POINT_3D<float> pt3dSource, POINT_3D<float> pt3dTarget, float fDirection )
		{
			SetPoint( pt3dSource, pt3dTarget );
			Direction = fDirection;
		}

		/// <summary>
		/// SetLocation(MOVE_TYPE, POINT_3D, POINT_3D, float)
		/// </summary>
		/// <param name="eMoveType"></param>
		/// <param name="pt3dSource"></param>
		/// <param name="pt3dTarget"></param>
		/// <param name="fDirection"></param>
		public void SetLocation( MOVE_TYPE eMoveType, POINT_3D<float> pt3dSource, POINT_3D<float> pt3dTarget, float fDirection )
		{
			MoveType = eMoveType;
			SetPoint( pt3dSource, pt3dTarget );
			Direction = fDirection;
		}

		/// <summary>
		/// SetLocation(CPoint3d, CPoint3d, float)
		/// </summary>
		/// <param name="pt3dSource"></param>
		/// <param name="pt3dTarget"></param>
		/// <param name="fDirection"></param>
		public void SetLocation( ION.Math.CPoint3d pt3dSource, ION.Math.CPoint3d pt3dTarget, float fDirection )
		{
			SourcePoint = pt3dSource;
			TargetPoint = pt3dTarget;
			Direction = fDirection;
		}

		/// <summary>
		/// SetLocation(MOVE_TYPE, CPoint3d, CPoint3d, float)
		/// </summary>
		/// <param name="eMoveType"></param>
		/// <param name="pt3dSource"></param>
		/// <param name="pt3dTarget"></param>
		/// <param name="fDirection"></param>
		public void SetLocation( MOVE_TYPE eMoveType, ION.Math.CPoint3d pt3dSource, ION.Math.CPoint3d pt3dTarget, float fDirection )
		{
			MoveType = eMoveType;
			SourcePoint = pt3dSource;
			TargetPoint = pt3dTarget;
			Direction = fDirection;
		}

		/// <summary>
		/// SetPoint(POINT_3D, POINT_3D)
		/// </summary>
		/// <param name="pt3dSource"></param>
		/// <param name="pt3dTarget"></param>
		public void SetPoint( POINT_3D<float> pt3dSource, POINT_3D<float> pt3dTarget )
		{
			SetSourcePoint( pt3dSource );
			SetTargetPoint( pt3dTarget );
		}

		/// <summary>
		/// SetPoint(CPoint3d, CPoint3d)
		/// </summary>
		/// <param name="pt3dSource"></param>
		/// <param name="pt3dTarget"></param>
		public void SetPoint( ION.Math.CPoint3d pt3dSource, ION.Math.CPoint3d pt3dTarget )
		{
			SetSourcePoint( pt3dSource );
			SetTargetPoint( pt3dTarget );
		}

		/// <summary>
		/// SetSourcePoint(POINT_3D)
		/// </summary>
		/// <param name="pt3dSource"></param>
		public void SetSourcePoint( POINT_3D<float> pt3dSource )
		{
			// Writes into the existing source object rather than replacing it, so any holder of
			// the same CPoint3d sees the change.
			SourcePoint.Set( pt3dSource.x, pt3dSource.y, pt3dSource.z );
		}

		/// <summary>
		/// SetSourcePoint(CPoint3d)
		/// </summary>
		/// <param name="pt3dSource"></param>
		public void SetSourcePoint( ION.Math.CPoint3d pt3dSource )
		{
			// Replaces the reference; later in-place writes then go to the passed object.
			SourcePoint = pt3dSource;
		}

		/// <summary>
		/// SetTargetPoint(POINT_3D)
		/// </summary>
		/// <param name="pt3dTarget"></param>
		public void SetTargetPoint( POINT_3D<float> pt3dTarget )
		{
			TargetPoint.Set( pt3dTarget.x, pt3dTarget.y, pt3dTarget.z );
		}

		/// <summary>
		/// SetTargetPoint(CPoint3d)
		/// </summary>
		/// <param name="pt3dTarget"></param>
		public void SetTargetPoint( ION.Math.CPoint3d pt3dTarget )
		{
			TargetPoint = pt3dTarget;
		}

		#endregion
	} // end class CLocationProxy
} // end namespace
