/*
 * Holds a single integer Fp value for a forge unit, zero until set.
 */
using UnityEngine;

using ION.Engine;
using ION.Rule;

namespace ION.Share
{
	public class CForgeUnit
	{
		int	m_uFp	=	0;

		public CForgeUnit( )
		{
		}

		public int Fp
		{
			set { m_uFp		=	value; }
			get { return	m_uFp; }
		}
	
	}
}//namespace ION.Share
