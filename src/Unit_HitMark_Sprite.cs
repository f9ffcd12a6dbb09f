/*
 * Sprite mark: sets an atlas sprite by name and fades it; both steps do nothing when no sprite is
 * assigned.
 */
using UnityEngine;

public class Unit_HitMark_Sprite : Unit_HitMark {

    public	UISprite		Sprite_Mark;
	
    //==================================================================================
    // 아틀라스의 이름으로 씀
    //==================================================================================
	public override void SetSprite(string spriteMame) {
        if ( null != Sprite_Mark ) {
			Sprite_Mark.spriteName = spriteMame;
			
			// 손바닥 하나 차이나는 거라서 대충 넣자.
			Sprite_Mark.UpdateUVs(true);
			// Resizes the widget to the new sprite's native pixel size, so each mark keeps its own
			// dimensions.
			Sprite_Mark.MakePixelPerfect();
        }
	}
	
	/// <summary>
	/// Sets alpha to the given ratio rather than subtracting from the current value.
	/// </summary>
	public override void DecreaseAlpha( float deltaAlpha ) {
		base.DecreaseAlpha(deltaAlpha);
		
		if ( null != Sprite_Mark ) {
			Color color = Sprite_Mark.color;
			color.a = deltaAlpha;
			Sprite_Mark.color = color;
		}
	}
}
