using UnityEngine;
using DG.Tweening;

/// <summary>
/// Singleton camera controller. Each frame it snaps or glides the camera sideways to the target,
/// then tweens the camera and the foreground parent along Z and Y to zoom for the tutorial, for
/// height and for normal play.
/// </summary>
public class TG_CameraFollowTarget : MonoBehaviour
{
    public static TG_CameraFollowTarget instance;   // Instance of the class.

    public GameObject target;                       // The object which is followed by the camera.
    /// <summary>
    /// Viewport fractions in the 0..1 range. The target is held at this fraction of the screen
    /// width. The fraction from the bottom only shapes the offset, because the Y of the destination
    /// is always reset.
    /// </summary>
    public float distanceFromEdge, distanceFromBot;   // The offset value to make sure the target object is always the specific percentage of the screen.        
    public Camera cam;                              // The camera attached to the gameobject.
    public float cameraSpeed;                       // The speed of camera going towards the target.

    // Changing target settings.
    public bool changingTarget;                     
    /// <summary>
    /// Not read or written anywhere in this class.
    /// </summary>
    public float leaderLastPosX;

    /// <summary>
    /// Resting camera Z and Y, taken from the camera in Awake. Every zoom tween is an offset from
    /// these values, so the camera must be placed before Awake runs.
    /// </summary>
    public float posZ;
    public float posY;

    /// <summary>
    /// Resting foreground Z and Y. They are not set here, so they must be filled in the inspector
    /// or by other code before the zoom tweens use them.
    /// </summary>
    public float posForegroundZ;
    public float posForegroundY;

    // Sets instance of the class.
    void Awake()
    {
        // Get target via tag name.
        if (target == null)
        {
            // Runs before cam is set, and later Update calls are skipped while the target is null.
            // A scene with no object tagged "Player" leaves the camera standing still.
            target = GameObject.FindGameObjectWithTag("Player");
        }

        // Get the main camera.
        if (cam == null)
        {
            cam = Camera.main;
        }

        // cam must be non-null at this point. If there is no main camera and none is assigned,
        // this line throws.
        posZ = cam.transform.position.z;
        posY = cam.transform.position.y;

        if (instance != null)
        {
            // Destroy is given the old component, not its GameObject. Only the older script
            // instance is removed.
            Destroy(instance);
        }
        instance = this;
    }

    // Game runs at its own steps.
    void Update()
    {
        // Safety.
        if (TG_PlayerManager.instance == null)
        {
            return;
        }

        if (TG_StaticVars.instance == null)
        {
            return;
        }

        // If target null.
        if (target == null)
        {
            // Kill the movement.
            cam.transform.DOKill(false);

            // Stops the zoom tweens on both the camera and the foreground once the target is gone,
            // so they stop at their current positions instead of completing.
            if (TG_StaticVars.instance.ForegroundParent != null)
            {
                TG_StaticVars.instance.ForegroundParent.transform.DOKill(false);
            }
        }
        else // If not, follow the target.
        {
            // The hard snap is used only while the target is not changing and a main player
            // exists. In every other case the camera glides at cameraSpeed until
            // SmoothFollowTarget clears changingTarget.
            if (!changingTarget && TG_PlayerManager.instance.mainPlayer != null)
            {
                FollowTarget();
            }
            else
            {
                SmoothFollowTarget();
            }

            // Every zoom branch kills and restarts its tweens every frame, so in practice each
            // tween only sets a direction and never completes while the state stays the same.
            if (TG_StaticVars.instance != null && TG_StaticVars.instance.gameStarted && !TG_StaticVars.instance.zoomIn)
            {
                if (TG_PlayerManager.instance.mainPlayer != null)
                {
                    // The height zoom begins 2 units below the world height. For example, with a
                    // world height of 20 and the player at y = 21, diff is 3, so the camera moves
                    // back to posZ - 10 and rises to posY + 3.
                    if (TG_PlayerManager.instance.mainPlayer.transform.position.y >= TG_StaticVars.instance.worldHeightAccordingToPlayer - 2f)
                    {
                        float diff = TG_PlayerManager.instance.mainPlayer.transform.position.y - (TG_StaticVars.instance.worldHeightAccordingToPlayer - 2f);

                        cam.transform.DOKill(false);
                        cam.transform.DOMoveZ(posZ - 10f, 2f);
                        cam.transform.DOMoveY(posY + diff, 1f);

                        if (TG_StaticVars.instance.ForegroundParent != null)
                        {
                            TG_StaticVars.instance.ForegroundParent.transform.DOKill(false);
                            TG_StaticVars.instance.ForegroundParent.transform.DOMoveZ(posForegroundZ - 10f, 2f);
                        }
                    }
                    else
                    {
                        cam.transform.DOKill(false);
                        cam.transform.DOMoveZ(posZ, 2f);
                        cam.transform.DOMoveY(posY, 2f);

                        if (TG_StaticVars.instance.ForegroundParent != null)
                        {
                            TG_StaticVars.instance.ForegroundParent.transform.DOKill(false);
                            TG_StaticVars.instance.ForegroundParent.transform.DOMoveZ(posForegroundZ, 2f);
                        }
                    }
                }
            }
            else if (TG_StaticVars.instance != null && TG_StaticVars.instance.gameStarted && TG_StaticVars.instance.zoomIn)
            {
                if (TG_PlayerManager.instance.mainPlayer != null)
                {
                    // SetUpdate(true) makes these tweens ignore Time.timeScale, so the zoom still
                    // plays while the tutorial pauses the game.
                    if(TG_StaticVars.instance.tutorialOn && TG_StaticVars.instance.tutorialStep == 4)
                    {
                        cam.transform.DOKill(false);
                        cam.transform.DOMoveZ(posZ, 1f).SetUpdate(true);
                        cam.transform.DOMoveY(posY, 1f).SetUpdate(true);

                        if (TG_StaticVars.instance.ForegroundParent != null)
                        {
                            TG_StaticVars.instance.ForegroundParent.transform.DOKill(false);
                            TG_StaticVars.instance.ForegroundParent.transform.DOMoveZ(posForegroundZ, 1f).SetUpdate(true);
                        }
                    }
                    else
                    {
                        cam.transform.DOKill(false);
                        cam.transform.DOMoveZ(posZ + 3f, 1f).SetUpdate(true);
                        cam.transform.DOMoveY(posY - 2f, 1f).SetUpdate(true);

                        if (TG_StaticVars.instance.ForegroundParent != null)
                        {
                            TG_StaticVars.instance.ForegroundParent.transform.DOKill(false);
                            TG_StaticVars.instance.ForegroundParent.transform.DOMoveZ(posForegroundZ + 1f, 1f).SetUpdate(true);
                        }
                    }
                }
            }
            else
            {
                // Used before the game starts. It zooms in by the same offsets as the zoom-in
                // branch but runs on scaled time.
                if (TG_PlayerManager.instance.mainPlayer != null)
                {
                    cam.transform.DOKill(false);
                    cam.transform.DOMoveZ(posZ + 3f, 1f);
                    cam.transform.DOMoveY(posY - 2f, 1f);

                    if (TG_StaticVars.instance.ForegroundParent != null)
                    {
                        TG_StaticVars.instance.ForegroundParent.transform.DOKill(false);
                        TG_StaticVars.instance.ForegroundParent.transform.DOMoveZ(posForegroundZ + 1f, 1f);
                    }
                }
            }
        }
    }

