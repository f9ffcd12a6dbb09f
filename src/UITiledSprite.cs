using UnityEngine;

/// <summary>
/// NGUI's Sliced Sprite turned into a Tiled Sprite.
/// </summary>

[ExecuteInEditMode]
public class UITiledSprite : UISlicedSprite
{
	/// <summary>
	/// Only the reported type differs from the base; everything else is inherited unchanged.
	/// </summary>
	public override Type type { get { return Type.Tiled; } }
}
