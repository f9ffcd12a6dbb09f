/*
 * Toggles its GameObject by whether the client's localization type is in languages, with isInverse
 * flipping the result; if options are missing at Awake, each Update retries until one check
 * succeeds.
 */
using System;
using UnityEngine;

using ION;
using ION.Rule;

/// <summary>
/// 로컬라이즈에 따라 다른 UI
/// </summary>
public class UILocalizeShow : MonoBehaviour
{
    public LOCALIZATION_TYPE[] languages = new LOCALIZATION_TYPE[0];
    public bool isInverse;

    private bool mCheck = false; // 언어 설정을 미리 못할 경우가 있다.

    // edit 시 항상 체크 여부
    public bool IsShowWhenEdit = true;

    void Awake()
    {
        if ( ! Check_impl() )
            mCheck = true;
    }
    void Update()
    {
        if (mCheck && Check_impl()) mCheck = false;
    }

    bool Check_impl()
    {
        if (CClientOption.Instance == null)
            return false;

        // In the editor this leaves the active state unchanged but still reports the check as
        // done.
        if ( IsShowWhenEdit && Application.isEditor )
            return true;

        LOCALIZATION_TYPE type = CClientOption.Instance.LocalizationType;

        // An empty languages array hides the object, or shows it when isInverse is set.
        if ( Array.IndexOf( languages, type ) == -1 )
            NGUITools.SetActive( gameObject, this.isInverse );
        else
            NGUITools.SetActive( gameObject, !this.isInverse );

        return true;
    }

    void OnLocalize ()
    {
        Check_impl();
    }
}
