/*
 * Draws a menu while the Msp controller is paused or the game is over; BACK clears the pause, and
 * NEW CAR reloads the Main scene.
 */
using UnityEngine;

public class Pause : MonoBehaviour {

	public MSPFps Msp;
	public GUISkin thisMetalGUISkin;



	void OnGUI() {
		if(Msp){
			if(Msp.MSPControl.PauseStatus || GameManager.gameOver) {
				GUI.skin = thisMetalGUISkin;
				
				// BACK is hidden after game over, so reloading is the only way out.
				if(!GameManager.gameOver){
					if(GUI.Button(new Rect(Screen.width/5, Screen.height/2 - Screen.height/5,(Screen.width/5)*3,Screen.height/10),"BACK")) {
						Msp.MSPControl.PauseStatus = false;
					}
				
				}
				if(GUI.Button(new Rect(Screen.width/5, Screen.height/2 - Screen.height/20,(Screen.width/5)*3,Screen.height/5),"NEW CAR")) {
					Application.LoadLevel("Main");
				}
			}
		}
	}
	

}
