/*
 * Fills one friend row with the name, a class name looked up by idxKind in the actor text table,
 * and the level; the class label keeps its old text when that lookup fails.
 */
using UnityEngine;
using ION.Share;
using ION.Simulation;

public class Channel_FriendListItem : MonoBehaviour
{
	public UILabel	Text_IDName;
	public UILabel	Text_ClassName;
	public UILabel	Text_Level;
	public Unit_IconFace IconFace;
	
	public void SetData(View_AreaChannel.AreaFriendData data)
	{
		this.Text_IDName.text = data.strName;
		CActorText actorText = null;
		if (UITableHelper.instance.ActorTextTable.LookupData(data.idxKind, ref actorText)) {
			this.Text_ClassName.text = actorText.Name;
		}
		this.Text_Level.text = string.Format("Lv. {0}", data.uLevel);
	}
}
