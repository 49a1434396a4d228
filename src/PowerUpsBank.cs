/*
 * Keeps one object pool each for the energy, credit and multiplier prefabs, all under this object.
 * It maps upgrade types to those pools for both handing out and taking back pickups. The pools are
 * built in Start, so neither GetPowerUp nor ReturnPowerUp works before Start has run.
 */
using UnityEngine;

public class PowerUpsBank : MonoBehaviour
{
	public enum bonusNames
	{
		CreditMultiplier,
		Credit2,
		Credit4,
		Credit1,
		CoinChanceMultiplier,
		EnergyChanceMultiplier,
		Energy
	}
	
	public GameObject EnergyPrefab;
	public GameObject CreditPrefab;
	public GameObject MultiplierPrefab;
	public GameObject Empty;


	ObjectsContainer multiplierContainer;
	ObjectsContainer creditContainer;
	ObjectsContainer energyContainer;

	void Start() 
	{
		createContainers();
	}

	void createContainers()
	{
		energyContainer = new ObjectsContainer(EnergyPrefab, gameObject);
		creditContainer = new ObjectsContainer(CreditPrefab, gameObject);
		multiplierContainer = new ObjectsContainer(MultiplierPrefab, gameObject);
	}

	void selectContainer(ObjectsContainer container)
	{
	}


	/// <summary>
	/// Magnet and any unlisted type give null, which PowerupSpawner treats as nothing spawned.
	/// </summary>
	public GameObject GetPowerUp(UpgradeEnum type)
	{
		switch(type)
		{
		case UpgradeEnum.Battery:
			return energyContainer.GetObject();
        case UpgradeEnum.Magnet:
            break;
        case UpgradeEnum.Coins:
			return creditContainer.GetObject();
		case UpgradeEnum.Multiplier:
			return multiplierContainer.GetObject();
		}
		return null;
	}
	
	/// <summary>
	/// The pool is chosen by the PowerupType on the object's PowerupCollectable, so a returned
	/// object must carry that component. Objects whose type has no pool are left where they are.
	/// </summary>
	public void ReturnPowerUp(GameObject obj)
	{
		switch(obj.GetComponent<PowerupCollectable>().PowerupType)
		{
		case UpgradeEnum.Battery:
			energyContainer.ReturnObject(obj);
			break;
        case UpgradeEnum.Magnet:
            break;
        case UpgradeEnum.Coins:
			creditContainer.ReturnObject(obj);
			break;
		case UpgradeEnum.Multiplier:
			multiplierContainer.ReturnObject(obj);
			break;
		default:
			break;
		}
	}
}
