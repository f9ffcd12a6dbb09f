using ION.Engine;

namespace ION.Simulation
{
	/// <summary>
	/// CBaseSimulationComponent class
	/// </summary>
	public class CBaseSimulationComponent : CBaseDecorator
	{
		#region Logical

		/// <summary>
		/// CBaseSimulationComponent()
		/// 생성자
		/// </summary>
		public CBaseSimulationComponent()
		{
		}

		/// <summary>
		/// StartUp()
		/// 초기화
		/// </summary>
		public override bool StartUp()
		{
			// A failure in the base start-up is passed on unchanged.
			if( !base.StartUp() )
			{
				return ( false );
			}

			return ( true );
		}

		/// <summary>
		/// ShutDown()
		/// 해제
		/// </summary>
		public override void ShutDown()
		{
			base.ShutDown();
		}

		#endregion

		#region Handler

		/// <summary>
		/// bool Execute(CInstruction)
		/// </summary>
		/// <param name="rInstruction"></param>
		public override bool Execute( CInstruction rInstruction )
		{
			return base.Execute( rInstruction );
		}

		/// <summary>
		/// bool Update(CShareTimer)
		/// </summary>
		/// <param name="rTimer"></param>
		/// <returns></returns>
		virtual public bool Update( ION.Engine.CShareTimer rTimer )
		{
			// The base update does nothing and always reports success; subclasses override it.
			return true;
		}

		#endregion
	} // end class CBaseSimulationComponent
} // end namespace
