/*
 * Drives the player vehicle. Each physics step it reads steering from PlayerInput, smooths it into
 * a press value, tilts the ship from that value and then moves it sideways and forward, scaling
 * both by an energy factor that drops toward zero as energy runs low. Reset and PrepareToContinue
 * restore position, speed, energy and crash state, and Reset also restarts a coroutine that ramps
 * steering in from zero over 2.5 seconds along a curve. Contacts with obstacle tags crash the ship
 * through PlayerCrash unless it is invincible, and contacts on the powerup layer collect the
 * pickup.
 */
using System.Collections;
using UnityEngine;

public class PlayerControl : MonoBehaviour
{
    public AnimationCurve startMultiplierCurve;

    public CameraMover cameraMover;
    public PlayerCrash playerCrash;
    [System.NonSerialized]
    public PadController padC;
    [Tooltip("The starting speed of the vehicle - in m/s")]
    public float speed = 2f;
    [Tooltip("The default prefab to use for the vehicle model")]
    public GameObject defaultShipPrefab;
    [Tooltip("The steering speed of the vehicle")]
    public float steerSpeed = 8f;
    [Tooltip("The amount the vehicle tilts when turning - in degrees")]
    public float tiltAngle = 30f;
    [Tooltip("The speed at which the vehicle turns")]
    public float tiltSpeed = 10f;
    [Tooltip("The amount the vehicle tilts when breaking - in degrees")]
    public float verticalTiltAngle = 20f;
    [Tooltip("The speed at which the vehicle turns vertical")]
    public float verticalTiltSpeed = 20f;
    public float SpeedMultiplier = 1;
    /// <summary>
    /// Rotate multiplies the roll angle by yaw to get the applied yaw, and multiplies the roll's
    /// magnitude by pitch to get the pitch.
    /// </summary>
    public float yaw;                       
    public float pitch;

    /// <summary>
    /// Scales steering and tilt. It is 0 right after Reset and is ramped to 1 by InputMultiplier
    /// over 2.5 seconds.
    /// </summary>
    private float inputMultiplier;
    /// <summary>
    /// The smoothed sideways drive, which Move lerps toward the boosted press value each step.
    /// </summary>
    private float horizontalMovingRatio;
    private float horizontalTilt;
    private GameObject shipModel;

    private PlayerInput playerInput;
    private PlayerEnergy playerEnergy;
    private EnergySlider energySlider;
    public float pressureBoost = 15f;
    [Header("Mobile Options")]
    [Range(1, 10)]
    public float accelerometerSensitivity = 4f;

    /// <summary>
    /// The steering value used for movement, in -1..1. visualPressTime is a separately smoothed
    /// copy used only for tilt.
    /// </summary>
    private float pressTime;
    private float visualPressTime;
    private float touch;
    /// <summary>
    /// Awake overwrites this with the inspector speed, so Reset and PrepareToContinue restore that
    /// speed rather than 0.5.
    /// </summary>
    private float startingSpeed = 0.5f;

    /// <summary>
    /// Ranges from 0 to 1 and is recomputed in every FixedUpdate from the energy level.
    /// ShipPosition also reads it to switch the particles.
    /// </summary>
    public float energyFactor = 1f;

    private int powerupLayer;

    /// <summary>
    /// The percentage of the slider's empty value below which energyFactor starts to fall.
    /// </summary>
    public float lowEnergyPercentage;

    private Vector3 startPos;
    private float colliderWidth;
    private float colliderLength;
    /// <summary>
    /// Awake divides the collider's world bounds by this value.
    /// </summary>
    private const float modelScale = 0.02f;
    private const float rayYPos = 3.5f;
    public float timeRisesMultiplier;
    private float velocityX;
    private float time;

    public bool isInvincible;

    private float BOOSTERS_DELAY = 1f;
    /// <summary>
    /// Move turns the boost effects on while the magnitude of its boosted press value is above
    /// this.
    /// </summary>
    private float BOOSTER_TILT_THRESHOLD = 34f;
    private bool boostersOn;
    /// <summary>
    /// Holds the Time.time at which the booster condition first held, or 0 while no timing is
    /// running.
    /// </summary>
    private float boostersClock;
    public float boostersDebug;

    public float Debug_pith = 0.7f;

    /// <summary>
    /// The last flag passed to ApplyBoosters, so vibration and shake start or stop only when the
    /// flag changes.
    /// </summary>
    private bool boostOn;

    /// <summary>
    /// Kept so Reset can stop a running ramp before it starts a new one.
    /// </summary>
    private Coroutine inputMultiplierRoutine;

