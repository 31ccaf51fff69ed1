/*
 * Turns the camera when a finger drags on the screen, and shakes the camera on request. Each
 * Update first applies any active shake, jittering position and rotation around the pose saved by
 * Shake. It then handles each moving touch outside the fire, reload and excluded areas: it adds
 * yaw and pitch from the drag, then clamps yaw to roughly 270 to 90 degrees and pitch to roughly
 * 315 to 45 degrees. PlayerController_Script calls Shake when the player's health drops.
 */
using System;
[Serializable]
public class TouchLook : UnityEngine.MonoBehaviour
{
    public float sensitivityX = 5f;
    public float sensitivityY = 5f;
    public bool invertX;
    public bool invertY;
    public UnityEngine.GUITexture disable_Touchlook_Rect;
    public UnityEngine.GUITexture disableFireButton_Rect;
    public UnityEngine.GUITexture disableReloadButton_Rect;
    UnityEngine.Vector2 delta;
    float rotationZ;
    float rotationX;
    public UnityEngine.Vector3 originPosition;
    public UnityEngine.Quaternion originRotation;
    /// <summary>
    /// Shake sets the intensity to 0.01 and the decay to 0.00001 per frame, so the jitter fades to
    /// zero over about 1000 frames.
    /// </summary>
    public float shake_decay;
    public float shake_intensity;
    public virtual void  Shake ()
    {
        // The pose is captured at the moment of the call. Each frame of the shake sets position
        // and rotation from this saved pose plus noise, before that frame's drag input is applied.
        originPosition = transform.position;
        originRotation = transform.rotation;
        shake_intensity = 0.01f;
        shake_decay = 0.00001f;
        PlayerController_Script.shakeOnlyOnce = false;
    }
    public virtual void  Start ()
    {}
    public virtual void  Update ()
    {
        if (shake_intensity > 0) {
            transform.position = originPosition + UnityEngine.Random.insideUnitSphere * shake_intensity;
            // Each quaternion component gets random noise of up to 0.2 times the current
            // intensity.
            transform.rotation = new UnityEngine.Quaternion(originRotation.x + UnityEngine.Random.Range(-shake_intensity, shake_intensity) * 0.2f, originRotation.y + UnityEngine.Random.Range(-shake_intensity, shake_intensity) * 0.2f, originRotation.z + UnityEngine.Random.Range(-shake_intensity, shake_intensity) * 0.2f, originRotation.w + UnityEngine.Random.Range(-shake_intensity, shake_intensity) * 0.2f);
            shake_intensity -= shake_decay;
        }
        if (UnityEngine.Input.touches.Length > 0) {
            foreach (UnityEngine.Touch touch in UnityEngine.Input.touches) {
                // Touches over the fire button, the reload button or the area given by
                // disable_Touchlook_Rect never turn the view.
                if ((touch.phase == UnityEngine.TouchPhase.Moved) && !disableFireButton_Rect.HitTest(touch.position, null) && !disable_Touchlook_Rect.HitTest(touch.position, null) && !disableReloadButton_Rect.HitTest(touch.position, null)) {
                    delta = touch.deltaPosition;
                    // Horizontal drag turns yaw and vertical drag turns pitch, scaled by
                    // deltaTime. Yaw is negated if invertX is set, pitch unless invertY is set, so
                    // dragging up looks up.
                    rotationZ = delta.x * sensitivityX * UnityEngine.Time.deltaTime;
                    rotationZ = !invertX ? rotationZ * 1 : rotationZ * -1;
                    rotationX = delta.y * sensitivityY * UnityEngine.Time.deltaTime;
                    rotationX = !invertY ? rotationX * -1 : rotationX;
                    // The drag rotation is applied only while yaw is within 90 degrees of 0. Yaw
                    // that has moved past that range is pushed back: for example, 95 becomes 89.9
                    // and 250 becomes 270.1.
                    if (transform.eulerAngles.y <= 90 || transform.eulerAngles.y >= 270)
                        transform.localEulerAngles = transform.localEulerAngles + new UnityEngine.Vector3(rotationX, rotationZ, 0);
                    if (transform.eulerAngles.y > 90) {
                        if (transform.eulerAngles.y < 180) {
                            UnityEngine.Vector3 angles = transform.eulerAngles;
                            angles.y = 89.9f;
                            transform.eulerAngles = angles;
                        }
                    }
                    if (transform.eulerAngles.y < 270) {
                        if (transform.eulerAngles.y > 180) {
                            UnityEngine.Vector3 angles = transform.eulerAngles;
                            angles.y = 270.1f;
                            transform.eulerAngles = angles;
                        }
                    }
                    // Pitch is clamped the same way. Euler angles are reported from 0 to 360, so
                    // looking down past 45 becomes 44.9, and looking up past 315 (that is, −45)
                    // becomes 315.1.
                    if (transform.eulerAngles.x > 45) {
                        if (transform.eulerAngles.x < 180) {
                            UnityEngine.Vector3 angles = transform.eulerAngles;
                            angles.x = 44.9f;
                            transform.eulerAngles = angles;
                        }
                    }
                    if (transform.eulerAngles.x < 315) {
                        if (transform.eulerAngles.x > 180) {
                            UnityEngine.Vector3 angles = transform.eulerAngles;
                            angles.x = 315.1f;
                            transform.eulerAngles = angles;
                        }
                    }
                }
            }
        }
    }
    public virtual void  Main ()
    {}
}
