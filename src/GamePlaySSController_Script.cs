/*
 * Runs an endless mode in waves of five, tracked by the static enemyCounter. Each time the counter
 * reaches zero, Update spawns another copy of enemyPackToLoad at enemyPackLocation and resets the
 * counter. The round ends only when the player's health or ammo runs out. The kill total is then
 * saved under a per-level key, and the game-over scene is loaded with missionFailed set to 3.
 * OnGUI shows the running kill count on a scaled 1024x768 layout.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class GamePlaySSController_Script : MonoBehaviour
{
    private float originalWidth;
    private float originalHeight;
    private Vector3 scale;

    public GUISkin skin;

    [NonSerialized]
    public static int enemyCounter = 5;

    [NonSerialized]
    public static int killsCounter;

    public GameObject centerCollider;
    public GameObject enemyPackLocation;
    public GameObject enemyPackToLoad;

    public StartUpSoundController_Script startUpSoundController;
    public GUIStyle labelStyle;

    public GamePlaySSController_Script()
    {
        originalWidth = 1024f;
        originalHeight = 768f;
    }

    public virtual void Start()
    {
        startUpSoundController = (StartUpSoundController_Script)UnityEngine.Object.FindObjectOfType(typeof(StartUpSoundController_Script));
        // Both counters are static and outlive the previous scene, so they are reset here for each
        // round.
        enemyCounter = 5;
        killsCounter = 0;
    }

    public virtual void Update()
    {
        if (PlayerController_Script.playerHealtBarWidht < 1 || PlayerController_Script.zeroAmmo)
        {
            if (PlayerController_Script.playerHealtBarWidht < 1)
                startUpSoundController.SendMessage("playerDeathButtonSound");

            var level = PlayerPrefs.GetInt("currentLevel");
            // Only levels 101 to 103 save kills; LevelController_Script later folds these into the
            // stored best scores.
            if (level == 101)
                PlayerPrefs.SetInt("currentlevel101Kills", killsCounter);
            else if (level == 102)
                PlayerPrefs.SetInt("currentlevel102Kills", killsCounter);
            else if (level == 103)
                PlayerPrefs.SetInt("currentlevel103Kills", killsCounter);

            MainMenuController_Script.isFromGamePlay = true;
            Application.LoadLevel("gameOverScene");
            PlayerPrefs.SetInt("missionFailed", 3);
        }

        // Once enemyCounter drops from 5 to 0, a new pack spawns with enemyPackLocation's position
        // and rotation, and the counter goes back to 5. centerCollider is disabled again on every
        // wave.
        if (enemyCounter < 1)
        {
            centerCollider.SetActive(false);

            Instantiate(enemyPackToLoad, enemyPackLocation.transform.position, enemyPackLocation.transform.rotation);
            enemyCounter = 5;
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

        GUI.Label(new Rect(350, 100, 200, 200), RuntimeServices.op_Addition("Kills  ", killsCounter.ToString()), labelStyle);

        GUI.matrix = svMat;
    }
}