    private void Awake()
    {
        padC = FindObjectOfType<PadController>();
        powerupLayer = LayerMask.NameToLayer("PowerUp");
        // Reset returns the ship to this captured position.
        startPos = new Vector3(transform.position.x, transform.position.y, transform.position.z);
        startingSpeed = speed;
        // Fetched before SetShipModel, which re-binds the crash to the model.
        playerCrash = GetComponent<PlayerCrash>();
        // PlayerCrash must already be fetched here, and Reset at the end needs playerEnergy, so
        // the order of these steps matters.
        SetShipModel(defaultShipPrefab);
        pressTime = 0;
        colliderWidth = GetComponent<Collider>().bounds.size.x / modelScale;
        colliderLength = GetComponent<Collider>().bounds.size.z / modelScale;
        playerInput = GetComponent<PlayerInput>();
        energySlider = FindObjectOfType<EnergySlider>();
        playerEnergy = GetComponent<PlayerEnergy>();
        Reset();
    }

    /// <summary>
    /// Replaces the current model with a new instance parented to this transform, then points
    /// PlayerCrash at the new model's particle colours and ShipPosition.
    /// </summary>
    public void SetShipModel(GameObject shipPrefab)
    {
        if (shipModel != null)
        {
            // Destroy is deferred to the end of the frame, so the old model briefly exists
            // alongside the new one.
            Destroy(shipModel);
        }

        shipModel = Instantiate(shipPrefab, transform.position, transform.rotation);
        shipModel.transform.parent = transform;

        // The prefab root needs a ShipParticleColors component, and a ShipPosition must sit below
        // it for later crash and shadow calls.
        playerCrash.SetShipParticlesColor(this.shipModel);
        playerCrash.ConnectShipPosition(this.shipModel);
    }

    /// <summary>
    /// Returns the ship to its start state for a new run. Steering is zeroed and then ramps back in
    /// through InputMultiplier.
    /// </summary>
    public void Reset()
    {
        pressTime = 0;
        transform.position = startPos;
        cameraMover.Reset();
        horizontalMovingRatio = 0;
        speed = startingSpeed;
        playerEnergy.Reset();
        playerCrash.Resurrect();
        inputMultiplier = 0f;
        // time is the coroutine's clock, and zeroing it before the restart makes the ramp begin at
        // phase 0.
        time = 0f;

        if (inputMultiplierRoutine != null)
            StopCoroutine(inputMultiplierRoutine);
        inputMultiplierRoutine = StartCoroutine(InputMultiplier());
    }

    private void Update()
    {
        // The cast applies to z before the integer division, so z = 123.9 gives 123 / 10 = 12.
        GameManager.LevelManager.TotalDistance = (int)transform.position.z / 10;
    }

    /// <summary>
    /// Advances the ship one physics step. It derives a boosted target from pressTime, smooths the
    /// sideways drive toward it, toggles the boost effects, then moves x by the drive and z by
    /// speed, both scaled by energyFactor.
    /// </summary>
    private void Move()
    {
        PlayerInput.Touch3D pressure = playerInput.Get3DTouch();

        // Additionl boost power for more pressure if supported
        float pressureCoefficient = pressure.isPressureSupported ? Mathf.InverseLerp(0, pressure.maxPressure, pressure.pressure) : 0f;
        // Example: pressTime 0.5 at full energy with no pressure gives -0.5 * 35 = -17.5, and at
        // full pressure with pressureBoost 15 it gives -25. horizontalTime flips the sign back.
        float tempPressTime = -pressTime * (35f + pressureBoost * pressureCoefficient) * energyFactor;
        boostersDebug = tempPressTime;
        // Returning to centre uses a fixed rate of 4 per second. Steering uses 2 per second,
        // scaled by the sharp-turn upgrade.
        if (tempPressTime == 0f) 
            horizontalMovingRatio = Mathf.Lerp(horizontalMovingRatio, tempPressTime, 4f * Time.deltaTime);
        else horizontalMovingRatio = Mathf.Lerp(horizontalMovingRatio, tempPressTime, 2f * Time.deltaTime * PowerupManager.GetSharpTurnMultiplier());
        // With the threshold at 34, full energy and no pressure, the effects need |pressTime|
        // above 34/35, about 0.97. Full pressure with a boost of 15 lowers that to 34/50 = 0.68.
        bool applyBooster = Mathf.Abs(tempPressTime) > BOOSTER_TILT_THRESHOLD;
        ApplyBoosters(applyBooster);

        // inputMultiplier keeps sideways motion at 0 while the start ramp begins.
        float horizontalTime = -horizontalMovingRatio * energyFactor * inputMultiplier;

        velocityX = horizontalTime * steerSpeed * Time.deltaTime;
        // Forward motion does not depend on steering, but it slows with energyFactor and stops
        // once the factor reaches 0.
        Vector3 newPos = new Vector3(transform.position.x + velocityX, transform.position.y, transform.position.z + speed * Time.deltaTime   * energyFactor);

        transform.position = newPos;
        cameraMover.NormalFunction();
    }

