/*
 * Collects a tile object's mesh renderers, including those of an inactive copy of
 * RotateObjectSource made in Awake, so that all of their render queues can be raised or restored
 * together. The copy is destroyed with this object, and an AnimationAgent present on the object
 * starts in IDLE.
 */
using System.Collections.Generic;
using ION.Rule;
using UnityEngine;

public class TileBaseObject : MonoBehaviour
{

    public static Color ms_DefaultColor = new Color(0.5882353f, 0.5882353f, 0.5882353f);

	public int W;
	public int H;
	public GameObject RotateObjectSource;
	public bool IsEnablesWalk = false;

	private GameObject m_RotateObject = null;

	public GameObject RotateObject
	{
		get { return m_RotateObject; }
		set { m_RotateObject = value; }
	}

	/// <summary>
	/// Filled once in Awake, so renderers added to the hierarchy later are left out.
	/// </summary>
	private List<MeshRenderer> m_Renderers = new List<MeshRenderer>();

	private void OnDestroy()
	{
		Destroy(m_RotateObject);
	}

	// Use this for initialization
	void Awake()
	{
		MeshRenderer[] meshRenders = GetComponentsInChildren<MeshRenderer>();
		if (meshRenders != null)
		{
			m_Renderers.AddRange(meshRenders);
		}

		if (RotateObjectSource != null)
		{
			m_RotateObject = Instantiate(RotateObjectSource) as GameObject;

			meshRenders = m_RotateObject.GetComponentsInChildren<MeshRenderer>();
			if (meshRenders != null)
			{
				m_Renderers.AddRange(meshRenders);
			}

			m_RotateObject.SetActive(false);
		}
	}

	// Use this for initialization
	void Start()
	{
		if (GetComponent<AnimationAgent>())
		{
			GetComponent<AnimationAgent>().Animation_Play(AniType.IDLE);
		}
	}
	// Update is called once per frame
	void Update()
	{

	}

	public void ChangeRenderOrder()
	{
		MeshRenderer[] meshRenders = m_Renderers.ToArray();
		foreach (MeshRenderer mr in meshRenders)
		{
			// Queue 4001 is past Unity's Overlay queue of 4000, so these draw after most other
			// geometry; ResetRenderOrder returns them to 3000, the Transparent queue. Reading
			// .material gives each renderer its own material instance.
			mr.material.renderQueue = 4001;

            CDebugRule.Log(LOG_TYPE.DEBUG, "ChangeZAlwaysShader() render Queue: " + mr.material.renderQueue);
        }
	}

	public void ResetRenderOrder()
	{
		MeshRenderer[] meshRenders = m_Renderers.ToArray();
		foreach (MeshRenderer mr in meshRenders)
		{
			mr.material.renderQueue = 3000;
            CDebugRule.Log(LOG_TYPE.DEBUG, "ResetShader() render Queue: " + mr.material.renderQueue);
        }
	}
}
