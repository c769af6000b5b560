/*
 * Handles a pooled machine-gun bullet: it returns itself to the pool after maxLifeTime, or on its
 * first trigger contact, where it pushes and damages everything within hitRadius on hitMask,
 * damages a struck building, and spawns pooled particles and sound.
 */
using UnityEngine;
using PathologicalGames;
using Random = UnityEngine.Random;

public class MachineGunBullet : MonoBehaviour
{
    public LayerMask hitMask;

    [Header("Object Assignments")] public GameObject hitParticles;
    public AudioClip hitSound;

    public int damage = 1;
    public float damageLength = 0.3f;
    public float hitForce = 3;
    public float maxLifeTime = 2;
    public float hitRadius = 1;


    void OnEnable()
    {
        // Runs on each spawn from the pool, so every reuse gets a fresh lifetime of maxLifeTime
        // seconds.
        PoolManager.Pools["Pool"].Despawn(transform, maxLifeTime);
    }

    //Do something when the bullet hits something on the hitMask layers
    void OnTriggerEnter(Collider other)
    {
        //look within a specified area for any objects within our hitmask and add explosion forces
        Collider[] colls = Physics.OverlapSphere(transform.position, hitRadius, hitMask);

        for (int i = 0; i < colls.Length; i++)
        {
            if (colls[i].GetComponent<Rigidbody>())
                colls[i].GetComponent<Rigidbody>().AddExplosionForce(hitForce, transform.position, hitRadius);

            if (colls[i].GetComponent<TankHealth>())
                colls[i].GetComponent<TankHealth>().TakeDamage(damage, damageLength, -1);
        }

        if (other.GetComponent<Building_Destructible>())
            other.GetComponent<Building_Destructible>().CallDamage(damage);

        //spawn particles off the pool manager
        if (hitParticles)
        {
            var obj = PoolManager.Pools["Pool"].Spawn(hitParticles.transform, transform.position, transform.rotation);
            PoolManager.Pools["Pool"].Despawn(obj, obj.GetComponent<ParticleSystem>().duration);
        }

        if (hitSound)
            SoundManager.PlaySFX(hitSound, false, 0, SoundManager.GetVolumeSFX() * 1, Random.Range(0.9f, 1.1f), transform.position, null);

        // Clears motion before despawning so a reused bullet does not start with the last one's
        // velocity.
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        PoolManager.Pools["Pool"].Despawn(transform);
    }
}
