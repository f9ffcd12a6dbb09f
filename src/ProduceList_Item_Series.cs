/*
 * Shows a series entry. Set stores the work and series indices, fetches the series text table from
 * the shared component, and looks up the series row. It then fills the name label and the face
 * icon, but only those that are assigned.
 */
using UnityEngine;

using ION.Share;
using ION.Rule;

public class ProduceList_Item_Series : MonoBehaviour {
	
	public UILabel Text_SeriesName;
	public Unit_IconBase iconFace;
	
	uint m_idxWork = 0;
	public uint WorkIndex {
		get {
			return m_idxWork;
		}
	}
	
	uint m_idxSeries = 0;
	public uint SeriesIndex {
		get {
			return m_idxSeries;
		}
	}
	 
	/// <summary>
	/// Both indices are stored before any lookup. WorkIndex and SeriesIndex therefore read back the
	/// new values even when a lookup fails and the views keep their old content.
	/// </summary>
	public void Set(uint idxWork, uint idxSeries) {
		m_idxWork = idxWork;
		m_idxSeries = idxSeries;
		
		CSeriesTextTable tbSeriesText = null;
		if(false == CClientShareComponent.Instance.LookupTable<CSeriesTextTable>(TABLE_TYPE.SERIES_TEXT, ref tbSeriesText)) {
			CDebugRule.Error();
			return;
		}
		
		CSeriesText rSeriesText = null;
		if(false == tbSeriesText.LookupData(idxSeries, ref rSeriesText)) {
			CDebugRule.Error();
			return;
		}
		
		// Either view may be left unassigned in the inspector; each is skipped when null.
		if(Text_SeriesName != null) {
			Text_SeriesName.text = rSeriesText.Name;
		}
		
		if(iconFace != null) {
			iconFace.SetIconIndex(rSeriesText.idxFaceIcon, true);
		}
	}
}
