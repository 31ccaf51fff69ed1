using System;
using UnityEngine;

/// <summary>
/// Sound settings. One button turns every sound on or off and keeps the choice in "soundOff" (1 is
/// off); the back button and Escape return to the main menu.
/// </summary>
[Serializable]
public class SettingsController_Script : MonoBehaviour
{
    private float originalWidth;
    private float originalHeight;
    private Vector3 scale;

    public GUISkin skin;
    public GUIStyle soundOnButtonStyle;
    public GUIStyle soundOffButtonStyle;
    public GUIStyle backButtonStyle;
    public GUIStyle BGStyle;
    public StartUpSoundController_Script startUpSoundController;

    public SettingsController_Script()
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
        // On Android the hardware back key arrives as Escape.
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
        GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale);

        GUI.skin = skin;
        GUI.skin.button.fontSize = 30;
        GUI.skin.label.fontSize = 30;

        GUI.Box(new Rect(0, 0, originalWidth, originalHeight), string.Empty, BGStyle);

        // The button shows the current state; sound is on where nothing is stored.
        var soundOff = PlayerPrefs.GetInt("soundOff");
        if (GUI.Button(new Rect(490, 300, 241, 54), string.Empty, soundOff == 0 ? soundOnButtonStyle : soundOffButtonStyle))
        {
            PlayerPrefs.SetInt("soundOff", 1 - soundOff);
            startUpSoundController.SendMessage("checkSoundState");
            startUpSoundController.SendMessage("playButtonSound");
        }

        if (GUI.Button(new Rect(20, 650, 69, 51), string.Empty, backButtonStyle))
        {
            startUpSoundController.SendMessage("playButtonSound");
            Application.LoadLevel("mainMenuScene");
        }

        GUI.matrix = svMat;
    }
}
