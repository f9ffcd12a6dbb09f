/*
 * Holds the name, description and step index of one socket, each filled by the socket text table
 * from the NAME, DESCRIPTION and STEP child nodes.
 */
using System;

namespace ION.Share
{
	public class CSocketText
	{
		public CSocketText() {}

		///
		///	Data Member
		///
		public System.String Name
		{
			set { m_strName = value; }
			get { return m_strName; }
		}

		public System.String Description
		{
			set { m_strDescription = value; }
			get { return m_strDescription; }
		}

		public uint StepIndex
		{
			set { m_idxStep = value; }
			get { return m_idxStep; }
		}

		private System.String	m_strName;
		private System.String	m_strDescription;
		private uint			m_idxStep;
	}
}
