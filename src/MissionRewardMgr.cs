/*
 * Fills a UITable with reward icons for a mission, a dungeon area or a daily reward, each looked
 * up by index in its own reward table. Each Set method first destroys the previous icons. It then
 * adds one point icon per non-zero amount and item icons where the reward has items. Finally it
 * re-lays out the table and, when a tween is bound, sets the tween to scroll content that
 * overflows. Child icons with an auto-sizing label get this object as their change-event receiver.
 */
using UnityEngine;
using System.Collections;

using ION.Rule;
using ION.Share;
using ION.Simulation;

using System.Collections.Generic;

public class MissionRewardMgr : MonoBehaviour
{
	public UITable tableReward;
	public TweenPosition Tween;
	
	public GameObject prefabItemIcon;
	public GameObject prefabXpIcon;
	public GameObject prefabGoldIcon;
	public GameObject prefabGemIcon;
	
	/// <summary>
	/// Icons created since the last Clear, in creation order; their count also gives each new icon
	/// its name.
	/// </summary>
	ArrayList m_arrayReward = new ArrayList();

	

	//////////////////////////////////////////////////////////////////////////
	//
	bool		m_bStarted = false;
	void Start()
	{
		if ( m_bStarted )
			return;

		m_bStarted = true;
	}
	
	//////////////////////////////////////////////////////////////////////////
	//
	void Update()
	{
	}

	//////////////////////////////////////////////////////////////////////////
	//
	public void SetMission(uint idxMission)
	{
		if ( ! m_bStarted )
			Start();

		//
		Clear();

		//
		CMissionReward rMissionReward = null;
		if(UITableHelper.instance.MissionRewardTable.LookupData(idxMission, ref rMissionReward)==false)
		{
			CDebugRule.Error();
			return;
		}

		if (rMissionReward.Xp != 0)
		{
			AddRewardItem(prefabXpIcon, rMissionReward.Xp);
		}

		if (rMissionReward.Gold != 0)
		{
			AddRewardItem(prefabGoldIcon, rMissionReward.Gold);
		}

		if (rMissionReward.Gem != 0)
		{
			AddRewardItem(prefabGemIcon, rMissionReward.Gem);
		}

		//
		if (rMissionReward.ItemList.Count != 0)
		{
            List<CItemBundle> itemList = new List<CItemBundle>();
            foreach (CItemBundle item in rMissionReward.ItemList)
            {
                CItemBundle newItemBundle = item;
                CItemBundle findItem = itemList.Find((CItemBundle entry) => { return entry.ItemIndex == newItemBundle.ItemIndex; });

                if (findItem != null)
                {
                    findItem.Number += (newItemBundle.Number == 0 ? 1 : newItemBundle.Number);
                }
                else
                {
                    CItemBundle itemBundle = UIHelper.CreateItemBundle(item);

                    if (itemBundle.Number == 0)
                    {
                        itemBundle.Number = 1;
                    }

                    itemList.Add(itemBundle);
                }
            }

			for (int i = 0, nCount = itemList.Count; i < nCount; i++)
			{
				AddRewardItem(prefabItemIcon, (itemList[i]));
			}
		}

		//
		tableReward.Reposition();
		if( Tween != null )
		{
			SetTweenPosition();
		}
	}
	
	//
	public void SetDungeon(uint idxArea)
	{
		if ( ! m_bStarted )
			Start();

		Clear();

		//
		CDungeonRewardTable rRewardTable = null;
		if( ! CClientShareComponent.Instance.LookupTable<CDungeonRewardTable>(TABLE_TYPE.DUNGEON_REWARD, ref rRewardTable) )
		{
			CDebugRule.Error();
			return;
		}

		//
		CDungeonReward rReward = null;
		if(rRewardTable.LookupData(idxArea, ref rReward)==false)
		{
			CDebugRule.Error("DungeonRewardTable Error : idxArea : " + idxArea);
			return;
		}
		
		// Dungeon rewards show only points; no items.
		if (rReward.Xp != 0)
		{
			AddRewardItem(prefabXpIcon, rReward.Xp);
		}

		if (rReward.Gold != 0)
		{
			AddRewardItem(prefabGoldIcon, rReward.Gold);
		}

		if (rReward.Gem != 0)
		{
			AddRewardItem(prefabGemIcon, rReward.Gem);
		}

		//
		tableReward.Reposition();
		if( Tween != null )
		{
			SetTweenPosition();
		}
	}

