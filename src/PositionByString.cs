/*
 * Maps inspector-set names to GameObjects. LookupPosition scans in order, writes the first match
 * into rPosition and returns true, and leaves rPosition unchanged on a miss.
 */
using UnityEngine;

// ¹®ÀÚ¸¦ ÀÌ¿ëÇÏ¿© Æ÷Áö¼ÇÀ» °¡Á®¿Â´Ù.
public class PositionByString : MonoBehaviour 
{
	[System.Serializable]
	public class Config
	{
		public string 		name;
		public GameObject 	pos;
	}

	public Config[] posByName = new Config[0];

	public bool LookupPosition(string strName, ref GameObject rPosition)
	{
		for(int i = 0, imax = posByName.Length; i < imax; i++)
		{
			Config config = posByName[i];
			if(strName == config.name)
			{
				rPosition							= config.pos;
				return true;
			}
		}
		return false;
	}
}
