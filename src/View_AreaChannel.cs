/*
 * Channel picker for entering a field area: it lists the channels of one area, the friends in
 * each, and a random-join row, and shows the selected area's energy cost. AddAreaChannel and
 * AddAreaFriend only append to lists and set m_bSetData; the next Update rebuilds the channel grid
 * once, however many entries came in. Selecting a row stores it, fills the friend grid with
 * friends from that channel and loads the energy cost. The enter button resolves random join to a
 * concrete channel, checks area capacity, then checks the hero's energy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ION.Rule;
using ION.Share;
using ION.Simulation;

public class View_AreaChannel : View_PrefabBase
{
	#region USER DATA -
	public class	InputConfig
	{
		public CSimulationIdentity	idHero;
		public uint					idxArea;
	}
	
	public class	AreaChannelData
	{
		public CSimulationIdentity	rAreaIdentity;
		public uint					idxArea;
		public uint					idxChannel;
		public int					nNumber;
	}
	public class	AreaFriendData
	{
		public CSimulationIdentity	rAreaIdentity;
		public string				strName;
		public uint					idxKind;
		public int					uLevel;
	}
	
	/// <summary>
	/// Row chosen through the radio buttons; it is null until the first selection, and
	/// OnClick_Channel reports an error while it is null.
	/// </summary>
	private AreaChannelData SelectedAreaData;
	#endregion
	
	#region OBJECT MODULE { 
	public	UIGrid			Grid_Area;
	public	UIGrid			Grid_Friend;
	public	GameObject		prefabAreaChannel;
	public	GameObject		prefabAreaFriend;
	public	UIDragObject	SampleDragObject;
	public	UILabel			Text_Title;
	public	UILabel			Text_Energy;
	public	Channel_AreaListItem AreaListItem_RandomJoin;
	/// <summary>
	/// Set by the Add methods, so many additions in one frame cause a single rebuild in Update.
	/// </summary>
	private bool m_bSetData;
	private List<AreaChannelData> m_areaChannelData = new List<AreaChannelData>();
	private List<AreaFriendData> m_areaFriendData = new List<AreaFriendData>();
	/// <summary>
	/// Instantiated row objects, kept so ClearGrid and ClearFriendGrid can destroy them before a
	/// rebuild.
	/// </summary>
	private ArrayList m_arrayAreaIcon = new ArrayList();
	private ArrayList m_arrayFriendIcon = new ArrayList();
	
	/// <summary>
	/// Energy cost of the selected area from the field work table; it stays 0 until a row is
	/// selected.
	/// </summary>
	private int m_needEp = 0;
	
	protected CClientShareComponent ShareComponent {
		get { return CClientShareComponent.Instance; }
	}
	
	protected CClientSimulationComponent SimulationComponent {
		get { return CClientSimulationComponent.Instance; }
	}
	
	protected override void Start()
	{
		// Guards against running the setup twice when Start is called again.
		if (IsStarted) {
			return;
		}
		
		base.Start();
		
		InputConfig config = (InputConfig)UserData;
		if (config != null) {
			CAreaText area = null;
			if (UITableHelper.instance.AreaTextTable.LookupData(config.idxArea, ref area)) {
				Text_Title.text = area.Name;
			}
		}
		
		// The random-join row has a null area identity, which OnClick_Channel takes as the signal
		// to pick a channel itself.
		AreaChannelData RandomJoinData = new AreaChannelData();
		RandomJoinData.idxArea = config.idxArea;
		RandomJoinData.idxChannel = 0;
		RandomJoinData.rAreaIdentity = null;	// random
		AreaListItem_RandomJoin.SetData(RandomJoinData);
		
		// Only the data lists are emptied here; the grids are cleared by RefreshData.
		ClearList();
	}

	protected override void Update()
	{
		base.Update();
		
		if (m_bSetData) {
			this.RefreshData();
			m_bSetData = false;
		}
	}

	private void OnClick_Close()
	{
		this.Close();
	}
	
	private void ClearList()
	{
		m_areaChannelData.Clear();
		m_areaFriendData.Clear();
	}
	
	public void AddAreaChannel(CSimulationIdentity rAreaIdentity, uint idxArea, uint idxChannel, int nNumber)
	{
		AreaChannelData data = new AreaChannelData();
		data.rAreaIdentity = rAreaIdentity;
		data.idxArea = idxArea;
		data.idxChannel = idxChannel;
		data.nNumber = nNumber;
		
		m_areaChannelData.Add(data);
		
		m_bSetData = true;
	}
	
	public void AddAreaFriend(CSimulationIdentity rAreaIdentity, string strName, uint idxKind, int uLevel)
	{
		AreaFriendData data = new AreaFriendData();
		
		data.rAreaIdentity = rAreaIdentity;
		data.strName = strName;
		data.idxKind = idxKind;
		data.uLevel = uLevel;
		
		m_areaFriendData.Add(data);
		
		m_bSetData = true;
	}
	
	private void RefreshData()
	{
		// A rebuild also removes the friend rows and the energy text, while SelectedAreaData keeps
		// the previous selection.
		this.ClearGrid();
		
		foreach (AreaChannelData data in m_areaChannelData) {
			GameObject obj = NGUITools.AddChild(Grid_Area.gameObject, this.prefabAreaChannel);
			
			UICheckbox radio = obj.GetComponent<UICheckbox>();
			radio.isChecked = false;
			// Using Grid_Area as the shared radio root makes the channel rows mutually exclusive;
			// their checkbox events go to this view.
			radio.radioButtonRoot = Grid_Area.transform;
			radio.eventReceiver = this.gameObject;
			
			Channel_AreaListItem script = obj.GetComponent<Channel_AreaListItem>();
			script.SetData(data);
			
			UIDragObject dragObject = obj.AddComponent<UIDragObject>();
			// Each row's drag behaviour is copied from SampleDragObject.
			dragObject.Copy(SampleDragObject);
			
			this.m_arrayAreaIcon.Add(obj);
		}
		
		Grid_Area.repositionNow = true;
	}
	
	private void ClearGrid()
	{
		foreach (GameObject obj in this.m_arrayAreaIcon) {
			// Rows are destroyed at once rather than at frame end, before new rows are added to
			// the same grid.
			DestroyImmediate(obj);
		}
		
		this.m_arrayAreaIcon.Clear();

		this.ClearFriendGrid();

		Text_Energy.text = string.Empty;
	}
	
	private void ClearFriendGrid()
	{
		foreach (GameObject obj in this.m_arrayFriendIcon) {
			DestroyImmediate(obj);
		}
		
		this.m_arrayFriendIcon.Clear();
	}
	
	private void OnSelect_Channel(bool bChecked)
	{
		// Only the checked event is used; the uncheck on the previously selected row is ignored.
		if(bChecked) {
			UICheckbox radio = UICheckbox.current;
			Channel_AreaListItem script = radio.GetComponent<Channel_AreaListItem>();
			this.SetSelectArea(script.AreaData);
		}
	}

	private void OnClick_Channel()
	{
		if(SelectedAreaData == null) {
			MessageBoxMgr.MB_Error(410010009u);
			return;
		}
		
		// Random join picks the channel with the most players: with counts 3, 7, 7 it takes the
		// first 7. A leading 0 is passed over, because a running maximum of 0 re-enters the
		// first-entry case. The result is written into the random-join row's data, so later clicks
		// reuse that channel.
		if (SelectedAreaData.rAreaIdentity == null) { // random join
			
			int nMaxNumberOfPlayer = 0;
			
			foreach (AreaChannelData data in m_areaChannelData) {
				if (nMaxNumberOfPlayer == 0) {
					nMaxNumberOfPlayer = data.nNumber;
					SelectedAreaData.rAreaIdentity = data.rAreaIdentity;
				}
				else if (nMaxNumberOfPlayer < data.nNumber) {
					nMaxNumberOfPlayer = data.nNumber;
					SelectedAreaData.rAreaIdentity = data.rAreaIdentity;
				}
			}
			SelectedAreaData.nNumber = nMaxNumberOfPlayer;
		}
		
		// The capacity check uses the number stored on the selected row; for random join that is
		// the count of the resolved channel.
		if (!IsEnableCapacity(SelectedAreaData.idxArea, SelectedAreaData.nNumber)) {
			// The loading image is turned off here and on each failure path in NavigateArea.
			MessageBoxMgr.MB_Error(602u);
			NGUI_Main.Instance.ShowLoadingImage(false);
			return;
		}

		NavigateArea(SelectedAreaData.idxChannel, SelectedAreaData.rAreaIdentity);
	}

	protected void NavigateArea(uint idxChannel, CSimulationIdentity rAreaIdentity)
	{
		// Outside test mode, the hero from InputConfig.idHero must be in the avatar inventory and
		// pass CheckNavigate; each failure hides the loading image.
		if (!NGUI_Main.IsTest) 
		{
			InputConfig config = (InputConfig)UserData;
			CSimulationIdentity uidHero =  config.idHero;
			CClientAvatar rHero = null;
			if(!SimulationComponent.Land.AvatarInventory.LookupContent(uidHero, out rHero))
			{				
				NGUI_Main.Instance.ShowLoadingImage(false);
				CDebugRule.Error();
				return;
			}
			
			if (!CheckNavigate(rHero, m_needEp)) {
				NGUI_Main.Instance.ShowLoadingImage(false);
				return;
			}
		}
	}
	
	private void SetSelectArea(AreaChannelData channelData)
	{
		this.SelectedAreaData = channelData;
		
		this.ClearFriendGrid();
		
		foreach (AreaFriendData data in m_areaFriendData) {		
			// Only friends whose area identity matches the selected row are listed.
			if (data.rAreaIdentity.IsSame(SelectedAreaData.rAreaIdentity)) {
				GameObject obj = NGUITools.AddChild(Grid_Friend.gameObject, this.prefabAreaFriend);
				Channel_FriendListItem script = obj.GetComponent<Channel_FriendListItem>();
				script.SetData(data);
				
				this.m_arrayFriendIcon.Add(obj);
			}
		}
		
		Grid_Friend.repositionNow = true;
		
		// Energy Cost Check
		CFieldWorkTable tbFiedWork = null;
		// The cost is looked up by area index, so every channel of one area shows the same value.
		if (!ShareComponent.LookupTable<CFieldWorkTable>(TABLE_TYPE.FIELD_WORK, ref tbFiedWork)) {
			CDebugRule.Error();
			return;
		}
		
		CFieldWork fieldWork = null;
		if(!tbFiedWork.LookupData(channelData.idxArea, ref fieldWork)) {
			CDebugRule.Error();
			return;
		}
		
		m_needEp = fieldWork.Ep;
		Text_Energy.text = m_needEp.ToString();
	}
	
	private bool CheckNavigate(CClientAvatar rAvatar, int uEp)
	{
		// Navigation stops unless UIHelper.IsCantWork_Avatar returns true for the hero.
		if (!UIHelper.IsCantWork_Avatar(rAvatar))
		{
			return false;
		}
		CClientLand rLand = SimulationComponent.Land;
		CDebugRule.Assert(string.Empty, rLand != null);
		
		if (!rLand.Ep.IsEnoughPoint(uEp))
		{
			MessageBoxMgr.MB_NoEnoughEnergy(View_MB_Shortcut.CALL_TYPE.EnterFiled);
			return false;
		}
		// Entry is also refused when it would leave exactly zero energy: with 10 current and a
		// cost of 10, the second message appears here even if IsEnoughPoint passed.
		if (rLand.Ep.Current - uEp == 0)
		{
			MessageBoxMgr.MB_NoEnoughEnergy( UIHelper.STR(410010033u), View_MB_Shortcut.CALL_TYPE.EnterFiled );
			return false;
		}
		return true;
	}
	
	private bool IsEnableCapacity(uint idxArea, int nAvatarNumber)
	{
		CAreaDataTable areaData = null;
		if (!this.ShareComponent.LookupTable<CAreaDataTable>(TABLE_TYPE.AREA_DATA, ref areaData))
		{
			return CDebugRule.ErrorReturn<bool>(false);
		}

		CAreaData data = null;
		if (!areaData.LookupData(idxArea, ref data))
		{
			return CDebugRule.ErrorReturn<bool>(false);
		}

		// Capacity must be strictly greater than the count: a capacity of 50 fails with 50 players
		// and passes with 49. A missing table or row also returns false.
		if (data.AvatarCapcity > nAvatarNumber)
		{
			return true;
		}

		return false;
	}
	#endregion
}
