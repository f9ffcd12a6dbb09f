using UnityEngine;

/// <summary>
/// Write-only; implementers take a HeroFaceView and expose no getter.
/// </summary>
public interface IHeroFaceView
{
    HeroFaceView FaceListMgr { set; }

}
