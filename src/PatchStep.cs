using UnityEngine;
using System;

/// <summary>
/// One step of the patch process (version check, table download, patch log, fetch): an object that
/// survives scene loads until Dispose destroys it, runs its Start on a later frame and sets isDone
/// when it is through.
/// </summary>
public class PatchStep : MonoBehaviour, IDisposable
{
	protected bool m_isDone = false;
	public bool isDone { get { return m_isDone; } }

	public PatchProcessUI UI_Patch;
	protected string m_strPatchRootLink = string.Empty;

	protected void OnDestroy()
	{
		this.UI_Patch = null;
	}

	public void Dispose()
	{
		UnityEngine.Object.Destroy( gameObject );
	}

	/// <summary>
	/// The step's object, named after its type, with the patch root and the patch screen set.
	/// </summary>
	protected static T Begin<T>( string strPatchRootLink, PatchProcessUI _UI_Patch ) where T : PatchStep
	{
		GameObject go = new GameObject( typeof( T ).Name );
		DontDestroyOnLoad( go );

		T step = go.AddComponent<T>();
		step.UI_Patch = _UI_Patch;
		step.m_strPatchRootLink = strPatchRootLink;

		return step;
	}
}
