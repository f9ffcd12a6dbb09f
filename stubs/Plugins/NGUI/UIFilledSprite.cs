// NGUI replacement: UIFilledSprite, a sprite shown only in part, by fillAmount (a cool-down dial, a gauge).
using UnityEngine;

public class UIFilledSprite : UISprite
{
    public override Type type { get { return Type.Filled; } }
}
