using UnityEngine;
using PathologicalGames;
using Random = UnityEngine.Random;

public class Shell : MonoBehaviour
{
	public shellType type;
	private int shellDamage;

	[Header("Standard Configuration")]
	public LayerMask hitMask;
	public int standardDamage = 10;
	public float damageLength = 0.3f;
	public float explosionForce = 10;
	public float maxLifeTime = 2;
	public float explosionRadius = 5;

	[Header("Audio Configuration")]
	public GameObject explosionParticles;
	public AudioClip explosionSound;

	[Header("Spreadshot Configuration")]
	public int spreadDamage = 10;

	void Awake()
	{
		// Damage is fixed in Awake from the type, so changing type later does not change damage.
		if (type == shellType.Standard)
			shellDamage = standardDamage;
		if (type == shellType.Spreadshot)
			shellDamage = spreadDamage;
	}

	void OnEnable()
	{
		// Schedules the return to the pool after maxLifeTime, so shells that miss still come back.
		PoolManager.Pools["Pool"].Despawn(transform, maxLifeTime);
	}

	//Do something when the bullet hits something on the hitMask layers
	void OnTriggerEnter(Collider other)
	{
		//look within a specified area for any objects within our hitmask and add explosion forces
		Collider[] cols = Physics.OverlapSphere(transform.position, explosionRadius, hitMask);

		for (int i = 0; i < cols.Length; i++)
		{
			if (cols[i].GetComponent<Rigidbody>())
				cols[i].GetComponent<Rigidbody>().AddExplosionForce(explosionForce, transform.position, explosionRadius);

			if (cols[i].GetComponent<TankHealth>())
				cols[i].GetComponent<TankHealth>().TakeDamage(shellDamage, damageLength, (shellDamage / 5f));
		}

		//if we hit a building, make it take some damage
		if (other.GetComponent<Building_Destructible>())
			other.GetComponent<Building_Destructible>().CallDamage(shellDamage);

		//spawn particles off the pool manager
		if (explosionParticles)
		{
			var obj = PoolManager.Pools["Pool"].Spawn(explosionParticles.transform, transform.position, transform.rotation);
			// Particles go back to the pool once their duration ends.
			PoolManager.Pools["Pool"].Despawn(obj, obj.GetComponent<ParticleSystem>().duration);
		}

		if (explosionSound)
			SoundManager.PlaySFX(explosionSound, false, 0, SoundManager.GetVolumeSFX() * 1, Random.Range(0.9f, 1.1f), transform.position, null);

		PoolManager.Pools["Pool"].Despawn(transform);
	}

	public enum shellType
	{
		Standard,
		Spreadshot
	}
}