    // Method to smoothly follow the target.
    void SmoothFollow()
    {
        // Get the position of the object in the camera view.
        Vector3 selectedTargetPos = cam.WorldToViewportPoint(target.transform.position);

        // Get the offset variable value.
        Vector3 offset = (target.transform.position - cam.ViewportToWorldPoint(new Vector3(distanceFromEdge, distanceFromBot, selectedTargetPos.z)));
        // Shifts the camera by the distance between the target and the world point at the anchor
        // fraction of the viewport, at the target's depth, so the target ends up at that screen
        // fraction.
        Vector3 destination = transform.position + offset;
        // Only the X position is followed. Y stays the same here and is handled by the zoom tweens
        // in Update.
        destination.y = transform.position.y;

        // Move to the destination with the speed.
        transform.position = Vector3.Lerp(transform.position, destination, Time.deltaTime * cameraSpeed);

        // Empty check with no effect on behaviour.
        if (Vector3.Distance(transform.position, destination) <= 0.5f)
        {
        }
    }

    // Method to smoothly follow the target when the target is changing.
    void SmoothFollowTarget()
    {
        if (target != null)
        {
            // Get the position of the object in the camera view.
            Vector3 selectedTargetPos = cam.WorldToViewportPoint(target.transform.position);

            // Get the offset variable value.
            Vector3 offset = (target.transform.position - cam.ViewportToWorldPoint(new Vector3(distanceFromEdge, distanceFromBot, selectedTargetPos.z)));
            Vector3 destination = transform.position + offset;
            destination.y = transform.position.y;

            Vector3 direction = destination - transform.position;
            // The direction is normalized, so the camera moves at a constant cameraSpeed units per
            // second instead of easing in.
            direction.Normalize();

            // Move to the destination with the speed.
            transform.position = transform.position + (direction * (cameraSpeed * Time.deltaTime));

            float distance = Vector3.Distance(transform.position, destination);

            // If overpredict the position of the target, then stop the movement.
            if (distance <= 0.1f)
            {
                changingTarget = false;
            }
            else if (direction.x > 0f)
            {
                changingTarget = false;
            }
        }
    }

    // Method to smoothly follow the target without smooth lerp.
    void FollowTarget()
    {
        if (target != null)
        {
            // Get the position of the object in the camera view.
            Vector3 selectedTargetPos = cam.WorldToViewportPoint(target.transform.position);

            // Get the offset variable value.
            Vector3 offset = (target.transform.position - cam.ViewportToWorldPoint(new Vector3(distanceFromEdge, distanceFromBot, selectedTargetPos.z)));
            Vector3 destination = transform.position + offset;
            destination.y = transform.position.y;
            // Z is also kept, so this snap cannot fight the Z zoom tween that Update starts later
            // in the same frame.
            destination.z = transform.position.z;

            transform.position = destination;
        }
    }
}
