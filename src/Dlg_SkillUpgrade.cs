using UnityEngine;

/// <summary>
/// Skill upgrade dialog whose close button event calls Close().
/// </summary>
public class Dlg_SkillUpgrade : MyUIUnitBase
{
	// Each opening fills its view anew: the skill part cleared (Init), then the heroes' faces and the chosen hero's skills (Refresh).
	public override void Show()
	{
		base.Show();
		Init();
		Refresh();
	}

	// 이벤트 콜 시 함수.
	private void OnClick_Close()
	{
		Close();
	}
}
