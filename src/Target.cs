/*
 * Handles a hit on this object: damage areas add to local and GameManager hit counts, a rigidbody
 * is pushed, Crumple and glass breaking are sent only once, wheels get a flatter collider, and a
 * named hit sound plays.
 */
using UnityEngine;
using System.Collections;
public class Target : MonoBehaviour {
	public int hit;
	private BoxCollider col;
	public bool playsSoundOnce;
	bool hasPlayed;
	public string soundEffectOnHit;
	bool hasCrumpled = false;
	bool hasBrokeGlass;
	public GameObject glass;
	void Start()
	{
		col = GetComponent<BoxCollider> ();
		if(string.IsNullOrEmpty(soundEffectOnHit)){
			// With no sound name set, the object's own name is used as the sound to play.
			soundEffectOnHit = gameObject.name;
		}
	}
	public bool isDamageArea = true;
    /// <summary>
    /// PowerofWeapon is not read here.
    /// </summary>
    public void Hit(int PowerofWeapon)
    {
        if (isDamageArea)						
		{
			hit++;	
			GameManager.totalHits++;
		}
		if(rigidbody!=null)						//checking if this object has a rigid body
		rigidbody.AddRelativeForce(Vector3.right * 60000);
		if(!hasCrumpled)
		{
			SendMessage("Crumple",SendMessageOptions.DontRequireReceiver);
			hasCrumpled = true;
		}
		if(this.gameObject.tag=="Wheels")		//for tires
		{
			print ("resoze");
			col.size=new Vector3(col.size.x,0.5f,0.5f);		
		}
		if(gameObject.name=="Glass" && !hasBrokeGlass)			//for window glass
		{
			print ("breakkk");
			glass.SendMessage("BreakGlass",SendMessageOptions.DontRequireReceiver);
			hasBrokeGlass = true;			
		}
		if(!hasPlayed){
			AudioController.Play (soundEffectOnHit, 1, 0.2f, 0);
			// Without playsSoundOnce, the sound plays on every hit.
			if(playsSoundOnce){
				hasPlayed = true;
			}
		}
    }
	IEnumerator PlaySound(){
		yield return new WaitForSeconds(0.1f);
	}
}
