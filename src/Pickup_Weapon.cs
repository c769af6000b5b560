/*
 * Handles a spinning weapon pickup: when the player's tank enters its trigger, it sets that tank's
 * fire delay and fire type from the pickup's fields, plays pooled particles at the pickup and at
 * the tank's cannon, plays a sound, and destroys itself.
 */
using UnityEngine;
using PathologicalGames;

public class Pickup_Weapon : MonoBehaviour
{
	public pickupType type;
	public float rotationSpeed = 10;
	public float fireDelay = 0.3f;

	[Header("Pickup Effects")]
	public GameObject pickupParticles;
	public GameObject pickupParticlesTurret;
	public AudioClip pickupSound;

	TankShooting shooting;



	//spin the object
	void Update()
	{
		// Turns by rotationSpeed degrees per frame, so at 60 fps a value of 10 gives 600 degrees
		// per second.
		transform.Rotate(0, rotationSpeed, 0);
	}

	//go through our trigger and see if the player is entering the trigger and switch
	void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Player"))
		{
			shooting = other.GetComponent<TankShooting>();
			// The delay is applied for either type, so a Standard pickup can also change the fire
			// rate.
			shooting.mainFireDelay = fireDelay;

			// Each pickupType value maps to the TankShooting fire type with the same name.
			if (type == pickupType.Standard)
				shooting.fireType = TankShooting.mainFireType.Standard;

			if (type == pickupType.Spreadshot)
				shooting.fireType = TankShooting.mainFireType.Spreadshot;

			CallEffects(other.GetComponent<TankMain>().cannon.position);
			Destroy(gameObject);
		}
	}

	//calling our visual effects
	void CallEffects(Vector3 turretPos)
	{
		if (pickupParticles)
		{
			var obj = PoolManager.Pools["Pool"].Spawn(pickupParticles.transform, transform.position, Quaternion.identity);
			// Each effect is returned to the pool once its particle system's duration has passed.
			PoolManager.Pools["Pool"].Despawn(obj, obj.GetComponent<ParticleSystem>().duration);
		}

		if (pickupParticlesTurret)
		{
			var obj2 = PoolManager.Pools["Pool"].Spawn(pickupParticlesTurret.transform, turretPos, Quaternion.identity);
			PoolManager.Pools["Pool"].Despawn(obj2, obj2.GetComponent<ParticleSystem>().duration);
		}

		if (pickupSound)
			SoundManager.PlaySFX(pickupSound, false, 0, SoundManager.GetVolumeSFX() * 1, 1, transform.position, null);
	}

	//pickup type
	public enum pickupType
	{
		Standard,
		Spreadshot
	}
}
