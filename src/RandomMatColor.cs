/*
 * Gives each renderer material whose name contains "Color" or "mgto_diff" its own random color,
 * applied to both _Color and _SpecColor, and prints every material name.
 */
using UnityEngine;

public class RandomMatColor : MonoBehaviour {

	public string matNameToFind;

	// Use this for initialization
	void Start () 
	{
		foreach(Material m in renderer.materials)
		{
			print(m.name);
			
			if(m.name.Contains("Color") || m.name.Contains("mgto_diff"))
			{
				Color newColor = new Color(Random.value, Random.value, Random.value);
       			m.SetColor("_Color", newColor);        
				m.SetColor("_SpecColor", newColor);       
			}
		}
	}
	

}
