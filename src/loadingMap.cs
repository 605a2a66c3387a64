/*
 * Loads, in the background, the scene named in the PlayerPrefs key that the game scenes set. It
 * falls back to scene 0 after 15 real seconds.
 */
using UnityEngine;
using System.Collections;

public class loadingMap : MonoBehaviour {
	
	AsyncOperation async;
	string levelToLoad = "GAME X";
	public Animator animator;
	
	float dt;
	float sT;
	          
	void Start () {
		
		// Resets the speed, which MainControl may have left at 0.
		Time.timeScale = 1.0f;
		
		sT = Time.realtimeSinceStartup;
	
		levelToLoad = PlayerPrefs.GetString(dc.B());
		
		StartCoroutine (loadScene ());
	}
	
	void Update () 
	{
		// Real time keeps the timeout working whatever the time scale.
		dt = Time.realtimeSinceStartup - sT;
		if(dt >= 15 )
		{
			Application.LoadLevel(0);
		}
	}
	
	IEnumerator loadScene ()
	{
		async = Application.LoadLevelAsync(levelToLoad);
		yield return async;
	}
}
