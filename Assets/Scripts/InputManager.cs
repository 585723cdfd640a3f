using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A script which handles the touch inputs for
/// throwing objects and swiping the screen for
/// changing the camera POV horizontally.
/// </summary>
public class InputManager : MonoBehaviour
{
    #region Variables
    #region Constants
    private const float mCameraHeightDisplacement = 8.5f;       // This is the max amount the camera will ever move upwards
    #endregion

    #region Public Variables
    public bool isFirstLevel = false;           // Determines whether or not this is in the first level
    public float introVol = 1.0f;               // The volume of the sound played during the intro sequence
    public AudioClip introSound;                // The sound played during the intro sequence
    public AudioClip drawSound;                 // The sound played when the player uses his finger to draw with
    public AudioClip shootSound;                // The sound played when the catapult fires a projectile
    public float projectileForce = 150;         // Constant to apply to projectile
    public float basketballForce = 800;         // Constant to apply to the basketball projectile
    public float basketballTorque = -200;       // Torque to apply to the basketball projectile
    public float footballForce = 1050;          // Constant to apply to the football projectile
    public GameObject launchGuide;              // The launch guide that pops up to indicate for users to use their fingers to draw
    public float maxLineDistance = 15;          // This is the max distance the drawn line of the projectile can go
    public float panSpeed = 7;                  // How fast to pan the camera left and right
    public float zoomSpeed = 2;                 // How fast the zoom will happen when holding a key or scrolling
	public GameObject resetEachBall;            // The object told to reset for each object thrown
    public Transform introZoomPosition;         // The final position of focus for the intro zoom
    private string endAnimationName = string.Empty;  // The name of the extra ball play animation that was chosen at the end of a level
    public float cameraZoomMax = 20;            // The maximum amount the camera can zoom out
    public float cameraZoomMin = 8;             // The minimum amount the camera can zoom in
    public float cameraOffsetMax = 30;          // How far the camera can focus off the center point in either direction
    public float cameraLingerDuration = 4.0f;   // How long the camera shows after shooting a projectile 
    public float cameraControlCooldown = 5;     // How long the camera idles for before going back to the original position after finishing a level
    public float endVol = 1.0f;                 // The volume of the ending sound to play when awarding extra shots
    public Transform snowball;                  // The Transform of the object to throw
    public Transform catapultStartPoint;        // This is the anchor point to aim the projectiles at and for the projectiles tp spawn from the catapult
    public GameObject[] projectileShells;       // This is the array of projectile shells that the player can use in the level
    public Transform[] projectiles;             // The type of projectiles the player will have to fling.
    public AudioClip extraBallSFX1;             // The sound for extra shot 1
    public AudioClip extraBallSFX2;             // The sound for extra shot 2
    public AudioClip extraBallSFX3;             // The sound for extra shot 3
    public AudioClip extraBallSFX4;             // The sound for extra shot 4
    public bool endSoundPlaying = false;        // Whether or not an end sound is playing for extra points
    public bool endAnimationPlaying = false;    // Whether or not a character is playing an animation for extra shots at the end of a level
    #endregion

    #region Private variables
    private Vector3 mProjectileLaunchPos = Vector3.zero;    // Where to launch the object from (like a slingshot)
    private int extraShotSoundsPlayed = 0;      // How many extra shot sounds have been played at the end of the level
    private Camera mainCamera;                  // The camera to use to take input from
    private ParticleTrail mParticleTrailScript; // The particle trailblazing for projectiles
    private bool mIsDrawing;                    // Whether the player is drawing or not
    private Vector3 mVelocity = Vector3.zero;   // This is the velocity variable used for the idle cameras observing before in or after the player takes a turn
    private Vector3 mCatapultHinge;             // The hinge point around which the catapult rotates around
    private AnimationManager mAnimationManager; // This is the animation manager of the character pulling back the projectile launcher
    public float mShotMaxTime = 3.0f;           // The amount of time for the camera to focus in on the projectile after it was launched
    private float mCameraOffset;                // The how much the camera is focused to the side of the level
    private float mCameraLingerTimer = 3.0f;    // The current timer for the camera to linger for for a projectile that was launched
    private Vector3 mStartPoint;                // This is the start point of the camera
    private float mVelocityX = 0;               // This is the lateral velocity variable used while following a projectile
    private Transform mTransform;               // This is the camera's transform
    private Transform mTarget;                  // The current projectile the user has thrown
    private Transform mSparty;                  // The Spartan dude
    private float mShotTime = 0;                // How long the projectile has been airborne
    private float mSingleClickTimer = 0;        // The timer for allowing the player to tap on the projectile in a level to let him grab the projectile then launching the object by letting go of the object
    private float mCutSceneTimer = 0;           // Timer for the opening intro cut scene
    private float mCameraCooldownTimer = 0;     // the timer to emulate a cooldown timer for the camera controlls after the player fires a projectile
    private float mShellTimer = 2.0f;           // How long the projectile shell has been waiting for reloading once the projectile is launched
    private float mWaitingForGameOverTimer = 0; // The timer to wait for the end game functions and partical effects before focusing the camera back to the Spartan so you can't miss the awarding information
    private float mTimerForEndGamePopups = 1.5f;// The timer for the end game popups to play one after another
    private float mDesiredZoom;                 // The current focus desired with in and out zooms
    private float mZoomVelocity = 0;            // The camera's zoom velocity for idling camera
    private float mLaunchGuideTime = 12.0f;     // The time it takes between start up and launch guide video to pop up
    private float mCameraZoomBeforeShot;        // The camera zoom before shooting a projectile
    private bool mMoveCameraWithMouse = true;   // Whether touching or clicking and dragging the mouse will make the level slide or launch a projectile
    private bool mReturnToPlayerControl = false;// The camera focusing back to idle focus after letting the projectile go or when the camera has focused then lingered
    private bool mIgnoreOneClick = true;        // used to ignore the first click of the mouse and finger so that the player doesn't accidentally canel out of the powerup
    private bool mCameraFinished = false;       // This is for controlling the game over status before focusing on the UI and awarding score
    private bool mSkipFrame = false;            // Skip a frame to give the game a chance to reset
    private int mShellIndex = 0;                // The current shell selected
    private Vector3 mShellStartPosition;        // The start position of the projectile shell to use for transition animation
    private Rigidbody[] mGameRigidbodies;       // The rigidbodies in the in-game arena
    private bool introSoundPlayed = false;      // Whether or not the all-in-one audio intro has started
    private float zoomTouch;
    private bool previouslyDoubleTouched;
    
