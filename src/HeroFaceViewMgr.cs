/*
 * In Awake, instantiates the face list prefab under this object and passes its own event target,
 * callback name and both views down to the new HeroFaceView. It then gives that view, as
 * FaceListMgr, to the first MonoBehaviour on EventTarget that implements IHeroFaceView. Doing this
 * in Awake makes FaceListMgr available to that script's Start.
 */
using UnityEngine;
using ION.Rule;

public class HeroFaceViewMgr : MonoBehaviour
{
    public GameObject PrefabHeroFaceList;
    public GameObject EventTarget;
    public HeroModelView heroModelView;
    public HeroDescriptionView heroDescriptionView;
    public string functionName = "OnSelect_Hero";

    void Awake()
    {
        // 위젯에 추가된후 부터 값이 유효함
        GameObject FaceViewObject = NGUITools.AddChild(gameObject, PrefabHeroFaceList);
        HeroFaceView view = FaceViewObject.GetComponent<HeroFaceView>();

        CDebugRule.Assert(transform.parent.name + "::" + name + "::HeroFaceViewMgr::Start() view != null", view != null);

        view.EventTarget = EventTarget;
        view.functionName = functionName;
        view.heroModelView = heroModelView;
        view.heroDescriptionView = heroDescriptionView;

        IHeroFaceView parentView = null;
        MonoBehaviour[] scripts = EventTarget.GetComponents<MonoBehaviour>();
        // Scripts are checked in GetComponents order, and the first match wins.
        foreach (MonoBehaviour script in scripts)
        {
            parentView = script as IHeroFaceView;
            if (parentView != null)
            {
                break;
            }
        }

        CDebugRule.Assert(transform.parent.name + "::" + name + "::HeroFaceViewMgr::Start() parentView != null", parentView != null);

		parentView.FaceListMgr = view;
    }

}
