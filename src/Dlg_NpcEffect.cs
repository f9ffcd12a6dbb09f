/*
 * Plays a boss intro: an effect prefab runs three animations, with a boss model and a talk box
 * between them. Show builds the effect, finds the boss anchor inside it, scales the anchor and
 * starts loading the boss model. Update waits until the model has loaded, then starts animation
 * step 0. The end of step 0 opens the talk box and starts the step 1 loop. When the talk box
 * reports its last message, step 2 runs, and its end closes the dialog. Hide destroys both objects
 * and, if the dialog was showing, switches the music back.
 */
using UnityEngine;
using ION.Share;
using ION.Rule;
using System;

public class Dlg_NpcEffect : MyUIUnit_DLG
{
    private const string posName = "Boss_Position";
    public GameObject prefabEffect;
    public GameObject posEffect;

    public ClickableTalkBox groupTalkBox;
    public int testKindIndex = 0;

    /// <summary>
    /// The effect object's AnimationAgent drives animation_step. It is not the boss model's agent.
    /// </summary>
    AnimationAgent aniAgent;
    GameObject effectObject;
    GameObject posNpc;
    
    /// <summary>
    /// Set after the model is created and cleared once its parts have finished loading, so the
    /// setup in Update runs once per model.
    /// </summary>
    bool bNpcObjectLoad;
    GameObject npcObject;

    /// <summary>
    /// Indices match the step numbers used by Start_Ani and AnimationEnd: 0 is played once, 1 loops
    /// while the talk box is open, and 2 is played once before closing.
    /// </summary>
    string[] animation_step = new string[] { "Dungeon_Boss_1_once", "Dungeon_Boss_2_loop", "Dungeon_Boss_3_once" };

    public override void Show()
    {
        base.Show();

        // Clear runs before CreateEffect so that a repeated Show does not leave an older effect or
        // model behind.
        Clear();
        CreateEffect();

        NGUITools.SetActive(groupTalkBox.gameObject, false);

        CDungeonStageText rUserData = (CDungeonStageText)UserData;
        if (rUserData == null)
            return;

        Vector3 vLocalScale = posNpc.transform.localScale;
        // A BossScale of 0 means the anchor gets unit scale. Otherwise the scale is applied
        // evenly, so a BossScale of 1.5 gives (1.5, 1.5, 1.5).
        if (rUserData.BossScale != 0)
        {
            vLocalScale.x = rUserData.BossScale;
            vLocalScale.y = rUserData.BossScale;
            vLocalScale.z = rUserData.BossScale;
        }
        else
        {
            vLocalScale = Vector3.one;
        }

        posNpc.transform.localScale = vLocalScale;

        CreateHero(rUserData.BossIndex);

        if (NGUI_Main.IsTest == false)
        {
            ION_GameSoundManager.This.StopMusic(ION_GameSoundManager.MUSIC_TYPE.MUSIC_BG, 0.0f);
            ION_GameSoundManager.PlaySoundOneshot_ForUI("Sound/BGM/Boss_Intro02");
        }
    }

    public override void Hide()
    {
        Clear();

        // The music and energy check are applied only when the dialog was visible, which keeps a
        // Hide on a hidden dialog from changing the music.
        if (IsShow)
        {
            if (ION_GameSoundManager.This != null)
            {
                ION_GameSoundManager.This.PlayMusic(ION_GameSoundManager.MUSIC_TYPE.MUSIC_BG, "Sound/BGM/Boss_Main", 0.0f);
            }

            UIHelper.CheckEnergyInDungeon();
        }

        base.Hide();
    }

    protected override void Update()
    {
        base.Update();

        if (bNpcObjectLoad == true)
        {
            // The model is positioned only after AllPartsLoadEnd. Its layer is taken from the
            // anchor so the UI camera renders it.
            GameActor rActor = npcObject.GetComponent<GameActor>();

            if (rActor.AllPartsLoadEnd == true)
            {
                NGUITools.SetLayer(npcObject, posNpc.layer);
                npcObject.transform.localPosition = Vector3.zero;
                npcObject.transform.localScale = Vector3.one;
                npcObject.transform.localRotation = Quaternion.identity;

                // This local agent belongs to the boss model and plays its TALK pose. Start_Ani
                // below uses the effect's agent field.
                AnimationAgent aniAgent = npcObject.GetComponentInChildren<AnimationAgent>();
                aniAgent.Animation_Play(AniType.TALK);

                bNpcObjectLoad = false;

                Start_Ani(0);
            }
        }
    }

    void CreateEffect()
    {
        effectObject = NGUITools.AddChild(posEffect, prefabEffect);
        aniAgent = effectObject.GetComponent<AnimationAgent>();
        aniAgent.animationEndDelegate = AnimationEnd;

        PositionByString rPosition = effectObject.GetComponent<PositionByString>();
        // The boss anchor is looked up by name inside the new effect. If it is not found, an error
        // is logged and the dialog is closed.
        if (rPosition.LookupPosition(posName, ref posNpc) == false)
        {
            CDebugRule.Error("Dlg_NpcEffect::CreateEffect() Error");
            Close();
        }
    }

    void Start_Ani(int step)
    {
        aniAgent.UIAnimation_Play(animation_step[step]);
    }

    void CreateHero(uint idxKind)
    {
        // 보스 npc모델
        uint figureIndex = UITableHelper.instance.GetFigureIndex_Mob(idxKind);
        // The model is parented to the anchor, but its transform is reset only in Update, after
        // loading has finished.
        npcObject = GameMain.ObjectFactory.CreateVisualCharacter(figureIndex);
        CDebugRule.Assert(string.Empty, npcObject != null);
        npcObject.transform.parent = posNpc.transform;

        bNpcObjectLoad = true;
    }

    void Clear()
    {
        if (npcObject != null)
        {
            UnityEngine.Object.Destroy(npcObject);
        }
        npcObject = null;

        if (effectObject != null)
        {
            UnityEngine.Object.Destroy(effectObject);
        }
        effectObject = null;
    }

    /// <summary>
    /// Runs when an effect animation ends. Ends that arrive after the dialog is hidden are ignored.
    /// Names not found in animation_step give -1 and do nothing, just as the end of step 1 does.
    /// Step 1 loops until OnMessageOver moves the sequence on.
    /// </summary>
    void AnimationEnd(string aniName)
    {
        if (IsShow == false)
            return;

        CDebugRule.Log(LOG_TYPE.DEBUG, "AnimationEnd() : " + aniName);

        int idxAni = Array.IndexOf(animation_step, aniName);

        switch (idxAni)
        {
            case 0:
                OpenTalkBox();
                Start_Ani(1);
                break;
            case 2:
                Close();
                break;
        }
    }

    void OpenTalkBox()
    {
        CDebugRule.Log(LOG_TYPE.DEBUG, "OpenTalkBox()");

        CDungeonStageText rUserData = (CDungeonStageText)UserData;
        if (rUserData == null)
            return;

        NGUITools.SetActive(groupTalkBox.gameObject, true);

        // The talk box gets the boss's actor name and all talk lines at once.
        string[] arrayMessages = rUserData.TalkList.ToArray();

        groupTalkBox.SetData(UITableHelper.instance.GetActorName(rUserData.BossIndex), arrayMessages);
    }

    /// <summary>
    /// Called when the talk box has no messages left. It hides the box and plays the last step,
    /// whose end closes the dialog.
    /// </summary>
    void OnMessageOver()
    {
        CDebugRule.Log(LOG_TYPE.DEBUG, "OnMessageOver()");

        NGUITools.SetActive(groupTalkBox.gameObject, false);

        Start_Ani(2);
    }
}