    public PlayerInput.Touch3D GetTouch3DInfo()
    {
        return playerInput.Get3DTouch();
    }

    public float GetVelocityX()
    {
        return velocityX;
    }

    public float GetPressTime()
    {
        return pressTime;
    }

    /// <summary>
    /// Rolls the ship toward a tilt proportional to visualPressTime, then derives yaw and pitch
    /// from that roll. For example, a roll of 20 with yaw 0.5 and pitch 0.7 gives y -10 and x 14.
    /// </summary>
    private void Rotate()
    {
        float tempTiltAngle = -visualPressTime * tiltAngle * energyFactor;

        horizontalTilt = Mathf.Lerp(horizontalTilt, tempTiltAngle, tiltSpeed * Time.deltaTime * PowerupManager.GetSharpTurnMultiplier());
        // The stored tilt is multiplied again every step, so the damping compounds while
        // inputMultiplier is below 1. Once the multiplier is 1 the line has no effect.
        horizontalTilt *= inputMultiplier;

        Vector3 newRotation = transform.eulerAngles;
        newRotation.z = horizontalTilt;
        newRotation.y = -horizontalTilt * yaw;
        // Pitch uses the magnitude of the roll, so a turn in either direction pitches the same
        // way.
        newRotation.x = Mathf.Abs(horizontalTilt) * pitch;
        transform.eulerAngles = newRotation;
    }

    /// <summary>
    /// Runs the per-step control: recompute energyFactor, read and smooth steering, then Rotate
    /// before Move.
    /// </summary>
    private void FixedUpdate()
    {
        int padCount = padC.PadCount();
       
        // Lerp clamps its parameter, so energyFactor is 1 at or above empty * lowEnergyPercentage
        // / 100 and falls linearly to 0 at zero energy. For example, empty 0.2 at 50% gives a
        // threshold of 0.1, and energy 0.05 then gives 0.5.
        energyFactor = Mathf.Lerp(0, 1, playerEnergy.GetEnergyAmount() / (energySlider.empty * lowEnergyPercentage / 100f));

        touch = playerInput.GetSteerInput();

        // Accelerometer steering is used unsmoothed, while touch steering is eased toward the
        // input. The preference is stored as a float and cast to int before the mode comparison.
        if ((int)PlayerPrefs.GetFloat("Steering", PlayerInput.TOUCH_INPUT) == PlayerInput.ACCELEROMATR_INPUT)
        {
            pressTime = touch;
        }
        else
        {
            pressTime = Mathf.Lerp(pressTime, touch, timeRisesMultiplier * Time.deltaTime);
            // Snapping near-zero values to exactly 0 lets Move take its return-to-centre branch,
            // which tests for 0.
            pressTime = Mathf.Approximately(pressTime, 0) ? 0 : pressTime;
        }

        visualPressTime = Mathf.Lerp(visualPressTime, touch, timeRisesMultiplier * Time.deltaTime);

        // When the pad controller was used last, both values also chase the input at a faster
        // fixed rate of 15, on top of the smoothing above.
        if (padCount > 0 && padC.wasPadControllerLast)
        {
            pressTime = Mathf.Lerp(pressTime, touch, 15 * Time.deltaTime);
            pressTime = Mathf.Approximately(pressTime, 0) ? 0 : pressTime;
            visualPressTime = Mathf.Lerp(visualPressTime, touch, 15 * Time.deltaTime);
        }


        // Rotate runs before Move, so the tilt uses this step's visualPressTime.
        Rotate();

        Move();
    }

    private void OnCollision(RaycastHit hit)
    {

    }

    public float GetHorizontalTilt()
    {
        return horizontalTilt;
    }

    /// <summary>
    /// Returns -1, 0 or 1. Zero is tested first because Mathf.Sign(0) returns 1.
    /// </summary>
    public int GetTouchSign()
    {
        return touch != 0 ? (int)Mathf.Sign(touch) : 0;
    }

    public float GetTouchSenstivity()
    {
        return touch;
    }

