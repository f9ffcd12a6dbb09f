/*
 * Tints a hierarchy's renderers toward a color for a while, then puts back the colors they had
 * when they were collected. FindMeshRenderer gathers child MeshRenderers and SkinnedMeshRenderers
 * whose material uses one of three shader names, and stores each one's starting color at the same
 * index of a parallel list. ChangeColor shifts each material by a fraction of the gap between the
 * target and that stored base color. It also starts a coroutine that counts the keep time down and
 * then calls ResetColor. A call made while a countdown is running only replaces the remaining
 * time, so only one countdown runs at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ION;
using ION.Rule;
using ION.Simulation;
using ION.Share;
using UnityEngine;



public class MainColorController  : MonoBehaviour{
    // 데미지 입으면 색을 좀 바꾸자.
    private float m_fChangeColorDelayTime = 0;
    /// <summary>
    /// Parallel to m_SaveColors: entry i of each list belongs to the same renderer, so both lists
    /// must always be added to and cleared together.
    /// </summary>
    private List<Renderer> m_MeshRenderers = new List<Renderer>();
    private List<Color> m_SaveColors = new List<Color>();
    /// <summary>
    /// Scratch color that is reused on every call; its alpha stays at the zero of new Color(), so
    /// tinting never changes a material's alpha.
    /// </summary>
    private Color AddColor  =   new Color();

    /// <summary>
    /// Shader property that holds the color for the additive shader, which is used instead of
    /// material.color.
    /// </summary>
    private string strTintColorPropertyName = "_TintColor";

	/// <summary>
	/// The ResetColor call inside FindMeshRenderer finds empty lists here, so Awake only does the
	/// collecting.
	/// </summary>
	void Awake(){
        FindMeshRenderer();
	}


    void Start()
    {
    }

	void Update () {
	
	}
    private void ResetColor()
    {
        int i = 0;
        foreach (Renderer mr in m_MeshRenderers)
        {
            // A destroyed renderer is skipped, but i still advances below, which keeps the index
            // aligned with m_SaveColors.
            if (mr != null && mr.material != null)
            {
                if (IsVertexColored(mr.material) == true)
                {
                    mr.material.color = m_SaveColors[i];
                }
                else if (IsAdditiveCulled(mr.material) == true)
                {
                    mr.material.SetColor(strTintColorPropertyName, m_SaveColors[i]);
                }
            }
            i++;
        }
    }
    public void ChangeColor(Color ToColor, float changeToRate, float fKeepTime)
    {
        // With no renderers or a keep time of zero or less, no tint is applied and no countdown
        // starts.
        if (m_MeshRenderers.Count <= 0 || fKeepTime <= 0)
            return;

        int i = 0;
        foreach (Renderer mr in m_MeshRenderers)
        {
            if (mr != null && mr.material != null)
            {
                // The step is measured from the saved base color but added to the current color,
                // so calls made before a reset add up: base r 0.2, target 1.0, rate 0.5 gives
                // +0.4, so r goes to 0.6, and a second call moves it to 1.0.
                Color BaseColor = m_SaveColors[i];
                if (IsVertexColored(mr.material) == true)
                {
                    Color newColor = mr.material.color;
                    AddColor.r = (ToColor.r - BaseColor.r) * changeToRate;
                    AddColor.g = (ToColor.g - BaseColor.g) * changeToRate;
                    AddColor.b = (ToColor.b - BaseColor.b) * changeToRate;
                    newColor += AddColor;
                    mr.material.color = newColor;
                }
                else if (IsAdditiveCulled(mr.material) == true)
                {
                    Color newColor = mr.material.GetColor(strTintColorPropertyName);
                    AddColor.r = (ToColor.r - BaseColor.r) * changeToRate;
                    AddColor.g = (ToColor.g - BaseColor.g) * changeToRate;
                    AddColor.b = (ToColor.b - BaseColor.b) * changeToRate;
                    newColor += AddColor;
                    mr.material.SetColor(strTintColorPropertyName, newColor);
                }
            }
            i++;
        }
        // A countdown is already running, so only its remaining time is refreshed; starting
        // another coroutine would reset the colors twice.
        if (m_fChangeColorDelayTime > 0)
        {
            m_fChangeColorDelayTime = fKeepTime;
        }
        else
        {
            m_fChangeColorDelayTime = fKeepTime;
            StartCoroutine(Coroutine_ResetColor());
        }
    }

    private IEnumerator Coroutine_ResetColor()
    {

        // Elapsed time is measured per frame from timeSinceLevelLoad. The first pass subtracts
        // zero because it runs in the same frame. Example: keep time 0.5 with 0.2 s frames leaves
        // 0.3, then 0.1, then -0.1, and the reset happens on that last pass.
        float StartTime = Time.timeSinceLevelLoad;

        while (m_fChangeColorDelayTime > 0)
        {
            float fDeltaTime = Time.timeSinceLevelLoad - StartTime;
            StartTime = Time.timeSinceLevelLoad;
            m_fChangeColorDelayTime -= fDeltaTime;
            if( m_fChangeColorDelayTime <= 0)
            {
                ResetColor();
                break;
            }

            yield return null;
        }
    }
    public bool IsVertexColored(Material material)
    {
        // Shader names must match exactly; a material on any other shader is neither collected nor
        // tinted.
        if (material.shader.name == "ION/Vertex Colored" ||
            material.shader.name == "ION/Vertex Colored_2side")
        {
            return true;
        }
        else
        {

            return false;
        }
    }
    public bool IsAdditiveCulled(Material material)
    {
        if (material.shader.name == "ION/Additive Culled_2side")
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    public void FindMeshRenderer()
    {
        // Restores the previous colors first, so that a renderer still tinted is not recorded with
        // the tint as its base color.
        ResetColor();

        m_MeshRenderers.Clear();
        m_SaveColors.Clear();
        // Reading mr.material gives each renderer its own material instance, so tints do not
        // change the shared material asset.
        MeshRenderer[] meshArray = gameObject.GetComponentsInChildren<MeshRenderer>();
        if (meshArray != null)
        {
            foreach (MeshRenderer mr in meshArray)
            {
                if (mr.material != null)
                {
                    if (IsVertexColored(mr.material) == true)
                    {
                        Color newColor = mr.material.color;
                        m_MeshRenderers.Add(mr);
                        m_SaveColors.Add(newColor);
                    }
                    else if (IsAdditiveCulled(mr.material) == true)
                    {
                        Color newColor = mr.material.GetColor(strTintColorPropertyName);
                        m_MeshRenderers.Add(mr);
                        m_SaveColors.Add(newColor);
                    }
                }
            }
        }
        // Skinned renderers are collected after mesh renderers, using the same shader test.
        SkinnedMeshRenderer[] skinArray = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
        if (skinArray != null)
        {
            foreach (SkinnedMeshRenderer mr in skinArray)
            {
                if (mr.material != null)
                {

                    if (IsVertexColored(mr.material) == true)
                    {
                        Color newColor = mr.material.color;
                        m_MeshRenderers.Add(mr);
                        m_SaveColors.Add(newColor);
                    }
                    else if (IsAdditiveCulled(mr.material) == true)
                    {
                        Color newColor = mr.material.GetColor(strTintColorPropertyName);
                        m_MeshRenderers.Add(mr);
                        m_SaveColors.Add(newColor);
                    }
                }
            }
        }


    }


}