    // UI variables
    public UIManager ui;
    #endregion
    #endregion

    /// <summary>
    /// This is for getting the mouse position
    /// </summary>
    public Vector3 MousePosition
    {
        get
        {
            return mProjectileLaunchPos;
        }
    }
    /// <summary>
    /// This is the hinge of the catapult arm
    /// </summary>
    public Vector3 CatapultHinge
    {
        get
        {
            return mCatapultHinge;
        }
    }
    /// <summary>
    /// Determines when the game is over for if all projectiles were launched
    /// </summary>
    public bool InputManagerGameOver
    {
        get
        {
            // True once every shell has been fired or counted as an extra.
            return mShellIndex >= projectileShells.Length;
        }
    }
    /// <summary>
    /// Determines whether or not the game has finished calcualting extra points gained
    /// </summary>
    public bool CameraFinished
    {
        get
        {
            return mCameraFinished;
        }
    }
    /// <summary>
    /// Get the animation manager for animations for pulling the trauchet back
    /// </summary>
    public AnimationManager AnimationManager
    {
        get
        {
            return mAnimationManager;
        }
    }
    public ParticleTrail ParticleTrail
    {
        get
        {
            return mParticleTrailScript;
        }
    }
    public Transform Target
    {
        get
        {
            return mTarget;
        }
        set
        {
            mTarget = value;
        }
    }

    // Use this for initialization
    void Start()
    {
        // Requires a ParticleTrail on the camera object.
        mParticleTrailScript = GetComponent<ParticleTrail>();

        // Grab that catapult hinge
        if (catapultStartPoint != null)
        {
            mCatapultHinge = catapultStartPoint.position;
        }
        else
        {
            mCatapultHinge = Vector3.up;
        }

		ui = GameObject.Find("Level UI Canvas").GetComponent<UIManager>(); // This is needed for retrieving the orginal in-game UI
        mTransform = transform;
        mSparty = GameObject.FindWithTag("Sparty").transform;

        // Get the orginal camera position and rotation as a variable to move and pan to in the game
        mainCamera = mTransform.GetComponent<Camera>();
        mStartPoint = mTransform.position;
        mainCamera.orthographicSize = cameraZoomMax;

        // Grab the first projectile shell
        mShellStartPosition = projectileShells[mShellIndex].transform.position;
        mAnimationManager = GameObject.FindGameObjectWithTag("Sparty").GetComponent<AnimationManager>();
        // GameManager sets Instance in Awake, which runs before any Start, so this registration is
        // always possible here.
        GameManager.Instance.InputManager = this;

        #region Check For Help Popup
		// Help shows once per device for each listed level and pauses the game. LateUpdate does
		// nothing while time scale is 0.5 or below, so play stays frozen until help is closed.
		if (ui.help != null) {
			if (Application.loadedLevelName == "Level_1" && !PlayerPrefs.HasKey("help_football")) {
				// On the first level the launch guide appears after 1.5 s instead of 12.
				mLaunchGuideTime = 1.5f;
				PlayerPrefs.SetInt("help_football", 1);
				ui.help.SetActiveRecursively (true);
				Time.timeScale = 0;
			} else if (Application.loadedLevelName == "Level_2" && !PlayerPrefs.HasKey("help_basketball")) {
				PlayerPrefs.SetInt("help_basketball", 1);
				ui.help.SetActiveRecursively (true);
				Time.timeScale = 0;
			} else if (Application.loadedLevelName == "Level_9" && !PlayerPrefs.HasKey("help_soccer")) {
				PlayerPrefs.SetInt("help_soccer", 1);
				ui.help.SetActiveRecursively (true);
				Time.timeScale = 0;
			} else if (Application.loadedLevelName == "Level_12" && !PlayerPrefs.HasKey("help_baseball")) {
				PlayerPrefs.SetInt("help_baseball", 1);
				ui.help.SetActiveRecursively (true);
				Time.timeScale = 0;
			} else if (Application.loadedLevelName == "Level_14" && !PlayerPrefs.HasKey("help_tennis")) {
				PlayerPrefs.SetInt("help_tennis", 1);
				ui.help.SetActiveRecursively (true);
				Time.timeScale = 0;
			} else if (Application.loadedLevelName == "Level_18" && !PlayerPrefs.HasKey("help_volleyball")) {
				PlayerPrefs.SetInt("help_volleyball", 1);
				ui.help.SetActiveRecursively (true);
				Time.timeScale = 0;
			} else if (Application.loadedLevelName == "Level_21" && !PlayerPrefs.HasKey("help_hockey")) {
				PlayerPrefs.SetInt("help_hockey", 1);
				ui.help.SetActiveRecursively (true);
				Time.timeScale = 0;
			}
		}
        #endregion

        SetSpartyPosition();
    }

