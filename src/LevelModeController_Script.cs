/*
 * Game-mode menu on a scaled 1024x768 layout. Each of the two buttons stores currentGameMode in
 * PlayerPrefs (1 or 2) and opens the level-select scene. Escape returns to the main menu.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelModeController_Script : MonoBehaviour
{
    private float originalWidth;
    private float originalHeight;
    private Vector3 scale;

    public GUISkin skin;
    public GUIStyle eliminatioButtonStyle;
    public GUIStyle sharpShooterButtonStyle;
    public GUIStyle backButtonStyle;
    public GUIStyle BGStyle;

    [NonSerialized]
    public static bool isFromGamePlay;

    public StartUpSoundController_Script startUpSoundController;

    public LevelModeController_Script()
    {
        originalWidth = 1024f;
        originalHeight = 768f;
    }

    public virtual void Start()
    {
        startUpSoundController =
            (StartUpSoundController_Script)UnityEngine.Object.FindObjectOfType(typeof(StartUpSoundController_Script));
    }

    public virtual void Update()
    {
        // On Android, Unity reports the back key as KeyCode.Escape.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            startUpSoundController.SendMessage("playButtonSound");
            Application.LoadLevel("mainMenuScene");
        }
    }

    public virtual void OnGUI()
    {
        scale.x = Screen.width / originalWidth;
        scale.y = Screen.height / originalHeight;
        scale.z = 1;
        var svMat = GUI.matrix;
        // Every Rect below is in 1024x768 units; the saved matrix is put back at the end.
        GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale);

        GUI.skin = skin;
        GUI.skin.button.fontSize = 30;
        GUI.skin.label.fontSize = 30;

        GUI.Box(new Rect(0, 0, originalWidth, originalHeight), string.Empty, BGStyle);

        if (GUI.Button(new Rect(160, 200, 150, 150), string.Empty, eliminatioButtonStyle))
        {
            startUpSoundController.SendMessage("playButtonSound");
            Application.LoadLevel("levelsScene");
            // The PlayerPrefs write after LoadLevel still runs in this call, so the chosen mode is
            // stored either way.
            PlayerPrefs.SetInt("currentGameMode", 1);
        }

        if (GUI.Button(new Rect(160, 400, 150, 150), string.Empty, sharpShooterButtonStyle))
        {
            startUpSoundController.SendMessage("playButtonSound");
            Application.LoadLevel("levelsScene");
            PlayerPrefs.SetInt("currentGameMode", 2);
        }

        GUI.matrix = svMat;
    }
}
