/*
 * A loading page that, on every Show, picks one of seven paired background and avatar icons before
 * the base page is shown.
 */
using UnityEngine;
using ION.Rule;

public class LoadingPage_Random : LoadingPage 
{
    public Unit_IconBase spriteAvatar;
    public Unit_IconBase spriteBG;

    uint[] avatars = new uint[]{
        (uint)EIconIndex.LOADING_RANDOM_AVATAR_1,
        (uint)EIconIndex.LOADING_RANDOM_AVATAR_2,
        (uint)EIconIndex.LOADING_RANDOM_AVATAR_3,
        (uint)EIconIndex.LOADING_RANDOM_AVATAR_4,
        (uint)EIconIndex.LOADING_RANDOM_AVATAR_5,
        (uint)EIconIndex.LOADING_RANDOM_AVATAR_6,
        (uint)EIconIndex.LOADING_RANDOM_AVATAR_7
    };
    
    uint[] BGs = new uint[]{
        (uint)EIconIndex.LOADING_RANDOM_BG_1,
        (uint)EIconIndex.LOADING_RANDOM_BG_2,
        (uint)EIconIndex.LOADING_RANDOM_BG_3,
        (uint)EIconIndex.LOADING_RANDOM_BG_4,
        (uint)EIconIndex.LOADING_RANDOM_BG_5,
        (uint)EIconIndex.LOADING_RANDOM_BG_6,
        (uint)EIconIndex.LOADING_RANDOM_BG_7
    };

    /// <summary>
    /// Random.Range with integer bounds excludes the upper bound, so the index runs from 0 to 6;
    /// this value must equal the length of both arrays.
    /// </summary>
    private const int randomMax = 7;

    public override void Show()
    {
        // The same index picks both icons, so a roll of 3 shows BG_4 with AVATAR_4.
        int index = Random.Range(0, randomMax);
        spriteBG.SetIconIndex(BGs[index], false);

        spriteAvatar.SetIconIndex(avatars[index], true);

        base.Show();
    }

    public override void Hide()
    {
        base.Hide();
    }
}