    void LateUpdate()
    {
        // No camera or input logic runs while paused, and ObjectsAreMoving is not cleared either.
        if (Time.timeScale > 0.5f)
        {
            // SkipNextFrame drops exactly one frame.
            if (mSkipFrame)
            {
                mSkipFrame = false;
                return;
            }

            if( !introSoundPlayed )
            {
                // A nonzero ReloadingLevel suppresses the intro sound once and is then cleared.
                if( PlayerPrefs.GetInt("ReloadingLevel") == 0 )
                {
                    introSoundPlayed = true;
                    AudioSource.PlayClipAtPoint( introSound, transform.position, introVol );
                }
                else
                {
                    introSoundPlayed = true;
                    PlayerPrefs.SetInt("ReloadingLevel", 0);
                }
            }

            #region Cutscene Logic
            /// <summary>
            /// Opening cutscene that focuses the camera on the front of the catapult
            /// </summary>
            if (IsCutscenePlaying())
            {
                mAnimationManager.PlayIdle();
            }
            #endregion
            #region Camera Shot Zooming
            else if (mTarget != null && mShotTime <= mShotMaxTime && !mReturnToPlayerControl)
            {
                launchGuide.active = false;

                mShotTime += Time.deltaTime;

                // False only on the frame mShotTime crosses mShotMaxTime. The else branch below
                // therefore runs once per shot.
                if (mShotTime <= mShotMaxTime)
                {
                    #region Camera Zoom In on Projectile
                    // For the first 1.25 s, zoom out toward 80% of max at 20% of max per second
                    // (max 20 → toward 16 at 4/s). Then return to the pre-shot zoom at 2/s.
                    if (mShotTime <= 1.25f)
                    {
                        if (cameraZoomMax * 0.8f > mainCamera.orthographicSize)
                        {
                            mainCamera.orthographicSize += cameraZoomMax * 0.2f * Time.deltaTime;
                        }
                    }
                    else if (mainCamera.orthographicSize > mCameraZoomBeforeShot)
                    {
                        mainCamera.orthographicSize -= cameraZoomMax * 0.1f * Time.deltaTime;
                    }
                    #endregion
                    #region Pan the Camera to the Side towards the Target's Position
                    // Lead of 10 units ahead of the projectile. It shrinks as the target nears the
                    // right limit mStartPoint.x + cameraOffsetMax: 4 units short gives a lead of
                    // 4.
                    float target_lead_offset = Mathf.Clamp(10, 0, mStartPoint.x + cameraOffsetMax - mTarget.position.x);
                    float desiredVelocity = (mTarget.position.x - mTransform.position.x + target_lead_offset);
                    // Spring toward the lead point: stiffness 12, damping 6 per second.
                    float deltaVelocity = 12 * desiredVelocity - mVelocityX * 6;

                    mVelocityX += deltaVelocity * Time.deltaTime;
                    Vector3 travel = mTransform.position + new Vector3(mVelocityX, 0 , 0) * Time.deltaTime;
                    
                    if (cameraZoomMax != Mathf.Abs(CalculateCameraOffset(travel.x)))
                    {
                        // While following, the camera only ever moves right.
                        if (travel.x > mTransform.position.x)
                        {
                            mTransform.position = travel;
                        }
                    }
                    #endregion
                }
                else
                {
                    MoveCamera();
                    #region Re-track with the Catapult When Firing again
                    /// <summary>
                    /// When a tap on the display or a keyboard key is down
                    /// set both the camera and the sparty to re-track with
                    /// the catapult.
                    /// </summary>
                    if (mShellIndex < projectileShells.Length)
                    {
                        if (Input.GetMouseButtonDown(0) || Input.GetButton("PanLeft") || Input.GetButton("PanRight") || Input.GetButton("ZoomIn") || Input.GetButton("ZoomOut"))
                        {
                            mReturnToPlayerControl = true;
                            mShotTime = mShotMaxTime;
                        }

                        // Space also snaps the offset to the left limit.
                        if (Input.GetKeyDown(KeyCode.Space))
                        {
                            mReturnToPlayerControl = true;
                            mCameraOffset = CalculateCameraOffset(-cameraOffsetMax);
                            mShotTime = mShotMaxTime;
                        }
                    }
                    #endregion

                    SetSpartyPosition();
                }
            }
            #endregion
            #region Lingering Camera After Firing the Projectile
            else if (mCameraLingerTimer < cameraLingerDuration && !mReturnToPlayerControl)
            {
                SetSpartyPosition();
				launchGuide.active = false;

                // Any moving object restarts the linger countdown. Projectiles raise the flag
                // every frame, and it is cleared at the end of LateUpdate.
                if (GameManager.Instance.ObjectsAreMoving)
                {
                    mCameraLingerTimer = 0;
                }
                else
                {
                    mCameraLingerTimer += Time.deltaTime;
                }

                #region Re-track with the Catapult When Firing again
                /// <summary>
                /// When a tap on the display or a keyboard key is down
                /// set both the camera and the sparty to re-track with
                /// the catapult.
                /// </summary>
                if (Input.GetKeyDown(KeyCode.Space) || Input.GetMouseButtonDown(0) || Input.GetButton("PanLeft") || Input.GetButton("PanRight") || Input.GetButton("ZoomIn") || Input.GetButton("ZoomOut"))
                {
                    // After a special-ability launch, the first input is the ability click, such
                    // as the baseball split, and must not end the linger.
                    if (mIgnoreOneClick)
                    {
                        mIgnoreOneClick = false;
                    }
                    else
                    {
                        mReturnToPlayerControl = true;
                    }
                }
                #endregion

                if (mainCamera.orthographicSize > mCameraZoomBeforeShot)
                {
                    mainCamera.orthographicSize -= cameraZoomMax * 0.1f * Time.deltaTime;
                }
            }
            #endregion
            #region Game Over Logic to Start the Points Countdown
            else if (CheckForGameOver())
            {
                // launch guide no longer used after a shot
                launchGuide.active = false;
                mParticleTrailScript.ClearTrail();

                mWaitingForGameOverTimer += Time.deltaTime;
                UpdateShellPosition();
                mReturnToPlayerControl = true;

                // On a win, wait 2.5 s, then pan left and count unused shells. A loss only keeps
                // the character placed.
                if (GameManager.Instance.HaveWon && mWaitingForGameOverTimer > 2.5f)
                {
                    mCameraOffset = ClosestCameraOffset(-cameraOffsetMax);
                    CountExtraProjectiles();
                }
                else
                {
                    SetSpartyPosition();
                }
                MoveCamera();
            }
            #endregion
            #region Idle Cameral State Before Firing a Projectile Controls
            else
            {
                mWaitingForGameOverTimer = 0;

                Ray vTouchPosition = Camera.main.ScreenPointToRay(Input.mousePosition);

                // Restarts from the current size each idle frame; the zoom input below is applied
                // on top.
                mDesiredZoom = mainCamera.orthographicSize;
                /// <summary>
                /// Check to see if the player isn't touching the screen and the projectile shell 
                /// index isn't surpasing it's array count then add to the time of wait time before 
                /// displaying the launch guide.
                /// </summary>
                if (!Input.GetMouseButton(0) && mShellIndex < projectileShells.Length)
                {
                    // The guide countdown runs only while nothing is held and shells remain, and
                    // restarts at 12 s.
                    mLaunchGuideTime -= Time.deltaTime;
                    if (mLaunchGuideTime < 0)
                    {
                        launchGuide.active = true;
                        mLaunchGuideTime = 12.0f;
                    }
                }

                /// <summary>
                /// This is to handle the left right keyboard panning
                /// </summary>
                #region Keyboard Left-Right Panning
                float offsetChange = 0;
                if (Input.GetButton("PanLeft"))
                {
                    offsetChange = -panSpeed;
                }
                if (Input.GetButton("PanRight"))
                {
                    // If both pan buttons are held, right wins.
                    offsetChange = panSpeed;
                }
                if (offsetChange != 0)
                {
                    mCameraOffset = ClosestCameraOffset(offsetChange + mCameraOffset);
                    mCameraCooldownTimer = 0;
                }
                #endregion

                /// <summary>
                /// Zoom in and out with the zoom buttons
                /// </summary>
                #region Button Zooming
                if (Input.GetButton("ZoomIn"))
                {
                    // A one-shot nudge, consumed and zeroed by GetZoom this same frame.
                    mZoomOffset = 0.1f;
                }
                if (Input.GetButton("ZoomOut"))
                {
                    mZoomOffset = -0.1f;
                }
                #endregion

                /// <summary>
                /// Keyboard shortcut for jumping to a spot
                /// on the horizontal axis for the camera.
                /// </summary>
                #region Keyboard Shortcut for Jumping Horizontal Angle
                if (Input.GetKeyDown(KeyCode.Space))
                {
                    // Move the camera to other side, swtich the camera facing to focus on the other side of the board
                    if (mCameraOffset > 0)
                    {
                        mCameraOffset = CalculateCameraOffset(-cameraOffsetMax);
                    }
                    else
                    {
                        mCameraOffset = CalculateCameraOffset(cameraOffsetMax);
                    }
                }
                #endregion

                UpdateShellPosition();

                #region Check For Touches and Drags on the Screen
                /// <summary>
                /// The main bulk of the code:  Check for touches and drags on the
                /// screen and figure out what direction the player is 
                /// aiming towards.
                /// </summary>
                if (Input.GetMouseButton(0))
                {
                    // World x/y under the pointer, taken from the camera ray with z dropped.
                    Vector2 touchVector = new Vector2(vTouchPosition.direction.x + vTouchPosition.origin.x, 
                                                      vTouchPosition.direction.y + vTouchPosition.origin.y);
                    // Widens the grab zone when zoomed out. Zoom 20 with min 8 and max 20 gives
                    // (12/20)·4 = 2.4.
                    float m_scaler = (mDesiredZoom - cameraZoomMin) / cameraZoomMax * 4;

                    /// <summary>
                    /// If the player has touched down, check to see if they are
                    /// drawing with the finger/mouse
                    /// </summary>
                    #region Drawing With Finger or Mouse
                    if (mProjectileLaunchPos != Vector3.zero)
                    {
                        float zoomToOffsetRelation = (mainCamera.orthographicSize - cameraZoomMin) / (cameraZoomMax - cameraZoomMin);
                        // While pulling, the pan is tied to zoom. With min 8 and max 20, zoom 8
                        // gives −30 + 0 + 14 = −16, and zoom 20 gives 0.
                        mCameraOffset = ClosestCameraOffset(-cameraOffsetMax + (cameraOffsetMax * zoomToOffsetRelation) + (14 * (1 - zoomToOffsetRelation)));

                        float cLimit = 0.5f;
                        Vector3 vPos = vTouchPosition.direction + vTouchPosition.origin;
                        vPos.z = 0;
                        Vector3 vLine = mCatapultHinge - vPos;
                        // Limits the pull to maxLineDistance from the hinge along the same line.
                        // Max 15 and a drag 20 away lands at 15.
                        if (vLine.sqrMagnitude > maxLineDistance * maxLineDistance)
                        {
                            vPos = -vLine.normalized * maxLineDistance + mCatapultHinge;
                        }
                        // Pull depth is how far the shell sits below the hinge, clamped to 0..5.
                        float catapultDistanceToProjectile = mCatapultHinge.y - projectileShells[mShellIndex].transform.position.y;
                        catapultDistanceToProjectile = Mathf.Clamp(catapultDistanceToProjectile, 0, 5);
                        float behindBack = projectileShells[mShellIndex].transform.position.x - mSparty.position.x + catapultDistanceToProjectile / 5 - 0.3f;
                        float spartyX = catapultDistanceToProjectile / 5;
                        spartyX = Mathf.Clamp(spartyX, 0, spartyX);
                        if (mCatapultHinge.x - mSparty.position.x - behindBack > 2f - spartyX * 2)
                            mSparty.Translate(new Vector3(behindBack, 0, 0));
                        else
                        {
                            // Keeps the character at least 2 − 2·(depth/5) left of the hinge. At
                            // depth 5 that gap is 0.
                            spartyX = mCatapultHinge.x - mSparty.position.x - 2f + spartyX * 2;
                            mSparty.Translate(new Vector3(spartyX, 0, 0));
                        }
                        
                        // Here we are going to determine if we are drawing the catapult arm back 
                        // distance from player x and y to hinge x and y = distance from hinge 
                        // to the player.  Set the canned animation to play at a corresponding 
                        // normalized time so that it looks animated
                        float cosTheta = (projectileShells[mShellIndex].transform.position.x - mCatapultHinge.x) / maxLineDistance;
                        // Divides by the hinge height, so the hinge must not sit at y 0. The
                        // fallback hinge has y 1.
                        float armHeight = catapultDistanceToProjectile / mCatapultHinge.y;
                        mAnimationManager.UpdatePullback(armHeight, Mathf.Abs(cosTheta), catapultDistanceToProjectile / mCatapultHinge.y);

                        /// <summary>
                        /// Make sure we have our subtle pull back vertical so the player does not draw backwards
                        /// staying on the same axis .05 units below the hinge y
                        /// </summary>
                        if (vPos.x < mCatapultHinge.x)
                        {
                            // Keeps the shell at least 0.5 below the hinge.
                            if (vPos.y > mCatapultHinge.y - cLimit)
                            {
                                vPos.y = mCatapultHinge.y - cLimit;
                            }

                            /// <summary>
                            /// Use this to compare catapult start angles for the projectiles for 
                            /// calculating the particle travel.
                            /// </summary>
                            if (catapultDistanceToProjectile > cLimit)
                            {
                                // The dot product of the launcher vs the direction it's pointing will tell me the angle of the vectors
                                float armAngleCos = Vector3.Dot(vLine.normalized, (mCatapultHinge - new Vector3(0, mCatapultHinge.y, mCatapultHinge.z)).normalized);
                                float armAngle = Mathf.Acos(armAngleCos) * Mathf.Rad2Deg;
                                projectileShells[mShellIndex].GetComponent<ProjectileShell>().AdjustRotation(armAngle);
                            }
                            else
                            {
                                projectileShells[mShellIndex].GetComponent<ProjectileShell>().AdjustRotation();
                            }
                            mProjectileLaunchPos = vPos;
                            projectileShells[mShellIndex].transform.position = vPos;
                        }
                    }
                    /// <summary>
                    /// Otherwise check if the user is trying to pull back the catapult 
                    /// launcher arm by placing the mouse or dragging their finger
                    /// onto the catapult arm.
                    /// </summary>
                    else if ((touchVector - new Vector2(mCatapultHinge.x, mCatapultHinge.y)).sqrMagnitude < (6 + m_scaler) && touchVector.x - mCatapultHinge.x < 1 || (touchVector - new Vector2(mSparty.position.x, mSparty.position.y)).sqrMagnitude < (32 + m_scaler) && touchVector.x - mSparty.position.x < 1.3f)
                    {
                        // Only a press that starts in the zone stops camera panning. Dragging into
                        // the zone while panning never starts a pull.
                        if (Input.GetMouseButtonDown(0))
                        {
                            mMoveCameraWithMouse = false;
                        }
                        /// <summary>
                        /// Keep the single click time count until max and then reset single click timer to 
                        /// 0, so that it can't happen again. only allow the user to click the projectile to start grabbing
                        /// for one draw per projectile.
                        /// </summary>
                        mSingleClickTimer += Time.deltaTime;
                        // A hold in the zone longer than 0.25 s starts the pull. The launch point
                        // is only set when the pointer is left of and below the hinge, so
                        // otherwise this retries each frame.
                        if (!mMoveCameraWithMouse && mProjectileLaunchPos == Vector3.zero && mShellIndex < projectileShells.Length && mSingleClickTimer > 0.25f)
                        {
                            mSingleClickTimer = 2.0f;
                            launchGuide.active = false;

                            Vector3 vPosition = vTouchPosition.direction + vTouchPosition.origin;
                            vPosition.z = 0;

                            if (vPosition.x <= mCatapultHinge.x && vPosition.y <= mCatapultHinge.y)
                            {
                                mProjectileLaunchPos = vPosition;
                            }

                            mAnimationManager.StartPullback();

                            if (drawSound != null && !mIsDrawing)
                            {
                                mIsDrawing = true;
                                AudioSource.PlayClipAtPoint(drawSound, transform.position);
                            }
                        }
                    }
                    /// <summary>
                    /// Otherwise, allow the camera to pan left and right by dragging
                    /// </summary>
                    else if (mMoveCameraWithMouse)
                    {
                        float sDeviation = Mathf.Clamp(-Input.GetAxis("Mouse X") * panSpeed, -panSpeed, panSpeed);
                        mCameraOffset = ClosestCameraOffset(sDeviation + mCameraOffset);
                        mCameraCooldownTimer = 0;
                    }
                    else
                    {
                        /// <summary>
                        /// only allow the user to click a projectile to start grabbing
                        /// for one draw per projectile
                        /// </summary>
                        mSingleClickTimer += Time.deltaTime;
                        // After pressing in the zone and drifting out, the pull starts once the
                        // hold passes 0.5 s.
                        if (!mMoveCameraWithMouse && mProjectileLaunchPos == Vector3.zero && mShellIndex < projectileShells.Length)
                        {
                            // if we just clicked keep going otherwise return to normal
                            if (mSingleClickTimer > 0.5f)
                            {
                                mSingleClickTimer = 2.0f;
                                launchGuide.active = false;

                                Vector3 vPosition = vTouchPosition.direction + vTouchPosition.origin;
                                vPosition.z = 0;

                                if (vPosition.x <= mCatapultHinge.x && vPosition.y <= mCatapultHinge.y)
                                {
                                    mProjectileLaunchPos = vPosition;
                                }

                                mAnimationManager.StartPullback();

                                if (drawSound != null && !mIsDrawing)
                                {
                                    mIsDrawing = true;
                                    AudioSource.PlayClipAtPoint(drawSound, transform.position);
                                }
                            }
                        }
                    }
                    #endregion
                }
                /// <summary>
                /// This code is executed when the user has lifted their finger off of the screen.
                /// We then check if they were drawing the launcher mechanism and attempt to set the
                /// particle trail and focus the camera towards projectile and the target.
                /// </summary>
                else if (Input.GetMouseButtonUp(0))
                {
                    mIsDrawing = false;
                    // Both arrays must stay the same length; shells beyond projectiles.Length
                    // cannot be fired.
                    if (mShellIndex < projectiles.Length)
                    {
                        snowball = projectiles[mShellIndex];

                        if (snowball != null && mProjectileLaunchPos != Vector3.zero)
                        {
                            Vector3 vLine = mCatapultHinge - mProjectileLaunchPos;
                            // A release within √2 ≈ 1.41 units of the hinge cancels the shot and
                            // snaps the shell back.
                            if (vLine.sqrMagnitude > 2f)
                            {
                                mParticleTrailScript.ClearTrail();
                                if (resetEachBall != null) 
								{
									resetEachBall.BroadcastMessage("reset", SendMessageOptions.DontRequireReceiver);
								}

                                // The projectile takes the shell's rotation at release and is
                                // thrown along the line back to the hinge.
                                Transform obj = Instantiate(snowball, mProjectileLaunchPos, projectileShells[mShellIndex].transform.rotation) as Transform;
                                Vector3 vThrow = mCatapultHinge - mProjectileLaunchPos;
                                mAnimationManager.FinishThrow();

                                obj.GetComponent<Projectile>().LaunchProjectile(vThrow);

                                if (shootSound != null)
                                {
                                    AudioSource.PlayClipAtPoint(shootSound, transform.position);
                                }

                                mTarget = obj;
                                mParticleTrailScript.IsActive = true;
                                mParticleTrailScript.projectile = obj;
                                // The zoom to settle back to after the follow and linger phases.
                                mCameraZoomBeforeShot = mainCamera.orthographicSize;
                                mShotTime = 0;
                                mCameraLingerTimer = 0;
                                // Restarts UpdateShellPosition, which slides the next shell in
                                // between 0.25 s and 1.75 s.
                                mShellTimer = 0;
                                mProjectileLaunchPos = Vector3.zero;
                                mReturnToPlayerControl = false;
                                mIgnoreOneClick = mTarget.GetComponent<Projectile>().hasSpecialAbility;
                                // Destroy must use the old index before it advances.
                                Destroy(projectileShells[mShellIndex]);
                                mShellIndex++;

                                if (mShellIndex < projectileShells.Length)
                                {
                                    mShellStartPosition = projectileShells[mShellIndex].transform.position;
                                }
                            }
                            else
                            {
                                projectileShells[mShellIndex].transform.position = mCatapultHinge;
                            }
                        }
                    }

                    // Ready for the next press: the grab delay restarts and dragging pans again.
                    mSingleClickTimer = 0;
                    mMoveCameraWithMouse = true;
                }
                /// <summary>
                /// Otherwise reset the projectile launcher position
                /// </summary>
                else
                {
                    mProjectileLaunchPos = Vector3.zero;
                    SetSpartyPosition();
                    mCameraCooldownTimer += Time.deltaTime;
                }
                #endregion
                #region Zooming
                /// <summary>
                /// Zoom in or out using the scroll wheel or zoom buttons
                /// </summary>
                mDesiredZoom = Mathf.Clamp(mainCamera.orthographicSize + GetZoom() * zoomSpeed * -1, cameraZoomMin, cameraZoomMax);
                #endregion
                #region Offset And Cooldown
                /// <summary>
                /// Adjust the camera's idle offset if it's been zoomed in or out
                /// </summary>
                #region Correct Offset Point
                if (mDesiredZoom != mainCamera.orthographicSize)
                {
                    // Re-clamps the pan, since the allowed offset depends on zoom.
                    mCameraOffset = ClosestCameraOffset(mCameraOffset);
                }
                #endregion
                #region Camera Cooldown
                /// <summary>
                /// Start the timer for the cooldown before the camera goes back to the
                /// center of the field and pulls away as well as back to it's original 
                /// position.
                /// </summary>
                mCameraCooldownTimer += Time.deltaTime;
                if (mCameraCooldownTimer > cameraControlCooldown && GameManager.Instance.GameEnded)
                {
                    mCameraOffset = ClosestCameraOffset(-mCameraOffset);
                    // After the game ends and input has been idle past the cooldown, zoom creeps
                    // out 0.15 per frame up to max.
                    mDesiredZoom = Mathf.Min(mDesiredZoom + 0.15f, cameraZoomMax);
                }
                #endregion
                #endregion

                MoveCamera();
            }
            #endregion

            // Cleared every frame. Projectiles set it again in Update, which runs before
            // LateUpdate.
            GameManager.Instance.ObjectsAreMoving = false;
        }
    }

