/*
 * Shows the energy and price of one work button and keeps two lock flags for the caller. Each Set*
 * entry point calls Clear first, looks up the work's table row, then calls SetEnergy and, where
 * the row has a price, SetPrice. A failed lookup logs an error and leaves everything blank with
 * both locks off. SetEnergy and SetPrice each set their lock from the ref flag returned by the
 * UIHelper price formatter, and IsLockByMoney and IsLockByEnergy report those flags until the next
 * Clear.
 */
using UnityEngine;

using ION.Rule;
using ION.Share;

/// <summary>
/// The cost shown on a work button: its energy and its gem or gold price, each marked when the
/// land can't pay it, and whether the button is locked for want of money or energy.
/// </summary>
public class CSetButtonDescription : MonoBehaviour
{
    public UILabel textEnergy;
    public UILabel textGem;
    public UILabel textGold;

    /// <summary>
    /// Set only by SetMoney and SetPrice, and reset by Clear, so the flag always describes the last
    /// work shown.
    /// </summary>
    private bool m_bLockByMoney = false;
    private bool m_bLockByEnergy = false;

    public bool IsLockByMoney
    {
        get { return m_bLockByMoney; }
    }

    public bool IsLockByEnergy
    {
        get { return m_bLockByEnergy; }
    }

    public void Clear()
    {
        UIHelper.ClearLabel(textEnergy);
        UIHelper.ClearLabel(textGem);
        UIHelper.ClearLabel(textGold);
        m_bLockByMoney = false;
        m_bLockByEnergy = false;
    }

    public void SetEnergy(int nEnergy)
    {
        // Starts true, so the energy lock is set only when the helper turns the flag to false.
        bool bEnough = true;
        string strEnergy = UIHelper.GetString_PriceEp(nEnergy, ref bEnough);
        if (textEnergy != null)
        {
            textEnergy.text = strEnergy;
        }
        m_bLockByEnergy = !bEnough;
    }

    public void SetMoney(int nGold)
    {
        bool bEnough = true;
        string strGold = UIHelper.GetString_PriceGold(nGold, ref bEnough);
        if (textGold != null)
        {
            textGold.text = strGold;
        }
        // SetMoney shows a gold price only, so the gem label is blanked rather than left showing
        // an earlier price.
        UIHelper.ClearLabel(textGem);
        m_bLockByMoney = !bEnough;
    }

    private void SetPrice(CMoneyBundle rPrice)
    {
        // A row without a price has no money cost, so the money lock is lifted; the energy lock is
        // left as SetEnergy set it.
        if (rPrice == null)
        {
            UIHelper.ClearLabel(textGem);
            UIHelper.ClearLabel(textGold);
            m_bLockByMoney = false;
            return;
        }

        bool bEnoughGem = true;
        bool bEnoughGold = true;
        string strGem = UIHelper.GetString_PriceGem(rPrice.Gem, ref bEnoughGem);
        string strGold = UIHelper.GetString_PriceGold(rPrice.Gold, ref bEnoughGold);
        if (textGem != null)
        {
            textGem.text = strGem;
        }
        if (textGold != null)
        {
            textGold.text = strGold;
        }
        // Both currencies must be affordable. For example, if the gem check passes and the gold
        // check fails, the result is !(true && false), which is true, so the button is locked.
        m_bLockByMoney = !(bEnoughGem && bEnoughGold);
    }

    /// <summary>
    /// A produce work costs energy only.
    /// </summary>
    public void SetProductWork(uint idxWork)
    {
        Clear();

        CProduceWork rWork = null;
        if (UITableHelper.instance.ProduceWorkTable.LookupData(idxWork, ref rWork) == false)
        {
            CDebugRule.Error("ProduceWork : " + idxWork);
            return;
        }
        SetEnergy(rWork.Ep);
    }

    public void SetTrainingWork(uint idxWork)
    {
        // Clearing first means a failed lookup below leaves blank labels and no locks, rather than
        // the previous button's cost.
        Clear();

        CTrainingWork rWork = null;
        if (UITableHelper.instance.TrainingWorkTable.LookupData(idxWork, ref rWork) == false)
        {
            CDebugRule.Error("TrainingWork : " + idxWork);
            return;
        }
        SetEnergy(rWork.Ep);
        SetPrice(rWork.BuyPrice);
    }

    public void SetSkillUp(uint idxWork)
    {
        Clear();

        CSkillWorkTable rTable = null;
        // The skill work table is fetched from CClientShareComponent on every call, unlike the
        // other works, whose tables come from UITableHelper.
        if (CClientShareComponent.Instance.LookupTable<CSkillWorkTable>(TABLE_TYPE.SKILL_WORK, ref rTable) == false)
        {
            CDebugRule.Error();
            return;
        }

        CSkillWork rWork = null;
        if (rTable.LookupData(idxWork, ref rWork) == false)
        {
            CDebugRule.Error("SkillWork : " + idxWork);
            return;
        }
        SetEnergy(rWork.Ep);
        SetPrice(rWork.BuyPrice);
    }

    /// <summary>
    /// A class change of the kind costs the energy of its upgrade row.
    /// </summary>
    public void SetClassUp(uint idxKind)
    {
        Clear();

        CAvatarUpgrade rUpgrade = null;
        if (UITableHelper.instance.AvatarUpgradeTable.LookupData(idxKind, ref rUpgrade) == false)
        {
            CDebugRule.Error("AvatarUpgrade : " + idxKind);
            return;
        }
        SetEnergy(rUpgrade.Ep);
    }
}
