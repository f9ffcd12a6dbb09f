using UnityEngine;

/// <summary>
/// Skill upgrade dialog whose close button event calls Close().
/// </summary>
public class Dlg_SkillUpgrade : MyUIUnitBase
{
	// 이벤트 콜 시 함수.
	private void OnClick_Close()
	{
		Close();
	}
}
