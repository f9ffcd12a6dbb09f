/*
 * Loads the training units from XML: each UNIT under TRAINING_UNIT_TREE gives a CTrainingUnit
 * stored under the unit's INDEX attribute. The unit's PROPERTY children must all be PROP_WORK, and
 * each adds one work index in file order. An unknown property or a repeated unit index stops Load
 * with false, and the units added before it stay in the table. Save always fails, so the table can
 * only be read.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using ION.Engine;
using ION.Rule;

namespace ION.Share
{
	/// <summary>
	/// The trainings a training facility offers: its work indices.
	/// </summary>
	public class CTrainingUnit
	{
		private List<uint>	m_ltWork	=	new List<uint>();

		public CTrainingUnit( )
		{
		}

		public List<uint>	WorkList
		{
			get { return m_ltWork; }
		}
	}

	/// <summary>
	/// Maps the facility's item index to CTrainingUnit, filled from UNIT nodes under
	/// TRAINING_UNIT_TREE.
	/// </summary>
	public class CTrainingUnitTable : ITable
	{
		/// <summary>
		/// Keys are boxed uint values; a lookup must pass a uint to match them, which LookupData
		/// does.
		/// </summary>
		private Hashtable	m_mapData			=	new Hashtable();

		public CTrainingUnitTable( )
		{
		}

		public bool Load( string strFileName )
		{
			string	strSource = CPathRule.ReadText( strFileName );
			XMLParser	Parser		=	new XMLParser( );
			CDebugRule.Assert( Parser != null );

			XMLNode	RootNode			=	Parser.Parse( strSource );
			XMLNode	SubNode				=	null;

			// SubNode is reused for the UNIT nodes below; the outer foreach has already taken its
			// list, so reassigning SubNode does not disturb it.
			foreach( object MainNode in ((XMLNodeList)RootNode["TRAINING_UNIT_TREE"]) )
			{
				SubNode		=	MainNode as XMLNode;
				CDebugRule.Assert( SubNode != null );

				foreach( object Node in ((XMLNodeList)SubNode["UNIT"]) )
				{
					SubNode		=	Node as XMLNode;
					CDebugRule.Assert( SubNode != null );

					uint	idxItem	=	Convert.ToUInt32( SubNode["@INDEX"] );

					CTrainingUnit	TrainingUnit	=	new CTrainingUnit( );

					if( !ReadData(SubNode["PROPERTY"] as XMLNodeList, TrainingUnit) )
					{
						return	CDebugRule.ErrorReturn( false );
					}

					if( m_mapData.ContainsKey(idxItem) )
					{
						return	CDebugRule.ErrorReturn( false );
					}

					m_mapData.Add( idxItem, TrainingUnit );
				}
			}

			return	true;
		}

		public bool Save( string strFileName )
		{
			// Always returns false, passing the file name to the error report.
			return	CDebugRule.ErrorReturn( strFileName, false );
		}

		public bool LookupData( uint idxItem, ref CTrainingUnit rTrainingUnit )
		{
			// On a miss the ref argument is left as the caller set it.
			if( !m_mapData.ContainsKey(idxItem) )
			{
				return	false;
			}

			rTrainingUnit	=	m_mapData[idxItem] as CTrainingUnit;
			return	true;
		}

		protected bool	ReadData( XMLNodeList rNodeList, CTrainingUnit rTrainingUnit )
		{
			XMLNode	SubNode		=	null;

			string	strPropertyName				=	string.Empty;
			PROPERTY_TYPE	ePropType			=	PROPERTY_TYPE.PROP_UNKNOWN;
			foreach( object	Node in rNodeList )
			{
				SubNode			=	Node as XMLNode;
				CDebugRule.Assert( SubNode != null );

				strPropertyName	=	SubNode["@NAME"] as string;
				// NAME must spell a PROPERTY_TYPE member exactly, and only PROP_WORK is accepted
				// below.
				ePropType		=	(PROPERTY_TYPE)Enum.Parse( typeof(PROPERTY_TYPE), strPropertyName );

				switch( ePropType )
				{
					case PROPERTY_TYPE.PROP_WORK:
					{
						uint	idxWork	=	Convert.ToUInt32( SubNode["@INDEX"] as string );
						rTrainingUnit.WorkList.Add( idxWork );
					}
					break;

					default:
					{
						return	CDebugRule.ErrorReturn( strPropertyName, false );
					}
				}
			}

			return	true;
		}
	}
}
