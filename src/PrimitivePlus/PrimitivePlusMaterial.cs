/*
 * Lets a MeshRenderer switch to its own copy of its current material or to a given shared
 * material, both in the editor and in play.
 */
using UnityEngine;

namespace PrimitivePlus {

[ExecuteInEditMode]
[RequireComponent(typeof(MeshRenderer))]
public class PrimitivePlusMaterial : MonoBehaviour {

	private MeshRenderer m_Renderer;
	private Material m_Material;

	/// <summary>
	/// Awake sets the renderer, so the material methods depend on it having run first.
	/// </summary>
	void Awake () {
		m_Renderer = GetComponent<MeshRenderer>();
	}

	void OnDestroy () {
		m_Material = null;
		m_Renderer = null;
	}

	/// <summary>
	/// Assigns a copy, so later edits to it leave the original, and any other renderer using it,
	/// unchanged.
	/// </summary>
	public void SetNewMaterial () {
		m_Material = new Material(m_Renderer.sharedMaterial);
		m_Renderer.sharedMaterial = m_Material;
		m_Material.name = "New Material";
	}

	public void SetSharedMaterial ( Material material ) {
		m_Material = material;
		m_Renderer.sharedMaterial = m_Material;
	}
}
}