    #region Optionals
    private float mZoomOffset = 0;
    /// <summary>
    /// Returns how far the player has zoomed in and out
    /// </summary>
    /// <returns>How far the player has zoomed in or out</returns>
    private float GetZoom()
    {
        float fZoom = Input.GetAxis("Mouse ScrollWheel") + mZoomOffset;
        mZoomOffset = 0;
        return fZoom;
    }
    #endregion

    /// <summary>
    /// Move the camera to the desired zoom level and horizontal position
    /// </summary>
    public void MoveCamera()
    {
        // 0 at min zoom and 1 at max. The camera sits 8.5 below its start when fully zoomed in,
        // e.g. zoom 14 with 8/20 → 0.5·8.5 − 8.5 = −4.25.
        float zoomRelation = (mainCamera.orthographicSize - cameraZoomMin) / (cameraZoomMax - cameraZoomMin);
        zoomRelation *= mCameraHeightDisplacement;
        Vector3 desiredPositionDeviation = new Vector3(mCameraOffset, zoomRelation - mCameraHeightDisplacement, 0) + mStartPoint - mTransform.position;
        // Spring with stiffness 12 and damping 8 for position, and 100 and 5 for zoom.
        Vector3 desiredVelocity = 12 * desiredPositionDeviation - 8 * mVelocity;

        mVelocity += desiredVelocity * Time.deltaTime;
        mTransform.position += mVelocity * Time.deltaTime;
        float desiredZoomDelta = mDesiredZoom - mainCamera.orthographicSize;
        float deltaZoomVelocity = 100 * desiredZoomDelta - 5 * mZoomVelocity;

        mZoomVelocity += deltaZoomVelocity * Time.deltaTime;
        mainCamera.orthographicSize += mZoomVelocity * Time.deltaTime;
    }

