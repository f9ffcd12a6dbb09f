/*
 * One shop entry that draws an item's icon, name, price and sale/tag marks from a CShopItem, and
 * shows lock overlays and messages. Setting ShopItem or enabling the object only raises a flag,
 * and Update does the redraw. Lock state is two separate flags, one for level-type and one for
 * money-type locks. Callers set them through LockFlag or the SetLockBy methods, apply them with
 * Lock_Set, and clear them with Lock_Reset.
 */
using UnityEngine;
using ION.Rule;

public class Shop_ItemUnit : MonoBehaviour 
{	
    /// <summary>
    /// The higher values also serve as the string ID that Lock_Set passes to UIHelper.STR for the
    /// lock message.
    /// </summary>
    public enum LOCK_FLAG
    {
        No_Lock  = 0,
        NoEnoughGold        = 1,
        NoEnoughGem         = 2,
        Level               = 400010004,
        AlreadyGet          = 400010005,
        NeedBeforBuy        = 400010006,
        NoMoreLevel         = 400010018,
        NoMoreMax           = 400010019,
    };

    public Unit_IconItem        IconItem;
    public GameObject           objGem;
    public GameObject           objGold;
    public GameObject           objCash;
    public UILabel              TextName;
    public UILabel              TextGem;
    public UILabel              TextGold;
    public Unit_IconBase        icon_SaleMark;
    public Unit_IconBase        icon_TagMark;
    private UIButtonScale       buttonScale;

    private ION.Share.CShopItem m_shopItem;
    private bool                m_bRefresh;
    public GameObject           SpriteLock_Level;
    public GameObject           SpriteLock_AlreadyGet;
    public GameObject           LockMainRoot;
    public UILabel              TextLock;
    private int                 m_NeedLevel;
    private UNIT_ROLE_TYPE      m_RoleType;

    /// <summary>
    /// Tint applied to both price labels while a money lock is set.
    /// </summary>
    public Color                Color_LockMoney = new Color(0.8862745f, 0.41568628f, 0.41568628f);
    private Color               moneyColor_Default;
    
    /// <summary>
    /// Holds the latest lock that is neither No_Lock nor a money lock, or No_Lock when none is set.
    /// </summary>
    private LOCK_FLAG           m_LockFlagLevelType;
    private LOCK_FLAG           m_LockFlagMoneyType;

    private bool                m_Started = false;
    //--Property
    public  ION.Share.CShopItem ShopItem
    {
        set
        {
            // Assigning the same reference again does nothing. A new item only schedules a redraw,
            // which the next Update performs.
            if(m_shopItem != value)
            {
                m_shopItem = value;
                Refresh();
            }
        }
        get { return m_shopItem; }
    }
    public ION.Rule.MONEY_TYPE  MoneyType { get { return m_shopItem.MoneyType; } }
    public uint                 ItemIndex { get { return m_shopItem.ItemIndex; } }
    public LOCK_FLAG            LockFlag
    {
        set
        {
            // No_Lock clears both flags. The two money values set only the money flag, and every
            // other value sets only the level flag. So both kinds can be held at once: NoEnoughGem
            // followed by Level leaves IsGemLock and LevelLock both true.
            switch(value)
            {
            case LOCK_FLAG.No_Lock:
                m_LockFlagMoneyType = value;
                m_LockFlagLevelType = value;
                break ;
            
            case LOCK_FLAG.NoEnoughGold:
            case LOCK_FLAG.NoEnoughGem:
                m_LockFlagMoneyType = value;
                break ;

            default:
                m_LockFlagLevelType = value;
                break ;
            }   
        }
    }
    public bool                 IsGoldLock { get { return m_LockFlagMoneyType == LOCK_FLAG.NoEnoughGold; } }
    public bool                 IsGemLock { get { return m_LockFlagMoneyType == LOCK_FLAG.NoEnoughGem; } }
    public bool                 LevelLock { get { return !(LOCK_FLAG.No_Lock == m_LockFlagLevelType); } }
    public bool                 IsLock { get { return LOCK_FLAG.No_Lock != m_LockFlagLevelType ||  !(LOCK_FLAG.No_Lock == m_LockFlagMoneyType); } }

    //--MonoBehaviour
    void Start()
    {
        buttonScale = gameObject.GetComponent<UIButtonScale>();
        Refresh_impl();
        // m_Started gates Lock_Set, which needs buttonScale and the default money color set up
        // first.
        m_Started = true;
        moneyColor_Default = Color.white;
        // Applies any lock flags set before Start, at a time when Lock_Set returned early.
        Lock_Set();
    }
    void Update()
    {
        // Redrawing here instead of in Refresh means several Refresh calls in one frame cost a
        // single Refresh_impl.
        if(m_bRefresh == true)
        {
            Refresh_impl();
        }
    }
    void OnEnable()
    {
       Refresh() ;
    }
    
    //--methods
    public void Refresh()
    {
        m_bRefresh = true;
    }
    /// <summary>
    /// Needs ShopItem to be set, because ItemIndex and the other reads go through m_shopItem.
    /// </summary>
    private void Refresh_impl()
    {
        IconItem.ItemIndex = ItemIndex;
        TextName.text = UITableHelper.instance.GetItemName(ItemIndex, ShopItem.Number);
        UIHelper.SetMoney(ShopItem, objCash, objGem, objGold);

        //할인and태그 표시
        if(icon_SaleMark)
        {
            icon_SaleMark.IconIndex = ShopItem.SaleMarkIcon;
        }
        if(icon_TagMark)
        {
            icon_TagMark.IconIndex = ShopItem.TagMarkIcon;
        }
        m_bRefresh = false;
    }

