/*
 * Plain data holder for an item's name, two descriptions and sound path, plus public Look, Rank
 * and Step fields, with no logic of its own.
 */
using ION.Engine;

namespace ION.Share
{
	public class CItemText
	{
		private string		m_strName;
		private string		m_strDescription;
		private string		m_strDescription2;
		private string		m_strSoundPath;

		public string		Look;
		public int			Rank;
		public int			Step;

		public CItemText() { }

		public string Name {
			get { return m_strName; }
			set { m_strName = value; }
		}
		public string Description {
			get { return m_strDescription; }
			set { m_strDescription = value; }
		}
		public string Description2 {
			get { return m_strDescription2; }
			set { m_strDescription2 = value; }
		}
		public string SoundPath {
			get { return m_strSoundPath; }
			set { m_strSoundPath = value; }
		}
	}
}