    /// <summary>
    /// Obstacle tags crash the ship unless it is invincible, and a powerup-layer collider is
    /// collected. Both checks run, so a collider that matches both gets both treatments.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<Collider>().tag == "Obstackle" || other.GetComponent<Collider>().tag == "ObstacleCollider")
        {
            // In debug mode a hit without invincibility goes through debugMode, which skips the
            // crash in god mode but still shows CRASH.
            if (!GameManager.DEBUG_MODE && !isInvincible)
            {
                PlayerCrash();
            }
            else if (!isInvincible) debugMode();
        }

        if (other.GetComponent<Collider>().gameObject.layer == powerupLayer)
        {
            PowerupCollectable powerupCollectable = other.GetComponent<Collider>().gameObject.GetComponent<PowerupCollectable>();
            if (powerupCollectable != null)
            {
                powerupCollectable.OnCollected();
            }
        }
    }

    private void debugMode()
    {
        if (!MyDebug.GodMode)
        {
            PlayerCrash();
        }
        GameManager.ShowInfo("CRASH", 1.0f, 0.2f);
    }

    public void PlayerCrash()
    {
        // Passes the camera position so PlayerCrash can place the explosion between the ship and
        // the camera.
        playerCrash.Crash(cameraMover.transform.position, true);
    }

    /// <summary>
    /// Puts the ship back in play after a crash: it moves the ship back by the given offset, clears
    /// steering, restores speed and energy, shows the shadow, reactivates the object and clears the
    /// crashed flag.
    /// </summary>
    public void PrepareToContinue(Vector3 distanceToMove)
    {
        transform.position -= distanceToMove;
        pressTime = 0;
        horizontalMovingRatio = 0;
        speed = startingSpeed;
        // PlayerEnergy.Reset also clears its empty latch, so a later energy-out can crash the ship
        // again.
        playerEnergy.Reset();
        playerCrash.ActivateShadow();
        // An explosive crash leaves the object inactive. Reactivating it runs
        // PlayerEnergy.OnEnable on this object, which restarts the drain grace period.
        gameObject.SetActive(true);
        playerCrash.Resurrect();
    }

    public bool IfIsCrashed()
    {
        return playerCrash.isCrashed;
    }

    public void RestoreEnergy()
    {
        // Passing true lets PlayerEnergy unlock its empty-tank achievement when the tank was
        // nearly empty.
        playerEnergy.Reset(true);
    }

    /// <summary>
    /// Ramps inputMultiplier along startMultiplierCurve over 2.5 seconds of frames, passing each
    /// value to the camera's rotation limit, then fixes it at 1.
    /// </summary>
    IEnumerator InputMultiplier()
    {
        while (time < 2.5f)
        {
            // phase runs from 0 to just under 1. For example, at time 1.25 the curve is sampled at
            // 0.5.
            float phase = time / 2.5f;
            inputMultiplier = startMultiplierCurve.Evaluate(phase);

            time += Time.deltaTime;
            cameraMover.SetMaxRotationMultiplier(inputMultiplier);

            yield return null;
        }

        // Set explicitly because the last sampled phase is below 1, and the curve need not end at
        // 1.
        inputMultiplier = 1f;
        cameraMover.SetMaxRotationMultiplier(inputMultiplier);
    }

    /// <summary>
    /// Latches the boosters on once the condition has held for BOOSTERS_DELAY seconds, playing
    /// vibration and sound once, and releases them when the condition stops. The camera booster
    /// effect eases toward 1 or 0.
    /// </summary>
    private void UpdateBoosters(bool applyBooster)
    {
        if (applyBooster && boostersClock == 0f)
        {
            boostersClock = Time.time;
        }
        else if (!boostersOn && applyBooster && Time.time > boostersClock + BOOSTERS_DELAY)
        {
            boostersOn = true;
            VibrationManager.PlayBoosters();
            SoundManager.PlaySfx(SoundManager.SoundEffects.BOOSTERS_ON);
        }
        else if (!applyBooster && boostersOn)
        {
            boostersClock = 0f;
            boostersOn = false;
        }
        cameraMover.boosterEffect = Mathf.Lerp(cameraMover.boosterEffect, boostersOn ? 1f : 0f, Time.deltaTime);
    }

    /// <summary>
    /// Starts or stops vibration and continuous camera shake only when the boost flag changes.
    /// </summary>
    private void ApplyBoosters(bool boost)
    {
        if (boostOn && !boost)
        {
            VibrationManager.StopBoosters();
            Singleton<CameraShake>.Instance.StopShake();
        }
        else if (!boostOn && boost)
        {
            VibrationManager.PlayBoosters();
            Singleton<CameraShake>.Instance.StartShakeContinuous(1f);
        }
        boostOn = boost;
    }
}
