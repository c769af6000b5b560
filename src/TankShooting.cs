/*
 * Fires a tank's two weapons and tracks the machine gun's energy. The main cannon spawns pooled
 * shells, either one or a fan of three, and re-arms after mainFireDelay; each alternate shot
 * spends altFireCost energy. Energy refills one point at a time in Recharge, which starts either
 * after altFireIncreaseDelay seconds without alternate fire or when an empty gun overheats for
 * cooldownTime. Input is read only when TankMain allows movement and the tank isn't AI controlled;
 * AI tanks call the fire methods directly.
 */
using UnityEngine;
using System.Collections;

public class TankShooting : MonoBehaviour
{

	[Header("Shell Configurations")]
	public GameObject standardShell;
	public GameObject spreadshotShell;
	public enum mainFireType { Standard, Spreadshot}
	public mainFireType fireType;
	public Color standardColor = Color.white;
	public Color spreadshotColor = Color.red;
	public Transform mainFireTransform;
	public float mainFireForce = 50f;
	[HideInInspector]
	public float mainFireDelay = .5f;
	private bool canFireMain = true;

	[Header("Alt Firing Variables")]
	public Rigidbody tankBullet;
	public Transform altFireTransform;
	public int maxMachineGunEnergy = 100;
	[HideInInspector]
	public int currentMachineGunEnergy = 100;
	public int altFireCost = 1;
	public float altFireForce = 50f;
	public float altFireDelay = .5f;
	private bool canFireAlt = true;
	public float altFireIncreaseDelay = 2f;
	/// <summary>
	/// Taken from the inspector value in Awake; each alternate shot restores the countdown to it.
	/// </summary>
	private float startingaltFireIncreaseDelay = 2f;
	public float cooldownTime = 5f;
	private bool gunOverheated = false;
	private bool recharging = false;

	[Header("Effects")]
	public GameObject barrelExplosion;
	public AudioClip mainFireSound;
	public AudioClip altFireSound;

	TankMain tankMain;
	UIManager ui;

	void Awake()
	{
		tankMain = GetComponent<TankMain>();
		// Outside multiplayer scenes ui is found on the main camera; otherwise it stays null and
		// the overheat display is skipped.
		if (GameManager.instance.multiplayerScene == false)
		{
			ui = Camera.main.GetComponent<UIManager>();
		}
		currentMachineGunEnergy = maxMachineGunEnergy;
		startingaltFireIncreaseDelay = altFireIncreaseDelay;
	}
	
	void Update ()
	{
		if (tankMain.canMove)
		{
			// If the player is not ai and pressed the left mouse button, initiate the main barrel's fire routine.
			if (Input.GetButtonDown("Fire") && canFireMain && !tankMain.aiControlled)
			{
				FireMain();
			}
			
			// If the player is not ai and can fire the alternate cannon and has precipitously pressed the right mouse button, initiate the alternate cannon's fire routine.
			if (Input.GetButton("FireAlt") && canFireAlt && !gunOverheated && !tankMain.aiControlled)
			{
				// Pulling the trigger at zero energy fires nothing and overheats the gun for
				// cooldownTime.
				if (currentMachineGunEnergy > 0)
				{
					FireAlternate();
				}
				else
				{
					gunOverheated = true;
					StartCoroutine(Overheat());
				}
			}
			// The countdown pauses while overheated, since Overheat starts its own Recharge.
			if (!gunOverheated)
			{
				MonitorGunRecharge();
			}
		}
	}

	void MonitorGunRecharge()
	{
		// Decreases the time left to wait before the alt fire starts recharging.
		altFireIncreaseDelay -= Time.deltaTime;
		
		// If recharging isn't going on, start the recharge coroutine.
		if (altFireIncreaseDelay < 0f && !recharging)
		{
			// Recharge loops while this flag is set, and FireAlternate clears it to stop the
			// refill.
			recharging = true;
			StartCoroutine(Recharge());
		}
	}

