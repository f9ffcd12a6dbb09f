using System;

namespace ION.Share
{
	/// <summary>
	/// index가 사용되지 않는 텍스트 테이블의 데이터
	/// </summary>
	public class CStaticText
	{
		public CStaticText(){}

		///
		///	Data member
		///
		public String Text
		{
			set { m_strText = value; }
			get { return m_strText; }
		}

		private String m_strText;
	}
}
