/*
 * Draws the main menu on a fixed 1024x768 layout scaled to the screen: a full-screen background
 * and three image buttons, each of which plays a click sound through the shared sound controller.
 * The first button loads the level-select scene, the second loads the settings scene and the third
 * opens an external page. On start, the script finds the sound controller, switches it to menu
 * music when returning from gameplay, and creates an object carrying an ad component. Escape quits
 * the application.
 */
using System;
[Serializable]
public class MainMenuController_Script : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Reference resolution for every Rect below. OnGUI divides the screen size by these values to
    /// get the GUI scale.
    /// </summary>
    private float originalWidth = 1024f;
    private float originalHeight = 768f;
    private UnityEngine.Vector3 scale;
    public UnityEngine.GUISkin skin;
    public UnityEngine.GUIStyle playButtonStyle;
    public UnityEngine.GUIStyle settingsButtonStyle;
    public UnityEngine.GUIStyle moreGamesButtonStyle;
    public UnityEngine.GUIStyle BGStyle;
    /// <summary>
    /// Set by the pause menu before it loads this scene. Start reads it and then clears it, so menu
    /// music is restarted only on that return path.
    /// </summary>
    [NonSerialized]
    static public bool isFromGamePlay;
    public StartUpSoundController_Script startUpSoundController;
    public virtual void  Start ()
    {
        startUpSoundController = (StartUpSoundController_Script)UnityEngine.Object.FindObjectOfType(typeof(StartUpSoundController_Script));
        if (isFromGamePlay)
        {
            startUpSoundController.SendMessage("setMenuBGMusic");
            isFromGamePlay = false;
        }
        UnityEngine.GameObject leadBoltAd = new UnityEngine.GameObject("LeadBoltAd");
        leadBoltAd.AddComponent("LeadBoltAdding");
    }
    public virtual void  Update ()
    {
        if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Escape))
            UnityEngine.Application.Quit();
    }
    public virtual void  OnGUI ()
    {
        // On a 2048x1536 screen the scale is (2, 2, 1), so the play button at x 482 draws at x
        // 964. Width and height scale separately, so other aspect ratios stretch the layout.
        scale.x = UnityEngine.Screen.width / originalWidth;
        scale.y = UnityEngine.Screen.height / originalHeight;
        scale.z = 1;
        // The previous GUI matrix is restored at the end, because GUI.matrix is global to all GUI
        // drawing.
        UnityEngine.Matrix4x4 saveMatrix = UnityEngine.GUI.matrix;
        UnityEngine.GUI.matrix = UnityEngine.Matrix4x4.TRS(UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity, scale);
        UnityEngine.GUI.skin = skin;
        UnityEngine.GUI.skin.button.fontSize = 30;
        UnityEngine.GUI.skin.label.fontSize = 30;
        UnityEngine.GUI.Box(new UnityEngine.Rect(0, 0, originalWidth, originalHeight), string.Empty, BGStyle);
        if (UnityEngine.GUI.Button(new UnityEngine.Rect(482, 303, 325, 52), string.Empty, playButtonStyle)) {
            UnityEngine.Application.LoadLevel("levelsScene");
            startUpSoundController.SendMessage("playButtonSound");
        }
        if (UnityEngine.GUI.Button(new UnityEngine.Rect(475, 412, 332, 54), string.Empty, settingsButtonStyle)) {
            UnityEngine.Application.LoadLevel("settingsSoundMenu");
            startUpSoundController.SendMessage("playButtonSound");
        }
        if (UnityEngine.GUI.Button(new UnityEngine.Rect(465, 589, 343, 55), string.Empty, moreGamesButtonStyle)) {
            startUpSoundController.SendMessage("playButtonSound");
            UnityEngine.Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Developer");
        }
        UnityEngine.GUI.matrix = saveMatrix;
    }
    public virtual void  Main ()
    {
    }
    static MainMenuController_Script ()
    {
    }
}
