/*
 * Runs an elimination round. Start sizes the static enemyCounter from the saved currentLevel, and
 * each frame Update checks for a win or a loss and then activates further enemy packs as the
 * counter falls. The counter is public and static, so other scripts can change it; this class only
 * reads it after Start. A round ends by storing missionFailed as 0 for a win or 1 for a loss and
 * loading the game-over scene, which shows a banner based on that value. Wave timing comes from
 * fixed per-level counter thresholds rather than timers.
 */
using System;
using UnityEngine;

[Serializable]
public class GamePlayController_Script : MonoBehaviour
{
    /// <summary>
    /// Static, so one value is shared across instances and survives scene loads; Start resets it
    /// for each round.
    /// </summary>
    [NonSerialized]
    public static int enemyCounter = 10;

    public GameObject centerCollider;

    /// <summary>
    /// Level n activates enemyPack02 through enemyPack(n+1), so level 1 uses only enemyPack02 and
    /// level 10 uses all ten; lower levels never touch the higher references.
    /// </summary>
    public GameObject enemyPack02;
    public GameObject enemyPack03;
    public GameObject enemyPack04;
    public GameObject enemyPack05;
    public GameObject enemyPack06;
    public GameObject enemyPack07;
    public GameObject enemyPack08;
    public GameObject enemyPack09;
    public GameObject enemyPack10;
    public GameObject enemyPack11;
    public StartUpSoundController_Script startUpSoundController;

    public virtual void Start()
    {
        // Levels 0 and 1 start with 10 enemies, and higher levels with 10 + 2 * level: level 2
        // gives 14, level 5 gives 20 and level 10 gives 30.
        enemyCounter = PlayerPrefs.GetInt("currentLevel") <= 1 ? 10 : 10 + PlayerPrefs.GetInt("currentLevel") * 2;
        startUpSoundController =
            (StartUpSoundController_Script)UnityEngine.Object.FindObjectOfType(typeof(StartUpSoundController_Script));
    }

    public virtual void Update()
    {
        // A win and a loss can both trigger in the same frame. The loss block runs later, so
        // missionFailed ends as 1 in that case. The PlayerPrefs write after LoadLevel still runs
        // in this call.
        if (enemyCounter < 1)
        {
            MainMenuController_Script.isFromGamePlay = true;
            Application.LoadLevel("gameOverScene");
            PlayerPrefs.SetInt("missionFailed", 0);
        }

        // Running out of ammo ends the round the same way as death, but only death plays the death
        // sound.
        if (PlayerController_Script.playerHealtBarWidht < 1 || PlayerController_Script.zeroAmmo)
        {
            MainMenuController_Script.isFromGamePlay = true;
            Application.LoadLevel("gameOverScene");
            PlayerPrefs.SetInt("missionFailed", 1);

            if (PlayerController_Script.playerHealtBarWidht < 1)
                startUpSoundController.SendMessage("playerDeathButtonSound");
        }

        // Runs every frame, including frames that have just requested the game-over scene.
        setEnemyPacksToCome();
    }

