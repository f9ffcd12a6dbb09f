// NGUI replacement: UISlicedSprite, a sprite whose centre stretches while its borders keep their size.
using UnityEngine;

public class UISlicedSprite : UISprite
{
    public override Type type { get { return Type.Sliced; } }
}
