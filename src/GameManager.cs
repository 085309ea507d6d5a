/*
 * Turns the static totalHits count into escalating car damage: Start shows one random car and
 * randomizes three thresholds, then a coroutine polling every 0.2 seconds enables smoke, fire and
 * finally an explosion that blasts the wheels and body and starts GameOver, which sets the static
 * gameOver flag about four seconds later.
 */
using UnityEngine;
using System.Collections;

public class GameManager : MonoBehaviour {

	public GameObject smokeParticles;
	public GameObject fireParticles;
	public GameObject expParticles;
	
	public GameObject car;
	public GameObject[] wheels;
	
	public GameObject[] cars;
	
	public Transform expPosition;
	
	public static int totalHits = 0;
	public static bool gameOver;
	
	public static int totalHitsForSmoke = 5;
	public static int totalHitsForFire = 10;
	public static int totalHitsForExp = 11;
	
	bool hasCrumpled;
	
	// Use this for initialization
	void Start () {
		gameOver = false;
		
		StartCoroutine("UpdateSmall");
		
		smokeParticles.SetActive(false);
		
		cars[Random.Range(0, cars.Length)].SetActive(true);
		
		totalHits = 0;
		
		// Integer Random.Range excludes its maximum, and each check below uses strictly greater,
		// so smoke needs 6 to 10 hits, fire 16 to 20 and the explosion 25 to 30.
		totalHitsForSmoke = Random.Range( 5, 10 );
		totalHitsForFire = Random.Range( 15, 20);
		totalHitsForExp = Random.Range(24, 30);
		
		
	}
	
	IEnumerator UpdateSmall()
	{
		yield return new WaitForSeconds(0.2f);
		while(true)
		{
			
			if(!smokeParticles.activeSelf && totalHits > totalHitsForSmoke && !hasCrumpled)
			{
				
				smokeParticles.SetActive(true);
				hasCrumpled = true;
			}
			
			if(!fireParticles.activeSelf && totalHits > totalHitsForFire)
			{
				fireParticles.SetActive(true);
			}
			
			// While expParticles stays active this block cannot run again, so GameOver is started
			// only once.
			if(expParticles != null && !expParticles.activeSelf && totalHits > totalHitsForExp)
			{
				wheels = GameObject.FindGameObjectsWithTag("Wheels");
				
				car = GameObject.Find("Body");

				foreach(GameObject w in wheels)
				{
					w.rigidbody.isKinematic = false;
					w.rigidbody.AddExplosionForce(200f, expPosition.position, 5f, 3f);
				}
				
				expParticles.SetActive(true);
				audio.Play();
				car.rigidbody.AddExplosionForce(Random.Range(19000000,19001000), expPosition.position, 5f, 3f);
				
				StartCoroutine("GameOver");
				
			}
			
			yield return new WaitForSeconds(0.2f);
		}
	}
	
	IEnumerator GameOver()
	{
		yield return new WaitForSeconds(2f);

       if (XPBannerAds.Instance != null)
       {
           XPBannerAds.Instance.RunInter(true);
       }
		
		yield return new WaitForSeconds(2f);
		
		gameOver = true;
	}
}