    public void Lock_Set()
    {
        // Before Start the visuals stay untouched, and Start calls this again once it has run.
        if(m_Started == false)      return ;
        // Price colors are reset on every call, so a money lock that has since been cleared no
        // longer tints them.
        TextGem.color = moneyColor_Default;
        TextGold.color = moneyColor_Default;
        if(LOCK_FLAG.No_Lock != m_LockFlagLevelType)
        {
            NGUITools.SetActive(LockMainRoot, true);
            // NoMoreLevel, NoMoreMax and AlreadyGet show the already-get sprite. Level,
            // NeedBeforBuy and any other value show the level sprite.
            switch(m_LockFlagLevelType)
            {
            case LOCK_FLAG.NoMoreLevel:
            case LOCK_FLAG.NoMoreMax:
            case LOCK_FLAG.AlreadyGet:
                NGUITools.SetActive(SpriteLock_Level, false);
                NGUITools.SetActive(SpriteLock_AlreadyGet, true);
                break ;
            default:
                NGUITools.SetActive(SpriteLock_Level, true);
                NGUITools.SetActive(SpriteLock_AlreadyGet, false);
                break;
            }
            // The message arguments differ by flag: NoMoreLevel gets the role name and needed
            // level, NoMoreMax only the role name, Level only the needed level, and the rest none.
            switch(m_LockFlagLevelType)
            {
            case LOCK_FLAG.NoMoreLevel:
                TextLock.text = UIHelper.STR((uint)m_LockFlagLevelType, new object[] {GetStringID_RoleType(m_RoleType), m_NeedLevel});
                break;
            case LOCK_FLAG.NoMoreMax:
                TextLock.text = UIHelper.STR((uint)m_LockFlagLevelType, new object[] { GetStringID_RoleType(m_RoleType) });
                break ;
            case LOCK_FLAG.Level:
                TextLock.text = UIHelper.STR((uint)m_LockFlagLevelType, new object[] { m_NeedLevel});
                break ;
            
            default:
                TextLock.text = UIHelper.STR((uint)m_LockFlagLevelType);
                break;
            }
        }
        else
        {
            NGUITools.SetActive(LockMainRoot, false);
        }

        // A money lock only tints both price labels. It does not turn on the lock overlay.
        if(IsGoldLock  ||  IsGemLock)
        {
            TextGem.color = Color_LockMoney;
            TextGold.color = Color_LockMoney;
        }
        
        // The icon lock state and the button's error sound follow IsLock, so they also react to
        // money-only locks.
        IconItem.IsLock = IsLock;
        if(null!=buttonScale)
        {
            buttonScale.IsErrorSound = IsLock;
        }
    }

    /// <summary>
    /// This and both SetLockByNoMore overloads only store the flag and its data. Lock_Set must run
    /// afterwards to show it.
    /// </summary>
    public void SetLockByLevel(int needLevel)
    {
        m_NeedLevel = needLevel;
        m_LockFlagLevelType = LOCK_FLAG.Level;
    }
    public void SetLockByNoMore(UNIT_ROLE_TYPE roleType, int needLevel)
    {
        m_RoleType = roleType;
        m_NeedLevel = needLevel;
        m_LockFlagLevelType = LOCK_FLAG.NoMoreLevel;
    }
    public void SetLockByNoMore(UNIT_ROLE_TYPE roleType)
    {
        m_RoleType = roleType;
        m_LockFlagLevelType = LOCK_FLAG.NoMoreMax;
    }

    /// <summary>
    /// Clears both flags and the icon and sound state, but leaves LockMainRoot, the lock text and
    /// price colors as they are until the next Lock_Set.
    /// </summary>
    public void Lock_Reset()
    {
        m_LockFlagLevelType = LOCK_FLAG.No_Lock;
        m_LockFlagMoneyType = LOCK_FLAG.No_Lock;
        IconItem.IsLock = false;
        if(null!=buttonScale)
        {
            buttonScale.IsErrorSound = false;
        }
    }
    /// <summary>
    /// Maps a role type to its localized name for the lock messages. Roles not listed give an empty
    /// string.
    /// </summary>
    static private string GetStringID_RoleType(UNIT_ROLE_TYPE eRoleType)
    {
        switch(eRoleType)
        {
        case UNIT_ROLE_TYPE.URT_FARMING:        return UIHelper.STR(400070201);
        case UNIT_ROLE_TYPE.URT_CROP:           return UIHelper.STR(400070202);
        case UNIT_ROLE_TYPE.URT_PRODUCE:        return UIHelper.STR(400070203);
        case UNIT_ROLE_TYPE.URT_PROFITS:        return UIHelper.STR(400070204);
        case UNIT_ROLE_TYPE.URT_ENCHANT:        return UIHelper.STR(400070205);
        case UNIT_ROLE_TYPE.URT_EXCHANGE:       return UIHelper.STR(400070206);
        case UNIT_ROLE_TYPE.URT_MASTERY:        return UIHelper.STR(400070207);
        case UNIT_ROLE_TYPE.URT_SKILL:          return UIHelper.STR(400070208);
        case UNIT_ROLE_TYPE.URT_TRAINING:       return UIHelper.STR(400070209);
        case UNIT_ROLE_TYPE.URT_REVIVAL:        return UIHelper.STR(400070210);
        case UNIT_ROLE_TYPE.URT_RECOVERY:       return UIHelper.STR(400070211);
        case UNIT_ROLE_TYPE.URT_FORGE:          return UIHelper.STR(400070212);
        }
        return string.Empty;
    }
}