    /// <summary>
    /// Calculate the offset proportional to the zoom level
    /// </summary>
    /// <param name="desiredOffset">The desired amount to pan the camera</param>
    /// <returns>The new offset</returns>
    public float CalculateCameraOffset(float desiredOffset)
    {
        // Calculate the new offset relating to zoom
        float zoomRelation = (mainCamera.orthographicSize - cameraZoomMin) / (cameraZoomMax - cameraZoomMin);
        // The allowed pan shrinks as the camera zooms out. With max 30: 30 at min zoom, 15
        // halfway, 0 at max zoom.
        float maxOffsetAtZoom = cameraOffsetMax - zoomRelation * cameraOffsetMax;

        // Only the sign is used; 0 counts as left.
        if (desiredOffset <= 0)
        {
            // Return pan to the left
            return -maxOffsetAtZoom;
        }
        else
        {
            // Return pan to the right
            return maxOffsetAtZoom;
        }
    }

    /// <summary>
    /// Calculate the offset closest to the zoom level
    /// </summary>
    /// <param name="desiredOffset">The desired amount to pan the camera</param>
    /// <returns>The closest point the camera can go while maintaining focus on the playfield</returns>
    public float ClosestCameraOffset(float desiredOffset)
    {
        float zoomRelation = (mainCamera.orthographicSize - cameraZoomMin) / (cameraZoomMax - cameraZoomMin);
        float maxOffsetAtZoom = cameraOffsetMax - zoomRelation * cameraOffsetMax;

        // Clamps into ±maxOffsetAtZoom; values inside pass through.
        if (desiredOffset >= maxOffsetAtZoom)
        {
            // Return pan the closest possible to the right
            return maxOffsetAtZoom;
        }
        else if (desiredOffset <= -maxOffsetAtZoom)
        {
            // Return pan the closest possible to the left
            return -maxOffsetAtZoom;
        }
        else
        {
            // return pan the same as the desired offset
            return desiredOffset;
        }
    }

