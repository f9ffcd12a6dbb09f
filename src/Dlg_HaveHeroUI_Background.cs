/*
 * Instantiates the hero UI background prefab under its anchor each time the dialog shows and
 * destroys that instance on hide; with no prefab assigned, nothing is created.
 */
using UnityEngine;
using ION.Share;

public class Dlg_HaveHeroUI_Background : MyUIUnit_DLG
{
    public GameObject prefab_HeroUIBG;
    public GameObject pos_HeroUIBG;

    GameObject HeroUIBG_Obj;

    public override void Show()
    {
        base.Show();

        //백그라운드 보여주기
        if (prefab_HeroUIBG != null)
        {
            HeroUIBG_Obj = NGUITools.AddChild(pos_HeroUIBG, prefab_HeroUIBG);
        }
    }

    public override void Hide()
    {
        base.Hide();

        //백그라운드 숨겨주기
        if (HeroUIBG_Obj != null)
        {
            Destroy(HeroUIBG_Obj);
        }
    }
}
