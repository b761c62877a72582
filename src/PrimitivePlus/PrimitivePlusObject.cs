/*
 * Builds a GameObject for a PrimitivePlusType. It gets its mesh from PrimitivePlusMeshes, a new
 * Diffuse material, a collider chosen by shape, and a PrimitivePlusMaterial component.
 */
using UnityEngine;

namespace PrimitivePlus {

public static class PrimitivePlusObject {

	public static GameObject CreatePrimitivePlus( PrimitivePlusType type ) {

		string objectname = type.ToString();
		var go = new GameObject(objectname);

		var mesh = go.AddComponent<MeshFilter>();
		mesh.sharedMesh = PrimitivePlusMeshes.GetMeshType(type);
		mesh.sharedMesh.name = objectname;

		var material = new Material(Shader.Find("Diffuse"));
		var renderer = go.AddComponent<MeshRenderer>();
		renderer.sharedMaterial = material;

		// Colliders go by type name: Cube gets a box, Sphere and Heart get a sphere, other meshes
		// with fewer than 255 triangles get a mesh collider, and larger meshes get none.
		if( objectname == "Cube" ) {

			go.AddComponent<BoxCollider>();

		} else if( objectname == "Sphere" || objectname == "Heart" ) {

			go.AddComponent<SphereCollider>();

		} else if( mesh.sharedMesh.triangles.Length/3 < 255 ) {

			go.AddComponent<MeshCollider>();

		}

		go.AddComponent<PrimitivePlusMaterial>();

		return go;

	}

}
}
