/*
 * Drives a first-person rifle on touch screens. Touches on the fire and reload textures either
 * fire bullets or start a reload coroutine. A raycast along the camera's forward direction places
 * impact effects and notifies any enemy collider it hits, and OnGUI draws the health bar, a zoom
 * toggle and the ammo count. Ammo, health-bar width and the out-of-ammo flag are static, so
 * ResetPlayerStates_Script can refill them, and Start resets them for each level. When health
 * falls, Update plays a hit sound and calls TouchLook.Shake. fireBullet only sets
 * displayHitPrefab, and the raycast later in the same Update consumes that flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
[Serializable]
public class PlayerController_Script : UnityEngine.MonoBehaviour
{
    private float originalWidth = 1024f;
    private float originalHeight = 768f;
    private UnityEngine.Vector3 scale;
    public UnityEngine.GUISkin skin;
    /// <summary>
    /// Button texture arrays: index 0 holds the idle image and index 1 the pressed image, so each
    /// array needs at least two entries.
    /// </summary>
    public UnityEngine.GUITexture fireBtnTexture_Normal;
    public UnityEngine.Texture2D[] fireBtnTextures;
    public UnityEngine.GUITexture reloadBtnTexture_Normal;
    public UnityEngine.Texture2D[] reloadBtnTextures;
    public UnityEngine.GameObject metalPrefab;
    public UnityEngine.GameObject groundPrefab;
    public UnityEngine.GameObject glassPrefab;
    public UnityEngine.GameObject enemyPrefab;
    public UnityEngine.GameObject gun_Magzine;
    public UnityEngine.GameObject magzine_Holder;
    public UnityEngine.GameObject muzzleFlashPrefab;
    public UnityEngine.GameObject muzzleSmokePrefab;
    public UnityEngine.GameObject muzzleSpot;
    UnityEngine.RaycastHit hit;
    bool displayHitPrefab;
    public bool isReloading;
    bool ifFiring;
    public bool isMoving;
    /// <summary>
    /// Earliest Time.time at which the next shot or empty click may happen. A fireRate of 0.2 s
    /// allows at most 5 per second while the button is held.
    /// </summary>
    float nextFire = 0.01f;
    float fireRate = 0.2f;
    int maxBulletsPerMagzine = 30;
    [NonSerialized]
    static public int currentMagzine_bulletsCount = 30;
    [NonSerialized]
    static public int totalBullets = 90;
    [NonSerialized]
    static public int playerHealtBarWidht = 300;
    public UnityEngine.Texture healthBarBGTexture1;
    public UnityEngine.Texture healthBarBGTexture2;
    public UnityEngine.GameObject playerPointer;
    public UnityEngine.GUIStyle zoomButtonStyle;
    public StartUpSoundController_Script startUpSoundController;
    public TouchLook cameraController;
    [NonSerialized]
    static public bool zeroAmmo;
    int zoomCounter;
    /// <summary>
    /// Reset to 1 in Start and on a health pickup, so the 10-unit steps are counted again from 300.
    /// </summary>
    int shakeCounter = 1;
    [NonSerialized]
    static public bool shakeOnlyOnce = true;
    public UnityEngine.GUIStyle labelStyle;
    public virtual void  Start ()
    {
        startUpSoundController = (StartUpSoundController_Script)UnityEngine.Object.FindObjectOfType(typeof(StartUpSoundController_Script));
        cameraController = (TouchLook)UnityEngine.Object.FindObjectOfType(typeof(TouchLook));
        startUpSoundController.SendMessage("setGamePlayBGMusic");
        displayHitPrefab = false;
        isReloading = false;
        ifFiring = false;
        isMoving = false;
        currentMagzine_bulletsCount = maxBulletsPerMagzine;
        totalBullets = 90;
        playerHealtBarWidht = 300;
        zeroAmmo = false;
        zoomCounter = 0;
        shakeCounter = 1;
        shakeOnlyOnce = true;
        UnityEngine.GameObject heyZapAd = new UnityEngine.GameObject("heyZapAd");
        heyZapAd.AddComponent("HeyzapAdding");
    }
    public virtual void  Update ()
    {
        // Firing uses Stationary touches, so a finger held still on the button fires repeatedly at
        // fireRate, while a finger that moves does not fire. Reload reacts only to a touch's first
        // frame (Began). Any touch ending anywhere resets both button images to idle.
        if (UnityEngine.Input.touchCount > 0) {
            foreach (UnityEngine.Touch touch in UnityEngine.Input.touches) {
                if (touch.phase == UnityEngine.TouchPhase.Stationary) {
                    if (fireBtnTexture_Normal.HitTest(touch.position)) {
                        fireBtnTexture_Normal.texture = fireBtnTextures[1];
                        if (!isReloading)
                            fireBullet();
                    }
                } else {
                    if (touch.phase == UnityEngine.TouchPhase.Began) {
                        if (reloadBtnTexture_Normal.HitTest(touch.position)) {
                            reloadBtnTexture_Normal.texture = reloadBtnTextures[1];
                            if (!isReloading)
                                StartCoroutine_Auto(reloadGun());
                        }
                    } else {
                        if (touch.phase == UnityEngine.TouchPhase.Ended) {
                            fireBtnTexture_Normal.texture = fireBtnTextures[0];
                            reloadBtnTexture_Normal.texture = reloadBtnTextures[0];
                        }
                    }
                }
            }
        }
        // The ray is cast every frame, but effects spawn only after fireBullet sets
        // displayHitPrefab. The flag is cleared after the ray, hit or miss.
        if (UnityEngine.Physics.Raycast(UnityEngine.Camera.main.transform.position, UnityEngine.Camera.main.transform.forward, out hit, UnityEngine.Mathf.Infinity)) {
            UnityEngine.Vector3 hitPosition = hit.point;
            UnityEngine.Quaternion hitRotation = UnityEngine.Quaternion.FromToRotation(UnityEngine.Vector3.up, hit.normal);
            if (displayHitPrefab) {
                if (hit.transform.tag == "Metal") {
                    UnityEngine.GameObject newHitPrefab = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(metalPrefab, hitPosition, hitRotation);
                    newHitPrefab.transform.parent = hit.transform;
                }
                if (hit.transform.tag == "Ground") {
                    UnityEngine.GameObject newHitPrefab = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(groundPrefab, hitPosition, hitRotation);
                    newHitPrefab.transform.parent = hit.transform;
                }
                if (hit.transform.tag == "Glass") {
                    UnityEngine.GameObject newHitPrefab = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(glassPrefab, hitPosition, hitRotation);
                    newHitPrefab.transform.parent = hit.transform;
                }
                if (hit.transform.tag == "enemy_bodyCollider") {
                    UnityEngine.GameObject newHitPrefab = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(enemyPrefab, hitPosition, hitRotation);
                    newHitPrefab.transform.parent = hit.transform;
                    hit.transform.gameObject.SendMessage("IncreaseEnemyBodyHealthCounter");
                }
                if (hit.transform.tag == "enemy_headColldier") {
                    UnityEngine.GameObject newHitPrefab = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(enemyPrefab, hitPosition, hitRotation);
                    newHitPrefab.transform.parent = hit.transform;
                    hit.transform.gameObject.SendMessage("IncreaseEnemyHeadHealthCounter");
                }
            }
        }
        displayHitPrefab = false;
        playerPointer.transform.position = transform.position;
        // Set once both the magazine and the reserve are empty. Start is the only place here that
        // clears it.
        if (totalBullets == 0 && currentMagzine_bulletsCount == 0)
            zeroAmmo = true;
        // Plays the hit sound and shakes the camera each time health falls another 10 units: at 290
        // or below, then 280, and so on. A large drop triggers once per frame until the counter
        // catches up.
        if (playerHealtBarWidht <= 300 - 10 * shakeCounter) {
            shakeOnlyOnce = true;
            if (shakeOnlyOnce) {
                startUpSoundController.SendMessage("playerHitButtonSound");
                cameraController.Shake();
            }
            shakeOnlyOnce = false;
            shakeCounter++;
        }
    }
    /// <summary>
    /// Called for each Stationary touch on the fire button. Two such touches in one frame still
    /// give one shot, because the first one moves nextFire forward.
    /// </summary>
    public virtual void  fireBullet ()
    {
        // A shot or an empty click advances nextFire, limiting either to one per 0.2 s.
        if (!(UnityEngine.Time.time < nextFire)) {
            if (currentMagzine_bulletsCount > 0) {
                gameObject.animation["M16_fire"].speed = 4;
                animation.Play("M16_fire");
                // Resolved by the raycast later in the same Update call, which spawns the impact
                // effect for the surface tag.
                displayHitPrefab = true;
                startUpSoundController.SendMessage("playFireButtonSound");
                currentMagzine_bulletsCount--;
                nextFire = UnityEngine.Time.time + fireRate;
                UnityEngine.GameObject muzzleFlash = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(muzzleFlashPrefab, muzzleSpot.transform.position, muzzleSpot.transform.rotation);
                // Parented to the gun so the flash moves with it.
                muzzleFlash.transform.parent = transform;
            } else {
                animation.Play("M16_fire(rifle_empty)");
                startUpSoundController.SendMessage("playoOutofAmmoButtonSound");
                nextFire = UnityEngine.Time.time + fireRate;
            }
        }
    }
    /// <summary>
    /// Ammo is moved before the animation, so the counters are already refilled during the 3.45 s
    /// (0.9 + 1.25 + 1.3) in which isReloading blocks firing. The waits use scaled time, so pausing
    /// stretches them.
    /// </summary>
    public virtual IEnumerator reloadGun ()
    {
        // If the magazine is already full or the reserve is empty, nothing happens and isReloading
        // stays false.
        if (currentMagzine_bulletsCount < maxBulletsPerMagzine) {
            if (totalBullets > 0) {
                isReloading = true;
                // Example: with a magazine of 12 and a reserve of 90, 18 are needed, so the
                // reserve becomes 72 and the magazine 30. With a magazine of 12 and a reserve of
                // 5, the else branch gives a magazine of 17 and a reserve of 0.
                if (totalBullets >= maxBulletsPerMagzine - currentMagzine_bulletsCount) {
                    totalBullets -= maxBulletsPerMagzine - currentMagzine_bulletsCount;
                    currentMagzine_bulletsCount += maxBulletsPerMagzine - currentMagzine_bulletsCount;
                } else {
                    currentMagzine_bulletsCount += totalBullets;
                    totalBullets -= totalBullets;
                }
                // Switches visibility between the magazine in the gun and the one in the holder,
                // with each switch made at the same moment as a reload sound.
                magzine_Holder.active = false;
                animation.Play("M16_reload");
                yield return new UnityEngine.WaitForSeconds(0.9f);
                startUpSoundController.SendMessage("playReloadClipOutButtonSound");
                gun_Magzine.active = false;
                magzine_Holder.active = true;
                yield return new UnityEngine.WaitForSeconds(1.25f);
                startUpSoundController.SendMessage("playReloadClipInButtonSound");
                magzine_Holder.active = false;
                gun_Magzine.active = true;
                yield return new UnityEngine.WaitForSeconds(1.3f);
                isReloading = false;
            } else {
                UnityEngine.Debug.Log("No More Bullets Left");
            }
        }
    }
    public virtual void  OnGUI ()
    {
        scale.x = UnityEngine.Screen.width / originalWidth;
        scale.y = UnityEngine.Screen.height / originalHeight;
        scale.z = 1;
        UnityEngine.Matrix4x4 saveMatrix = UnityEngine.GUI.matrix;
        UnityEngine.GUI.matrix = UnityEngine.Matrix4x4.TRS(UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity, scale);
        // The HUD is hidden while the pause overlay is up, using PauseController_Script's static
        // flag.
        if (!PauseController_Script.paused) {
            UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(15, 100, 310, 25), healthBarBGTexture1);
            UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(20, 105, playerHealtBarWidht, 15), healthBarBGTexture2);
            if (UnityEngine.GUI.Button(new UnityEngine.Rect(750, 440, 65, 75), string.Empty, zoomButtonStyle)) {
                // Each press toggles the field of view between 30 and 60, and zoomCounter records
                // which one is active. The camera is looked up by its object name on every press.
                switch (zoomCounter) {
                case 0:
                    UnityEngine.GameObject.Find("Main Camera").camera.fieldOfView = 30;
                    zoomCounter = 1;
                    break;
                case 1:
                    UnityEngine.GameObject.Find("Main Camera").camera.fieldOfView = 60;
                    zoomCounter = 0;
                    break;
                }
            }
            // Shows the magazine count and the reserve, for example "30 || 90" right after Start.
            UnityEngine.GUI.Label(new UnityEngine.Rect(870, 420, 60, 60), currentMagzine_bulletsCount.ToString() + " || " + totalBullets.ToString(), labelStyle);
        }
        UnityEngine.GUI.matrix = saveMatrix;
    }
    /// <summary>
    /// Runs when the player's collider enters a trigger. Triggers with tags other than the two
    /// pickup tags are ignored.
    /// </summary>
    public virtual void  OnTriggerEnter ( UnityEngine.Collider other  )
    {
        {
            // Pickups restore full health, with the hit sound counted again from 300, or a full
            // magazine of 30 plus 90 in reserve.
            if (other.tag == "healthKit") {
                playerHealtBarWidht = 300;
                shakeCounter = 1;
            }
            if (other.tag == "bulletsKit") {
                currentMagzine_bulletsCount = maxBulletsPerMagzine;
                totalBullets = 90;
            }
        }
    }
    public virtual void  Main ()
    {
    }
}