    #region Cutscene
    /// <summary>
    /// The cutscene on game startup
    /// </summary>
    public bool IsCutscenePlaying()
    {
        // The intro lasts 4.5 s. Skipping sets 4.499, so one more frame runs and the hand-off to
        // the left offset below still happens.
        if (mCutSceneTimer <= 4.5f)
        {
            // Skip the cutscene if they want to
            if (Input.GetKeyDown(KeyCode.Space) || Input.GetMouseButtonDown(0))
            {
                mCutSceneTimer = 4.499f; // Very barely skip the intro
            }

            mCameraOffset = introZoomPosition.position.x - mStartPoint.x;

            // Midpoint zoom, e.g. 14 for 8/20.
            mDesiredZoom = (cameraZoomMin + cameraZoomMax) / 2;

            float zoomRelation = (mainCamera.orthographicSize - cameraZoomMin) / (cameraZoomMax - cameraZoomMin);
            zoomRelation *= mCameraHeightDisplacement;

            Vector3 desiredPositionDeviation = new Vector3(mCameraOffset, zoomRelation - mCameraHeightDisplacement, 0) + mStartPoint - mTransform.position;
            // A softer spring than MoveCamera, for a slower intro glide.
            Vector3 desiredVelocity = 7 * desiredPositionDeviation - 6 * mVelocity;

            mVelocity += desiredVelocity * Time.deltaTime;
            mTransform.position += mVelocity * Time.deltaTime;
            mDesiredZoom = Mathf.Clamp(mDesiredZoom, cameraZoomMin, cameraZoomMax);
            float desiredZoomDelta = mDesiredZoom - mainCamera.orthographicSize;
            float deltaZoomVelocity = 8 * desiredZoomDelta - 7 * mZoomVelocity;

            mZoomVelocity += deltaZoomVelocity * Time.deltaTime;
            mainCamera.orthographicSize += mZoomVelocity * Time.deltaTime;

            mCutSceneTimer += Time.deltaTime;
            if (mCutSceneTimer > 4.5f)
            {
                mCameraOffset = CalculateCameraOffset(-cameraOffsetMax);
            }

            return true;
        }

        return false;
    }
    #endregion
    /// <summary>
    /// Test to see if all the required targets were smitten
    /// </summary>
    public bool CheckForGameOver()
    {
        if (GameManager.Instance.GameEnded)
        {
            return true;
        }

        // Without a win, the game ends only when nothing moves, every shell is used and the last
        // target is destroyed. This also sets GameEnded for GameManager.
        if (!GameManager.Instance.ObjectsAreMoving && mShellIndex >= projectileShells.Length && mTarget == null)
        {
            GameManager.Instance.GameEnded = true;
            return true;
        }
        return false;
    }
    #region Projectile Shells
    /// <summary>
    /// The wait time for the shell to arrive when launching,
    /// also used as a double for waiting for the level to preload
    /// </summary>
    /// <returns>Whether the block of time ended for the projectile shell to pop into the launch area</returns>
    public bool UpdateShellPosition()
    {
        mShellTimer += Time.deltaTime;
        // The shell slides from its rest spot to the catapult between 0.25 s and 1.75 s. At 1.0 s
        // it is halfway, since (1.0 − 0.25)/1.5 = 0.5.
        if (mShellTimer > 0.25f && mShellTimer < 1.75f && mShellIndex < projectileShells.Length)
        {
            mLaunchGuideTime = 12.0f;
            projectileShells[mShellIndex].transform.position = Vector3.Lerp(mShellStartPosition, catapultStartPoint.position, (mShellTimer - 0.25f) / 1.5f);
            return true;
        }
        return false;
    }
    public bool IsShellReady()
    {
        return mShellTimer > 0.5f;
    }
    #endregion
    #region Extra Bonus Projectiles
    public void CountExtraProjectiles()
    {
        mTimerForEndGamePopups += Time.deltaTime;
        // One unused shell is counted every 1.5 s for 10000 points each. When none remain,
        // mCameraFinished lets GameManager open the win screen.
        if (mTimerForEndGamePopups > 1.5f)
        {
            if ( !endAnimationPlaying )
            {
                // Picked once per level. endAnimationDone relies on this name being set.
                endAnimationName = this.AnimationManager.PlayRandomAnimation();

                endAnimationPlaying = true;
                if( mShellIndex == projectileShells.Length && extraBallSFX1 != null )
                {
                    AudioSource.PlayClipAtPoint(extraBallSFX1, transform.position, endVol);
                }
                // Parks a shell that had already arrived back at the hinge and drops any pull in
                // progress.
                if (mShellTimer > 0.5f && mShellIndex < projectileShells.Length)
                {
                    projectileShells[mShellIndex].transform.position = mCatapultHinge;
                    mProjectileLaunchPos = Vector3.zero;
                }
            }
            if (mShellIndex < projectileShells.Length)
            {
                GameManager.Instance.AddToScore(10000, projectileShells[mShellIndex].transform.position + Vector3.up * 5);

                if (extraBallSFX1 != null && extraShotSoundsPlayed == 0)
                {
                    AudioSource.PlayClipAtPoint(extraBallSFX1, transform.position, endVol);
                    extraShotSoundsPlayed++;
                }
                else if (extraBallSFX2 != null && extraShotSoundsPlayed == 1)
                {
                    AudioSource.PlayClipAtPoint(extraBallSFX2, transform.position, endVol);
                    extraShotSoundsPlayed++;
                }
                else if (extraBallSFX3 != null && extraShotSoundsPlayed == 2)
                {
                    AudioSource.PlayClipAtPoint(extraBallSFX3, transform.position, endVol);
                    extraShotSoundsPlayed++;
                }
                else if (extraBallSFX4 != null && extraShotSoundsPlayed == 3)
                {
                    AudioSource.PlayClipAtPoint(extraBallSFX4, transform.position, endVol);
                }

                mShellIndex++;
                mTimerForEndGamePopups = 0;
            }
            else
            {
                mCameraFinished = true;
            }
        }
    }

    public bool endAnimationDone()
    {
        // Done 0.5 s after the chosen clip's length.
        return mAnimationManager.mAnimations[endAnimationName].time > mAnimationManager.mAnimations[endAnimationName].length + 0.5f;
    }
    #endregion

    public void SkipNextFrame()
    {
        mSkipFrame = true;
        // 0.3 is already past the 0.25 s grab delay, so a held press can grab right after the
        // skipped frame.
        mSingleClickTimer = 0.3f;
    }
    
    public void SetSpartyPosition()
    {
        // The character is not moved while the stand-up clip plays.
        if (mAnimationManager.mAnimations.IsPlaying("downUP"))
            return;

        // The rest spot is 2.5 units left of the hinge. The character walks there at 2.5 units per
        // second and stops within 0.5.
        float behindBack = mCatapultHinge.x - mSparty.position.x - 2.5f;

        if (Mathf.Abs(behindBack) > 0.5f)
        {
            mSparty.Translate(new Vector3(Mathf.Sign(behindBack) * 2.5f * Time.deltaTime, 0, 0));
        }

        mAnimationManager.SpartyMoveAndIdle(behindBack);
    }
}
