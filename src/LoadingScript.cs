/*
 * Picks a gameplay scene from the stored "currentLevel" preference and loads it asynchronously
 * when the component starts. Meanwhile, each GUI pass draws a loading texture, laid out for
 * 1024x768 and scaled to the real screen.
 */
using UnityEngine;
using System.Collections;
using System;
[Serializable]
public class LoadingScript : MonoBehaviour {
	
	private float originalWidth;  // define here the original resolution
	private float originalHeight; // you used to create the GUI contents 	 
	private Vector3 scale;
	public GUISkin skin;      
	public Texture loadingText;

	private string loadLevel;
	public LoadingScript ()
	{
		this.originalWidth = 1024F;
		this.originalHeight = 768F;
	}
	public IEnumerator Start ()
	{
		// Levels 1, 4 and 7 map to elimination scene 01, levels 2, 5 and 8 to scene 02, and levels
		// 3, 6, 9 and 10 to scene 03; levels 101 to 103 map to the shooter scenes.
		if (PlayerPrefs.GetInt ("currentLevel") == 1 || PlayerPrefs.GetInt ("currentLevel") == 4 || PlayerPrefs.GetInt ("currentLevel") == 7)
			this.loadLevel = "gamePlayEliminationScene01";
		if (PlayerPrefs.GetInt ("currentLevel") == 2 || PlayerPrefs.GetInt ("currentLevel") == 5 || PlayerPrefs.GetInt ("currentLevel") == 8)
			this.loadLevel = "gamePlayEliminationScene02";
		if (PlayerPrefs.GetInt ("currentLevel") == 3 || PlayerPrefs.GetInt ("currentLevel") == 6 || PlayerPrefs.GetInt ("currentLevel") == 9 || PlayerPrefs.GetInt ("currentLevel") == 10)
			this.loadLevel = "gamePlayEliminationScene03";
		if (PlayerPrefs.GetInt ("currentLevel") == 101)
			this.loadLevel = "gamePlaySShooterScene01";
		if (PlayerPrefs.GetInt ("currentLevel") == 102)
			this.loadLevel = "gamePlaySShooterScene02";
		if (PlayerPrefs.GetInt ("currentLevel") == 103)
			this.loadLevel = "gamePlaySShooterScene03";
		AsyncOperation async = Application.LoadLevelAsync (this.loadLevel);
		// Yielding the operation suspends this coroutine until the scene finishes loading.
		yield return async;
	}
	public void OnGUI ()
	{
		// On a 2048x1536 screen the scale is 2 by 2, so the texture rect at (170, 680) is drawn at
		// (340, 1360).
		this.scale.x = Screen.width / this.originalWidth;
		this.scale.y = Screen.height / this.originalHeight;
		this.scale.z = 1F;
		var svMat = GUI.matrix;
		GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, this.scale);
		GUI.DrawTexture (new Rect (170F, 680F, 162F, 35F), this.loadingText);
		// Restoring the saved matrix keeps any later GUI drawing unscaled.
		GUI.matrix = svMat;
	}
	public void Main ()
	{
	}
}
