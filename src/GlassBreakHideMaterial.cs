/*
 * Keeps the last renderer material whose name contains "glass" and, on BreakGlass, sets its
 * _AlphaPower to zero.
 */
using UnityEngine;

public class GlassBreakHideMaterial : MonoBehaviour {

	Material myMat;

	// Use this for initialization
	void Start () {
	
		foreach(Material mat in renderer.materials)
		{
			if(mat.name.Contains("glass"))
			{
				myMat = mat;
			}
		}
	
	}
	
	
	void BreakGlass()
	{
		myMat.SetFloat("_AlphaPower", 0f);
	}
}
