// NGUI replacement: UIAtlas, a texture with named sprite rectangles.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A set of named sprites cut from one material's texture.
/// </summary>
public class UIAtlas : MonoBehaviour
{
    /// <summary>
    /// One sprite of the atlas: its rectangle on the texture (outer) and the part that stretches (inner).
    /// </summary>
    [System.Serializable]
    public class Sprite
    {
        public string name = "Unity Bug";
        public Rect outer = new Rect(0f, 0f, 1f, 1f);
        public Rect inner = new Rect(0f, 0f, 1f, 1f);
    }

    [SerializeField] Material material;
    [SerializeField] List<Sprite> sprites = new List<Sprite>();

    public Material spriteMaterial
    {
        get { return material; }
        set
        {
            if (material != value)
            {
                material = value;
                MarkAsDirty();
            }
        }
    }

    /// <summary>
    /// The sprite of that name, or null when the atlas has none.
    /// </summary>
    public Sprite GetSprite(string name)
    {
        if (string.IsNullOrEmpty(name)) return null;

        for (int i = 0, imax = sprites.Count; i < imax; ++i)
        {
            Sprite s = sprites[i];
            if (s.name == name) return s;
        }
        return null;
    }

    /// <summary>
    /// Tells every sprite drawn from this atlas to rebuild (after the texture or a sprite rectangle changed).
    /// </summary>
    public void MarkAsDirty()
    {
        UISprite[] list = Object.FindObjectsOfType(typeof(UISprite)) as UISprite[];
        if (list == null) return;

        foreach (UISprite sp in list)
        {
            if (sp.atlas == this)
            {
                sp.UpdateUVs(true);
                sp.MarkAsChanged();
            }
        }
    }
}
