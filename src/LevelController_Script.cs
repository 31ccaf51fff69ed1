/*
 * Level-select screen. Start merges the latest special-level kill counts into stored best scores
 * and makes sure unlockedLevelsCounter exists. Update handles Escape and vertical touch scrolling.
 * OnGUI draws ten numbered level buttons plus three special-level buttons, unlocked only by the
 * unlockedLevelsCounter value that the game-over screen raises after a win. Choosing an unlocked
 * button stores currentLevel (1 to 10, or 101 to 103) and loads the loading scene.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelController_Script : MonoBehaviour
{
    private float originalWidth;
    private float originalHeight;
    private Vector3 scale;

    public GUISkin skin;
    public GUIStyle unlockedlevelButtonStyle;
    public GUIStyle lockedlevelButtonStyle;
    public GUIStyle backButtonStyle;
    public GUIStyle unlockedlevelSSButtonStyle;
    public GUIStyle lockedlevelSSButtonStyle;
    public GUIStyle lableStyle;
    public GUIStyle BGStyle;

    [NonSerialized]
    public static bool isFromGamePlay;

    public StartUpSoundController_Script startUpSoundController;
    public Vector2 scrollPosition = Vector2.zero;
    public int buttonWidth = 70;
    public GUIStyle scrollViewBarStyle;

    private int selected = -1;
    private float scrollVelocity;
    private float timeTouchPhaseEnded;
    private float previousDelta;
    private bool touchNotMoved = true;

    /// <summary>
    /// These constructor values override the field initializers, so buttonWidth is 241 rather than
    /// 70.
    /// </summary>
    public LevelController_Script()
    {
        originalWidth = 1024f;
        originalHeight = 768f;
        scrollPosition = Vector2.zero;
        buttonWidth = 241;
        selected = -1;
        touchNotMoved = true;
    }

    public virtual void Start()
    {
        startUpSoundController =
            (StartUpSoundController_Script)UnityEngine.Object.FindObjectOfType(typeof(StartUpSoundController_Script));
        buttonWidth = 241;
        // Each visit to this screen updates the best scores from the last rounds of levels 101 to
        // 103.
        maximumKillsCheck();

        // A missing counter starts at 1, which unlocks only the first level button.
        if (PlayerPrefs.HasKey("unlockedLevelsCounter"))
            print("Do Nothing");
        else
            PlayerPrefs.SetInt("unlockedLevelsCounter", 1);

        touchNotMoved = true;
    }

    public virtual void Update()
    {
        // On Android, Unity reports the back key as KeyCode.Escape.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            startUpSoundController.SendMessage("playButtonSound");
            Application.LoadLevel("mainMenuScene");
        }

        if (Input.touchCount == 0)
            return;

        var touch = Input.touches[0];

        if (touch.phase == TouchPhase.Began)
        {
            previousDelta = 0;
            scrollVelocity = 0;
        }
        else if (touch.phase == TouchPhase.Canceled)
        {
            selected = -1;
            previousDelta = 0;
        }
        else if (touch.phase == TouchPhase.Moved)
        {
            selected = -1;
            previousDelta = touch.deltaPosition.y;
            // Touch coordinates grow upward, so dragging up by 10 pixels raises scrollPosition.y
            // by 50 and reveals lower buttons.
            scrollPosition.y = scrollPosition.y + touch.deltaPosition.y * 5;
        }
        else if (touch.phase == TouchPhase.Ended)
        {
            if (selected > -1)
            {
                Debug.Log("Player selected row " + selected);
            }
            else
            {
                scrollVelocity = touch.deltaPosition.y / touch.deltaTime;
                timeTouchPhaseEnded = Time.time;
            }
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

        // The 235-high viewport shows about three rows. The 770-high content fits all ten, since
        // the last button starts at y = 695 and ends at 749.
        scrollPosition = GUI.BeginScrollView(new Rect(480, 180, 303, 235),
            scrollPosition, new Rect(0, 0, 0, 770));
        for (var i = 0; i < 10; i++)
            if (i < PlayerPrefs.GetInt("unlockedLevelsCounter"))
            {
                if (GUI.Button(new Rect(10.0f, 75f * i + 20, buttonWidth, 54f), "        " + (i + 1),
                    unlockedlevelButtonStyle))
                {
                    startUpSoundController.SendMessage("playButtonSound");
                    Application.LoadLevel("loadingScene");
                    // Stored level numbers start at 1 while i starts at 0.
                    PlayerPrefs.SetInt("currentLevel", i + 1);
                }
            }
            else
            {
                // Locked buttons only play a sound.
                if (GUI.Button(new Rect(10.0f, 75f * i + 20, buttonWidth, 54f), "        " + (i + 1),
                    lockedlevelButtonStyle))
                    startUpSoundController.SendMessage("playButtonSound");
            }

        GUI.EndScrollView();

        //SS Mode Start

        if (PlayerPrefs.GetInt("unlockedLevelsCounter") < 3)
        {
            // Special level 1 unlocks once unlockedLevelsCounter reaches 3, level 2 at 6 and level
            // 3 at 10. They store currentLevel as 101, 102 and 103.
            if (GUI.Button(new Rect(490.0f, 480f, buttonWidth, 54f), "        " + "1", lockedlevelSSButtonStyle))
                startUpSoundController.SendMessage("playButtonSound");
        }
        else
        {
            if (GUI.Button(new Rect(490.0f, 480f, buttonWidth, 54f), "        " + "1", unlockedlevelSSButtonStyle))
            {
                startUpSoundController.SendMessage("playButtonSound");
                Application.LoadLevel("loadingScene");
                PlayerPrefs.SetInt("currentLevel", 101);
            }
        }

        // Shows the best kill count kept by maximumKillsCheck; a missing key reads as 0.
        GUI.Label(new Rect(370, 475, 200, 200), PlayerPrefs.GetInt("maxlevel101Kills").ToString(), lableStyle);

        if (PlayerPrefs.GetInt("unlockedLevelsCounter") < 6)
        {
            if (GUI.Button(new Rect(490.0f, 555f, buttonWidth, 54f), "        " + "2", lockedlevelSSButtonStyle))
                startUpSoundController.SendMessage("playButtonSound");
        }
        else
        {
            if (GUI.Button(new Rect(490.0f, 555f, buttonWidth, 54f), "        " + "2", unlockedlevelSSButtonStyle))
            {
                startUpSoundController.SendMessage("playButtonSound");
                Application.LoadLevel("loadingScene");
                PlayerPrefs.SetInt("currentLevel", 102);
            }
        }

        GUI.Label(new Rect(370, 550, 200, 200), PlayerPrefs.GetInt("maxlevel102Kills").ToString(), lableStyle);

        if (PlayerPrefs.GetInt("unlockedLevelsCounter") < 10)
        {
            if (GUI.Button(new Rect(490.0f, 630f, buttonWidth, 54f), "        " + "3", lockedlevelSSButtonStyle))
                startUpSoundController.SendMessage("playButtonSound");
        }
        else
        {
            if (GUI.Button(new Rect(490.0f, 630f, buttonWidth, 54f), "        " + "3", unlockedlevelSSButtonStyle))
            {
                startUpSoundController.SendMessage("playButtonSound");
                Application.LoadLevel("loadingScene");
                PlayerPrefs.SetInt("currentLevel", 103);
            }
        }

        GUI.Label(new Rect(370, 625, 200, 200), PlayerPrefs.GetInt("maxlevel103Kills").ToString(), lableStyle);

        //SS mode END

        if (GUI.Button(new Rect(20, 650, 69, 51), string.Empty, backButtonStyle))
        {
            startUpSoundController.SendMessage("playButtonSound");
            Application.LoadLevel("mainMenuScene");
        }

        GUI.matrix = svMat;
    }

    /// <summary>
    /// For each of levels 101 to 103, raises the stored best to the latest round's kills when those
    /// are higher, or creates the best key as 0 if it does not exist yet. Example: a best of 7 and
    /// a latest of 12 leave a best of 12, while a best of 12 and a latest of 5 leave it unchanged.
    /// When the best key is missing, the latest count is not copied on that call, but the next
    /// visit copies it.
    /// </summary>
    public virtual void maximumKillsCheck()
    {
        if (PlayerPrefs.HasKey("maxlevel101Kills"))
        {
            if (PlayerPrefs.GetInt("maxlevel101Kills") < PlayerPrefs.GetInt("currentlevel101Kills"))
                PlayerPrefs.SetInt("maxlevel101Kills", PlayerPrefs.GetInt("currentlevel101Kills"));
        }
        else
        {
            PlayerPrefs.SetInt("maxlevel101Kills", 0);
        }

        if (PlayerPrefs.HasKey("maxlevel102Kills"))
        {
            if (PlayerPrefs.GetInt("maxlevel102Kills") < PlayerPrefs.GetInt("currentlevel102Kills"))
                PlayerPrefs.SetInt("maxlevel102Kills", PlayerPrefs.GetInt("currentlevel102Kills"));
        }
        else
        {
            PlayerPrefs.SetInt("maxlevel102Kills", 0);
        }

        if (PlayerPrefs.HasKey("maxlevel103Kills"))
        {
            if (PlayerPrefs.GetInt("maxlevel103Kills") < PlayerPrefs.GetInt("currentlevel103Kills"))
                PlayerPrefs.SetInt("maxlevel103Kills", PlayerPrefs.GetInt("currentlevel103Kills"));
        }
        else
        {
            PlayerPrefs.SetInt("maxlevel103Kills", 0);
        }
    }
}
