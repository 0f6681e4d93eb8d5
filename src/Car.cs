/*
 * Drives a player car from keyboard or gamepad input and turns that input into jumps, resets,
 * mirror flips, air control, wheelie physics and a shared motor speed that it passes to the Wheel
 * components linked in Awake. Update handles button-driven actions, engine and brake audio,
 * exhaust and trail visuals, and works out offGround from the wheels' wheeloff flags through
 * checkWheelsOff. FixedUpdate samples the rigidbody into myRM and RAM, and Update and the
 * collision handlers read those values. Trigger contacts award score and switch on pickups through
 * static GameManager fields, and collisions choose crash sounds by speed. Most of this work is
 * gated by GameManager.pausing and GameManager.can_start, and car_choice 4 is handled without
 * scriptWheelBR.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class Car : MonoBehaviour
{
    public ParticleEmitter exhaust_l;
    public ParticleEmitter exhaust_r;
    public Light exlight_l;
    public Light exlight_r;
    public GameObject nitrolight_l;
    public GameObject nitrolight_r;
    public ParticleEmitter teleport_particle;
    public ParticleEmitter pink_particles;
    public ParticleEmitter green_particles;
    public ParticleEmitter yellow_particles;
    public ParticleEmitter blue_particles;
    public ParticleEmitter red_particles;
    public ParticleEmitter ss_particles;
    public AudioSource audio_engine;
    public AudioSource audio_spinout;
    public AudioSource audio_hangtime;
    public AudioSource audio_brakes;
    public AudioSource audio_jump;
    public AudioSource audio_skid;
    public AudioSource audio_bump;
    public AudioSource audio_crash;
    public AudioSource audio_bonus;
    public AudioSource audio_tyre;
    public AudioSource audio_reset;
    public AudioSource audio_wheelie;
    public AudioSource audio_speedTick;
    public AudioSource audio_pickupMirror;
    public AudioClip[] tyreSounds;
    public AudioClip[] crashSoundsBig;
    public AudioClip[] crashSoundsMed;
    public AudioClip[] crashSoundsSmall;
    public AudioClip teleportAudio;
    public AudioClip bonusGreen;
    public AudioClip bonusYellow;
    public AudioClip bonusPink;
    public AudioClip pickupSuperjump;
    public AudioClip pickupGravity;
    public AudioClip pickupMirror;
    public AudioClip pickupNitro;
    public AudioClip pickupTeleport;
    public AudioClip pickupSlider;
    public AudioClip jumpNormal;
    public AudioClip jumpSuper;
    public AudioClip bubbleCollect;
    public AudioClip bubbleError;
    public GameObject headlightL;
    public GameObject headlightR;

    /// <summary>
    /// Hang-time latch: cleared once a hang time is awarded and set again on the next grounded
    /// frame, so each flight scores at most once.
    /// </summary>
    private bool canHT = true;
    private int count_1to41 = 0;

    /// <summary>
    /// Found by name in Start; the superspin and trickmaster banners are only toggled active, never
    /// recreated.
    /// </summary>
    private GameObject superspinout;
    private GameObject trickmaster;
    private GameObject collectedError;
    private GUIText nextBubble;

    public GameObject rev_mirror;
    public GameObject arrow;
    /// <summary>
    /// Scene object named after GameManager.nextBubble; in game mode 3 the arrow is turned toward
    /// it every frame.
    /// </summary>
    private Transform arrowTarget;

    public Transform camPOV;
    public Transform camTARGET;
    public SmoothFollow camMAIN;
    public Transform camLook;
    public Transform camFollow;
    public Transform camParent;
    public float carViewDistance = 2.5f;

    public Transform wheelFL, wheelFR;
    public Transform wheelBL, wheelBR;
    public TrailRenderer wheelFL_trail, wheelFR_trail;
    public TrailRenderer wheelBL_trail, wheelBR_trail;
    /// <summary>
    /// Seconds spent airborne, zeroed on every grounded frame; above 2.9 it triggers a hang-time
    /// award.
    /// </summary>
    private float flyTime = 0f;
    private float wheelTime = 0f;
    /// <summary>
    /// Seconds both front wheels have been off during a wheelie hold; each 0.5 adds one to
    /// GameManager.Wheelie.
    /// </summary>
    public float wheelieTime = 0f;
    public bool frontWheelSteering = false;
    public bool rearWheelSteering = false;
    public bool frontWheelDrive = false;
    public bool rearWheelDrive = false;
    public float minSteeringAngle = 0f;
    public float maxSteeringAngle = 0f;
    public float highSpeed = 0f;
    public float motorMass = 1f;
    public float motorDrag = 0f;
    public float maxAcceleration = 0f;
    public float maxMotorSpeed = 0f;
    public float minTorque = 0f;
    public float maxTorque = 0f;
    public Vector3 centerOfMass;
    /// <summary>
    /// Baseline mass captured in Main; FixedUpdate eases mass toward myMass + 6 during a wheelie
    /// and snaps back to myMass otherwise.
    /// </summary>
    public float myMass;

    private RaycastHit hit;
    /// <summary>
    /// Recomputed every unpaused Update from allWheelsOff and col_onGround; it starts true until
    /// the first grounded frame.
    /// </summary>
    public bool offGround = true;
    public bool col_onGround = false;
    /// <summary>
    /// The next* fields hold Time.fixedTime deadlines; an action runs only once fixedTime has
    /// passed its deadline.
    /// </summary>
    private float nextJump = 0f;
    private float nextReset = 0f;
    private float nextHardReset = 0f;
    private float nextMirror = 0f;
    private float nextTeleport = 0f;
    private float nextWheelie = 0f;
    private float nextHit = 0f;
    /// <summary>
    /// Seconds of continuous airborne spinning above the RAM threshold; past 0.8 it starts the
    /// superspin display.
    /// </summary>
    private float spinner = 0f;
    /// <summary>
    /// Cleared by showSuperSpin and set again two seconds later, so spins cannot chain back to
    /// back.
    /// </summary>
    private bool cansuperspin = false;
    private int old_superspin = 0;
    private int old_hangtime = 0;

    private Wheel scriptWheelFL, scriptWheelFR;
    private Wheel scriptWheelBL, scriptWheelBR;
    /// <summary>
    /// Refreshed by checkWheelsOff at the start of each running Update.
    /// </summary>
    private bool allWheelsOff = false;

    public float steeringInput = 0f;
    public float motorInput = 0f;
    public float motorTorque = 0f;
    public float motorAccel = 0f;
    public float motorSpeed = 0f;
    public float steeringAngle = 0f;

    public gameTimer gTimer;
    public Transform com_wheelie;
    private Transform myT;
    private Rigidbody myR;
    /// <summary>
    /// Linear speed of the rigidbody, sampled each physics step and used as the speed for brakes,
    /// resets, steering and crash sounds.
    /// </summary>
    public float myRM = 0f;
    /// <summary>
    /// Magnitude of angular velocity, sampled each physics step; above 3.5 while airborne it counts
    /// as a superspin.
    /// </summary>
    public float RAM = 0f;
    /// <summary>
    /// Crash sounds played in the current window; capped at 3 before OnCollisionEnter starts a
    /// two-second quiet window.
    /// </summary>
    private int numHits = 0;
    /// <summary>
    /// Speed-threshold offset for crash sounds: 5 when grounded, 0 when airborne.
    /// </summary>
    private float adjustment = 0f;
    /// <summary>
    /// Offset on the engine pitch and volume targets: +2 airborne with throttle, 0 airborne idle,
    /// -0.4 grounded with throttle, +0.4 grounded idle.
    /// </summary>
    private float adjustment_engine = 0f;
    private float bvol = 0f;
    /// <summary>
    /// steeringAngle scaled by 0.011111, about 1/90, so 90 degrees maps to 1.
    /// </summary>
    private float sA = 0f;
    private string colName = "";
    private Transform colTransform;
    private int r;
    private int screenWidthHalf = Screen.width / 2 - 128;
    private int screenHeight = Screen.height - 128;
    public LayerMask mask = 131072 | 65536;
    private bool showingBonus = false;

    void Awake()
    {
        // Transform and rigidbody are cached once, and every later physics call goes through myT
        // and myR.
        myT     = transform;
        myR     = rigidbody;

        // FL, FR and BL must carry a Wheel component; BR is optional and is checked before use.
        scriptWheelFL = (Wheel)wheelFL.GetComponent(typeof(Wheel));
        scriptWheelFR = (Wheel)wheelFR.GetComponent(typeof(Wheel));
        scriptWheelBL = (Wheel)wheelBL.GetComponent(typeof(Wheel));
        if(wheelBR)
            scriptWheelBR = (Wheel)wheelBR.GetComponent(typeof(Wheel));

        // Each wheel gets a back-reference to this car.
        scriptWheelFL.car = this;
        scriptWheelFR.car = this;
        scriptWheelBL.car = this;
        if(scriptWheelBR)
            scriptWheelBR.car = this;

        // For other cars the inspector flags choose the driven axles, and setting both flags
        // drives all four wheels; the rear flag also writes scriptWheelBR, so that wheel must
        // exist.
        if(GameManager.car_choice != 4) {
        // FWD
        // RWD
            if (rearWheelDrive == true)
                scriptWheelBL.driven = scriptWheelBR.driven = true;
            if (frontWheelDrive == true)
                scriptWheelFL.driven = scriptWheelFR.driven = true;
        } else {
        // AWD
            scriptWheelFL.driven = scriptWheelFR.driven = true;
            // car_choice 4 drives only the two front wheels and leaves BL undriven.
            scriptWheelBL.driven = false;
        }
    }


    void Start()
    {
        // Skid trails start with zero length; Update then eases them toward 0.3 in the air and
        // back to 0 on the ground.
        wheelFL_trail.time = 0f;
        wheelFR_trail.time = 0f;
        wheelBL_trail.time = 0f;
        if(wheelBR_trail)
            wheelBR_trail.time = 0f;

    //  SETUP LIGHT TYPE
        if(GameManager.opt_quality < 1) {
            exlight_r.enabled = false;
            exlight_l.enabled = false;
        } else {
            exlight_r.enabled = true;
            exlight_l.enabled = true;
            // Uses the Light component on the same GameObject as each exhaust light.
            exlight_r.light.renderMode = LightRenderMode.Auto;
            exlight_l.light.renderMode = LightRenderMode.Auto;
        }

        if(nitrolight_l)
            nitrolight_l.active = false;
        if(nitrolight_r)
            nitrolight_r.active = false;

    //  SETUP HUD
        superspinout = GameObject.Find("superspinout");
        trickmaster = GameObject.Find("trickmaster");
        collectedError = GameObject.Find("collectedError");

        // The error banner is hidden by deactivating its object while its texture stays enabled,
        // so showCollectedError only has to toggle active.
        if(collectedError) {
            collectedError.active = false;
            collectedError.guiTexture.enabled = true;
        }

        // Bubble mode starts at bubble 1, and the arrow targets the scene object named "1".
        if(GameManager.gameModeNum == 3) {
            GameManager.nextBubble = 1;

            arrowTarget = GameObject.Find(GameManager.nextBubble.ToString()).transform;
        }

        highSpeed = GameManager.opt_highspeed;
        cansuperspin = true;
        // Both banners must exist in the scene; if Find returned null these lines throw a
        // NullReferenceException.
        superspinout.active = false;
        trickmaster.active = false;

        if(GameManager.instance.can_sfx())
            audio_engine.Play();

        // A hard reset stays locked for the first 30 seconds.
        nextHardReset = Time.fixedTime + 30;
    }

    void Update()
    {
        // While paused all gameplay input is skipped, but the mode-3 camera update at the end of
        // Update still runs.
        if(!GameManager.pausing) {

        //  Did hit bubble? ARROW
            if(GameManager.gameModeNum == 3)
                arrow.transform.LookAt(arrowTarget);

            if(GameManager.can_start) {

            //  AUDIO - ENGINE
                checkWheelsOff();

                // Pitch target is |motorInput| * 1.5 + 0.5 + adjustment_engine; full throttle on
                // the ground gives 1.6, while full throttle in the air gives 4, which the clamp
                // holds at 1.95. The Lerp eases toward the target at deltaTime * 3.
                audio_engine.pitch = Mathf.Clamp(Mathf.Lerp(audio_engine.pitch, Mathf.Abs(motorInput)*1.5f + 0.5f + adjustment_engine, Time.deltaTime*3), 0.2f, 1.95f);
                // Volume target is |motorInput| + adjustment_engine clamped to 0.2..0.75; grounded
                // idle gives 0.4.
                audio_engine.volume = Mathf.Lerp(audio_engine.volume, Mathf.Clamp(Mathf.Abs(motorInput) + adjustment_engine, 0.2f, 0.75f), Time.deltaTime*2);

            //  CONTROLS
                GameManager.buttonAcc   = false;
                GameManager.buttonDec   = false;

                if(Input.GetAxis("Vertical") > 0 || (GameManager.opt_gamepad && GamepadController.joyLeft.y > 0f))
                    GameManager.buttonAcc = true;
                else if(Input.GetAxis("Vertical") < 0 || (GameManager.opt_gamepad && GamepadController.joyLeft.y < 0f))
                GameManager.buttonDec = true;
                
            //  JUMPING
                if((GameManager.opt_gamepad && GamepadController.StateButton("JUMP")) || Input.GetButton("jump"))
                    if(GameManager.jumping == false && Input.GetButton("brake") == false && Time.fixedTime > nextJump && offGround == false) {
                        col_onGround = false;

                        // Upward impulse is 30 for a normal jump and 75 for a super jump;
                        // car_choice 8 gets 60 and 105.
                        if(GameManager.superjumpEnabled == false) {
                            audio_jump.clip = jumpNormal;

                            if(GameManager.car_choice == 8)
                                myR.AddForce(Vector3.up * 60f, ForceMode.Impulse);
                            else
                                myR.AddForce(Vector3.up * 30f, ForceMode.Impulse);
                        } else {
                            audio_jump.clip = jumpSuper;

                            if(GameManager.car_choice == 8)
                                myR.AddForce(Vector3.up * 105f, ForceMode.Impulse);
                            else
                                myR.AddForce(Vector3.up * 75f, ForceMode.Impulse);
                        }

                        nextJump = Time.fixedTime + 1.0f;

                        if(GameManager.instance.can_sfx())
                            audio_jump.Play();

                        GameManager.jumping = true;
                    }

            // RESETTING
                if((Input.GetKey(KeyCode.RightControl) || Input.GetKey(KeyCode.LeftControl)) && Input.GetButtonDown("reset")) {
                    if(Time.fixedTime > nextHardReset) {
                        gTimer.reSpawnCar();

                        if(GameManager.instance.can_sfx())
                            audio_reset.Play();

                        nextHardReset = Time.fixedTime + 30f;
                    }
                }
                else if((GameManager.opt_gamepad && GamepadController.StateButton("RESET")) || Input.GetButtonDown("reset"))
                    if(GameManager.resetting == false && (Time.fixedTime > nextReset))
                        if(offGround == false || myRM < 2f) {
                            // Lifts the car 0.65 up and moves it 0.5 along world z, because a
                            // world-space vector is added to position.
                            myT.position    = myT.position + new Vector3(0f, 0.65f, 0.5f);
                            // Roll is zeroed first and pitch second, with eulerAngles read back
                            // between the two steps; yaw is kept.
                            Vector3 resetAngles = myT.eulerAngles;
                            resetAngles.z = 0;
                            myT.eulerAngles = resetAngles;
                            resetAngles = myT.eulerAngles;
                            resetAngles.x = 0;
                            myT.eulerAngles = resetAngles;

                            nextReset = Time.fixedTime + 1.0f;

                            if(GameManager.instance.can_sfx())
                                audio_reset.Play();

                            GameManager.resetting = true;
                        }

            // MIRRORING
                if((GameManager.opt_gamepad && GamepadController.StateButton("MIRROR")) || Input.GetButtonDown("mirror"))
                    if(GameManager.mirroring == false && GameManager.mirrorEnabled == true && (Time.fixedTime > nextMirror)) {
                        // Turns the car 180 degrees around y, then negates pitch; because
                        // eulerAngles reads back in 0..360, a pitch of 10 becomes -10, which is
                        // stored as 350.
                        Vector3 mirrorAngles = myT.eulerAngles;
                        mirrorAngles.y = myT.eulerAngles.y + 180;
                        myT.eulerAngles = mirrorAngles;
                        mirrorAngles = myT.eulerAngles;
                        mirrorAngles.x = myT.eulerAngles.x * -1;
                        myT.eulerAngles = mirrorAngles;

                        nextMirror = Time.fixedTime + 1.0f;
                        GameManager.mirroring = true;

                        if(GameManager.instance.can_sfx())
                            audio_pickupMirror.Play();
                    }

            // HEADLIGHTS
                if(GameManager.opt_nighttime != 0 && Input.GetButtonDown("Headlights")) {
                //  Toggle headlights
                    if(headlightL)
                        if(headlightL.active)
                            headlightL.SetActiveRecursively(false);
                        else
                            headlightL.SetActiveRecursively(true);

                    if(headlightR)
                        if(headlightR.active)
                            headlightR.SetActiveRecursively(false);
                        else
                            headlightR.SetActiveRecursively(true);
                }

            // ON GROUND/OFF GROUND
                if(offGround) {
                    if(GameManager.buttonAcc || GameManager.buttonDec)
                        adjustment_engine = 2.0f;
                    else
                        adjustment_engine = 0.0f;

                //  Do HANG TIME
                    flyTime += Time.deltaTime;

                    // More than 2.9 seconds in the air awards one hang time and 2500 points, once
                    // per flight.
                    if(flyTime > 2.9f && canHT == true) {
                        GameManager.hangTime += 1;
                        GameManager.genScore += 2500;

                        if(GameManager.instance.can_sfx())
                            audio_hangtime.Play();
                        
                        canHT = false;
                    }

                //  Do SUPERSPIN
                    if(RAM > 3.5f && cansuperspin == true) {
                        GameManager.genScore += Mathf.Round(RAM * 0.5f);

                        spinner += Time.deltaTime;

                        if(spinner > 0.8f && cansuperspin == true)
                            StartCoroutine(showSuperSpin());
                    } else
                        spinner = 0;

                    // Nitro lights are always off in the air.
                    if(nitrolight_l)
                        nitrolight_l.active = false;
                    if(nitrolight_r)
                        nitrolight_r.active = false;
                } else {
                    if(GameManager.buttonAcc || GameManager.buttonDec)
                        adjustment_engine = -0.4f;
                    else
                        adjustment_engine = 0.4f;

                //  BRAKE
                    if((GameManager.opt_gamepad && GamepadController.StateButton("BRAKE")) || Input.GetButton("brake")) {
                        // Braking applies only while at least one wheel touches; the brake volume
                        // is taken from the current speed.
                        if(allWheelsOff == false) {
                            bvol = myRM;

                            // Above speed 10 every wheel skids and below 1 skidding stops; between
                            // those speeds the previous skid state is kept.
                            if(myRM > 10f) {
                            //  SKIDDING
                                scriptWheelBL.skidWheel(true);
                                if(scriptWheelBR)
                                    scriptWheelBR.skidWheel(true);
                                scriptWheelFL.skidWheel(true);
                                scriptWheelFR.skidWheel(true);

                                // Braking force is added only at normal time scale: a force
                                // opposing velocity at 10 times its size, plus a yaw velocity
                                // change from the raw horizontal axis.
                                if(Time.timeScale == 1.0) {
                                    myR.AddForce(-myR.velocity * 10);
                                    myR.AddTorque(Vector3.up * Input.GetAxisRaw("Horizontal"), ForceMode.VelocityChange);
                                }
                            } else if(myRM < 1) {
                            //  STOP SKIDDING
                                scriptWheelBL.skidWheel(false);
                                if(scriptWheelBR)
                                    scriptWheelBR.skidWheel(false);
                                scriptWheelFL.skidWheel(false);
                                scriptWheelFR.skidWheel(false);
                            }

                        //  STOP THE CAR
                            motorSpeed = 0f;

                        //  AUDIO - BRAKES
                            audio_brakes.volume = bvol;

                            // The brake sound starts once speed passes 1 and is stopped and muted
                            // below 1.
                            if(!audio_brakes.isPlaying && bvol > 1) {
                                if(GameManager.instance.can_sfx())
                                    audio_brakes.Play();
                            } else if(bvol < 1) {
                                audio_brakes.Stop();
                                audio_brakes.volume = 0;
                            }
                        }
                    } else {
                        // Releasing the brake clears the sound and skidding, but only when the
                        // brake sound was still playing.
                        if(audio_brakes.isPlaying) {
                                audio_brakes.Stop();

                            // STOP SKIDDING
                                scriptWheelBL.skidWheel(false);
                                if(scriptWheelBR)
                                    scriptWheelBR.skidWheel(false);
                                scriptWheelFL.skidWheel(false);
                                scriptWheelFR.skidWheel(false);
                        }
                    }

                // RESET FLYTIME
                    flyTime = 0;
                    canHT = true;

                // Check for NITRO enabled
                    if(GameManager.nitro > 1.0f) {
                        if(nitrolight_l) nitrolight_l.active = true;
                        if(nitrolight_r) nitrolight_r.active = true;
                    } else {
                        if(nitrolight_l) nitrolight_l.active = false;
                        if(nitrolight_r) nitrolight_r.active = false;
                    }
                }

            // EXHAUST FUME/LIGHTS
                if(GameManager.buttonAcc) {
                    // Exhaust lights scale with torque: torque 9 gives intensity 6 and range 9.
                    // This runs only when both light objects are active.
                    if(exlight_l.gameObject.active && exlight_r.gameObject.active) {
                        exlight_l.intensity = exlight_r.intensity = motorTorque / 1.5f;
                        exlight_l.range = exlight_r.range = motorTorque;
                    }

                    exhaust_l.emit = exhaust_r.emit = true;
                } else {
                    exhaust_l.emit = exhaust_r.emit = false;

                    if(exlight_l.gameObject.active && exlight_r.gameObject.active) {
                        exlight_l.intensity = exlight_r.intensity = 0;
                        exlight_l.range = exlight_r.range = 0;
                    }
                }

            // TRICKMASTER SCORE ADDON
                if(GameManager.gameModeNum == 4) {
                    if(old_hangtime < GameManager.hangTime) {
                        StartCoroutine(showTrickmaster());
                    }

                //  Save score for next update
                    old_superspin = GameManager.superSpin;
                    old_hangtime = GameManager.hangTime;
                }

            //  SPEEDO KILLER!
                if(allWheelsOff == true && myRM > 1f)
                    col_onGround = false;
                else
                    col_onGround = true;

                // In effect the car is airborne only when every wheel is off and speed exceeds 1.
                if(allWheelsOff == true && col_onGround == false) {
                    offGround = true;

                    wheelTime = 0f;
                    wheelieTime = 0f;

                    if(wheelBR_trail)
                        wheelBR_trail.time = Mathf.Lerp(wheelBR_trail.time, 0.3f, Time.deltaTime * 2);

                    wheelBL_trail.time = Mathf.Lerp(wheelBL_trail.time, 0.3f, Time.deltaTime * 2);
                    wheelFR_trail.time = Mathf.Lerp(wheelFR_trail.time, 0.3f, Time.deltaTime * 2);
                    wheelFL_trail.time = Mathf.Lerp(wheelFL_trail.time, 0.3f, Time.deltaTime * 2);

                //  Kill the speedo bar
                    if(GameManager.gameModeNum == 1 && GameManager.speedoRPM > 10) {
                        if(GameManager.speedScore > 0) {
                            GameManager.speedScore = (int)(GameManager.speedScore - GameManager.speedoRPM);

                            if(!audio_speedTick.isPlaying)
                                if(GameManager.instance.can_sfx())
                                    audio_speedTick.Play();
                        } else
                            GameManager.speedScore = 0;
                    }

                } else {
                    offGround = false;

                    if(wheelBR_trail)
                        wheelBR_trail.time = Mathf.Lerp(wheelBR_trail.time, 0, Time.deltaTime * 2);
                    
                    wheelBL_trail.time = Mathf.Lerp(wheelBL_trail.time, 0, Time.deltaTime * 2);
                    wheelFR_trail.time = Mathf.Lerp(wheelFR_trail.time, 0, Time.deltaTime * 2);
                    wheelFL_trail.time = Mathf.Lerp(wheelFL_trail.time, 0, Time.deltaTime * 2);
                }
            }
        }

    //  UPDATE CAM ROTATION!
        if(camMAIN && camMAIN.cam == 3)
            camMAIN.doLateUpdate();
    }

    public void checkWheelsOff() {
        // True only when every wheel reports wheeloff; car_choice 4 has no BR wheel in the test.
        if(GameManager.car_choice == 4) {
            allWheelsOff = scriptWheelFL.wheeloff && scriptWheelFR.wheeloff && scriptWheelBL.wheeloff;
        } else {
            allWheelsOff = scriptWheelFL.wheeloff && scriptWheelFR.wheeloff && scriptWheelBL.wheeloff && scriptWheelBR.wheeloff;
        }
    }

    void FixedUpdate()
    {
        // While paused the rigidbody is put to sleep every physics step and nothing else runs,
        // including the camera update.
        if(GameManager.pausing) {
            myR.Sleep();
            
            return;
        }
        else {
            if(myR.IsSleeping())
                myR.WakeUp();
        }

        if(GameManager.can_start) {
            if(myR.IsSleeping())
                myR.WakeUp();
            
            // These samples feed Update, the wheelie check and the collision handlers.
            myRM = myR.velocity.magnitude;
            RAM = myR.angularVelocity.magnitude;

        // WHEELIE SETTING
            if(!offGround) {
                // A wheelie is possible only on the ground and while the count is below 99. It
                // needs Shift+Up, a silent brake sound, the cooldown passed, and pitch outside the
                // 90..280 range.
                if(GameManager.Wheelie < 99) {
                    if((Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
                    && Input.GetKey(KeyCode.UpArrow) && !audio_brakes.isPlaying && Time.fixedTime > nextWheelie
                    && ((myT.eulerAngles.x > 280) || (myT.eulerAngles.x < 90))) {
                        // Shifts the centre of mass toward com_wheelie and eases mass toward
                        // myMass + 6, which raises the front.
                        myR.centerOfMass = Vector3.Lerp(myR.centerOfMass, com_wheelie.localPosition, Time.deltaTime * 2);
                        myR.mass = Mathf.Lerp(myR.mass, myMass + 6, Time.deltaTime * 2);

                    // WHEEIE SCORE
                        if(scriptWheelFL.wheeloff && scriptWheelFR.wheeloff) {
                            wheelieTime += Time.deltaTime;

                            if(wheelieTime > 0.5f) {
                                GameManager.Wheelie += 1;
                                wheelieTime = 0f;

                                nextWheelie = Time.fixedTime + 2;
                            }
                        } else {
                            wheelieTime = 0f;
                        }
                    } else {
                        // Outside a wheelie, the baseline centre of mass and mass are restored at
                        // once.
                        if(myR.centerOfMass != centerOfMass)
                            myR.centerOfMass = centerOfMass;
                        if(myR.mass != myMass)
                            myR.mass = myMass;
                        wheelieTime = 0f;
                    }
                }
            } else if(offGround) {
            // ADD TORQUE WHILE OFFGROUND
                if(GameManager.opt_gamepad) {
                    // In the air the right stick pitches and rolls through velocity changes scaled
                    // by deltaTime * 10. Left-stick push forces are 40 forward and 50 sideways, or
                    // 60 and 100 with the slider pickup; camera mode 2 uses the car's right axis,
                    // and other modes use the camera's.
                    myR.AddRelativeTorque(Vector3.right * GamepadController.joyRight.y * Time.deltaTime * 10, ForceMode.VelocityChange);
                    myR.AddRelativeTorque(Vector3.forward * (GamepadController.joyRight.x*-1) * Time.deltaTime * 10, ForceMode.VelocityChange);

                    if(GameManager.sliderEnabled == false) {
                        myR.AddForce(myT.forward * 40 * GamepadController.joyLeft.y);

                        if(camMAIN.cam == 2)
                            myR.AddForce(myT.right * 50  * GamepadController.joyLeft.x);
                        else
                            myR.AddForce(Camera.main.transform.right * 50  * GamepadController.joyLeft.x);
                    } else {
                        myR.AddForce(myT.forward * 60 * GamepadController.joyLeft.y);

                        if(camMAIN.cam == 2)
                            myR.AddForce(myT.right   * 100 * GamepadController.joyLeft.x);
                        else
                            myR.AddForce(Camera.main.transform.right * 100  * GamepadController.joyLeft.x);
                    }
                } else {
                    // Keyboard air control: with Shift the arrows rotate the car, and without
                    // Shift they push it like the gamepad branch.
                    if(Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift)) {
                        if(Input.GetKey(KeyCode.UpArrow))           myR.AddRelativeTorque(Vector3.right * 25);
                        if(Input.GetKey(KeyCode.DownArrow))         myR.AddRelativeTorque(Vector3.left  * 25);
                        if(Input.GetKey(KeyCode.LeftArrow)) {
                            myR.AddRelativeTorque(Vector3.forward   * 10);
                            myR.AddRelativeTorque(Vector3.down      * 25);
                        }
                        if(Input.GetKey(KeyCode.RightArrow)) {
                            myR.AddRelativeTorque(Vector3.back      * 10);
                            myR.AddRelativeTorque(Vector3.up        * 25);
                        }
                    } else {
                        if(Input.GetKey(KeyCode.UpArrow)) {
                            if(GameManager.sliderEnabled == true)
                                myR.AddForce(myT.forward * 60);
                            else
                                myR.AddForce(myT.forward * 40);
                        }
                        if(Input.GetKey(KeyCode.DownArrow)) {
                            if(GameManager.sliderEnabled == true)
                                myR.AddForce(myT.forward * -60);
                            else
                                myR.AddForce(myT.forward * -40);
                        }

                        if(Input.GetKey(KeyCode.LeftArrow)) {
                            if(camMAIN.cam == 2) {
                                if(GameManager.sliderEnabled == true)
                                    myR.AddForce(myT.right * -100);
                                else
                                    myR.AddForce(myT.right * -50);
                            }
                            else {
                                if(GameManager.sliderEnabled == true)
                                    myR.AddForce(Camera.main.transform.right * -100);
                                else
                                    myR.AddForce(Camera.main.transform.right * -50);
                            }
                        }
                        if(Input.GetKey(KeyCode.RightArrow)) {
                            if(camMAIN.cam == 2) {
                                if(GameManager.sliderEnabled == true)
                                    myR.AddForce(myT.right * 100);
                                else
                                    myR.AddForce(myT.right * 50);
                            }
                            else {
                                if(GameManager.sliderEnabled == true)
                                    myR.AddForce(Camera.main.transform.right * 100);
                                else
                                    myR.AddForce(Camera.main.transform.right * 50);
                            }
                        }
                    }
                }
            }
                
        //  CALC MOTORINPUT & STEERING INPUT
            if(GameManager.opt_gamepad)
                motorInput = GamepadController.joyLeft.y;
            else
                motorInput = Input.GetAxis("Vertical");

            // Steering eases toward the stick or axis at (opt_sensitivity + 0.3) * deltaTime and
            // returns to zero at opt_gravity * deltaTime when there is no input.
            if(GameManager.opt_gamepad && GamepadController.joyRight.x != 0)
                steeringInput = Mathf.Lerp(steeringInput, GamepadController.joyRight.x, (GameManager.opt_sensitivity+0.3f)*Time.deltaTime);
            else if(Input.GetButton("Horizontal") || Input.GetAxisRaw("Horizontal") != 0)
                steeringInput = Mathf.Lerp(steeringInput, Input.GetAxisRaw("Horizontal"), (GameManager.opt_sensitivity+0.3f)*Time.deltaTime);
            else
                steeringInput = Mathf.Lerp(steeringInput, 0.0f, GameManager.opt_gravity*Time.deltaTime);
        } else myR.Sleep();

    //  CALC WHEELS ROTATION, ACCEL, SPEED, TORQUE
        sA = steeringAngle * 0.011111f;
        // Front wheels face (s * sA, 0, 1 - |s * sA|); with steeringInput 1 and steeringAngle 45,
        // sA is 0.5 and the direction (0.5, 0, 0.5) is a 45-degree turn. steeringAngle here still
        // holds the previous step's value.
        wheelFL.localRotation = wheelFR.localRotation = Quaternion.LookRotation(new Vector3(steeringInput * sA,0,1-Mathf.Abs(steeringInput * sA)));

        // Torque eases from maxTorque/30 at rest to minTorque/30 at maxMotorSpeed, scaled by
        // |motorInput| and clamped to 1..1000. With maxTorque 300, minTorque 60, half speed and
        // full input the result is lerp(10, 2, 0.5) = 6. The floor of 1 keeps the divisions by
        // motorTorque non-zero.
        motorTorque = Mathf.Clamp(Mathf.Lerp(maxTorque * 0.033333f, minTorque * 0.033333f, motorSpeed / maxMotorSpeed) * Mathf.Abs(motorInput), 1, 1000);
        // Acceleration falls linearly to 0 at maxMotorSpeed; Lerp clamps beyond that.
        motorAccel = Mathf.Lerp(maxAcceleration, 0, motorSpeed/maxMotorSpeed);
        // Steering range narrows from max to min as speed approaches highSpeed, which Start takes
        // from opt_highspeed.
        steeringAngle = Mathf.Lerp(maxSteeringAngle, minSteeringAngle, myRM / highSpeed);

        // Brake zeroes the motor speed; throttle integrates accel / motorMass; with no input the
        // speed decays at deltaTime * 5.
        if((GameManager.opt_gamepad && GamepadController.StateButton("BRAKE")) || Input.GetButton("brake"))
            motorSpeed = 0;
        else if(motorInput != 0)
            motorSpeed += motorInput * motorAccel / motorMass * Time.deltaTime;
        else
            motorSpeed = Mathf.Lerp(motorSpeed, 0, Time.deltaTime*5);

        // Every wheel receives the same motor speed.
        if(GameManager.car_choice == 4) {   // AWD
            scriptWheelFL.speed = scriptWheelFR.speed = scriptWheelBL.speed = motorSpeed;
        } else {                            // FWD,RWD
            scriptWheelFL.speed = scriptWheelFR.speed = scriptWheelBL.speed = scriptWheelBR.speed = motorSpeed;
        }

        // Drag is proportional to speed and inversely proportional to torque, so with no throttle,
        // where torque sits at 1, drag is strongest.
        motorSpeed += -motorSpeed * motorDrag / motorTorque * Time.deltaTime;

        // Camera modes below 3 follow the physics step.
        if(camMAIN && camMAIN.cam <3)
            camMAIN.doLateUpdate();
    }

    IEnumerator showSuperSpin()
    {
        // Runs only when the superspin banner is hidden; trick mode shows the trickmaster banner
        // instead. Timeline: particles for 0.5 seconds, banner for 1 second, and superspins
        // re-enabled 2 seconds after the start. Each run adds one superspin and 250 points.
        if(superspinout.active == false) {
            ss_particles.emit = true;

            if(GameManager.gameModeNum == 4)
                trickmaster.active = true;
            else
                superspinout.active = true;

            cansuperspin = false;

            GameManager.superSpin += 1;
            GameManager.genScore += 250;

            if(!audio_spinout.isPlaying)
                audio_spinout.Play();
            
            yield return new WaitForSeconds(0.5f);

            ss_particles.emit = false;

            yield return new WaitForSeconds(0.5f);

            if(GameManager.gameModeNum == 4)
                trickmaster.active = false;
            else
                superspinout.active = false;

            yield return new WaitForSeconds(1);

            cansuperspin = true;
        }
    }

    public void AddForceOnMotor(float force)
    {
        // Converts a force into a speed change divided by current torque, which is at least 1;
        // force 10 at torque 5 adds 2.
        motorSpeed += force / motorTorque;
    }

    IEnumerator showTrickmaster()
    {
        // Shows the banner for one second; calls made while it is visible are ignored.
        if(trickmaster != null) {
            if(!trickmaster.active) {
                trickmaster.active = true;

                yield return new WaitForSeconds(1);

                trickmaster.active = false;
            }
        }
    }

    IEnumerator showCollectedError () {
        // Shows the error banner for two seconds with red particles; overlapping calls are
        // ignored.
        if(collectedError != null) {
            if(!collectedError.active) {
                collectedError.active = true;

                Instantiate(red_particles, myT.position, myT.rotation);

                yield return new WaitForSeconds(2);

                collectedError.active = false;
            }
        }
    }

    IEnumerator OnTriggerEnter(Collider collision)
    {
        // Reacts by substrings of the collider name. GameManager.last_trig holds the last name, so
        // repeats of that name are ignored until it is cleared 0.5 seconds later.
        colName = collision.collider.name;

        if(GameManager.last_trig != colName)
        {
            GameManager.last_trig = colName;

            // The bubble's root must be named after the expected number: with nextBubble 3,
            // touching a bubble under root "5" only shows the error.
            if(colName.IndexOf("sphere_bubble") > -1) {
                if(collision.transform.root.name != GameManager.nextBubble.ToString())
                {
                    StartCoroutine(showCollectedError());

                    if(GameManager.instance.can_sfx())
                        audio_bonus.PlayOneShot(bubbleError);
                } else {
                    GameManager.nextBubble += 1;

                    // The arrow is retargeted only below 12, so after the eleventh bubble it keeps
                    // its last target.
                    if(GameManager.nextBubble < 12)
                        arrowTarget = GameObject.Find(GameManager.nextBubble.ToString()).transform;

                    // A correct bubble is destroyed through its root object, so the whole bubble
                    // disappears.
                    Instantiate(teleport_particle, collision.transform.position, Quaternion.identity);
                    Destroy(collision.transform.root.gameObject);

                    GameManager.bubbleCount += 1;

                    if(GameManager.instance.can_sfx())
                        audio_bonus.PlayOneShot(bubbleCollect);
                }
            }

            // These checks are independent ifs, so one name can match several of them.
            if(colName.IndexOf("Lant") > -1) {
                Instantiate(yellow_particles, myT.position, myT.rotation);

                GameManager.genScore += 5000;
                GameManager.bon5000 += 1;
                Destroy(collision.collider.gameObject);
            }

            if(colName.IndexOf("hardarea") > -1) {
                Instantiate(green_particles, myT.position, myT.rotation);

                GameManager.genScore += 20000;
                GameManager.hardtoreach_num += 1;
                GameManager.hardtoreach = true;
                Destroy(collision.collider.gameObject);
            }

            // Pads are named "myTeleport_<n>", and the text after the underscore must parse as an
            // integer. The loop retries until a different index in 0..numTeleports-1 comes up, so
            // it needs at least two pads.
            if(colName.IndexOf("myTeleport") > -1 && GameManager.teleportEnabled == true && nextTeleport < Time.fixedTime) {
                string[] cSplit = colName.Split('_');
                int rTele = int.Parse(cSplit[1]);

                while(rTele == int.Parse(cSplit[1]))
                    rTele = UnityEngine.Random.Range(0, GameManager.numTeleports);

                Transform rPos = GameObject.Find("myTeleport_" + rTele).transform;

                nextTeleport = Time.fixedTime + 5;
                // Speed is cut to 10 percent on arrival, and further teleports wait 5 seconds.
                myR.velocity = myR.velocity * 0.1f;
                myT.position = rPos.position;
                myT.rotation = rPos.rotation;

                if(GameManager.instance.can_sfx())
                    audio_engine.PlayOneShot(teleportAudio);

                // Ending here skips the destroy and the last_trig clearing below, so the pad's
                // name stays blocked until a differently named trigger is entered.
                yield break;
            }

            // Bonus kinds form an else-if chain, so the first substring that matches wins.
            if(colName.IndexOf("bonus") > -1) {
            //  BONUS100
                if(colName.IndexOf("100p") > -1) {
                    Instantiate(green_particles, myT.position, myT.rotation);

                    GameManager.genScore += 100;
                    GameManager.bon100 += 1;
                    GameManager.num_bonuses -= 1;

                    if(GameManager.instance.can_sfx()) {
                        audio_bonus.clip = bonusGreen;
                        audio_bonus.Play();
                    }
                }
            //  BONUS500
                else if(colName.IndexOf("500p") > -1) {
                    Instantiate(yellow_particles, myT.position, myT.rotation);

                    GameManager.genScore += 500;
                    GameManager.bon500 += 1;
                    GameManager.num_bonuses -= 1;

                    if(GameManager.instance.can_sfx()) {
                        audio_bonus.clip = bonusYellow;
                        audio_bonus.Play();
                    }
                }
            //  BONUS5000
                else if(colName.IndexOf("5000p") > -1) {
                    Instantiate(pink_particles, myT.position, myT.rotation);

                    GameManager.genScore += 5000;
                    GameManager.bon5000 += 1;
                    GameManager.num_bonuses -= 1;

                    if(GameManager.instance.can_sfx()) {
                        audio_bonus.clip = bonusPink;
                        audio_bonus.Play();
                    }
                }

            //  NITRO
                else if(colName.IndexOf("nitro") > -1) {
                    Instantiate(blue_particles, myT.position, myT.rotation);

                    GameManager.genScore += 2500;
                    GameManager.nitroEnabled = true;
                    GameManager.nitroTime = 50.0f;

                    if(GameManager.firstNitro)
                        GameManager.showNitro = true;

                    if(GameManager.instance.can_sfx()) {
                        audio_bonus.clip = pickupNitro;
                        audio_bonus.Play();
                    }
                }

            //  TELEPORT
                else if(colName.IndexOf("teleport") > -1) {
                    Instantiate(teleport_particle, myT.position, myT.rotation);

                    GameManager.genScore += 2500;
                    GameManager.teleportEnabled = true;

                    gTimer.spawnTeleports();

                    if(GameManager.firstTeleport)
                        GameManager.showTeleport = true;

                    if(GameManager.instance.can_sfx()) {
                        audio_bonus.clip = pickupTeleport;
                        audio_bonus.Play();
                    }
                }

            //  MIRROR
                else if(colName.IndexOf("mirror") > -1) {
                    Instantiate(red_particles, myT.position, myT.rotation);

                    GameManager.genScore += 2500;
                    GameManager.mirrorEnabled = true;

                    if(GameManager.firstMirror)
                        GameManager.showMirror = true;

                    if(GameManager.instance.can_sfx()) {
                        audio_bonus.clip = pickupMirror;
                        audio_bonus.Play();
                    }
                }

            //  SUPERJUMP
                else if(colName.IndexOf("jump") > -1) {
                    Instantiate(yellow_particles, myT.position, myT.rotation);

                    GameManager.genScore += 2500;
                    GameManager.superjumpEnabled = true;

                    if(GameManager.firstSuperjump)
                        GameManager.showSuperjump = true;

                    if(GameManager.instance.can_sfx()) {
                        audio_bonus.clip = pickupSuperjump;
                        audio_bonus.Play();
                    }
                }

            //  LOWGRAVITY
                else if(colName.IndexOf("gravity") > -1) {
                    Instantiate(pink_particles, myT.position, myT.rotation);

                    GameManager.genScore += 2500;
                    GameManager.gravityEnabled = true;

                    // Each gravity pickup raises the global gravity y by 3, so -9.81 becomes
                    // -6.81; repeated pickups add up.
                    float newGravity = Physics.gravity.y + 3f;
                    Vector3 newVector = Physics.gravity;
                                        
                    newVector.y = newGravity;
                    Physics.gravity = newVector;

                    if(GameManager.firstGravity)
                        GameManager.showGravity = true;

                    if(GameManager.instance.can_sfx()) {
                        audio_bonus.clip = pickupGravity;
                        audio_bonus.Play();
                    }
                }

            //  HIGHSPEED
                else if(colName.IndexOf("slider") > -1) {
                    Instantiate(blue_particles, myT.position, myT.rotation);

                    // The slider pickup tints every skid trail.
                    if(wheelBR_trail)
                        wheelBR_trail.renderer.material.SetColor("_TintColor", new Color(0f, 0.7f, 1f, 0.3f));
                    wheelBL_trail.renderer.material.SetColor("_TintColor", new Color(0f, 0.7f, 1f, 0.3f));
                    wheelFL_trail.renderer.material.SetColor("_TintColor", new Color(0f, 0.7f, 1f, 0.3f));
                    wheelFR_trail.renderer.material.SetColor("_TintColor", new Color(0f, 0.7f, 1f, 0.3f));

                    GameManager.genScore += 2500;
                    GameManager.sliderEnabled = true;

                    if(GameManager.firstSlider)
                        GameManager.showSlider = true;

                    if(GameManager.instance.can_sfx()) {
                        audio_bonus.clip = pickupSlider;
                        audio_bonus.Play();
                    }
                }
            }
        }

        // This runs even when the name was debounced. It destroys the trigger object unless its
        // name contains one of the listed keywords, so pads and bubbles are kept here and
        // collected bonuses are removed.
        if(colName.IndexOf("Ballre") == -1 && colName.IndexOf("padd") == -1
        && colName.IndexOf("tunnel_t") == -1 && colName.IndexOf("myTele") == -1
        && colName.IndexOf("Lever") == -1 && colName.IndexOf("bubble") == -1
        && colName.IndexOf("pnch") == -1 && colName.IndexOf("peg") == -1
        && colName.IndexOf("camera") == -1
            ) {
            Destroy(collision.collider.gameObject);
        }

    //  fix until OnColliderExit works!
        yield return new WaitForSeconds(0.5f);

        // Clearing the name lets the same trigger fire again.
        GameManager.last_trig = string.Empty;
    }

    void OnCollisionEnter(Collision collision) {
        colTransform = collision.transform;

        // For objects whose root name contains "evel", up to three crash sounds play. The next
        // collision then starts a two-second quiet window, and every collision inside the window
        // pushes it back again. numHits counts only when sound is allowed.
        if(colTransform.root.name.IndexOf("evel") > -1) {
            if(Time.fixedTime > nextHit && numHits < 3) {
                if(GameManager.instance.can_sfx()) {
                    // Grounded thresholds are 25, 17 and 7 and airborne ones are 20, 12 and 2; a
                    // grounded hit at speed 15 plays the small sound.
                    adjustment = 5f;
                    if(offGround == true)
                        adjustment = 0f;

                    if(myRM > 20f + adjustment)
                        playCrash("big");
                    else if(myRM > 12f + adjustment)
                        playCrash("med");
                    else if(myRM > 2f + adjustment)
                        playCrash("sma");

                    numHits += 1;
                }
            } else {
                nextHit = Time.fixedTime + 2.0f;
                numHits = 0;
            }
        } else {
            // Any other collision always plays a small crash when sound is allowed.
            if(GameManager.instance.can_sfx())
                playCrash("sma");
        }
    }

    void OnCollisionExit(Collision collision) {
        // Checks the object's own name, not the root name as OnCollisionEnter does; Update
        // recomputes col_onGround on the next running frame.
        if(collision.transform.name.IndexOf("evel") > -1)
            col_onGround = false;
    }

    public void playTyreSound() {
        // Picks a random tyre clip at a pitch of 0.7..1.3 and never restarts a clip that is still
        // playing.
        if(GameManager.instance.can_sfx() && !audio_tyre.isPlaying && tyreSounds.Length > 0) {
            r = UnityEngine.Random.Range(0,tyreSounds.Length);

            audio_tyre.clip = tyreSounds[r];
            audio_tyre.pitch = 1.0f + UnityEngine.Random.Range(-0.3f,0.3f);
            audio_tyre.Play();
        }
    }

    public void playWheelie() {
        if(GameManager.instance.can_sfx() && !audio_wheelie.isPlaying)
            audio_wheelie.Play();
    }

    /// <summary>
    /// Random.Range with ints excludes the max, so Length picks any clip of the array.
    /// </summary>
    public void playCrash(string from) {
        if(GameManager.instance.can_sfx()) {
            // Each used array must be non-empty; an unknown keyword falls back to the first small
            // clip.
            switch(from) {
                case "big":
                    r = UnityEngine.Random.Range(0,crashSoundsBig.Length);

                    audio_crash.clip = crashSoundsBig[r];
                    break;
                case "med":
                    r = UnityEngine.Random.Range(0,crashSoundsMed.Length);

                    audio_crash.clip = crashSoundsMed[r];
                    break;
                case "sma":
                    r = UnityEngine.Random.Range(0,crashSoundsSmall.Length);

                    audio_crash.clip = crashSoundsSmall[r];
                    break;
                default:
                    audio_crash.clip = crashSoundsSmall[0];
                    break;
            }

            // Pitch varies randomly between 0.7 and 1.3 for each crash.
            audio_crash.pitch = 1f + UnityEngine.Random.Range(-0.3f,0.3f);
            audio_crash.Play();
        }
    }

    /// <summary>
    /// Stores the current mass as the baseline myMass and applies the inspector centre of mass; the
    /// wheelie code restores both values.
    /// </summary>
    public void Main() {
        myMass = rigidbody.mass;

        rigidbody.centerOfMass = centerOfMass;
    }
}
