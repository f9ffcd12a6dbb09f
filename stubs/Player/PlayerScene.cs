// The host's part (stand-in for the Unity player): the first scene and the levels the code loads, each
// its root object with its script(s) and the few objects the code reaches in it, and what a few prefabs
// hold, made by type name from the Game assembly; object lookup by hierarchy path and the screen listing
// the commands use.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class PlayerScene
{
    /// <summary>The scene Unity opens first: the UI root (NGUI's UIRoot) with NGUI_Main and Starter, and the managers
    /// under it that NGUI_Main uses at once (UITableHelper in Awake, DlgMgr in Start).</summary>
    public const string FirstLevel = "Main";

    /// <summary>The cash shop (gold, gems, energy), in the town and in the dungeon: the dungeon's energy box opens it there.</summary>
    private static readonly string[] CashShop =
    {
        "Dlg_CashShop=", "Dlg_CashShop/View=",
        "Dlg_CashShop/View/Gold=View_CashShop UnitType=View ViewType=Gold prefabInappProduct=Unit_CashProduct prefabInappProduct_Add=Unit_CashProduct",
        "Dlg_CashShop/View/Gem=View_CashShop UnitType=View ViewType=Gem prefabInappProduct=Unit_CashProduct prefabInappProduct_Add=Unit_CashProduct",
        // The energy page: the shop's energy category (its items bought with gems), as a shop item view.
        "Dlg_CashShop/View/Energy=View_ShopItems UnitType=View CategoryType=CATEGORY_ENERGY PrefabItemIcon=Shop_ItemUnit PrefabTab2=Shop_SecondTab",
        // Its tabs, a page each (Dlg_CashShop.Type: gold 1, gem 2, energy 3).
        "Dlg_CashShop/View/Tabs=",
        "Dlg_CashShop/View/Tabs/Tab1=UICheckbox ID=1 startsChecked=False activeMessage=OnChange_Tab eventReceiver=./Dlg_CashShop/View radioButtonRoot=./Dlg_CashShop/View/Tabs",
        "Dlg_CashShop/View/Tabs/Tab2=UICheckbox ID=2 startsChecked=False activeMessage=OnChange_Tab eventReceiver=./Dlg_CashShop/View radioButtonRoot=./Dlg_CashShop/View/Tabs",
        "Dlg_CashShop/View/Tabs/Tab3=UICheckbox ID=3 startsChecked=False activeMessage=OnChange_Tab eventReceiver=./Dlg_CashShop/View radioButtonRoot=./Dlg_CashShop/View/Tabs",
        "Dlg_CashShop/View=View_MultiViewBase m_Views=./Dlg_CashShop/View/Gold,./Dlg_CashShop/View/Gem,./Dlg_CashShop/View/Energy m_Tabs=./Dlg_CashShop/View/Tabs/Tab1,./Dlg_CashShop/View/Tabs/Tab2,./Dlg_CashShop/View/Tabs/Tab3",
        // Its opening starter: a button tween the dialog's Show clicks (Dlg_ViewBase.starter_Open).
        "Dlg_CashShop/Open=UIButtonTween",
        "Dlg_CashShop=Dlg_CashShop UnitID=Dlg_CashShop UnitType=DLG TargetView=View starter_Open=./Dlg_CashShop/Open",
    };

    /// <summary>Level name -> its objects in the order they are made. An entry is "A+B" (an object named A with
    /// scripts A and B) or "path=A+B" (the object at that path under the root; "path=" one without scripts),
    /// then "field=value" pairs the editor would have set on its scripts (no spaces in a value; "active=false": the object is saved hidden;
    /// "layer=" and "tag=" its layer and tag; "tiles=N": its MeshCollider's box over N by N tiles). The last is the level's root; the others go under it. The first
    /// scene also holds the objects the code reaches as singletons: the loading pages (one per LOADING_TYPE)
    /// and the message-box units.</summary>
    public static readonly Dictionary<string, string[]> Levels = new Dictionary<string, string[]>
    {
        { "Main", new string[]
            {
                "UITableHelper", "DlgMgr",
                "LoadingPageMgr",
                "LoadingPageMgr/Normal=LoadingPage loadingType=Normal", "LoadingPageMgr/Normal/LoadingBar=Dlg_LoadingBar UnitType=Unit",
                "LoadingPageMgr/Simple=LoadingPage loadingType=Simple", "LoadingPageMgr/Simple/LoadingBar=Dlg_LoadingBar UnitType=Unit",
                "LoadingPageMgr/Random=LoadingPage_Random loadingType=Random", "LoadingPageMgr/Random/LoadingBar=Dlg_LoadingBar UnitType=Unit",
                "LoadingPageMgr/Image=LoadingPage loadingType=Image", "LoadingPageMgr/Image/LoadingBar=Dlg_LoadingBar UnitType=Unit",
                "Mgr_EventBox UnitType=Unit",
                "Dlg_MessageBox UnitID=Dlg_MessageBox UnitType=DLG Views=Default:View_MessageBox,Shotcut:View_MB_Shortcut,TwoButton:View_MB_TwoButton,"
                    + "CountGauge:View_MB_CountGauge,ThreeButton:View_MB_ThreeButton,RevivalType1:View_MB_Revival_Type1,OkCancel_Price:View_MB_OkCancel_Price,"
                    + "BlackScreen:View_MB_BlackScreen,EnergyEmpty:View_MB_EnergyEmpty,Note_Item:View_MB_Note_Item,Note_Messgae:View_MB_Note_Message,"
                    + "DeleteUser:View_MB_DeleteUser,ExitGame:View_MB_ExitGame,ExitGameSimple:View_MB_ExitGameSimple,EnchantSuccess:View_MB_EnchantSuccess,ItemInfo:View_MB_ItemInfo",
                "Dlg_Popup=", "Dlg_Popup/popupAnimation=UnityEngine.Animation+AnimationAgent",
                "Dlg_Popup=Dlg_Popup UnitID=Dlg_Popup UnitType=DLG popupAnimation=popupAnimation Views=AvatarUpgradResult:View_Popup_AvatarUpgrade,Recruit:View_Popup_Recruit,MissionComplete:View_Popup_MissionComplete,"
                    + "LandLevelup:View_Popup_LandLevelup,DungeonReward:View_Popup_DungeonReward,DungeonMap:View_Popup_DungeonMap,DailyBonus:View_Popup_DailyBonus,"
                    + "FriendInviteMission:View_Popup_FriendInviteMission,ProductEvent:View_Popup_Cash_Event,DungeonInviteMessage:View_Popup_InviteMessage,"
                    + "Localize:View_Popup_Language,GuestToHub:View_Popup_GuestToHub",
                "Mgr_CallBack", "CFaceAtlasMgr",
                // A system message line: its open tween (group 100) and its close tween (group 200).
                "SystemMessageLine=SystemMessageTextLine+TweenScale tweenGroup=100", "SystemMessageLine=TweenColor tweenGroup=200",
                "Mgr_SystemMessage UnitID=Mgr_SystemMessage UnitType=MGR Lines=/UIRoot/SystemMessageLine",
                "UILocalizeMgr localFonts=EN:Font_EN:Font_EN_Chat",
                "UIPacketHandler",
                "UIRoot+NGUI_Main+Starter",
            }
        },
        { "Patch", new string[]
            {
                "Logo=", "Logo/Fade=TweenScale eventReceiver=/PatchProcess callWhenFinished=OnFinish_GalrarexLogo", "Logo=UI_Logo tweener=/PatchProcess/Logo/Fade",
                // The root is the patch page's UI root; its UI script wakes (sizing the root) before the patch script.
                "MessageBox=MB_Patch active=false", "MessageBoxOkCancel=MB_Patch_OkCancel active=false", "Loading=PatchLoading",
                "PatchProcess=UIRoot+PatchProcessUI+PatchProcess UI_Patch=/PatchProcess LogoGalrarex=/PatchProcess/Logo messageBox=/PatchProcess/MessageBox messageBox_OKCancel=/PatchProcess/MessageBoxOkCancel patchLoading=/PatchProcess/Loading",
            }
        },
        { "NGUIPage_Login", new string[] { "Dlg_LoginList=Dlg_PrefabBase UnitID=Dlg_LoginList UnitType=DLG PrefabView=View_LoginList", "NGUI_PageController_Login" } },
        { "NGUIPage_Town", [ "GUIController_TownPage",
            "Mgr_UnitPopupMenu prefabBuildMenu=UnitPopupMenu",
            "Mgr_BuildMenu UnitType=Unit PrefabBuildMenu=View_BuildMenu",
            "Mgr_Gaugebar UnitType=Unit prefabGaugebar=Unit_Gaugebar",
            "Mgr_SignBoard UnitType=Unit PrefabChatCard=View_SignBoard",
            "Dlg_TownMain UnitID=TownMain_DLG UnitType=DLG", "Dlg_TownMain/TownMenuBar=View_TownMenuBar UnitType=Unit",
            "Dlg_TownMain/View_TownInfoBar=View_TownInfoBar UnitType=View",
            "Dlg_TownMain/View_MissionList=View_MissionList UnitType=View prefabMission=Card_Mission",
            "Dlg_Extent UnitID=Dlg_Extent UnitType=DLG",
            "Dlg_Redegin=Dlg_PrefabBase UnitID=Dlg_Redegin UnitType=DLG PrefabView=View_Redegin",
            "Dlg_StatusBar=Dlg_PrefabBase UnitID=Dlg_StatusBar UnitType=DLG PrefabView=View_StatusBar",
            "Dlg_CropList=Dlg_PrefabBase UnitID=Dlg_CropList UnitType=DLG PrefabView=View_CropList",
            "Dlg_ProduceList=Dlg_Produce UnitID=Dlg_ProduceList UnitType=DLG PrefabView_Posion=View_ProduceList_Posion PrefabView_EquipItem=View_ProduceList_Item",
            "Dlg_RandomBoxEffect UnitID=Dlg_RandomBoxEffect UnitType=DLG prefabEffect_Roulette=Unit_RandomBoxEffect_Roulette",
            // The enchant dialog: its window (saved hidden, so it wakes with its views given) holds the choice of money and the enchant view with its three tabs.
            "Dlg_EnchantUI=", "Dlg_EnchantUI/View_EnchantUI= active=false",
            "Dlg_EnchantUI/View_EnchantUI/Select=View_EnchantUI_Select UnitType=View",
            "Dlg_EnchantUI/View_EnchantUI/Main=View_EnchantUI_Main UnitID=View_EnchantUI_Main UnitType=View prefabItem=ItemUnit_Simulation prefabItemPopupMgr=ItemPopupDescriptionMgr",
            "Dlg_EnchantUI/View_EnchantUI/Main/Tab1=UICheckbox ID=1 startsChecked=False activeMessage=OnSelect_Tab eventReceiver=/NGUI_PageController_Town/Dlg_EnchantUI/View_EnchantUI/Main radioButtonRoot=/NGUI_PageController_Town/Dlg_EnchantUI/View_EnchantUI/Main",
            "Dlg_EnchantUI/View_EnchantUI/Main/Tab2=UICheckbox ID=2 startsChecked=False activeMessage=OnSelect_Tab eventReceiver=/NGUI_PageController_Town/Dlg_EnchantUI/View_EnchantUI/Main radioButtonRoot=/NGUI_PageController_Town/Dlg_EnchantUI/View_EnchantUI/Main",
            "Dlg_EnchantUI/View_EnchantUI/Main/Tab3=UICheckbox ID=3 startsChecked=False activeMessage=OnSelect_Tab eventReceiver=/NGUI_PageController_Town/Dlg_EnchantUI/View_EnchantUI/Main radioButtonRoot=/NGUI_PageController_Town/Dlg_EnchantUI/View_EnchantUI/Main",
            "Dlg_EnchantUI/View_EnchantUI/Main/targetIcon/socketIconMgr=ItemSocketIconMgr_GridType prefabIcon=Unit_IconBuffMgr gridIcon=./Dlg_EnchantUI/View_EnchantUI/Main/targetIcon/socketIconMgr",
            "Dlg_EnchantUI/View_EnchantUI/Main=View_EnchantUI_Main tabs=/NGUI_PageController_Town/Dlg_EnchantUI/View_EnchantUI/Main/Tab1,/NGUI_PageController_Town/Dlg_EnchantUI/View_EnchantUI/Main/Tab2,/NGUI_PageController_Town/Dlg_EnchantUI/View_EnchantUI/Main/Tab3",
            "Dlg_EnchantUI/View_EnchantUI=View_EnchantUI m_Views=/NGUI_PageController_Town/Dlg_EnchantUI/View_EnchantUI/Select,/NGUI_PageController_Town/Dlg_EnchantUI/View_EnchantUI/Main active=true",
            "Dlg_EnchantUI/Open=UIButtonTween", "Dlg_EnchantUI=Dlg_ViewBase UnitID=Dlg_EnchantUI UnitType=DLG TargetView=View_EnchantUI starter_Open=./Dlg_EnchantUI/Open",
            // The forge dialog: its window (saved hidden) holds the forge view, the list of items to forge and the list of materials.
            "Dlg_Forge=", "Dlg_Forge/View_Forge= active=false",
            "Dlg_Forge/View_Forge/Main=View_Forge_Main UnitType=View prefabTargetItem=Item_ForgeTarget",
            "Dlg_Forge/View_Forge/Main/socketDescriptionMgr/iconMgr=ItemSocketIconMgr_GridType prefabIcon=Unit_IconBuffMgr",
            "Dlg_Forge/View_Forge/Main/sliderSuccessRate/foreground=UISprite",
            "Dlg_Forge/View_Forge/Target=View_Forge_Target UnitType=View prefabGridItem=Item_ForgeTarget",
            "Dlg_Forge/View_Forge/Material=View_Forge_Material UnitType=View prefabGridItem=Item_ForgeTarget",
            "Dlg_Forge/View_Forge/Material/sliderSuccessRate/foreground=UISprite",
            "Dlg_Forge/View_Forge=View_Forge m_Views=/NGUI_PageController_Town/Dlg_Forge/View_Forge/Main,/NGUI_PageController_Town/Dlg_Forge/View_Forge/Target,/NGUI_PageController_Town/Dlg_Forge/View_Forge/Material active=true",
            "Dlg_Forge/Open=UIButtonTween", "Dlg_Forge=Dlg_ViewBase UnitID=Dlg_Forge UnitType=DLG TargetView=View_Forge starter_Open=./Dlg_Forge/Open",
            // The forge's effect (success or failure), which the forge's answer opens.
            "Dlg_Effect=Dlg_UIEffect UnitID=Dlg_Effect UnitType=DLG Effects=UIEffect_Forge:View_Effect_Forge",
            // The house dialog (the house's tap): its card-style window with the storage tab.
            "Dlg_House=Dlg_PrefabBase UnitID=Dlg_House UnitType=DLG PrefabView=View_House_CardStyle",
            "Mgr_HitMark UnitType=Unit prefabHitMark_All=Unit_HitMark_Number hitMarkAni=1:1:1:0,1:1:1:0,1:1:1:0",
            "Mgr_NoticeMessage UnitType=Unit prefabNoticeMessage=NoticeMessage",
            "Dlg_ClassUp UnitID=Dlg_ClassUp UnitType=DLG prefabHeroClassUp=HeroClassUp_Item",
            "Dlg_ClassUp/View_TownInfoBar=View_TownInfoBar UnitType=View",
            "Dlg_Recruit=MyUIUnit_DLG UnitID=Dlg_Recruit UnitType=DLG", "Dlg_Recruit/View_Recruit_CardStyle=View_Recruit_CardStyle UnitType=View prefabRecruiltCard=Card_Recruit ParentDlg=/NGUI_PageController_Town/Dlg_Recruit",
            // The blank the wiring gave the view's ParentDlg before the list set it: a plain unit of the dialog.
            "Dlg_Recruit/View_Recruit_CardStyle/ParentDlg=MyUIUnitBase UnitType=Unit",
            "Dlg_RecruitConfirm=Dlg_PrefabBase UnitID=Dlg_RecruitConfirm UnitType=DLG PrefabView=View_RecruitConfirm",
            "Dlg_HeroTalk=Dlg_PrefabBase UnitID=Dlg_HeroTalk UnitType=DLG PrefabView=View_HeroTalk",
            // The hero list: a slot a place (its tap), a hero's description a place (its name and level labels, and its delete button).
            "Dlg_HeroSelect=",
            "Dlg_HeroSelect/Edit=UIButtonMessage target=/NGUI_PageController_Town/Dlg_HeroSelect functionName=OnClick_Edit",
            "Dlg_HeroSelect/Hero1=UIButtonDataMessage ID=1 target=/NGUI_PageController_Town/Dlg_HeroSelect functionName=OnClick_Hero",
            "Dlg_HeroSelect/Hero2=UIButtonDataMessage ID=2 target=/NGUI_PageController_Town/Dlg_HeroSelect functionName=OnClick_Hero",
            "Dlg_HeroSelect/Hero3=UIButtonDataMessage ID=3 target=/NGUI_PageController_Town/Dlg_HeroSelect functionName=OnClick_Hero",
            "Dlg_HeroSelect/Hero4=UIButtonDataMessage ID=4 target=/NGUI_PageController_Town/Dlg_HeroSelect functionName=OnClick_Hero",
            "Dlg_HeroSelect/Hero5=UIButtonDataMessage ID=5 target=/NGUI_PageController_Town/Dlg_HeroSelect functionName=OnClick_Hero",
            "Dlg_HeroSelect/Hero6=UIButtonDataMessage ID=6 target=/NGUI_PageController_Town/Dlg_HeroSelect functionName=OnClick_Hero",
            "Dlg_HeroSelect/Description1=HeroDescription", "Dlg_HeroSelect/Description1/objButtonDelete=UIButtonDataMessage ID=1 target=/NGUI_PageController_Town/Dlg_HeroSelect functionName=OnClick_Delete",
            "Dlg_HeroSelect/Description2=HeroDescription", "Dlg_HeroSelect/Description2/objButtonDelete=UIButtonDataMessage ID=2 target=/NGUI_PageController_Town/Dlg_HeroSelect functionName=OnClick_Delete",
            "Dlg_HeroSelect/Description3=HeroDescription", "Dlg_HeroSelect/Description3/objButtonDelete=UIButtonDataMessage ID=3 target=/NGUI_PageController_Town/Dlg_HeroSelect functionName=OnClick_Delete",
            "Dlg_HeroSelect/Description4=HeroDescription", "Dlg_HeroSelect/Description4/objButtonDelete=UIButtonDataMessage ID=4 target=/NGUI_PageController_Town/Dlg_HeroSelect functionName=OnClick_Delete",
            "Dlg_HeroSelect/Description5=HeroDescription", "Dlg_HeroSelect/Description5/objButtonDelete=UIButtonDataMessage ID=5 target=/NGUI_PageController_Town/Dlg_HeroSelect functionName=OnClick_Delete",
            "Dlg_HeroSelect/Description6=HeroDescription", "Dlg_HeroSelect/Description6/objButtonDelete=UIButtonDataMessage ID=6 target=/NGUI_PageController_Town/Dlg_HeroSelect functionName=OnClick_Delete",
            "Dlg_HeroSelect=Dlg_HeroSelect UnitID=Dlg_HeroSelect UnitType=DLG arrayHeroPos=HeroPos,HeroPos,HeroPos,HeroPos,HeroPos,HeroPos arrayHeroDescription=/NGUI_PageController_Town/Dlg_HeroSelect/Description1,/NGUI_PageController_Town/Dlg_HeroSelect/Description2,/NGUI_PageController_Town/Dlg_HeroSelect/Description3,/NGUI_PageController_Town/Dlg_HeroSelect/Description4,/NGUI_PageController_Town/Dlg_HeroSelect/Description5,/NGUI_PageController_Town/Dlg_HeroSelect/Description6",
            "Dlg_NewHeroUI=Dlg_PrefabBase UnitID=Dlg_NewHeroUI UnitType=DLG PrefabView=View_NewHeroUI",
            "Dlg_NewWingUI=Dlg_PrefabBase UnitID=Dlg_NewWingUI UnitType=DLG PrefabView=View_NewWingUI",
            "Dlg_Option=Dlg_PrefabBase UnitID=Dlg_Option UnitType=DLG PrefabView=View_Option",
            "Dlg_Notice UnitID=Dlg_Notice UnitType=DLG",
            // The social dialogs: the friend list, the note box and the gift workshop (each a window prefab), and the note board.
            "Dlg_New_Friend=Dlg_PrefabBase UnitID=Dlg_New_Friend UnitType=DLG PrefabView=View_NewFriend",
            "Dlg_NoteBox=Dlg_PrefabBase UnitID=Dlg_NoteBox UnitType=DLG PrefabView=View_NoteBox",
            "Dlg_Gift=Dlg_PrefabBase UnitID=Dlg_Gift UnitType=DLG PrefabView=View_Gift",
            "Dlg_Note UnitID=Dlg_Note UnitType=DLG prefabNote=Line_Note",
            // The shop (a shortcut's OPEN_SHOP hides every dialog before it opens): shown alone, the main dialog back when it closes.
            "Dlg_Shop=Dlg_PrefabBase UnitID=Dlg_Shop UnitType=DLG PrefabView=View_Shop openType=ClearAll",
            // Buy mode (a facility bought from the shop, being placed): the main dialog alone behind it, whose menu bar its view hides.
            "Dlg_BuyMode=Dlg_PrefabBase UnitID=Dlg_BuyMode UnitType=DLG PrefabView=View_BuyMode openType=OpenMainMenu",
            "Dlg_MissionUI=Dlg_PrefabBase UnitID=Dlg_MissionUI UnitType=DLG PrefabView=View_MissionUI",
            .. CashShop,
            "Dlg_Tutorial UnitID=Dlg_Tutorial UnitType=DLG", "Dlg_Tutorial/TutorialBG=", "Dlg_Tutorial/TutorialBG/Focus=UnityEngine.Animation+AnimationAgent",
            "Dlg_Tutorial/TutorialBG=TutorialBGMgr animationFocus=/NGUI_PageController_Town/Dlg_Tutorial/TutorialBG/Focus",
            "Dlg_Tutorial=Dlg_Tutorial tutorialBgMgr=/NGUI_PageController_Town/Dlg_Tutorial/TutorialBG",
            "Dlg_ArenaRank=Dlg_PrefabBase UnitID=Dlg_ArenaRank UnitType=DLG PrefabView=View_ArenaRanking",
            // The arena list: its view (saved hidden, so it wakes with its parts given) holds the list of the arena building's areas,
            // the heroes' faces (the face list made from its prefab hands itself to the view) and the chosen hero's description.
            "Dlg_ArenaList=MyUIUnit_DLG UnitID=Dlg_ArenaList UnitType=DLG", "Dlg_ArenaList/View_ArenaList= active=false",
            "Dlg_ArenaList/View_ArenaList/Arenas=ArenaListView PrefabArenaListItem=ArenaListItem CheckboxEventTarget=/NGUI_PageController_Town/Dlg_ArenaList/View_ArenaList CheckboxEventFunction=OnDoubleCheck_ArenaItem",
            "Dlg_ArenaList/View_ArenaList/Description=HeroDescriptionView",
            "Dlg_ArenaList/View_ArenaList/Faces=HeroFaceViewMgr PrefabHeroFaceList=HeroFaceView EventTarget=/NGUI_PageController_Town/Dlg_ArenaList/View_ArenaList heroDescriptionView=./Dlg_ArenaList/View_ArenaList/Description",
            "Dlg_ArenaList/View_ArenaList=View_ArenaList UnitType=View m_ArenaListMgr=./Dlg_ArenaList/View_ArenaList/Arenas ParentDlg=/NGUI_PageController_Town/Dlg_ArenaList active=true", "Dlg_ArenaList/View_ArenaList/ParentDlg=MyUIUnitBase UnitType=Unit",
            "Dlg_WorldMap=Dlg_PrefabBase UnitID=Dlg_WorldMap UnitType=DLG PrefabView=View_WorldMap",
            // The skill dialog (the skill building's, or the hero screen's skill button): its view (saved hidden) holds the heroes'
            // faces (the face list hands itself to the view), the chosen hero's description and the skill part.
            "Dlg_SkillUpgrade UnitID=Dlg_SkillUpgrade UnitType=DLG", "Dlg_SkillUpgrade/View_SkillUpgradePart= active=false",
            "Dlg_SkillUpgrade/View_SkillUpgradePart/Description=HeroDescriptionView",
            "Dlg_SkillUpgrade/View_SkillUpgradePart/Faces=HeroFaceViewMgr PrefabHeroFaceList=HeroFaceView EventTarget=/NGUI_PageController_Town/Dlg_SkillUpgrade/View_SkillUpgradePart heroDescriptionView=./Dlg_SkillUpgrade/View_SkillUpgradePart/Description",
            // The skill part: a check icon a skill (its tap tells the part which is chosen), the chosen skill's texts and price.
            "Dlg_SkillUpgrade/View_SkillUpgradePart/Skills=SkillUpgrade_SkillPart", "Dlg_SkillUpgrade/View_SkillUpgradePart/Skills/Grid=UIGrid",
            "Dlg_SkillUpgrade/View_SkillUpgradePart/Skills/Grid/Skill1=House_SkillCheckIcon+UICheckbox+UIButtonMessage PrefabIcon=Unit_IconSkill target=./Dlg_SkillUpgrade/View_SkillUpgradePart/Skills functionName=OnSelect_SkillIcon radioButtonRoot=./Dlg_SkillUpgrade/View_SkillUpgradePart/Skills/Grid",
            "Dlg_SkillUpgrade/View_SkillUpgradePart/Skills/Grid/Skill2=House_SkillCheckIcon+UICheckbox+UIButtonMessage PrefabIcon=Unit_IconSkill target=./Dlg_SkillUpgrade/View_SkillUpgradePart/Skills functionName=OnSelect_SkillIcon radioButtonRoot=./Dlg_SkillUpgrade/View_SkillUpgradePart/Skills/Grid",
            // The part's two cases, each shown alone with its labels: the upgrade's levels, or the level too low (or the top reached).
            "Dlg_SkillUpgrade/View_SkillUpgradePart/Skills/UpgradeCase=", "Dlg_SkillUpgrade/View_SkillUpgradePart/Skills/UpgradeCase/Text_CurrentLv=UILabel",
            "Dlg_SkillUpgrade/View_SkillUpgradePart/Skills/UpgradeCase/Text_NextLv=UILabel",
            "Dlg_SkillUpgrade/View_SkillUpgradePart/Skills/CantUpgradeCase=", "Dlg_SkillUpgrade/View_SkillUpgradePart/Skills/CantUpgradeCase/Text_MaxLv=UILabel",
            "Dlg_SkillUpgrade/View_SkillUpgradePart/Skills/CantUpgradeCase/Text_CantDescription=UILabel",
            "Dlg_SkillUpgrade/View_SkillUpgradePart/Skills=SkillUpgrade_SkillPart SkillGrid=./Dlg_SkillUpgrade/View_SkillUpgradePart/Skills/Grid Text_CurrentLv=UpgradeCase/Text_CurrentLv "
                + "Text_NextLv=UpgradeCase/Text_NextLv Text_MaxLv=CantUpgradeCase/Text_MaxLv Text_CantDescription=CantUpgradeCase/Text_CantDescription",
            "Dlg_SkillUpgrade/View_SkillUpgradePart=View_SkillUpgradePart UnitType=View ParentDlg=/NGUI_PageController_Town/Dlg_SkillUpgrade SkillPart=./Dlg_SkillUpgrade/View_SkillUpgradePart/Skills active=true", "Dlg_SkillUpgrade/View_SkillUpgradePart/ParentDlg=MyUIUnitBase UnitType=Unit",
            // The training list (the training building's): a window of one view (saved hidden) with the heroes' faces, the chosen
            // hero's description and the building's training works (a check icon each; its second tap starts the training).
            "Dlg_TrainingList=", "Dlg_TrainingList/View= active=false", "Dlg_TrainingList/View/Part=", "Dlg_TrainingList/View/Part/Works=",
            "Dlg_TrainingList/View/Part/Description=HeroDescriptionView",
            "Dlg_TrainingList/View/Part/Faces=HeroFaceViewMgr PrefabHeroFaceList=HeroFaceView EventTarget=/NGUI_PageController_Town/Dlg_TrainingList/View/Part heroDescriptionView=./Dlg_TrainingList/View/Part/Description",
            "Dlg_TrainingList/View/Part/Works/Grid=UIGrid",
            "Dlg_TrainingList/View/Part/Works=TrainingListPart prefabTrainingListIcon=TrainingList_Item Grid_TrainingList=./Dlg_TrainingList/View/Part/Works/Grid EventReceiver=./Dlg_TrainingList/View/Part",
            "Dlg_TrainingList/View/Part=View_TrainingListPart UnitType=View m_TrainingListMgr=./Dlg_TrainingList/View/Part/Works",
            "Dlg_TrainingList/View=View_MultiViewBase m_Views=./Dlg_TrainingList/View/Part active=true",
            "Dlg_TrainingList/Open=UIButtonTween", "Dlg_TrainingList=Dlg_ViewBase UnitID=Dlg_TrainingList UnitType=DLG TargetView=View starter_Open=./Dlg_TrainingList/Open",
            // The recovery and revival buildings' dialogs: a view each (saved hidden) with the heroes' faces (the face list hands
            // itself to the view) and the chosen hero's description; the view's labels and price are its own.
            "Dlg_Recovery=MyUIUnit_DLG UnitID=Dlg_Recovery UnitType=DLG", "Dlg_Recovery/View_Recovery= active=false",
            "Dlg_Recovery/View_Recovery/Description=HeroDescriptionView",
            "Dlg_Recovery/View_Recovery/Faces=HeroFaceViewMgr PrefabHeroFaceList=HeroFaceView EventTarget=/NGUI_PageController_Town/Dlg_Recovery/View_Recovery heroDescriptionView=./Dlg_Recovery/View_Recovery/Description",
            "Dlg_Recovery/View_Recovery=View_Recovery UnitType=View ParentDlg=/NGUI_PageController_Town/Dlg_Recovery active=true", "Dlg_Recovery/View_Recovery/ParentDlg=MyUIUnitBase UnitType=Unit",
            "Dlg_Prayer=MyUIUnit_DLG UnitID=Dlg_Prayer UnitType=DLG", "Dlg_Prayer/View_Prayer= active=false",
            "Dlg_Prayer/View_Prayer/Description=HeroDescriptionView",
            "Dlg_Prayer/View_Prayer/Faces=HeroFaceViewMgr PrefabHeroFaceList=HeroFaceView EventTarget=/NGUI_PageController_Town/Dlg_Prayer/View_Prayer heroDescriptionView=./Dlg_Prayer/View_Prayer/Description",
            "Dlg_Prayer/View_Prayer=View_Prayer UnitType=View ParentDlg=/NGUI_PageController_Town/Dlg_Prayer active=true", "Dlg_Prayer/View_Prayer/ParentDlg=MyUIUnitBase UnitType=Unit",
            // The hero effect (a hero recruited, levelled up or upgraded): its clip a kind (whose end opens the talk box) and the talk
            // box the dialog was given (after its last page it tells the dialog; its text scrolls on the mover's label).
            "Dlg_HeroEffect=", "Dlg_HeroEffect/aniAgent=Animation+AnimationAgent m_Animations=hero_state_DungeonClear:1:OnAniEvent_UIAnimationEnd,"
                + "hero_state_Levelup:1:OnAniEvent_UIAnimationEnd,hero_state_Scout:1:OnAniEvent_UIAnimationEnd,hero_state_Upgrade:1:OnAniEvent_UIAnimationEnd,hero_state_gamble:1:OnAniEvent_UIAnimationEnd",
            "Dlg_HeroEffect=Dlg_HeroEffect UnitID=Dlg_HeroEffect UnitType=DLG aniAgent=aniAgent",
            "Dlg_HeroEffect/groupTalkBox=ClickableTalkBox EventObject=./Dlg_HeroEffect EventFunction=OnMessageOver", "Dlg_HeroEffect/groupTalkBox/moverMgr/mover=TweenPosition+UILabel",
            // The card reveal (a wing put on a hero): its effect's clip, whose end opens the hero screen.
            "Dlg_RecruitCardEffect UnitID=Dlg_RecruitCardEffect UnitType=DLG prefabEffect=RecruitCardEffect",
            "NGUI_PageController_Town" ] },
        // A friend's town: its main dialog, the heroes' chat bubbles and the note board.
        { "NGUIPage_AnotherTown", new string[] { "Dlg_FriendTown UnitID=Dlg_AnotherTownMain UnitType=DLG", "Mgr_ChatCard UnitType=Unit PrefabChatCard=View_ChatCard",
            "Dlg_Note UnitID=Dlg_Note UnitType=DLG prefabNote=Line_Note",
            // The neighbour's (an NPC's) town opens with its talk box.
            "Dlg_HeroTalk=Dlg_PrefabBase UnitID=Dlg_HeroTalk UnitType=DLG PrefabView=View_HeroTalk", "NGUI_PageController_AnotherTown" } },
        { "NGUIPage_Dungeon", [ "GUIController_DungeonPage", "Mgr_NameCard UnitType=Unit PrefabNameCard_Hero=NameCard_Hero PrefabNameCard_Friend=NameCard_Friend PrefabNameCard_User=NameCard_User PrefabNameCard_Monster=NameCard_Monster PrefabNameCard_PvP_Hero=NameCard_PvP_Hero PrefabNameCard_PvP_MyTeam=NameCard_PvP_MyTeam PrefabNameCard_PvP_EnemyTeam=NameCard_PvP_EnemyTeam", "Mgr_ChatCard UnitType=Unit",
            // The hit marks: a damage number, a sprite (miss, critical, ...), and a number with its sprite (experience, gold, gem).
            "Mgr_HitMark UnitType=Unit prefabHitMark_Number=Unit_HitMark_Number prefabHitMark_Sprite=Unit_HitMark_Sprite prefabHitMark_All=Unit_HitMark_Number hitMarkAni=1:1:1:0,1:1:1:0,1:1:1:0",
            "Dlg_DungeonMain UnitID=Dlg_DungeonMain UnitType=DLG", "Dlg_DungeonMain/View_Dungeon_DungeonStageMark=View_Dungeon_DungeonStageMark UnitType=View",
            // The stage mark's "Stage n/m": a label on its start part (the master's, before the start) and one on its stage part.
            "Dlg_DungeonMain/View_Dungeon_DungeonStageMark/StartPart=", "Dlg_DungeonMain/View_Dungeon_DungeonStageMark/StartPart/Text_Stage=UILabel",
            "Dlg_DungeonMain/View_Dungeon_DungeonStageMark/StagePart=", "Dlg_DungeonMain/View_Dungeon_DungeonStageMark/StagePart/Text_Stage=UILabel",
            "Dlg_DungeonMain/View_Dungeon_DungeonStageMark=View_Dungeon_DungeonStageMark Texts_Stage=./Dlg_DungeonMain/View_Dungeon_DungeonStageMark/StartPart/Text_Stage,./Dlg_DungeonMain/View_Dungeon_DungeonStageMark/StagePart/Text_Stage",
            // The main dialog's left buttons: chat, emotions, inventory, mission, friends.
            "Dlg_DungeonMain/View_Dungeon_LeftButtons=View_Dungeon_LeftButtons UnitType=View",
            // The main dialog's dungeon mission list, whose description the left bar's opening closes.
            "Dlg_DungeonMain/View_DungeonMissionList=View_DungeonMissionList UnitType=View",
            // Its top bar: energy, gems, gold and the area's name; its + buttons open the cash shop on a page.
            "Dlg_DungeonMain/View_Dungeon_MoneyInfo=View_Dungeon_MoneyInfo UnitType=View",
            "Dlg_DungeonMain/SkillButtons=View_Dungeon_SkillButtons PrefabSkillButton=SkillButton",
            "Dlg_DungeonMain/PotionPart=View_Dungeon_PotionButton UnitType=View prefabPotion=PotionIcon", "Dlg_DungeonMain/PotionPart/ScrollList_Object=",
            "Dlg_DungeonMain/PotionPart/ScrollList_Object/Grid=UIGrid", "Dlg_DungeonMain/PotionPart=View_Dungeon_PotionButton Grid_Potion=ScrollList_Object/Grid",
            // The hero's HUD: its level, name and experience gauge, or in an arena the teams' gauge (its team's share of the points) and the CP.
            "Dlg_DungeonMain/View_Dungeon_HeroInfo=View_Dungeon_HeroInfo UnitType=View prefabBuffIcon=Unit_IconBuffMgr",
            "Dlg_Popup_DungeonClear=Dlg_Popup_DungeonAreaClear UnitID=Dlg_Popup_DungeonClear UnitType=DLG prefabEffect=StageClearEffect",
            "Dlg_DungeonBoxEffect UnitID=Dlg_DungeonBoxEffect UnitType=DLG prefabEffect_Keep=DungeonBoxEffect_Keep prefabEffect_Pull=DungeonBoxEffect_Pull",
            // A boss stage's introduction over the whole screen (its close goes back to the main dialog): the effect under its
            // point, and the boss's talk box (after its last page it tells the dialog).
            "Dlg_NpcEffect UnitID=Dlg_NpcEffect UnitType=DLG prefabEffect=NpcEffect openType=ClearAll",
            "Dlg_NpcEffect/groupTalkBox=ClickableTalkBox EventObject=./Dlg_NpcEffect EventFunction=OnMessageOver", "Dlg_NpcEffect/groupTalkBox/moverMgr/mover=TweenPosition+UILabel",
            // The chat bar (its input tells the dialog), the emotion picker, the friend window, and the chat card the card manager makes.
            "Dlg_Chat UnitID=Dlg_Chat UnitType=DLG", "Dlg_Chat/TextInput=UIInput eventReceiver=./Dlg_Chat",
            "Dlg_DungeonEmotion=Dlg_PrefabBase UnitID=Dlg_DungeonEmotion UnitType=DLG PrefabView=View_DungeonEmotion",
            "Dlg_Friend=Dlg_PrefabBase UnitID=Dlg_Friend UnitType=DLG PrefabView=View_Friend",
            // The left bar's windows: the inventory (its items, a description, selling), the hero's mission cards, the friends to call for help.
            "Dlg_DungeonInventory=Dlg_PrefabBase UnitID=Dlg_DungeonInventory UnitType=DLG PrefabView=View_DungeonInventory",
            "Dlg_DungeonMission=Dlg_PrefabBase UnitID=Dlg_DungeonMission UnitType=DLG PrefabView=View_DungeonMission",
            "Dlg_DungeonFriend=Dlg_PrefabBase UnitID=Dlg_DungeonFriend UnitType=DLG PrefabView=View_Dungeon_Friend_Help",
            "Mgr_ChatCard PrefabChatCard=View_ChatCard",
            "Dlg_Dungeon_FriendCallButton=Dlg_PrefabBase UnitID=Dlg_Dungeon_FriendCallButton UnitType=DLG PrefabView=View_Dungeon_FriendCallButton",
            // A tapped hero's status window: the player's own hero's page, or another player's.
            "Dlg_ActorStatusBar=Dlg_PrefabBase UnitID=Dlg_ActorStatusBar UnitType=DLG PrefabView=View_ActorStatusBar",
            .. CashShop, "NGUI_PageController_Dungeon" ] },
        { "Prologue_S1", new string[] { "Skip=IntroSkip", "Prologue_S1=PrologueController" } },
        { "bg_ma_ms01", new string[] { "avatar01=", "avatar02=", "avatar03=", "ElpisBaseLoad" } },
    };

    /// <summary>A facility model's placeholder (made before the lists that name it): its tiles (2 by 2 or 3 by 3) and its collider over them.</summary>
    private static readonly string[] Tiles2 = { "=TileBaseObject+MeshCollider W=2 H=2 tiles=2" }, Tiles3 = { "=TileBaseObject+MeshCollider W=3 H=3 tiles=3" };

    /// <summary>A hero's or mob's model: its animation with the clips the animation list names for it (AniListTable.xml).</summary>
    private const string ActorClips = "Animation+AnimationAgent+BoxCollider m_Animations=idle_01:1,walk_01:1,run_01:1,attack_01:1,attack_02:1,damage_01:0.5,"
        + "die_01:1,skill_start_01:0.5,skill_invoke_01:0.5,skill_complete_01:0.5";

    /// <summary>Prefab name -> what the prefab holds beyond the script of its own name (the placeholder is the
    /// root; entries as in Levels, the last one giving the root's scripts as "=A+B").</summary>
    public static readonly Dictionary<string, string[]> Prefabs = new Dictionary<string, string[]>
    {
        { "CameraPoivot", new string[] { "CameraOffset=", "CameraOffset/Camera=UnityEngine.Camera tag=MainCamera", "=CameraControl" } },
        // The world's colliders: the town map's ground (on the Ground layer), each facility model's (its figure's, its build state's) over its tiles.
        { "Town", new string[] { "Ground=BoxCollider layer=Ground tag=Ground m_Center=0:-0.5:0 m_Size=2000:1:2000", "=" } },
        { "House", Tiles2 }, { "WheatField", Tiles2 }, { "Workshop", Tiles2 }, { "Forge", Tiles2 }, { "FieldGate", Tiles2 }, { "CaveGate", Tiles2 },
        { "Tavern", Tiles2 }, { "KnightHall", Tiles2 }, { "TrainingGround", Tiles2 }, { "Arena", Tiles3 }, { "TownHall", Tiles3 },
        { "MagicTower", Tiles2 }, { "EnchantHall", Tiles2 }, { "GiftWorkshop", Tiles2 }, { "Market", Tiles2 }, { "RecoveryHouse", Tiles2 }, { "RevivalShrine", Tiles2 },
        { "Build_2X2_Building", Tiles2 }, { "Build_2X2_Upgrade", Tiles2 }, { "Build_2X2_Complete", Tiles2 },
        { "Build_3X3_Building", Tiles3 }, { "Build_3X3_Upgrade", Tiles3 }, { "Build_3X3_Complete", Tiles3 },
        // The farm's models while a crop grows and when it is ripe (WorkStateDataTree.xml, GameFacility.ChangeWorkState).
        { "Work_1_Operation", Tiles2 }, { "Work_1_Finish", Tiles2 }, { "Work_2_Operation", Tiles2 }, { "Work_2_Finish", Tiles2 },
        { "Work_3_Operation", Tiles2 }, { "Work_3_Finish", Tiles2 },
        // The training ground's, while a hero trains and when it is done.
        { "Work_8_Operation", Tiles2 }, { "Work_8_Finish", Tiles2 },
        { "sfx_common_cloud", new string[] { "=CloudScript" } },
        { "NoticeMessage", new string[] { "Text=LabelMoverMgr",
            "=AutoDestroy" } },
        { "View_Popup_DungeonReward", new string[] { "RewardMgr=MissionRewardMgr prefabXpIcon=RewardPoint prefabGoldIcon=RewardPoint prefabGemIcon=RewardPoint prefabItemIcon=RewardItem",
            "=View_Popup_DungeonReward missionRewardMgr=RewardMgr" } },
        { "RewardPoint", new string[] { "=RewardItemUnit_Point" } },
        { "RewardItem", new string[] { "=RewardItemUnit_Item" } },
        { "View_ArenaRanking", new string[] { "=View_ArenaRanking prefabRankUnit=ArenaRankUnit" } },
        { "ArenaRankUnit", new string[] { "=Unit_ArenaRank" } },
        { "ArenaListItem", new string[] { "=ArenaListItem+UICheckbox" } },
        { "HeroFaceView", new string[] { "=HeroFaceView PrefabFaceButton=HeroFaceButton" } },
        { "HeroFaceButton", new string[] { "Face=Unit_IconFace", "=House_FaceButton+UIButton_GridFocus" } },
        { "PotionIcon", new string[] { "=Unit_IconItem_WithName+UIButtonMessage functionName=OnClick_Potion" } },
        // The stage clear effect: its clip, whose end tells the popup.
        { "StageClearEffect", new string[] { "=Animation+AnimationAgent m_Animations=Dungeon_stage_clear:1:OnAniEvent_UIAnimationEnd" } },
        // The boss introduction's effect: its three clips (the first's and the last's ends tell the dialog; the middle one
        // loops while the boss talks) and the point the boss stands on.
        { "NpcEffect", new string[] { "Boss_Position=", "=Animation+AnimationAgent+PositionByString m_Animations=Dungeon_Boss_1_once:1:OnAniEvent_UIAnimationEnd,"
            + "Dungeon_Boss_2_loop:1,Dungeon_Boss_3_once:1:OnAniEvent_UIAnimationEnd posByName=Boss_Position:./Boss_Position" } },
        // The dungeon box's effects (a box kept, a box opened with the item's icon): a clip a box kind, whose end closes the dialog.
        { "DungeonBoxEffect_Keep", new string[] { "=Animation+AnimationAgent m_Animations=Gacha_Silver_Keep:1:OnAniEvent_UIAnimationEnd,Gacha_Gold_Keep:1:OnAniEvent_UIAnimationEnd" } },
        { "DungeonBoxEffect_Pull", new string[] { "Item=", "Item/IconSprite=UISprite", "Item=Unit_IconItem_WithName IconSprite=./Item/IconSprite",
            "=Animation+AnimationAgent m_Animations=Gacha_Silver_Pull:1:OnAniEvent_UIAnimationEnd,Gacha_Gold_Pull:1:OnAniEvent_UIAnimationEnd" } },
        // The forge's effect: a clip for success and one for failure, whose end shows the result's message.
        { "View_Effect_Forge", new string[] { "=Animation+AnimationAgent m_Animations=Item_Forge_complete:1:OnAniEvent_UIAnimationEnd,Item_Forge_fail:1:OnAniEvent_UIAnimationEnd" } },
        // The build menu's buttons, each telling the view (OnEvent_Enable turns a button off: its collider refuses the tap).
        { "View_BuildMenu", new string[] { "Btn_OK=UIButtonDisableColor+UIButtonMessage+BoxCollider target=./ functionName=OnClick_Ok",
            "Btn_Rotate=UIButtonDisableColor+UIButtonMessage+BoxCollider target=./ functionName=OnClick_Rotate",
            "Btn_Sell=UIButtonDisableColor+UIButtonMessage+BoxCollider target=./ functionName=OnClick_Sell",
            "Btn_Recall=UIButtonDisableColor+UIButtonMessage+BoxCollider target=./ functionName=OnClick_Recall",
            "=View_BuildMenu+Base_ObjectFollowUI" } },
        { "Tile_Extend_Select", new string[] { "Attach_Head=", "=Tile_Expand" } },
        { "View_StatusBar", new string[] { "Progress=View_StatusBar_Progress UnitID=View_StatusBar_Progress UnitType=View ParentView=./",
            "RunType=View_StatusBar_RunType UnitID=View_StatusBar_RunType UnitType=View ParentView=./",
            "Status=View_StatusBar_Status UnitID=View_StatusBar_Status UnitType=View",
            "=View_StatusBar" } },
        { "View_CropList", new string[] { "=View_CropList PrefabCropListIcon=CropList_Item" } },
        { "CropList_Item", new string[] { "=CropList_Item+UICheckbox" } },
        { "TrainingList_Item", new string[] { "=TrainingList_Item+UICheckbox" } },
        { "View_LoginList", new string[] { "=View_LoginList prefabListIcon=Icon_LoginList" } },
        { "HeroClassUp_Item", new string[] { "=HeroModel_KindIndex+UICheckbox" } },
        { "View_NewHeroUI", new string[] { "Stars=RankStar stars=Star,Star,Star,Star,Star",
            // The info tab's skill grid: an icon a skill, a tap opens the skill's popup.
            "Info=", "Info/Skills=", "Info/Skills/Grid=UIGrid",
            "Info/Skills/Grid/Skill1=House_SkillCheckIcon+UIButtonMessage PrefabIcon=Unit_IconSkill target=./Info functionName=OnClick_Skill",
            "Info/Skills/Grid/Skill2=House_SkillCheckIcon+UIButtonMessage PrefabIcon=Unit_IconSkill target=./Info functionName=OnClick_Skill",
            "Info/Skills=House_SkillDescriptionPart skillGrid=./Info/Skills/Grid",
            "Info=View_NewHeroUI_Info UnitType=View prefabSkillPopupMgr=SkillPopupDescriptionMgr prefabPvpPopupMgr=PVPPopupDescriptionMgr rankStarMgr=./Stars skillDescriptionMgr=./Info/Skills",
            // The equip tab (its list of the land's equipment and its item popups), the hero's weapon and armor slots, and a tab a view.
            "Equip=View_NewHeroUI_Equip UnitID=View_NewHeroUI_Equip UnitType=View prefabPopupEquip=ItemPopupInfo_Equip",
            "Equip/LandItems=LandEquipItems eventObject=./Equip prefabItem=ItemUnit_Simulation targetTypes=Equipment,Wing",
            "HeroItems=HeroEquipItems",
            "HeroItems/Weapon=Inventory_NormalEquipUnit+UICheckbox EquipType=EQUIP_WEAPON PrefabIcon=Unit_IconItem startsChecked=False activeMessage=OnSelect_HeroItem eventReceiver=./",
            "HeroItems/Armor=Inventory_NormalEquipUnit+UICheckbox EquipType=EQUIP_ARMOR PrefabIcon=Unit_IconItem startsChecked=False activeMessage=OnSelect_HeroItem eventReceiver=./",
            // The item tab (the second, where the inventory's shortcut goes): the land's other items, to use, unseal or sell.
            "Item=View_NewHeroUI_Item UnitType=View prefabItemPopup=ItemPopupDescriptionMgr",
            "Item/LandItems=LandEquipItems eventObject=./Item prefabItem=ItemUnit_Simulation targetTypes=Potion,Ville,Crop,Special",
            "Tab1=UICheckbox startsChecked=False activeMessage=OnChange_Tab eventReceiver=./ radioButtonRoot=./",
            "Tab2=UICheckbox startsChecked=False activeMessage=OnChange_Tab eventReceiver=./ radioButtonRoot=./",
            "Tab3=UICheckbox startsChecked=False activeMessage=OnChange_Tab eventReceiver=./ radioButtonRoot=./",
            // The hero's name scrolls: its mover is the name label with its tween.
            "heroDescriptionMgr/NameMoverMgr/mover=LabelMover+TweenPosition+UILabel",
            "=View_NewHeroUI m_Views=./Info,./Item,./Equip m_Tabs=./Tab1,./Tab2,./Tab3 prefabItemPopupMgr=ItemPopupDescriptionMgr prefabEffectCostume=CostumeEffect" } },
        // The wing screen: its first view picks upgrade or extract; the upgrade view's list of wings (then of materials).
        { "View_NewWingUI", new string[] { "Select=View_NewWingUI_Select UnitID=View_NewWing_Select UnitType=View",
            "Upgrade=View_NewWingUI_Upgrade UnitID=View_NewWing_Upgrade UnitType=View prefabItemPopupMgr=ItemPopupDescriptionMgr",
            "Upgrade/itemListPart=WingUI_ListPart prefabWingItem=ItemUnit_Simulation EventObject_ClickIcon=./Upgrade",
            "Extract=View_NewWingUI_Extract UnitID=View_NewWing_Extract UnitType=View prefabItemPopupMgr=ItemPopupDescriptionMgr",
            "Extract/itemListPart=WingUI_ExtractListPart prefabWingItem=WingItemUnit EventObject_ClickIcon=./Extract",
            "Extract/GoldTab=UICheckbox ID=1 activeMessage=OnChange_SubTab eventReceiver=./Extract radioButtonRoot=./Extract",
            "Extract/GemTab=UICheckbox ID=2 startsChecked=False activeMessage=OnChange_SubTab eventReceiver=./Extract radioButtonRoot=./Extract",
            "=View_NewWingUI m_Views=./Select,./Upgrade,./Extract" } },
        // The extract view's wing icon: its collider is turned off while enough wings are chosen.
        { "WingItemUnit", new string[] { "=ItemUnit_Simulation+UICheckbox+BoxCollider startsChecked=False" } },
        // The skill and PvP popups close (and open) their own object.
        { "SkillPopupDescriptionMgr", new string[] { "=SkillPopupDescriptionMgr CloseObject=./" } },
        { "PVPPopupDescriptionMgr", new string[] { "=PVPPopupDescriptionMgr CloseObject=./" } },
        { "CostumeEffect", new string[] { "=Animation+AnimationAgent" } },
        // The card reveal's effect: its clip, and the anchor its hero model goes on.
        { "RecruitCardEffect", new string[] { "posHero=CCustomID", "=Animation+AnimationAgent m_Animations=card_gamble_random:1:OnAniEvent_UIAnimationEnd" } },
        { "ItemPopupInfo_Equip", new string[] { "=ItemPopupInfo_Equip prefabItemPopup=ItemPopupDescriptionMgr" } },
        { "char_shadow", new string[] { "=LoadEnd+Animation+AnimationAgent" } },
        // A hero's body model carries its animation (the agent plays the clips the animation list names for the body) and the
        // hero's collider on the Player layer.
        { "Knight_Body", new string[] { "=" + ActorClips + " layer=Player m_Center=0:1:0 m_Size=1:2:1" } },
        { "Archer_Body", new string[] { "=" + ActorClips + " layer=Player m_Center=0:1:0 m_Size=1:2:1" } },
        // A fallen hero's ghost (ActorController.SetDeathGhostMode), the model a view plays when the hero is down.
        { "PC_ghost", new string[] { "=Animation+AnimationAgent" } },
        // The recruit confirm view: its animation (a clip a layout, whose end shows the description), and the class, skill and item icons, the price and the rank stars of its hero's description (with and without a wing).
        { "View_RecruitConfirm", new string[] { "aniAgent=Animation+AnimationAgent m_Animations=card_select:1:OnAniEvent_UIAnimationEnd,card_gamble:1:OnAniEvent_UIAnimationEnd",
            "avatarDescription/boyd_WithWing/itemDescription=", "avatarDescription/boyd_NoWing/itemDescription=",
            "avatarDescription/boyd_WithWing/itemDescription/IconSprite=UISprite", "avatarDescription/boyd_NoWing/itemDescription/IconSprite=UISprite",
            "avatarDescription/boyd_WithWing/itemDescription=Unit_IconItem_WithName IconSprite=./avatarDescription/boyd_WithWing/itemDescription/IconSprite",
            "avatarDescription/boyd_NoWing/itemDescription=Unit_IconItem_WithName IconSprite=./avatarDescription/boyd_NoWing/itemDescription/IconSprite",
            "avatarDescription/boyd_WithWing/classType=", "avatarDescription/boyd_NoWing/classType=", "avatarDescription/boyd_WithWing/skillDescription=", "avatarDescription/boyd_NoWing/skillDescription=",
            "avatarDescription/boyd_WithWing/classType/IconSprite=UISprite", "avatarDescription/boyd_NoWing/classType/IconSprite=UISprite",
            "avatarDescription/boyd_WithWing/skillDescription/IconSprite=UISprite", "avatarDescription/boyd_NoWing/skillDescription/IconSprite=UISprite",
            "avatarDescription/boyd_WithWing/priceMgr=", "avatarDescription/boyd_WithWing/priceMgr/spriteGem=UISprite", "avatarDescription/boyd_WithWing/priceMgr/spriteGold=UISprite", "avatarDescription/boyd_WithWing/priceMgr/textGem=UILabel", "avatarDescription/boyd_WithWing/priceMgr/textGold=UILabel",
            "avatarDescription/boyd_WithWing/priceMgr=PriceMgr spriteGem=spriteGem spriteGold=spriteGold textGem=textGem textGold=textGold",
            "avatarDescription/boyd_NoWing/priceMgr=", "avatarDescription/boyd_NoWing/priceMgr/spriteGem=UISprite", "avatarDescription/boyd_NoWing/priceMgr/spriteGold=UISprite", "avatarDescription/boyd_NoWing/priceMgr/textGem=UILabel", "avatarDescription/boyd_NoWing/priceMgr/textGold=UILabel",
            "avatarDescription/boyd_NoWing/priceMgr=PriceMgr spriteGem=spriteGem spriteGold=spriteGold textGem=textGem textGold=textGold",
            "avatarDescription/boyd_WithWing/rankStarMgr=RankStar stars=Star,Star,Star,Star,Star", "avatarDescription/boyd_NoWing/rankStarMgr=RankStar stars=Star,Star,Star,Star,Star",
            "avatarDescription/boyd_WithWing/classType=Unit_IconClassType IconSprite=./avatarDescription/boyd_WithWing/classType/IconSprite",
            "avatarDescription/boyd_NoWing/classType=Unit_IconClassType IconSprite=./avatarDescription/boyd_NoWing/classType/IconSprite",
            "avatarDescription/boyd_WithWing/skillDescription/textSkillName=UILabel", "avatarDescription/boyd_WithWing/skillDescription/textSkillDescription=UILabel",
            "avatarDescription/boyd_WithWing/skillDescription=Unit_IconSkill_Ex IconSprite=./avatarDescription/boyd_WithWing/skillDescription/IconSprite textSkillName=textSkillName textSkillDescription=textSkillDescription",
            "avatarDescription/boyd_NoWing/skillDescription/textSkillName=UILabel", "avatarDescription/boyd_NoWing/skillDescription/textSkillDescription=UILabel",
            "avatarDescription/boyd_NoWing/skillDescription=Unit_IconSkill_Ex IconSprite=./avatarDescription/boyd_NoWing/skillDescription/IconSprite textSkillName=textSkillName textSkillDescription=textSkillDescription",
            "=View_RecruitConfirm" } },
        // An armor worn takes the body's place, with the body's animation.
        { "LeatherArmor", new string[] { "=Animation+AnimationAgent" } },
        { "Card_Recruit", new string[] { "=Card_Recruit+UICheckbox activeMessage=OnSelect_Hero clickMessage=OnClick_Hero" } },
        // The world map: its views (hero choice, the map with its table of areas, an area's scenario with its talk box's
        // text, an area without one with its enter buttons), its info bar (slid open and shut by its two tweens), its cleared dungeon missions' icon
        // and its areas' button.
        { "View_WorldMap", new string[] { "HeroSelect=",
            "HeroSelect/Hero1=HeroDescription+UICheckbox ID=1 startsChecked=False activeMessage=OnSelect_Hero eventReceiver=./HeroSelect", "HeroSelect/Hero2=HeroDescription+UICheckbox ID=2 startsChecked=False activeMessage=OnSelect_Hero eventReceiver=./HeroSelect",
            "HeroSelect/Hero3=HeroDescription+UICheckbox ID=3 startsChecked=False activeMessage=OnSelect_Hero eventReceiver=./HeroSelect", "HeroSelect/Hero4=HeroDescription+UICheckbox ID=4 startsChecked=False activeMessage=OnSelect_Hero eventReceiver=./HeroSelect",
            "HeroSelect/Hero5=HeroDescription+UICheckbox ID=5 startsChecked=False activeMessage=OnSelect_Hero eventReceiver=./HeroSelect", "HeroSelect/Hero6=HeroDescription+UICheckbox ID=6 startsChecked=False activeMessage=OnSelect_Hero eventReceiver=./HeroSelect",
            "HeroSelect=View_WorldMap_HeroSelect UnitID=View_WorldMap_HeroSelect UnitType=View arrayHeroPos=./HeroSelect/Hero1,./HeroSelect/Hero2,./HeroSelect/Hero3,./HeroSelect/Hero4,./HeroSelect/Hero5,./HeroSelect/Hero6 arrayHeroObjects=./HeroSelect/Hero1,./HeroSelect/Hero2,./HeroSelect/Hero3,./HeroSelect/Hero4,./HeroSelect/Hero5,./HeroSelect/Hero6 arrayHeroDescription=./HeroSelect/Hero1,./HeroSelect/Hero2,./HeroSelect/Hero3,./HeroSelect/Hero4,./HeroSelect/Hero5,./HeroSelect/Hero6",
            "Map=View_WorldMap_Map UnitID=View_WorldMap_Map UnitType=View", "Map/Table=UITable",
            "Map/Table/Areas=AddWorldmapObjectByTable prefabWorldmapObject=WorldMap_Object eventTarget=./ EventObject=./",
            "Scenario=View_WorldMap_Scenario UnitID=View_WorldMap_Scenario UnitType=View", "Scenario/ScenarioMgr/groupTalkBox/moverMgr=LabelMoverMgr",
            "Scenario/ScenarioMgr/groupTalkBox/moverMgr/label=UILabel", "Scenario/ScenarioMgr/groupTalkBox/moverMgr=LabelMoverMgr label=label",
            "Area=View_WorldMap_Normal UnitType=View", "Area/Btn_Single=UIButtonMessage target=./ functionName=OnClick_EnterField",
            "Area/Btn_Multi=UIButtonMessage target=./ functionName=OnClick_EnterField",
            "viewTownInfobar=TweenPosition tweenGroup=100", "viewTownInfobar=TweenScale tweenGroup=200", "viewTownInfobar=TweenMoveMgr",
            "MissionClearIconMgr=DungeonMissionClearIconMgr prefabIcon=DungeonMissionIcon",
            "=View_WorldMap m_Views=./HeroSelect,./Map,./Scenario,./Area mainTable=./Map/Table" } },
        { "DungeonMissionIcon", new string[] { "=Unit_IconDungeonMission+UIButtonMessage" } },
        // The goblin chief (area 202's scenario shows it) and the mobs: a model carries its animation and its collider on the NonPlayer layer.
        { "GoblinChief", new string[] { "=" + ActorClips + " layer=NonPlayer m_Center=0:1:0 m_Size=1:2:1" } },
        { "Slime", new string[] { "=" + ActorClips + " layer=NonPlayer m_Center=0:0.5:0 m_Size=1:1:1" } }, { "Goblin", new string[] { "=" + ActorClips + " layer=NonPlayer m_Center=0:1:0 m_Size=1:2:1" } },
        { "WorldMap_Object", new string[] { "=WorldMap_Object+UIButtonMessage+BoxCollider functionName=OnClick_WorldMapObject prefabEffectObject=AreaOpenEffect" } },
        { "AreaOpenEffect", new string[] { "=Animation+AnimationAgent" } },
        { "View_Popup_DungeonMap", new string[] { "=View_Popup_DungeonMap prefabBossImage=DungeonMap_Boss" } },
        // The friend list's tabs: the ranking, the add list, the invite list (View_NewFriend.eTAB.FRIEND_CALL). A ranking card is a
        // button telling the list (View_New_Friend_Rank sets the target); its energy and friend-mark buttons tell the card.
        { "View_NewFriend", new string[] { "View_New_Friend_Rank=View_New_Friend_Rank UnitID=View_New_FriendRank UnitType=View prefabRankUnit=Unit_NewFriend_Rank",
            "View_New_Friend_Add=View_New_Friend_Add UnitType=View prefabNote=Unit_NewFriend_Edit",
            "View_New_Friend_Invite=View_New_Friend_Invite UnitID=View_New_FriendInvite UnitType=View prefabNote=Unit_NewFriend_Invite",
            "=View_NewFriend+UIPanel m_Views=./View_New_Friend_Rank,./View_New_Friend_Add,./View_New_Friend_Invite" } },
        { "Unit_NewFriend_Rank", new string[] { "energyButtonMgr=UIButtonMessage target=./ functionName=OnClick_Energy",
            "realFriendOn=UIButtonMessage target=./ functionName=OnClick_ToggleFriend",
            "realFriendOff=UIButtonMessage target=./ functionName=OnClick_ToggleFriend",
            "=Unit_NewFriend_Rank+UIButtonMessage functionName=OnClick_Friend" } },
        { "View_NoteBox", new string[] { "View_NoteBox_Recv=View_NoteBox_Recv UnitType=View prefabNote=NoteBox_Note", "=View_MultiViewBase+UIPanel m_Views=./View_NoteBox_Recv" } },
        // A board line: a body for a friend's note and one for the owner's.
        { "Line_Note", new string[] { "FriendPart=NoteBody_Base", "MyPart=NoteBody_Base", "=Line_Note" } },
        // The gift workshop: its tabs choose, by gem, by materials (View_Gift_Select, View_Gift_Main twice).
        { "View_Gift", new string[] { "View_Gift_Select=View_Gift_Select UnitType=View",
            "View_Gift_Gem=View_Gift_Main UnitType=View prefabMaterialItem=Item_ForgeTarget",
            "View_Gift_Item=View_Gift_Main UnitType=View prefabMaterialItem=Item_ForgeTarget",
            "Tabs=",
            "Tabs/Tab1=UICheckbox startsChecked=False radioButtonRoot=./Tabs eventReceiver=./ activeMessage=OnChange_Tab",
            "Tabs/Tab2=UICheckbox startsChecked=False radioButtonRoot=./Tabs eventReceiver=./ activeMessage=OnChange_Tab",
            "Tabs/Tab3=UICheckbox startsChecked=False radioButtonRoot=./Tabs eventReceiver=./ activeMessage=OnChange_Tab",
            "=View_MultiViewBase+UIPanel m_Views=./View_Gift_Select,./View_Gift_Gem,./View_Gift_Item m_Tabs=./Tabs/Tab1,./Tabs/Tab2,./Tabs/Tab3" } },
        // The invite messages' popup: each message row is a button (the popup points it at itself).
        { "View_Popup_InviteMessage", new string[] { "=View_Popup_InviteMessage prefabMessageUnit=Unit_InviteMessage" } },
        { "Unit_InviteMessage", new string[] { "=Unit_InviteMessage+UIButtonMessage" } },
        // The dungeon's friend window slides in (its tween tells it when it is in place), holding the help list; a friend's card
        // is a button (the list points it at itself).
        { "View_Friend", new string[] { "View_Friend_KaKao_Help=View_Friend_KaKao_Help UnitID=View_Friend_Help UnitType=View prefabListItem=FriendCard_KaKao_Help",
            "=View_Friend+TweenPosition+UIPanel" } },
        { "FriendCard_KaKao_Help", new string[] { "=FriendCard_KaKao_Help+UIButtonMessage functionName=OnClick_Friend" } },
        // The left bar's windows: an inventory item or a mission card is a checkbox telling its view; the friend list's panel refreshes.
        { "View_DungeonInventory", new string[] { "=View_DungeonInventory PrefabItem=DungeonInventory_Item" } },
        { "DungeonInventory_Item", new string[] { "=Unit_IconItem_WithName+UICheckbox startsChecked=False activeMessage=OnSelect_InventoryItem" } },
        { "View_DungeonMission", new string[] { "=View_DungeonMission PrefabMissionCard=DungeonMission_Card" } },
        { "DungeonMission_Card", new string[] { "=Card_Mission+UICheckbox startsChecked=False activeMessage=OnSelect_Mission" } },
        { "View_Dungeon_Friend_Help", new string[] { "=View_Dungeon_Friend_Help+UIPanel prefabListItem=FriendCard_KaKao_Help" } },
        // The emotion picker's buttons: an icon with its name, telling the picker its emotion.
        { "View_ActorStatusBar", new string[] { "View_ActorStatusBar_Hero=View_ActorStatusBar_Hero UnitID=View_ActorStatusBar_Hero UnitType=View",
            "View_ActorStatusBar_User=View_ActorStatusBar_User UnitID=View_ActorStatusBar_User UnitType=View", "=View_ActorStatusBar" } },
        { "View_DungeonEmotion", new string[] { "=View_DungeonEmotion PrefabItem=Icon_Emotion" } },
        { "Icon_Emotion", new string[] { "Name=UILabel", "=Unit_IconBase+UIButtonDataMessage functionName=OnClick_Emotion" } },
        { "SkillButton", new string[] { "AllLock=UISprite", "ReservedAni=Animation+AnimationAgent", "=SkillButton+UIButtonMessage Sprite_AllLock=AllLock reservedAniAgent=ReservedAni functionName=OnClick_Skill" } },
        { "NameCard_Hero", new string[] { "=View_NameCard+Base_ObjectFollowUI" } },
        { "NameCard_Monster", new string[] { "=View_NameCard" } },
        { "NameCard_User", new string[] { "=View_NameCard" } }, { "NameCard_Friend", new string[] { "=View_NameCard" } },
        // An arena's plates: the LP gauge and the kills besides, the hero's following it.
        { "NameCard_PvP_Hero", new string[] { "=View_NameCard_PvP+Base_ObjectFollowUI prefabBuffIcon=Unit_IconBuffMgr" } },
        { "NameCard_PvP_MyTeam", new string[] { "=View_NameCard_PvP prefabBuffIcon=Unit_IconBuffMgr" } }, { "NameCard_PvP_EnemyTeam", new string[] { "=View_NameCard_PvP prefabBuffIcon=Unit_IconBuffMgr" } },
        { "View_Option", new string[] { "obj_Logout_Guest=",
            "obj_Logout_Guest/Button=UISlicedSprite",
            "obj_Logout_Guest/Icon=UISprite",
            "obj_Logout_Guest/Label=UILabel",
            // Its switches: each slider tells the view its change and its release.
            "sliderBGM=UISlider eventReceiver=./ functionName=OnSliderChange_BGM", "sliderSound=UISlider eventReceiver=./ functionName=OnSliderChange_Sound",
            "sliderAddFriend=UISlider eventReceiver=./ functionName=OnSliderChange_AddFriend", "sliderGraphicQuality=UISlider eventReceiver=./ functionName=OnSliderChange_GraphicQuality",
            "sliderInvite=UISlider eventReceiver=./ functionName=OnSliderChange_Invite", "sliderPush=UISlider eventReceiver=./ functionName=OnSliderChange_Push",
            "=View_Option" } },
        // The shop: its category tabs (a box an ID, CATEGORY_TYPE's recommended to function: the view makes an item view a box),
        // its item view, the view's tabs and item icons.
        { "View_Shop", new string[] { "Money=View_TownInfoBar", "Tabs=",
            "Tabs/Tab1=UICheckbox ID=4 startsChecked=False activeMessage=OnChange_Tab eventReceiver=./ radioButtonRoot=./Tabs",
            "Tabs/Tab2=UICheckbox ID=5 startsChecked=False activeMessage=OnChange_Tab eventReceiver=./ radioButtonRoot=./Tabs",
            "Tabs/Tab3=UICheckbox ID=6 startsChecked=False activeMessage=OnChange_Tab eventReceiver=./ radioButtonRoot=./Tabs",
            "Tabs/Tab4=UICheckbox ID=7 startsChecked=False activeMessage=OnChange_Tab eventReceiver=./ radioButtonRoot=./Tabs",
            "Tabs/Tab5=UICheckbox ID=8 startsChecked=False activeMessage=OnChange_Tab eventReceiver=./ radioButtonRoot=./Tabs",
            "=View_Shop PrefabView=View_ShopItems" } },
        { "View_ShopItems", new string[] { "=View_ShopItems UnitType=View PrefabItemIcon=Shop_ItemUnit PrefabTab2=Shop_SecondTab" } },
        // A shop item's price: the gold, gem and cash parts each hold their label.
        { "Shop_ItemUnit", new string[] { "objGold=", "objGold/TextGold=UILabel", "objGem=", "objGem/TextGem=UILabel", "objCash=", "objCash/Price=UILabel",
            "=Shop_ItemUnit+UICheckbox activeMessage=OnSelect_Item TextGold=./objGold/TextGold TextGem=./objGem/TextGem" } },
        { "Shop_SecondTab", new string[] { "=Shop_SecondTab+UICheckbox+UICheckboxMessage functionName=OnSelect_Tab2" } },
        { "ItemIconStepBG", new string[] { "=Unit_IconItem_StepBG" } },
        // The produce list's rows, the random box's effect, the storage's and the enchant view's item icons and item popups (with their socket icons).
        { "View_ProduceList_Posion", new string[] { "Btn_Produce_On=UIButtonMessage target=./ functionName=OnClick_Produce",
            "=View_ProduceList_Posion PrefabProduct=ProduceList_Item_Name PrefabMaterial=MaterialList_Item" } },
        { "View_ProduceList_Item", new string[] { "Btn_Produce_On=UIButtonMessage target=./ functionName=OnClick_Produce", "=View_ProduceList_Item" } },
        { "ProduceList_Item_Name", new string[] { "=ProduceList_Item_Name+UIButton_GridFocus" } },
        // The random box's roulette: its default clip plays by itself, and its end lets the dialog close.
        { "Unit_RandomBoxEffect_Roulette", new string[] { "=Unit_RandomBoxEffect_Roulette+Animation+AnimationAgent m_Clip=Gacha_Roulette:3:OnAniEvent_UIAnimationEnd" } },
        { "Inventory_ItemUnit", new string[] { "socketIconMgr/iconMgr=ItemSocketIconMgr_GridType prefabIcon=Unit_IconBuffMgr", "=Inventory_ItemUnit+UICheckbox startsChecked=False" } },
        { "Item_ForgeTarget", new string[] { "socketMgr/iconMgr=ItemSocketIconMgr_GridType prefabIcon=Unit_IconBuffMgr", "=Item_ForgeTarget+UICheckbox startsChecked=False activeMessage=OnSelect_Item clickMessage=OnDoubleCheck_Item" } },
        { "ItemUnit_Simulation", new string[] { "socketIconMgr=ItemSocketIconMgr_GridType prefabIcon=Unit_IconBuffMgr gridIcon=./socketIconMgr", "=ItemUnit_Simulation+UICheckbox startsChecked=False" } },
        // The item box (the random box's result): its popup's socket icons and their grid.
        // The count box: its gauge tells the view its change (the count's label follows the "+" and "-").
        { "View_MB_CountGauge", new string[] { "ProgressBar=UISlider eventReceiver=./ functionName=OnSliderChange", "=View_MB_CountGauge" } },
        { "View_MB_ItemInfo", new string[] { "itemMgr/socketMgr/iconMgr=ItemSocketIconMgr_GridType prefabIcon=Unit_IconBuffMgr gridIcon=./itemMgr/socketMgr/iconMgr", "=View_MB_ItemInfo" } },
        // The enchant's success box: the enchanted item's popup, with its socket icons as the item box's.
        { "View_MB_EnchantSuccess", new string[] { "itemMgr/socketMgr/iconMgr=ItemSocketIconMgr_GridType prefabIcon=Unit_IconBuffMgr gridIcon=./itemMgr/socketMgr/iconMgr", "=View_MB_EnchantSuccess" } },
        { "ItemPopupDescriptionMgr", new string[] { "socketMgr/iconMgr=ItemSocketIconMgr_GridType prefabIcon=Unit_IconBuffMgr", "btnEnchant=UIButtonMessage", "=ItemPopupDescriptionMgr" } },
        { "ItemPopupDescriptionMgr_Inventory", new string[] { "socketMgr/iconMgr=ItemSocketIconMgr_GridType prefabIcon=Unit_IconBuffMgr", "=ItemPopupDescriptionMgr_Inventory" } },
        { "Card_Mission", new string[] { "=Card_Mission+UIButtonMessage" } },
        // A mission's view: its goals' icons and its reward's; the mission-complete and daily bonus popups show a reward the same way.
        { "View_MissionUI", new string[] { "missionRewardMgr=MissionRewardMgr prefabItemIcon=RewardItemUnit_Item prefabXpIcon=RewardItemUnit_Point prefabGoldIcon=RewardItemUnit_Point prefabGemIcon=RewardItemUnit_Point",
            "=View_MissionUI prefabGoalIcon=Icon_Goal" } },
        { "View_Popup_MissionComplete", new string[] { "missionRewardMgr=MissionRewardMgr prefabItemIcon=RewardItemUnit_Item prefabXpIcon=RewardItemUnit_Point prefabGoldIcon=RewardItemUnit_Point prefabGemIcon=RewardItemUnit_Point",
            "=View_Popup_MissionComplete" } },
        // The house's card-style window: its storage tab (the item list, the item icons, the item popup, and the grid of the
        // item kinds, a cell a kind in ITEM_UI_KIND's order, whose tap focuses it).
        { "View_House_CardStyle", new string[] { "Items=View_House_Items UnitType=View PrefabItemIcon=Inventory_ItemUnit prefabItemPopup=ItemPopupDescriptionMgr_Inventory",
            "Items/Grid_SelectPart=UIGrid",
            "Items/Grid_SelectPart/Equipment=UIButton_GridFocus ID=1 targetGrid=./Items/Grid_SelectPart",
            "Items/Grid_SelectPart/Wing=UIButton_GridFocus ID=2 targetGrid=./Items/Grid_SelectPart",
            "Items/Grid_SelectPart/Potion=UIButton_GridFocus ID=3 targetGrid=./Items/Grid_SelectPart",
            "Items/Grid_SelectPart/Ville=UIButton_GridFocus ID=4 targetGrid=./Items/Grid_SelectPart",
            "Items/Grid_SelectPart/Crop=UIButton_GridFocus ID=5 targetGrid=./Items/Grid_SelectPart",
            "Items/Grid_SelectPart/Special=UIButton_GridFocus ID=6 targetGrid=./Items/Grid_SelectPart",
            "Tab1=UICheckbox startsChecked=False activeMessage=OnChange_Tab eventReceiver=./ radioButtonRoot=./",
            "=View_House_CardStyle m_Views=./Items m_Tabs=./Tab1" } },
        { "View_Popup_DailyBonus", new string[] { "Day1=DailyBonus_Day dayIndex=1", "Day2=DailyBonus_Day dayIndex=2 prefabItem=Unit_IconItem", "=View_Popup_DailyBonus" } },
    };

    /// <summary>The root a list is being made under ("./path" in a field's value is the object at that path below it).</summary>
    private static GameObject ms_MakeRoot;
    private static Assembly ms_GameAssembly;
    private static bool ms_Hooked;

    public static Assembly GameAssembly
    {
        get
        {
            if (ms_GameAssembly == null)
            {
                ms_GameAssembly = Assembly.Load("Game");
            }
            return ms_GameAssembly;
        }
    }

    /// <summary>Opens the first scene; the levels the code loads later come in through PlayerLoop.LevelLoaded. The start
    /// arguments are the host's settings: "--level Main|Patch" (Patch: the start of a phone build, its version check and
    /// patch before Main) and "--platform desktop|Android|iPhone"; a desktop's Main by default.</summary>
    public static void Start(params string[] args)
    {
        string level = FirstLevel;
        PlayerLoop.Platform = RuntimePlatform.WindowsPlayer;
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--level")
            {
                level = args[i + 1];
            }
            else if (args[i] == "--platform")
            {
                PlayerLoop.Platform = args[i + 1] == "Android" ? RuntimePlatform.Android : args[i + 1] == "iPhone" ? RuntimePlatform.IPhonePlayer : RuntimePlatform.WindowsPlayer;
            }
        }
        if (!ms_Hooked)
        {
            PlayerLoop.LevelLoaded += OnLevelLoaded;
            PlayerLoop.PrefabMade += OnPrefabMade;
            ms_Hooked = true;
        }
        Application.LoadLevel(level);
    }

    private static void OnLevelLoaded(string name, bool additive)
    {
        string[] objects;
        if (!Levels.TryGetValue(name, out objects))
        {
            Debug.Log("Player: level " + name + " has no root script here");
            return;
        }
        Make("level " + name, objects, null);
    }

    private static void OnPrefabMade(string name, GameObject prefab)
    {
        string[] objects;
        if (Prefabs.TryGetValue(name, out objects))
        {
            Make("prefab " + name, objects, prefab);
        }
    }

    /// <summary>Makes the objects of a list (see Levels) under the root (made from the last entry when null), each
    /// at once under its parent, then the root's scripts, so each script wakes with its children in place.</summary>
    private static void Make(string where, string[] objects, GameObject root)
    {
        GameObject outer = ms_MakeRoot;
        int last = objects.Length - 1;
        if (root == null)
        {
            root = new GameObject(Path(objects[last]).Substring(Path(objects[last]).LastIndexOf('/') + 1));
        }
        ms_MakeRoot = root;
        GameObject[] made = new GameObject[objects.Length];
        string[] paths = new string[objects.Length];
        for (int i = 0; i <= last; i++)
        {
            paths[i] = Path(objects[i]);
            if (i == last)
            {
                made[i] = root;
            }
            else if (root.transform.Find(paths[i]) != null)
            {
                // an object the root's script was already given (a wired field): the entry fills it
                made[i] = root.transform.Find(paths[i]).gameObject;
            }
            else
            {
                int slash = paths[i].LastIndexOf('/');
                int parent = slash < 0 ? -1 : Array.IndexOf(paths, paths[i].Substring(0, slash));
                made[i] = new GameObject(paths[i].Substring(slash + 1));
                made[i].transform.parent = parent < 0 ? root.transform : made[parent].transform;
            }
            string[] words = objects[i].Split(' ');
            string[] scripts = words[0].Substring(words[0].IndexOf('=') + 1).Split(new char[] { '+' }, StringSplitOptions.RemoveEmptyEntries);
            List<Component> components = new List<Component>();
            foreach (string typeName in scripts)
            {
                Type type = FindType(typeName);
                if (type == null || !typeof(Component).IsAssignableFrom(type))
                {
                    Debug.LogError("Player: " + where + ": no script " + typeName);
                    continue;
                }
                components.Add(made[i].GetComponent(type) ?? made[i].AddComponent(type));
            }
            for (int w = 1; w < words.Length; w++)
            {
                string[] fieldValue = words[w].Split(new char[] { '=' }, 2);
                if (fieldValue[0] == "active")
                {
                    made[i].SetActive(bool.Parse(fieldValue[1]));
                    continue;
                }
                if (fieldValue[0] == "tiles")
                {
                    // a facility model's collider: a box over its N by N tiles (a unit a tile), a unit high
                    Mesh mesh = new Mesh();
                    float n = float.Parse(fieldValue[1]);
                    mesh.bounds = new Bounds(new Vector3(0f, 0.5f, 0f), new Vector3(n, 1f, n));
                    made[i].GetComponent<MeshCollider>().sharedMesh = mesh;
                    continue;
                }
                if (fieldValue[0] == "layer" || fieldValue[0] == "tag")
                {
                    // the object's layer (by name) or tag, as the editor sets them
                    if (fieldValue[0] == "layer") made[i].layer = LayerMask.NameToLayer(fieldValue[1]); else made[i].tag = fieldValue[1];
                    continue;
                }
                if (!SetField(components, fieldValue[0], fieldValue[1]))
                {
                    Debug.LogError("Player: " + where + ": no field " + words[w]);
                }
            }
        }
        ms_MakeRoot = outer;
    }

    /// <summary>An entry's object path: before its '=', else its first script's name.</summary>
    private static string Path(string entry)
    {
        string first = entry.Split(' ')[0];
        int eq = first.IndexOf('=');
        return eq < 0 ? first.Split('+')[0] : first.Substring(0, eq);
    }

    /// <summary>Sets a field the editor would have set, on the first of the scripts that has it.</summary>
    private static bool SetField(List<Component> components, string field, string value)
    {
        foreach (Component c in components)
        {
            FieldInfo info = c.GetType().GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            if (info != null && typeof(Component).IsAssignableFrom(info.FieldType) && !value.StartsWith("/") && !value.StartsWith("./"))
            {
                // A component field: the one of that type on the child of that name (a path from '/': see Parse).
                Transform child = c.transform.Find(value);
                info.SetValue(c, child == null ? null : child.GetComponent(info.FieldType));
                return true;
            }
            if (info != null)
            {
                info.SetValue(c, Parse(info.FieldType, value));
                return true;
            }
        }
        return false;
    }

    /// <summary>A value as the editor keeps it: enums and numbers by text, a GameObject (or a component) as the prefab of that
    /// name or, starting with '/', the scene object at that path, or with './', the object at that path below the root being made (its component of that type), an array as its elements (comma between them), an animation clip as its name, length and end event's function, a plain class or struct (a Vector3) as its fields in order (colon between).</summary>
    private static object Parse(Type type, string value)
    {
        if (type.IsEnum)
        {
            return Enum.Parse(type, value);
        }
        if (type == typeof(GameObject))
        {
            return value.StartsWith("/") ? Find(value) : value.StartsWith("./") ? ms_MakeRoot.transform.Find(value.Substring(2)).gameObject : Resources.Load(value, typeof(GameObject));
        }
        if (typeof(Component).IsAssignableFrom(type))
        {
            GameObject asset = value.StartsWith("/") ? Find(value) : value.StartsWith("./") ? ms_MakeRoot.transform.Find(value.Substring(2)).gameObject : (GameObject)Resources.Load(value, typeof(GameObject));
            return asset.GetComponent(type) ?? asset.AddComponent(type);
        }
        if (type == typeof(AnimationClip))
        {
            // A clip as "name:length:function": it runs for its length (seconds), and its event at the end calls the function (none without one).
            string[] parts = value.Split(':');
            AnimationClip clip = new AnimationClip();
            clip.name = parts[0];
            clip.length = float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture);
            clip.events = parts.Length > 2 ? new AnimationEvent[] { new AnimationEvent { time = clip.length, functionName = parts[2] } } : new AnimationEvent[0];
            return clip;
        }
        if (type.IsArray)
        {
            string[] items = value.Split(',');
            Array array = Array.CreateInstance(type.GetElementType(), items.Length);
            for (int i = 0; i < items.Length; i++)
            {
                array.SetValue(Parse(type.GetElementType(), items[i]), i);
            }
            return array;
        }
        if ((type.IsClass && type != typeof(string)) || (type.IsValueType && !type.IsPrimitive))
        {
            object o = Activator.CreateInstance(type);
            string[] parts = value.Split(':');
            FieldInfo[] fields = type.GetFields(BindingFlags.Public | BindingFlags.Instance);
            for (int i = 0; i < parts.Length && i < fields.Length; i++)
            {
                fields[i].SetValue(o, Parse(fields[i].FieldType, parts[i]));
            }
            return o;
        }
        return Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>A script type by name: the Game assembly's, else NGUI's or Unity's.</summary>
    private static Type FindType(string typeName)
    {
        Type type = GameAssembly.GetType(typeName);
        if (type != null)
        {
            return type;
        }
        foreach (Assembly assembly in new Assembly[] { typeof(UICamera).Assembly, typeof(GameObject).Assembly })
        {
            type = assembly.GetType(typeName) ?? assembly.GetType("UnityEngine." + typeName);
            if (type != null)
            {
                return type;
            }
        }
        return null;
    }

    /// <summary>The object at the hierarchy path (root/child/...), active or not. A step "name#N" is the N-th (from 1) of the
    /// same-named objects there; a step without one is the first that leads on.</summary>
    public static GameObject Find(string path)
    {
        return Find(new List<GameObject>(PlayerLoop.RootObjects()), path.Trim('/').Split('/'), 0);
    }

    private static GameObject Find(List<GameObject> level, string[] steps, int i)
    {
        int hash = steps[i].LastIndexOf('#');
        int n;
        string name = steps[i];
        if (hash < 0 || !int.TryParse(steps[i].Substring(hash + 1), out n))
        {
            n = 0;
        }
        else
        {
            name = steps[i].Substring(0, hash);
        }
        int seen = 0;
        foreach (GameObject go in level)
        {
            if (go.name != name || (n > 0 && ++seen != n))
            {
                continue;
            }
            GameObject found = i == steps.Length - 1 ? go : Find(Children(go), steps, i + 1);
            if (found != null || n > 0)
            {
                return found;
            }
        }
        return null;
    }

    private static List<GameObject> Children(GameObject go)
    {
        List<GameObject> children = new List<GameObject>();
        foreach (Transform child in go.transform)
        {
            children.Add(child.gameObject);
        }
        return children;
    }

    /// <summary>The object's hierarchy path; a name shared with others at its place carries its index ("name#N").</summary>
    public static string PathOf(GameObject go)
    {
        string path = null;
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            List<GameObject> level = t.parent == null ? new List<GameObject>(PlayerLoop.RootObjects()) : Children(t.parent.gameObject);
            List<GameObject> same = level.FindAll(o => o.name == t.name);
            string step = same.Count > 1 ? t.name + "#" + (same.IndexOf(t.gameObject) + 1) : t.name;
            path = path == null ? step : step + "/" + path;
        }
        return path;
    }

    /// <summary>The active objects, one path a line, each with its label's text or its slider's value ([0.00]-[1.00]); "(off)" where its collider is off (a tap is refused).</summary>
    public static string Screen()
    {
        StringBuilder sb = new StringBuilder();
        foreach (GameObject go in PlayerLoop.SceneObjects())
        {
            if (!go.activeInHierarchy)
            {
                continue;
            }
            sb.Append(PathOf(go));
            Collider collider = go.GetComponent<Collider>();
            if (collider != null && !collider.enabled)
            {
                sb.Append(" (off)");
            }
            UILabel label = go.GetComponent<UILabel>();
            if (label != null)
            {
                sb.Append(" \"").Append(label.text).Append('"');
            }
            UISlider slider = go.GetComponent<UISlider>();
            if (slider != null)
            {
                sb.Append(" [").Append(slider.sliderValue.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).Append(']');
            }
            sb.Append('\n');
        }
        return sb.ToString();
    }

    /// <summary>Whether the object is of the world (a collider on it or below, not under NGUI's root): a touch reaches it through the screen.</summary>
    private static bool IsWorld(GameObject go)
    {
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            if (t.GetComponent<UIRoot>() != null)
            {
                return false;
            }
        }
        return go.GetComponentsInChildren<Collider>().Length > 0;
    }

    /// <summary>A touch at the screen point of the world object's collider (through the main camera), moved by delta
    /// before it lifts when delta is not zero: a phone's finger for a tap, else the mouse. The frames after the command run it.</summary>
    private static string TouchWorld(GameObject go, string path, Vector2 delta)
    {
        Collider collider = null;
        foreach (Collider c in go.GetComponentsInChildren<Collider>())
        {
            if (c.enabled && c.gameObject.activeInHierarchy)
            {
                collider = c;
                break;
            }
        }
        if (collider == null || Camera.main == null)
        {
            return path + " can't be touched\n";
        }
        Vector3 point = VisiblePoint(collider);
        Vector2 from = new Vector2(point.x, point.y);
        if (delta != Vector2.zero)
        {
            PlayerLoop.QueueMouseDrag(from, from + delta);
        }
        else if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            PlayerLoop.QueueTouch(from);
        }
        else
        {
            PlayerLoop.QueueMouseClick(from);
        }
        return string.Empty;
    }

    /// <summary>A screen point of the collider that the camera's ray meets first (the part of it a person sees, not one
    /// behind another object), else its centre's.</summary>
    private static Vector3 VisiblePoint(Collider collider)
    {
        Bounds bounds = collider.bounds;
        // Its centre first, then points across it (a hero standing in front of a building, or in one just built over it, hides part of it).
        for (int i = 0; i < 27; i++)
        {
            Vector3 offset = new Vector3((i % 3 + 1) % 3 - 1, (i / 3 % 3 + 1) % 3 - 1, (i / 9 + 1) % 3 - 1) * 0.4f;
            Vector3 point = Camera.main.WorldToScreenPoint(bounds.center + Vector3.Scale(bounds.size, offset));
            RaycastHit hit;
            if (Physics.Raycast(Camera.main.ScreenPointToRay(point), out hit, float.PositiveInfinity, ~0) && hit.collider == collider)
            {
                return point;
            }
        }
        return Camera.main.WorldToScreenPoint(bounds.center);
    }

    /// <summary>Runs one command line (tap, type, drag, key, pause, screen, frames); returns what it prints.</summary>
    public static string Execute(string line, Action<int> runFrames)
    {
        string[] words = line.Trim().Split(new char[] { ' ' }, 2);
        string arg = words.Length > 1 ? words[1].Trim() : string.Empty;
        switch (words[0])
        {
            case "":
                return string.Empty;
            case "screen":
                return Screen();
            case "frames":
                int n;
                if (!int.TryParse(arg, out n))
                {
                    return "frames N\n";
                }
                runFrames(n);
                return string.Empty;
            case "tap":
            {
                // tap <path> <function>: a tap on the button the prefab would have wired there (its
                // UIButtonMessage calls the function on the object); prefabs are not written.
                string[] pathFunction = Find(arg) != null ? new string[] { arg } : arg.Split(new char[] { ' ' }, 2);
                GameObject go = Find(pathFunction[0]);
                if (go == null)
                {
                    return "no object " + pathFunction[0] + "\n";
                }
                if (IsWorld(go))
                {
                    return TouchWorld(go, pathFunction[0], Vector2.zero);
                }
                if (!UICamera.Tap(go))
                {
                    return pathFunction[0] + " can't be touched\n";
                }
                if (pathFunction.Length > 1)
                {
                    go.SendMessage(pathFunction[1].Trim(), go, SendMessageOptions.DontRequireReceiver);
                }
                return string.Empty;
            }
            case "drag":
            {
                // drag <path> <dx> <dy>: NGUI's drag on a widget, a mouse drag across the world from a world object.
                string[] pathDelta = arg.Split(' ');
                float dx, dy;
                if (pathDelta.Length != 3 || !float.TryParse(pathDelta[1], out dx) || !float.TryParse(pathDelta[2], out dy))
                {
                    return "drag <path> <dx> <dy>\n";
                }
                GameObject go = Find(pathDelta[0]);
                if (go == null)
                {
                    return "no object " + pathDelta[0] + "\n";
                }
                if (IsWorld(go))
                {
                    return TouchWorld(go, pathDelta[0], new Vector2(dx, dy));
                }
                return UICamera.Drag(go, new Vector2(dx, dy)) ? string.Empty : pathDelta[0] + " can't be touched\n";
            }
            case "key":
            {
                // key <name>: a key of the device (Unity's KeyCode; the phone's back key is Escape).
                KeyCode key;
                if (!Enum.TryParse(arg == "back" ? "Escape" : arg, true, out key))
                {
                    return "no key " + arg + "\n";
                }
                PlayerLoop.QueueKey(key);
                return string.Empty;
            }
            case "pause":
                // pause on|off: the application goes to the background and comes back.
                if (arg != "on" && arg != "off")
                {
                    return "pause on|off\n";
                }
                PlayerLoop.Pause(arg == "on");
                return string.Empty;
            case "type":
            {
                string[] pathText = arg.Split(new char[] { ' ' }, 2);
                GameObject go = Find(pathText[0]);
                if (go == null)
                {
                    return "no object " + pathText[0] + "\n";
                }
                if (!UICamera.IsTouchable(go))
                {
                    return pathText[0] + " can't be touched\n";
                }
                string text = pathText.Length > 1 ? pathText[1] : string.Empty;
                return UICamera.Type(go, text) ? string.Empty : pathText[0] + " takes no text\n";
            }
            default:
                return "commands: tap <path> [function], type <path> <text>, drag <path> <dx> <dy>, key <name>, pause on|off, screen, frames N, quit\n";
        }
    }
}
