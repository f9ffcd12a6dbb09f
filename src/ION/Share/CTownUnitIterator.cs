using System;
using System.Collections;
using System.Collections.Generic;

namespace ION.Share
{
	/// <summary>
	/// The items of the town blocks up to a block number: the blocks the land holds when the number
	/// is its block count.
	/// </summary>
	public class CTownUnitIterator
	{
		public CTownUnitIterator(Hashtable mapData, int uBlock)
		{
			List<int> ltBlock = new List<int>();
			foreach (int nBlock in mapData.Keys)
			{
				if (nBlock <= uBlock)
				{
					ltBlock.Add(nBlock);
				}
			}
			ltBlock.Sort();

			foreach (int nBlock in ltBlock)
			{
				CTownUnit rTownUnit = mapData[nBlock] as CTownUnit;
				m_ltItem.Add(rTownUnit.ItemIndex);
			}
		}

		public List<UInt32> ItemList
		{
			get { return m_ltItem; }
		}

		private List<UInt32> m_ltItem = new List<UInt32>();
	}
}
