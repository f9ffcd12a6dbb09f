/*
 * Fills one row of the area channel list and keeps its AreaChannelData, so the parent view can
 * read the row's channel back through AreaData when the row's checkbox is selected.
 */
using UnityEngine;
using ION.Share;
using ION.Simulation;

public class Channel_AreaListItem : MonoBehaviour
{
	public UILabel	Text_Title;
	public UILabel	Text_Channel;
	public UILabel  Text_Number;
	
	public View_AreaChannel.AreaChannelData AreaData {
		get { return m_areaData; }
	}
	
	private View_AreaChannel.AreaChannelData m_areaData;
	
	public void SetData(View_AreaChannel.AreaChannelData data)
	{
		m_areaData = data;
	
		CAreaText area = null;
		// If the area index is missing from the text table, the title label keeps whatever text it
		// had.
		if (UITableHelper.instance.AreaTextTable.LookupData(data.idxArea, ref area)) {
			Text_Title.text = area.Name;
		}
		// The channel and count labels are null-checked, so a row prefab may leave them out.
		if (Text_Channel != null) {
			Text_Channel.text = UIHelper.STR(410040001u, data.idxChannel);
		}
		if (Text_Number != null) {
			Text_Number.text = UIHelper.STR(410040002u, data.nNumber);
		}
	}
}
