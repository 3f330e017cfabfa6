/*
 * Transform extensions that walk a hierarchy depth-first, checking each node before its children
 * in index order: finding by object name or component name, collecting materials whose names
 * contain a substring, retexturing or recoloring those materials, detaching and exploding a whole
 * subtree, and setting layers across a subtree. The single-result searches stop at the first hit
 * and return null when nothing matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
public static class Extensions
{
	// Finds a target recursively...
	public static Transform Search(this Transform target, string name)
	{
		   // Exact name match, and the starting transform itself counts, so t.Search(t.name)
		   // returns t.
		   if (target.name == name) return target;
		
		   for(int i = 0; i < target.childCount; ++i)
		   {
		      Transform result = Search(target.GetChild(i), name);
		      if (result != null) return result;
		   }
		   return null;
	}
	
	public static Transform SearchWithComponent(this Transform target, string componentName)
	{
		if(target.GetComponent(componentName) != null)
			   return target;
		
		   for(int i = 0; i < target.childCount; ++i)
		   {
		      Transform result = SearchWithComponent(target.GetChild(i), componentName);
		      if (result != null) 
				   return result;
		   }
		return null;
	}
	
	public static Material SearchFirstMaterialWithName(this Transform target, string materialName)
	{
		// Objects without a renderer are skipped, but their children are still searched.
		Renderer tmp = target.renderer;
		if (tmp != null)
		{
			foreach (Material mat in tmp.materials)
			{
				// Substring match, so a name like Body (Instance) still matches Body.
				if (mat.name.Contains(materialName))
				   return mat;
			}
		}
		for(int i = 0; i < target.childCount; ++i)
		{
		    Material result = SearchFirstMaterialWithName(target.GetChild(i), materialName);
		    if (result != null) 
				return result;
		}
		return null;
	}
	
	public static void ChangeTexture(this Transform target, string materialName, Texture texture)
	{
		List<Material> materialList = target.SearchMaterialsByName(materialName);
		foreach(var material in materialList)
		{
			// Every matching material in the subtree gets the texture, not just the first one
			// found.
			material.mainTexture = texture;
		}
	}
	//Changes color without asset textures
	public static void ChangeColor(this Transform target, string materialName, Color color)
	{
		List<Material> materialList = target.SearchMaterialsByName(materialName);
		
		foreach(var material in materialList)
		{
			//loading only colored shader
			var coloredShader = AssetBundleManager.LoadAsset<Shader>("Shaders/Transparent Vertex Colored.shader");
			// Each matching material switches to the vertex-colored transparent shader before its
			// tint is set.
			material.shader = coloredShader;
			material.color = color;
		}
	}
	
	public static List<Material> SearchMaterialsByName(this Transform target, string materialName)
	{
		  
		   List<Material> materialList = new List<Material>();
		   SearchMaterialsByName(target, materialName, materialList);
		   return materialList;
	}
	
	/// <summary>
	/// Appends into the one list passed down, so a single list collects hits from the whole
	/// recursion.
	/// </summary>
	private static void SearchMaterialsByName(Transform target, string materialName, List<Material> materialList)
	{
		Renderer tmp = target.renderer;
		if (tmp != null)
		{
			foreach (Material mat in tmp.materials)
			{
				if (mat.name.Contains(materialName))
				   materialList.Add(mat);
			}
		}
		for(int i = 0; i < target.childCount; ++i)
		{
		    SearchMaterialsByName(target.GetChild(i), materialName, materialList);
		}
	}
	
	//Destoys parenting and then explodes the child.
	public static void UnParentAndExplode(this Transform target)
	{
		// Detached first so the piece no longer follows its parent once physics moves it.
		target.parent = null;
		// Turns off all scripts on the piece so game logic stops driving it.
		MonoBehaviour[] compArray = target.gameObject.GetComponents<MonoBehaviour>();
		foreach(var comp in compArray)
			comp.enabled = false;	
		
		target.gameObject.AddComponent<BoxCollider>();
		// Pushes the piece outward with force 100 from its own position within radius 5.
		target.gameObject.AddComponent<Rigidbody>().AddExplosionForce(100, target.position, 5);
		
		//copy to avoid collection was modified
		List<Transform> childList = new List<Transform>();
		for(int i = 0; i < target.childCount; ++i)
		{
			childList.Add(target.GetChild(i));
		}
		// Each child gets the same treatment, so the whole subtree ends up as separate loose
		// pieces.
		foreach(var child in childList)
		{
			UnParentAndExplode(child);
		}
	}
	
	public static void ChangeLayersRecursively(this Transform trans, string name)
    {
        trans.gameObject.layer = LayerMask.NameToLayer(name);
	    // Enumerating a Transform yields only its direct children; the recursion covers deeper
	    // levels.
	    foreach (Transform child in trans)
		{
			child.ChangeLayersRecursively(name);
		}
    }
}