	public void FireMain()
	{
		// Cleared here and set again by ResetMainFire after mainFireDelay.
		canFireMain = false;
		
		if (fireType == mainFireType.Standard)
		{
			// Spawns from the object pool
			Transform shell = PathologicalGames.PoolManager.Pools["Pool"].Spawn(standardShell.transform, mainFireTransform.position, mainFireTransform.rotation);
			shell.GetComponent<Rigidbody>().velocity = mainFireForce * mainFireTransform.forward;
		}
		if (fireType == mainFireType.Spreadshot)
		{
			// A fan of three shells: straight ahead and 15 degrees to each side.
			for (int angle = -15; angle <= 15; angle += 15)
			{
				Quaternion spread = mainFireTransform.rotation * Quaternion.Euler(0, angle, 0);
				Transform shell = PathologicalGames.PoolManager.Pools["Pool"].Spawn(spreadshotShell.transform, mainFireTransform.position, spread);
				// Each shell travels along its own rotated forward at mainFireForce.
				shell.GetComponent<Rigidbody>().velocity = mainFireForce * (spread * Vector3.forward);
			}
		}
		if (barrelExplosion)
		{
			// Spawns from the object pool
			Transform blast = PathologicalGames.PoolManager.Pools["Pool"].Spawn(barrelExplosion.transform, mainFireTransform.position, Quaternion.identity);
			// The blast returns to the pool after its particle system's duration.
			PathologicalGames.PoolManager.Pools["Pool"].Despawn(blast, blast.GetComponent<ParticleSystem>().duration);
		}
		if (mainFireSound)
		{
			SoundManager.PlaySFX(mainFireSound, false, 0.0f, SoundManager.GetVolumeSFX() * 1f, Random.Range(0.8f, 1f), transform.position,  null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
		}
		StartCoroutine(ResetMainFire());
	}

	IEnumerator ResetMainFire()
	{
		yield return new WaitForSeconds(mainFireDelay);
		canFireMain = true;
	}

	public void FireAlternate()
	{
		canFireAlt = false;
		// Stops any running refill and restarts the countdown, so energy only refills
		// altFireIncreaseDelay seconds after the last shot.
		recharging = false;
		altFireIncreaseDelay = startingaltFireIncreaseDelay;
		currentMachineGunEnergy -= altFireCost;
		if (tankBullet)
		{
            // Spawns from the object pool
            Transform shell = PathologicalGames.PoolManager.Pools["Pool"].Spawn(tankBullet.transform, altFireTransform.position, altFireTransform.rotation);
			shell.GetComponent<Rigidbody>().velocity = altFireForce * altFireTransform.forward;
		}
		
		// Plays alternate fire sounds
		if (altFireSound)
		{
			SoundManager.PlaySFX(altFireSound, false, 0.0f, SoundManager.GetVolumeSFX() * 0.6f, Random.Range(0.8f, 1.2f), transform.position,  null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
		}
		StartCoroutine(ResetAlternateFire());
	}

	IEnumerator ResetAlternateFire()
	{
		yield return new WaitForSeconds(altFireDelay);
		canFireAlt = true;
	}

	IEnumerator Overheat()
	{
		if (ui != null)
		{
			ui.overheated = true;
			ui.CallOverheat();
		}
		StartCoroutine(Recharge());
		
		float cd = cooldownTime;
		// The gun stays locked for cooldownTime seconds, counted frame by frame.
		while (cd > 0f)
		{
			cd -= Time.deltaTime;
			yield return null;
		}
		gunOverheated = false;
		if (ui != null)
		{
			ui.overheated = false;
		}
	}

	IEnumerator Recharge()
	{
		// When both flags are set, both waits happen for each point.
		while (gunOverheated || recharging)
		{		
			if (gunOverheated)
			{
				// Each point waits cooldownTime / 235 seconds plus a frame, which is about 0.021 s
				// with a 5 s cooldown.
				yield return new WaitForSeconds(cooldownTime / 235f);
			}
			if (recharging)
			{
				// With a 5 s cooldown, each point waits 5 / 500 = 0.01 s plus a frame.
				yield return new WaitForSeconds(cooldownTime / 500f);
			}
			if (currentMachineGunEnergy < maxMachineGunEnergy)
			{
				currentMachineGunEnergy++;
			}
			yield return null;
		}
	}
}
