/*
 * Runs the in-game pause overlay. The pause button or Escape sets the static paused flag, and
 * while it is set OnGUI freezes game time and draws a background with resume, restart and
 * main-menu buttons. A button click only sets a flag, and the same OnGUI pass then acts on it: it
 * restores the time scale to 1, removes the ad object created on pause, and then unpauses, loads
 * the loading scene or returns to the main menu. paused is static, so PlayerController_Script can
 * hide its HUD while the overlay is shown.
 */
using System;
[Serializable]
public class PauseController_Script : UnityEngine.MonoBehaviour
{
    private float originalWidth = 1024f;
    private float originalHeight = 768f;
    private UnityEngine.Vector3 scale;
    public UnityEngine.GUISkin skin;
    /// <summary>
    /// Static, so it survives scene loads. Start resets it to false.
    /// </summary>
    [NonSerialized]
    static public bool paused;
    /// <summary>
    /// Action flags set by the overlay buttons. Each one is handled and cleared later in the same
    /// OnGUI call.
    /// </summary>
    public bool resumed;
    public bool restarted;
    public bool called_mainMenu;
    public StartUpSoundController_Script startUpSoundController;
    public UnityEngine.GUIStyle pauseButtonStyle;
    public UnityEngine.GUIStyle bgLayerStyle;
    public UnityEngine.GUIStyle resumeButtonSyle;
    public UnityEngine.GUIStyle replayGamesButtonSyle;
    public UnityEngine.GUIStyle mainMenuButtonSyle;
    public UnityEngine.GameObject steerLeftGO;
    public UnityEngine.GameObject steerRightGO;
    /// <summary>
    /// Set only by the on-screen pause button, so pausing with Escape does not create the ad
    /// object.
    /// </summary>
    bool showLeadBolt;
    public virtual void  Start ()
    {
        startUpSoundController = (StartUpSoundController_Script)UnityEngine.Object.FindObjectOfType(typeof(StartUpSoundController_Script));
        paused = false;
        // Pausing sets the time scale to 0, and the time scale is global and carries across scene
        // loads, so it is restored here.
        UnityEngine.Time.timeScale = 1;
        showLeadBolt = false;
    }
    public virtual void  Update ()
    {
        if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Escape)) {
            startUpSoundController.SendMessage("playButtonSound");
            paused = true;
        }
    }
    public virtual void  OnGUI ()
    {
        scale.x = UnityEngine.Screen.width / originalWidth;
        scale.y = UnityEngine.Screen.height / originalHeight;
        scale.z = 1;
        UnityEngine.Matrix4x4 saveMatrix = UnityEngine.GUI.matrix;
        UnityEngine.GUI.skin = skin;
        UnityEngine.GUI.matrix = UnityEngine.Matrix4x4.TRS(UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity, scale);
        UnityEngine.GUI.skin.button.fontSize = 20;
        if (paused) {
            // Created once per pause: clearing the flag at once stops the repeated OnGUI calls
            // within a frame from adding more objects.
            if (showLeadBolt) {
                UnityEngine.GameObject leadBoltAd = new UnityEngine.GameObject("LeadBoltAd");
                leadBoltAd.AddComponent("LeadBoltAdding");
                showLeadBolt = false;
            }
            // Set on every call while paused. This stops Time.time, so it also stops fireBullet's
            // rate limit and any WaitForSeconds in the reload coroutine.
            UnityEngine.Time.timeScale = 0;
            UnityEngine.GUI.Box(new UnityEngine.Rect(0, 0, originalWidth, originalHeight), string.Empty, bgLayerStyle);
            if (UnityEngine.GUI.Button(new UnityEngine.Rect(490, 200, 241, 54), string.Empty, resumeButtonSyle))
                resumed = true;
            if (UnityEngine.GUI.Button(new UnityEngine.Rect(490, 275, 241, 54), string.Empty, replayGamesButtonSyle))
                restarted = true;
            if (UnityEngine.GUI.Button(new UnityEngine.Rect(490, 350, 241, 54), string.Empty, mainMenuButtonSyle))
                called_mainMenu = true;
            // Resume clears paused, so the next OnGUI call draws the pause button again instead of
            // the overlay.
            if (resumed) {
                startUpSoundController.SendMessage("playButtonSound");
                UnityEngine.Time.timeScale = 1;
                resumed = false;
                paused = false;
                UnityEngine.Object.Destroy(UnityEngine.GameObject.Find("LeadBoltAd"));
            }
            if (restarted) {
                startUpSoundController.SendMessage("playButtonSound");
                UnityEngine.Time.timeScale = 1;
                UnityEngine.Application.LoadLevel("loadingScene");
                restarted = false;
                UnityEngine.Object.Destroy(UnityEngine.GameObject.Find("LeadBoltAd"));
            }
            if (called_mainMenu) {
                // Makes the main menu's Start switch back to menu music.
                MainMenuController_Script.isFromGamePlay = true;
                startUpSoundController.SendMessage("playButtonSound");
                UnityEngine.Time.timeScale = 1;
                UnityEngine.Application.LoadLevel("mainMenuScene");
                called_mainMenu = false;
                paused = false;
                UnityEngine.Object.Destroy(UnityEngine.GameObject.Find("LeadBoltAd"));
            }
        } else {
            // Drawn only while not paused. It sits near the top right of the 1024-wide layout.
            if (UnityEngine.GUI.Button(new UnityEngine.Rect(938, 100, 58, 64), string.Empty, pauseButtonStyle)) {
                startUpSoundController.SendMessage("playButtonSound");
                paused = true;
                showLeadBolt = true;
            }
        }
        UnityEngine.GUI.matrix = saveMatrix;
    }
    public virtual void  Main ()
    {
    }
    static PauseController_Script ()
    {
    }
}
