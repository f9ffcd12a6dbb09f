using UnityEngine;

/// <summary>
/// Marker component: IsLoadEnd turns true on its first Start, meaning the object has been loaded
/// and has started.
/// </summary>
public class LoadEnd : MonoBehaviour {

    private bool m_bLoadEnd;

    public bool IsLoadEnd {
        get {
            return m_bLoadEnd;
        }
    }

	// Use this for initialization
	void Start () {
        m_bLoadEnd = true;
	}
	
	// Update is called once per frame
	void Update () {
	}
}
