/*
 * Draws the end-of-round screen on a 1024x768 layout scaled to the real screen. Its content
 * depends on the missionFailed value that the gameplay controllers store in PlayerPrefs before
 * loading this scene. Start switches the music when arriving from gameplay and caches the kill
 * count saved for levels 101 to 103. OnGUI offers restart and menu buttons, plus a next-level
 * button after a win. Level progress is kept only in PlayerPrefs keys shared with the level-select
 * and gameplay scripts.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class GameOverController_Script : MonoBehaviour
{
    private float originalWidth;
    private float originalHeight;
    private Vector3 scale;

    public GUISkin skin;
    public GUIStyle restartLevelButtonStyle;
    public GUIStyle nextLevelButtonStyle;
    public GUIStyle menuButtonStyle;
    public GUIStyle BGStyle;
    public Texture missionSuccededTexture;
    public Texture missionFailedTexture;
    public Texture gameOver;
    public Texture killsTexture;
    public GUIStyle labelStyle;
    public StartUpSoundController_Script startUpSoundController;
    private int playerKillsToShow;

    /// <summary>
    /// The 1024x768 reference size is the coordinate space for every Rect in OnGUI.
    /// </summary>
    public GameOverController_Script()
    {
        originalWidth = 1024f;
        originalHeight = 768f;
    }

    public virtual void Start()
    {
        startUpSoundController = (StartUpSoundController_Script)UnityEngine.Object.FindObjectOfType(typeof(StartUpSoundController_Script));
        // The static flag is cleared right after use, so the music message is sent once per return
        // from gameplay.
        if (MainMenuController_Script.isFromGamePlay)
        {
            startUpSoundController.SendMessage("setMenuBGMusic");
            MainMenuController_Script.isFromGamePlay = false;
        }

        // Only 101, 102 and 103 have saved kill counts; for any other level playerKillsToShow
        // keeps its default of 0.
        var level = PlayerPrefs.GetInt("currentLevel");
        if (level == 101)
            playerKillsToShow = PlayerPrefs.GetInt("currentlevel101Kills");
        else if (level == 102)
            playerKillsToShow = PlayerPrefs.GetInt("currentlevel102Kills");
        else if (level == 103)
            playerKillsToShow = PlayerPrefs.GetInt("currentlevel103Kills");

        // A new GameObject gets a component added by its type name as a string.
        var leadBoltAd = new GameObject("LeadBoltAd");
        leadBoltAd.AddComponent("LeadBoltAdding");
    }

    public virtual void Update()
    {
        print(RuntimeServices.op_Addition("unlockCounter :::::::::::: ", PlayerPrefs.GetInt("unlockedLevelsCounter")));
    }

    public virtual void OnGUI()
    {
        // Example: a 2048x1536 screen gives a scale of 2, so the restart button at (490, 200) is
        // drawn at (980, 400). Screen.width is an int, but dividing by a float field keeps the
        // fraction.
        scale.x = Screen.width / originalWidth;
        scale.y = Screen.height / originalHeight;
        scale.z = 1;
        // The previous matrix is restored at the end of the method, so other GUI code is not drawn
        // with this scale.
        var svMat = GUI.matrix;
        GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale);

        GUI.skin = skin;
        GUI.skin.button.fontSize = 30;
        GUI.skin.label.fontSize = 30;

        GUI.Box(new Rect(0, 0, originalWidth, originalHeight), string.Empty, BGStyle);

        if (GUI.Button(new Rect(490, 200, 241, 54), string.Empty, restartLevelButtonStyle))
        {
            Application.LoadLevel("loadingScene");
            // Setting the flag makes the next arrival at this scene switch back to menu music.
            MainMenuController_Script.isFromGamePlay = true;
            startUpSoundController.SendMessage("playButtonSound");
        }

        if (GUI.Button(new Rect(490, 275, 241, 54), string.Empty, menuButtonStyle))
        {
            Application.LoadLevel("mainMenuScene");
            startUpSoundController.SendMessage("playButtonSound");
        }

        if (PlayerPrefs.GetInt("missionFailed") == 0)
        {
            // OnGUI runs several times per frame, so this check repeats. With currentLevel 3 and a
            // counter of 3, the counter becomes 4 and then stops, because 4 > 3. A lower counter
            // climbs one step per call until it reaches currentLevel + 1.
            if (PlayerPrefs.GetInt("unlockedLevelsCounter") <= PlayerPrefs.GetInt("currentLevel"))
                PlayerPrefs.SetInt("unlockedLevelsCounter", PlayerPrefs.GetInt("unlockedLevelsCounter") + 1);

            if (GUI.Button(new Rect(490, 350, 241, 54), string.Empty, nextLevelButtonStyle))
            {
                // currentLevel is raised before the loading scene starts, so the next round uses
                // the following level.
                PlayerPrefs.SetInt("currentLevel", PlayerPrefs.GetInt("currentLevel") + 1);
                Application.LoadLevel("loadingScene");
                startUpSoundController.SendMessage("playButtonSound");
            }

            GUI.DrawTexture(new Rect(435, 137, 280, 36), missionSuccededTexture);
        }

        if (PlayerPrefs.GetInt("missionFailed") == 1)
            GUI.DrawTexture(new Rect(435, 137, 280, 36), missionFailedTexture);

        // Value 3 is written by GamePlaySSController_Script when health or ammo runs out; this
        // branch shows the kill count instead of the win or fail banner.
        if (PlayerPrefs.GetInt("missionFailed") == 3)
        {
            GUI.DrawTexture(new Rect(435, 137, 280, 36), gameOver);
            GUI.DrawTexture(new Rect(530, 360, 107, 42), killsTexture);
            GUI.Label(new Rect(660, 367, 200, 200), playerKillsToShow.ToString(), labelStyle);
        }

        GUI.matrix = svMat;
    }
}
