/*
 * A popup icon that follows its target scene object and calls back its manager when clicked.
 * Setting the target also caches the target's hash code. Once the target is destroyed, Update uses
 * that cached code to ask Mgr_UnitPopupMenu to remove this menu under the same key it was stored
 * with. PostPosition adjusts the followed position for the BangBang offset and for bottom
 * alignment.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ION.Rule;
using ION.Simulation;

public class UnitPopupMenu : Base_ObjectFollowUI
{
    //! Delegate
    private Mgr_UnitPopupMenu.UnitPopupMenuBtnDelegate m_ClickDelegate;
    public Mgr_UnitPopupMenu.UnitPopupMenuBtnDelegate ClickDelegate
    {
        get { return m_ClickDelegate; }
        set { m_ClickDelegate = value; }
    }

    public Mgr_UnitPopupMenu.UNIT_POPUP_MENU_TYPE MENU_TYPE { get; set; }

    public object UserData { get; set; }

    //! Component
    BangBangAni         bangbangAni;
    public Unit_IconBase     Icon;

    public uint     IconIndex
    {
        get { return Icon.IconIndex; }
        set 
        { 
            Icon.IconIndex = value;
            // The bottom offset is half the icon sprite's local y scale and is recomputed whenever
            // the icon changes.
            m_OffsetYForBottom = Icon.IconSprite.transform.localScale.y * 0.5f;
        }
    }

    public override GameObject TargetObject
    {
        set
        {
            base.TargetObject = value;

            if(value != null)
            {
                hashCode = value.GetHashCode();
            }
        }
    }

    public bool         IsUseBangBangAni = true;
    public bool         IsUseBottom;
    float               m_OffsetYForBottom;
    int                 hashCode;

    protected override void Start()
    {
        base.Start();

        bangbangAni = gameObject.GetComponent<BangBangAni>();
        IncludeZoom = true;
    }

    protected override void Update()
    {
        if (TargetObject == null)
        {
            // The cached hash is used because a destroyed target cannot be asked for its hash
            // code.
            Mgr_UnitPopupMenu.instance.Remove(hashCode);
        }
    }

    protected override void PostPosition(ref Vector3 targetPos)
    {
        // The BangBang offset is subtracted from the height, and when IsUseBottom is set, half the
        // icon height is added back on top.
        if (bangbangAni != null && IsUseBangBangAni)
        {
            targetPos.y -= bangbangAni.OffsetY;
        }

        if (IsUseBottom)
        {
            targetPos.y += m_OffsetYForBottom;
        }
    }

    public void OnClick()
    {
        if (ClickDelegate != null)
        {
            CDebugRule.Log(LOG_TYPE.DEBUG, "Call ClickDelegate() !!!");
            ClickDelegate(this);
        }
    }
}
