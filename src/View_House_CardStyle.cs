/*
 * A multi-tab view whose title shows the active tab's name and the inventory fill count. Show
 * closes the view and disables the first tab when the house unit exists but is not complete. A tab
 * change sets the name from the checkbox ID and rewrites the title, and Refresh also rewrites it.
 */
using UnityEngine;
using ION.Rule;
using ION.Share;
using ION.Simulation;

public class View_House_CardStyle : View_MultiViewBase
{
    public UILabel Text_Title;
    string    m_UIName;

    public override void Show()
    {
        base.Show();

        CDebugRule.Log( LOG_TYPE.DEBUG, "View_House_CardStyle::Show()" );

        if ( NGUI_Main.IsTest == false )
        {
            CClientUnit uintHouse = null;
            // Skipped in test mode and when the land has no house unit, leaving the tab as it was.
            if ( CClientSimulationComponent.Instance.Land.LookupUnit( UNIT_ROLE_TYPE.URT_HOUSE, ref uintHouse ) )
            {
                UICheckbox tabHouseUI = m_Tabs[ 0 ];
                if ( uintHouse.StateType != UNIT_STATE_TYPE.UST_COMPLETE )
                {
                    tabHouseUI.enabled = false;
                    Close();
                }
                else
                {
                    tabHouseUI.enabled = true;
                }
            }
        }
    }

    override protected bool OnChange_Tab_impl( bool bCheck )
    {
        if ( base.OnChange_Tab_impl( bCheck ) )
        {
            UICheckbox current = UICheckbox.current;

            // Checkbox IDs are compared with unit role values; any other ID keeps the previous
            // name.
            switch ( current.ID )
            {
                case ( int )UNIT_ROLE_TYPE.URT_FARMING:
                    {
                        m_UIName = UIHelper.StaticText( ( uint )VarMessage.NEW_MSG_TILL );
                    }
                    break;

                case ( int )UNIT_ROLE_TYPE.URT_EXCHANGE:
                    {
                        m_UIName = UIHelper.StaticText( ( uint )VarMessage.NEW_MSG_SHOP );
                    }
                    break;
            }

            SetNameAndInventoryCount();

            return true;
        }

        return false;
    }

    public override void Refresh()
    {
        base.Refresh();

        SetNameAndInventoryCount();
    }

    void SetNameAndInventoryCount()
    {
        int currentCount = 0;
        // The count comes back through currentCount; for example, 12 items with a max of 50 gives
        // the name plus "(12/50)", and when the check fails the count is wrapped in markup tags.
        if ( UIHelper.IsEnoughInventory( 0, ref currentCount ) )
        {
            Text_Title.text = m_UIName + string.Format( "({0}/{1})", currentCount, NGUI_Main.Instance.InventoryMaxCount );
        }
        else
        {
            Text_Title.text = m_UIName + string.Format( "([E56565]{0}{1}/{2})", currentCount, "[-]", NGUI_Main.Instance.InventoryMaxCount );
        }
    }

    // 집
    void OnClick_House()
    {
        CDebugRule.Log( LOG_TYPE.DEBUG, "OnClick_House()" );
        // Opens the house through the shortcut path for its unit role type.
        UIHelper.OnClick_Shotcut( SHORT_CUT_TYPE.CLICK_UNIT_ROLE_TYPE, UNIT_ROLE_TYPE.URT_HOUSE, null );
    }
}
