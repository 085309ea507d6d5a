/*
 * Hides this object's renderer when BreakGlass is invoked on it.
 */
using UnityEngine;

public class GlassBreak : MonoBehaviour {

	void BreakGlass()
	{
		renderer.enabled = false;
	}
}
