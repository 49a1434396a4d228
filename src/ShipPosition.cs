/*
 * Sits on the ship model and manages its detached shadow and hover height. Start finds the
 * ShadowShip child, unparents it and lays it flat. Each physics step the shadow follows the ship's
 * x and z at OffsetFrom, its width follows the roll, and the particles run only at a full energy
 * factor. Below the slider's empty level the ship sinks toward height 5 while the shadow slides
 * toward OffsetTo. DestroyShadow and ActivateShadow hide and restore the shadow around a crash and
 * a continue.
 */
using UnityEngine;
using System.Linq;

public class ShipPosition : MonoBehaviour
{
    private PlayerEnergy playerEnergy;
    private EnergySlider energySlider;

    private GameObject shadowShip;
    public Vector3 OffsetFrom;
    public Vector3 OffsetTo;
    

    ParticleSystem[] particles;
    private PlayerControl playerControler;

    void Start()
    {
        // The model's own shadow is found by the name "ShadowShip" and unparented, so it does not
        // follow the ship's lean.
        shadowShip = transform.Find("ShadowShip").gameObject;
        particles = gameObject.GetComponentsInChildren<ParticleSystem>();
        // Unparenting happens after the particle search, so any particle systems under the shadow
        // are included in particles.
        shadowShip.transform.SetParent(null);
        ShadowPosition();
        // The rotation is set once here. As a root object, the shadow then keeps it whatever the
        // ship's tilt.
        SetRotation();
    }

    /// <summary>
    /// Each lookup takes the first object found and assumes the scene has just one of each type.
    /// </summary>
    private void Awake()
    {
        playerEnergy = FindObjectOfType<PlayerEnergy>();
        energySlider = FindObjectOfType<EnergySlider>();
        playerControler = FindObjectOfType<PlayerControl>();
    }

    private void Update()
    {
    }

    void FixedUpdate()
    {
        ShadowPosition();
        ShadowScale();
        OffParticles();
    }

    /// <summary>
    /// Each physics step, all particle systems stop while energyFactor is below 1 and play
    /// otherwise.
    /// </summary>
    private void OffParticles()
    {
        if (playerControler.energyFactor < 1f)
        {
            foreach (ParticleSystem p in particles)
            {
                p.Stop();
            }
        }
        else
        {
            foreach (ParticleSystem p in particles)
            {
                p.Play();
            }
        }
    }

    void ShadowPosition()
    {
        if (shadowShip != null)
        {
            // Keeps the shadow's own height and moves only its x and z.
            shadowShip.transform.position = new Vector3(gameObject.transform.position.x + OffsetFrom.x, shadowShip.transform.position.y, gameObject.transform.position.z + OffsetFrom.z);
            ShipGoDowm();
        }
    }

    void ShadowScale()
    {
        // rotation.z is a quaternion component, not an angle. For a pure roll of 30 degrees it is
        // about 0.26, which gives a width of about 41.5.
        if(gameObject.transform.rotation.z > 0f)
        {
            shadowShip.transform.localScale = new Vector3((35f + gameObject.transform.rotation.z * 25f), shadowShip.transform.localScale.y, shadowShip.transform.localScale.z);    
        }
        else
        {
            shadowShip.transform.localScale = new Vector3((35f + gameObject.transform.rotation.z * 25f), shadowShip.transform.localScale.y, shadowShip.transform.localScale.z);
        }
    }

    private void SetRotation()
    {
        Vector3 tmpRotation = shadowShip.transform.eulerAngles;
        tmpRotation.x = 90;
        tmpRotation.y = 0;
        tmpRotation.z = 0;
        shadowShip.transform.eulerAngles = tmpRotation;
    }

    /// <summary>
    /// Reparenting before hiding makes the shadow go with the model if the model is later destroyed
    /// or deactivated.
    /// </summary>
    public void DestroyShadow()
    {
        shadowShip.transform.SetParent(this.gameObject.transform);
        shadowShip.SetActive(false);
    }

    private void ShipGoDowm()
    {
        float energyAmount = playerEnergy.GetEnergyAmount();

        // Below the empty level the ship eases toward y 5, the sound pitch follows the energy
        // ratio, and the shadow offset blends from OffsetFrom at the threshold to OffsetTo at zero
        // energy. For example, energy at half the empty level puts the offset midway.
        if (energyAmount < energySlider.empty)
        {
            // The factor 0.25 * deltaTime is a fraction of the remaining distance per step, so the
            // drop slows as the ship nears 5.
            gameObject.transform.position = Vector3.Lerp(gameObject.transform.position, new Vector3(gameObject.transform.position.x, 5f, gameObject.transform.position.z), 0.25f * Time.deltaTime);

            SoundManager.LowerPitchOnFalling(energyAmount / energySlider.empty);
            shadowShip.transform.position = new Vector3(gameObject.transform.position.x + Mathf.Lerp(OffsetTo.x, OffsetFrom.x, energyAmount / energySlider.empty), shadowShip.transform.position.y, gameObject.transform.position.z + Mathf.Lerp(OffsetTo.z, OffsetFrom.z, energyAmount / energySlider.empty));
        }
        else if (energyAmount > energySlider.empty)
        {
            gameObject.transform.position = Vector3.Lerp(gameObject.transform.position, new Vector3(gameObject.transform.position.x, 6f, gameObject.transform.position.z), 0.6f * Time.deltaTime);
            SoundManager.loweringPitchOn = false;
        }
    }

    void OnDestroy()
    {
        // While the ship is active the shadow is a separate root object, so it has to be destroyed
        // here together with the model.
        if (shadowShip != null)
        {
            Destroy(shadowShip);
        }
    }

    /// <summary>
    /// Hides the detached shadow whenever this model is disabled, for example when the ship object
    /// is deactivated.
    /// </summary>
    void OnDisable()
    {
        if (shadowShip != null)
        {
            shadowShip.SetActive(false);
        }
    }

    /// <summary>
    /// Undoes DestroyShadow by showing the shadow and detaching it from the model again.
    /// </summary>
    public void ActivateShadow()
    {
        shadowShip.gameObject.SetActive(true);
        shadowShip.transform.SetParent(null);
    }
}