	//
	public void SetDaily(uint idxDaily)
	{
		if ( ! m_bStarted )
			Start();

		Clear();

		//
		CDailyRewardTable rRewardTable = null;
		if( ! CClientShareComponent.Instance.LookupTable<CDailyRewardTable>(TABLE_TYPE.DAILY_REWARD, ref rRewardTable) )
		{
			CDebugRule.Error();
			return;
		}

		//
		CDailyReward rReward = null;
		if(rRewardTable.LookupData(idxDaily, ref rReward)==false)
		{
			CDebugRule.Error("DailyRewardTable Error : idxDaily : " + idxDaily);
			return;
		}

		// Daily rewards have no xp icon and at most one item bundle.
		if (rReward.Gold != 0)
		{
			AddRewardItem(prefabGoldIcon, rReward.Gold);
		}

		if (rReward.Gem != 0)
		{
			AddRewardItem(prefabGemIcon, rReward.Gem);
		}

		//
		CItemBundle rItemBundle = rReward.ItemBundle;
		if (rItemBundle != null)
		{
			AddRewardItem(prefabItemIcon, rItemBundle);
		}

		//
		tableReward.Reposition();
		if( Tween != null )
		{
			SetTweenPosition();
		}
	}

	//
	void AddRewardItem(GameObject prefab, int data)
	{
		// The icon is named by its position (0, 1, 2 and so on) and must carry a
		// RewardItemUnit_Base; point icons override this int overload of SetData.
		GameObject picked = NGUITools.AddChild(tableReward.gameObject, prefab);
		picked.name = m_arrayReward.Count.ToString();
		RewardItemUnit_Base unitSelected = picked.GetComponent<RewardItemUnit_Base>();
		unitSelected.SetData(data);
		m_arrayReward.Add(picked);
		//

		SetCallBackWhenResizeItem(picked);
	}
	
	//
	void AddRewardItem(GameObject prefab, CItemBundle data)
	{
		GameObject picked = NGUITools.AddChild(tableReward.gameObject, prefab);
		picked.name = m_arrayReward.Count.ToString();
		RewardItemUnit_Base unitSelected = picked.GetComponent<RewardItemUnit_Base>();
		unitSelected.SetData(data);
		m_arrayReward.Add(picked);
		//

		SetCallBackWhenResizeItem(picked);
	}
	
	//
	void SetTweenPosition()
	{
		// Scrolling starts 20 units right of the table's current position. If IsBoundOver reports
		// overflow, the tween moves left by the content width plus 20, taking width times 0.01
		// seconds; for example, a 500-wide table moves 520 units in 5 seconds. Otherwise the tween
		// is turned off.
		Tween.from	= tableReward.transform.localPosition;
		Tween.from.x += 20f;
		
		tableReward.DebugShow();
		if( tableReward.IsBoundOver() )
		{
			Bounds rBounds		= tableReward.GetBounds();
			float fTotalToolSize = rBounds.size.x;
			Tween.duration		= fTotalToolSize * 0.01f;
			Vector3 to			= Tween.from;
			to.x				-= fTotalToolSize + 20f;
			Tween.to			= to;
			Tween.Reset();
			Tween.enabled		= true;
		}
		else
		{
			Tween.enabled		= false;
		}
	}
	//
	void Clear()
	{
		foreach(GameObject item in m_arrayReward)
		{
			// DestroyImmediate removes the icons at once, so the Reposition that follows in the
			// Set methods no longer counts them.
			GameObject.DestroyImmediate(item);
		}
		m_arrayReward.Clear();
	}

	/// <summary>
	/// Makes this object the change-event receiver of an AutoSize_ByLabel in the icon, if one
	/// exists.
	/// </summary>
	private void SetCallBackWhenResizeItem(GameObject go)
	{
		AutoSize_ByLabel rItem = go.GetComponentInChildren<AutoSize_ByLabel>();

		if(rItem)
		{
			rItem.ChangeText_EventReceiver = gameObject;
		}
	}

	/// <summary>
	/// Repeats the closing steps of the Set methods: it re-lays out the table and recomputes the
	/// scroll.
	/// </summary>
	void OnUpdate_InputText()
	{
		tableReward.Reposition();
		if(Tween != null)
		{
			SetTweenPosition();
		}
	}
}