    /// <summary>
    /// Each level has a ladder of thresholds. SetActive(true) is repeated every frame once a
    /// threshold is passed, and nothing here deactivates a pack, so packs accumulate. The first
    /// threshold is always 4 below the starting count: level 3 starts at 16, and enemyPack02
    /// appears once the counter drops to 11. The last pack appears below 3. Levels outside 1 to 10
    /// activate nothing.
    /// </summary>
    public virtual void setEnemyPacksToCome()
    {
        var level = PlayerPrefs.GetInt("currentLevel");

        if (level == 1)
        {
            // Level 1 starts at 10, so this fires once the counter has dropped by five, to 5.
            if (enemyCounter < 6)
            {
                enemyPack02.SetActive(true);
                // centerCollider is turned off at the same moment the first extra pack appears, on
                // every level.
                centerCollider.SetActive(false);
            }
        }
        else if (level == 2)
        {
            if (enemyCounter < 10)
            {
                enemyPack02.SetActive(true);
                centerCollider.SetActive(false);
            }

            // Level 2 uses only two extra packs: enemyPack02 below 10 remaining and enemyPack03
            // below 5.
            if (enemyCounter < 5)
                enemyPack03.SetActive(true);
        }
        else if (level == 3)
        {
            if (enemyCounter < 12)
            {
                enemyPack02.SetActive(true);
                centerCollider.SetActive(false);
            }

            if (enemyCounter < 7)
                enemyPack03.SetActive(true);

            if (enemyCounter < 3)
                enemyPack04.SetActive(true);
        }
        else if (level == 4)
        {
            // Level 4 starts at 18, so enemyPack02 comes at 13 remaining and enemyPack05 below 3.
            if (enemyCounter < 14)
            {
                enemyPack02.SetActive(true);
                centerCollider.SetActive(false);
            }

            if (enemyCounter < 9)
                enemyPack03.SetActive(true);

            if (enemyCounter < 5)
                enemyPack04.SetActive(true);

            if (enemyCounter < 3)
                enemyPack05.SetActive(true);
        }
        else if (level == 5)
        {
            if (enemyCounter < 16)
            {
                enemyPack02.SetActive(true);
                centerCollider.SetActive(false);
            }

            if (enemyCounter < 11)
                enemyPack03.SetActive(true);

            if (enemyCounter < 7)
                enemyPack04.SetActive(true);

            if (enemyCounter < 5)
                enemyPack05.SetActive(true);

            if (enemyCounter < 3)
                enemyPack06.SetActive(true);
        }
        else if (level == 6)
        {
            if (enemyCounter < 18)
            {
                enemyPack02.SetActive(true);
                centerCollider.SetActive(false);
            }

            if (enemyCounter < 13)
                enemyPack03.SetActive(true);

            if (enemyCounter < 9)
                enemyPack04.SetActive(true);

            if (enemyCounter < 7)
                enemyPack05.SetActive(true);

            if (enemyCounter < 5)
                enemyPack06.SetActive(true);

            if (enemyCounter < 3)
                enemyPack07.SetActive(true);
        }
        else if (level == 7)
        {
            if (enemyCounter < 20)
            {
                enemyPack02.SetActive(true);
                centerCollider.SetActive(false);
            }

            if (enemyCounter < 15)
                enemyPack03.SetActive(true);

            if (enemyCounter < 11)
                enemyPack04.SetActive(true);

            if (enemyCounter < 9)
                enemyPack05.SetActive(true);

            if (enemyCounter < 7)
                enemyPack06.SetActive(true);

            if (enemyCounter < 5)
                enemyPack07.SetActive(true);

            if (enemyCounter < 3)
                enemyPack08.SetActive(true);
        }
        else if (level == 8)
        {
            if (enemyCounter < 22)
            {
                enemyPack02.SetActive(true);
                centerCollider.SetActive(false);
            }

            if (enemyCounter < 17)
                enemyPack03.SetActive(true);

            if (enemyCounter < 13)
                enemyPack04.SetActive(true);

            if (enemyCounter < 11)
                enemyPack05.SetActive(true);

            if (enemyCounter < 9)
                enemyPack06.SetActive(true);

            if (enemyCounter < 7)
                enemyPack07.SetActive(true);

            if (enemyCounter < 5)
                enemyPack08.SetActive(true);

            if (enemyCounter < 3)
                enemyPack09.SetActive(true);
        }
        else if (level == 9)
        {
            if (enemyCounter < 24)
            {
                enemyPack02.SetActive(true);
                centerCollider.SetActive(false);
            }

            if (enemyCounter < 19)
                enemyPack03.SetActive(true);

            if (enemyCounter < 15)
                enemyPack04.SetActive(true);

            if (enemyCounter < 13)
                enemyPack05.SetActive(true);

            if (enemyCounter < 11)
                enemyPack06.SetActive(true);

            if (enemyCounter < 9)
                enemyPack07.SetActive(true);

            if (enemyCounter < 7)
                enemyPack08.SetActive(true);

            if (enemyCounter < 5)
                enemyPack09.SetActive(true);

            if (enemyCounter < 3)
                enemyPack10.SetActive(true);
        }
        else if (level == 10)
        {
            // Level 10 starts at 30 and adds a pack at each threshold from 26 down to 3, ending
            // with enemyPack11.
            if (enemyCounter < 26)
            {
                enemyPack02.SetActive(true);
                centerCollider.SetActive(false);
            }

            if (enemyCounter < 21)
                enemyPack03.SetActive(true);

            if (enemyCounter < 17)
                enemyPack04.SetActive(true);

            if (enemyCounter < 15)
                enemyPack05.SetActive(true);

            if (enemyCounter < 13)
                enemyPack06.SetActive(true);

            if (enemyCounter < 11)
                enemyPack07.SetActive(true);

            if (enemyCounter < 9)
                enemyPack08.SetActive(true);

            if (enemyCounter < 7)
                enemyPack09.SetActive(true);

            if (enemyCounter < 5)
                enemyPack10.SetActive(true);

            if (enemyCounter < 3)
                enemyPack11.SetActive(true);
        }
    }
}
