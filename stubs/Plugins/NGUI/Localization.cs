// NGUI replacement: Localization, the choice of language among the language files; a new choice is saved and every UI
// object is told to localize again (OnLocalize).
using UnityEngine;

public class Localization : MonoBehaviour
{
    static Localization mInst;

    /// <summary>
    /// The one Localization; made on first use when the scene has none.
    /// </summary>
    static public Localization instance
    {
        get
        {
            if (mInst == null)
            {
                mInst = Object.FindObjectOfType(typeof(Localization)) as Localization;

                if (mInst == null)
                {
                    GameObject go = new GameObject("_Localization");
                    DontDestroyOnLoad(go);
                    mInst = go.AddComponent<Localization>();
                }
            }
            return mInst;
        }
    }

    /// <summary>
    /// The language files, one per language, named after it.
    /// </summary>
    public TextAsset[] languages;

    public string startingLanguage = "English";

    string mLanguage;

    /// <summary>
    /// The chosen language (kept in the player preferences); setting it tells every UI object to localize.
    /// </summary>
    public string currentLanguage
    {
        get
        {
            if (string.IsNullOrEmpty(mLanguage))
            {
                mLanguage = PlayerPrefs.GetString("Language", startingLanguage);
            }
            return mLanguage;
        }
        set
        {
            if (mLanguage == value) return;

            mLanguage = value;
            PlayerPrefs.SetString("Language", mLanguage);
            UIRoot.Broadcast("OnLocalize", this);
        }
    }

    void Awake()
    {
        if (mInst == null)
        {
            mInst = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (mInst != this)
        {
            Destroy(gameObject);
        }
    }

    void OnDestroy()
    {
        if (mInst == this) mInst = null;
    }
}
