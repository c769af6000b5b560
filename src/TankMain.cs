/*
 * Drives one tank, either from player input or as a navigation-mesh AI, with both modes sharing
 * one Rigidbody and one cannon transform. Update reads input or runs AIManager, then turns the
 * cannon toward cannonDirection. FixedUpdate checks ground contact, pushes the player's tank
 * toward bodyDirection and damps horizontal speed for every tank. The AI switches between Pursuing
 * and Wandering, refreshes its target through FindClosestEnemy at most once a second, and fires
 * through TankShooting on randomized cooldowns. Awake must run first, because it caches
 * components, builds the enemy list from tagged objects and spawns the mouse reticle.
 */
using UnityEngine;
using UnityEngine.UI;
using PigeonCoopToolkit.Effects.Trails;
using System.Collections;
using System.Collections.Generic;

public class TankMain : MonoBehaviour
{

	/// <summary>
	/// When true for a player tank, the cannon follows the mouse's point on the ground and a
	/// reticle is spawned; otherwise the aim axes turn the cannon.
	/// </summary>
	public bool useMouse = true;
	/// <summary>
	/// While false, input, AI and cannon turning stop, and FixedUpdate keeps bodyDirection on the
	/// tank's own position.
	/// </summary>
	[HideInInspector]
	public bool canMove = true;
	public Transform body;
	public Transform cannon;
	public bool aiControlled = true;
	public float tankMoveSpeed = 15f;
	public float tankMaxSpeed = 10f;
	public float bodyRotationSpeed = 10f;
	public float cannonRotationSpeed = 15f;
	/// <summary>
	/// Last movement axis values, checked again in FixedUpdate against a 0.1 dead zone to decide
	/// whether the body turns.
	/// </summary>
	private float h, v;
	[HideInInspector]
	public float distanceToTarget;
	Quaternion screenMovementSpace;
	Vector3 screenMovementForward, screenMovementRight, direction, bodyDirection;
	/// <summary>
	/// World-space vector the cannon turns toward, set from the mouse or by AIManager; zero leaves
	/// the cannon's rotation as it is.
	/// </summary>
	private Vector3 cannonDirection = Vector3.zero;
	private Renderer[] tankRenderers;
	/// <summary>
	/// Ray origins for GroundedCheck; the first one whose ray hits decides slope handling and body
	/// tilt.
	/// </summary>
	public Transform[] groundedChecks;
	[HideInInspector]
	public bool isGrounded = false;
	[Header("Grounded Variables")]
	public float checkLength = 2f;
	public float slopeLimit = 30f;
	public Trail[] dashTrails;
	[Header("Dash Variables")]
	public float dashForce = 500f;
	public float dashDelay = 2f;
	[HideInInspector]
	public bool isDashing = false;
	[Header("Multiplayer Settings")]
	public Material tankMaterial;

	[Header("AI Variables")]
	public bool multiplayerAI = true;
	/// <summary>
	/// Filled once in Awake, so tanks that appear later are never targeted.
	/// </summary>
	List<GameObject> enemies = new List<GameObject>();
	private float distanceToNearest;
	public float aiFireRate = 2f;
	private bool aiCanFireMain = true;
	private bool aiCanFireAlt = true;
	public enum aiState { Pursuing, Wandering}
	aiState currentState;
	public float pursuitDistance = 100f;
	public float fireDistance = 40f;
	/// <summary>
	/// Cleared by FindClosestEnemy and set again by ResetEnemyCheck one second later.
	/// </summary>
	private bool checkForNearest = true;
	Transform nearestEnemy;
	public float patrolDelay = 15f;
	Vector3 randomPoint;
	/// <summary>
	/// Cleared when a patrol point is chosen and set again after patrolDelay seconds.
	/// </summary>
	private bool findRandomPatrolPoint = true;
	/// <summary>
	/// Destructible buildings inside this tank's trigger, maintained by the trigger callbacks and
	/// pruned of destroyed ones on every AI tick.
	/// </summary>
	List<Transform> nearbyDestructibles = new List<Transform>();

	[Header("UI Configuration")]
	public GameObject timerCanvas;
	public float timeIncrease = 5f;

	[Header("Reticle Configuration")]
	public GameObject reticlePrefab;
	public LayerMask reticleHitMask;
	Transform reticle;

	Rigidbody rb;
	TankShooting shooting;
	NavMeshAgent agent;

	void Awake()
	{
		// Only AI tanks cache the shooting component and the agent, and the agent moves at
		// tankMoveSpeed.
		if (aiControlled)
		{
			shooting = GetComponent<TankShooting>();
			agent = GetComponent<NavMeshAgent>();
			agent.speed = tankMoveSpeed;

			// A multiplayer AI targets every tagged enemy plus the player and starts out pursuing;
			// otherwise it targets only the player and starts out wandering.
			if (multiplayerAI)
			{
				enemies.AddRange(GameObject.FindGameObjectsWithTag("Enemy"));
				if (GameObject.FindGameObjectWithTag("Player"))
				{
					enemies.Add(GameObject.FindGameObjectWithTag("Player"));
				}
				currentState = aiState.Pursuing;
			}
			else
			{
				enemies.Add(GameObject.FindGameObjectWithTag("Player"));
				currentState = aiState.Wandering;
			}
		}

		rb = GetComponent<Rigidbody>();
		tankRenderers = GetComponentsInChildren<Renderer>();

		if (!aiControlled && useMouse)
		{
			GameObject reticleObj = Instantiate(reticlePrefab, transform.position, Quaternion.identity) as GameObject;
			reticle = reticleObj.transform;
		}

		if (GameManager.instance.multiplayerScene)
		{
			SetTankMaterial(tankMaterial);
		}
	}

	// Updated is called once per frame. Called on an interval to initialize some movement/rotation routines.
	void Update()
	{
		if (canMove)
		{
			if (!aiControlled)
			{
				ManageTankMovement();
				if (useMouse)
				{
					// Only the direction is stored here; the turn itself happens below in the call
					// shared with the AI.
					cannonDirection = CannonDirection(Input.mousePosition);
				}
				else
				{
					float aimH = Input.GetAxis("HorizontalAim");
					float aimV = Input.GetAxis("VerticalAim");
					// Atan2(x, y) measures the stick angle from forward, and adding the camera yaw
					// makes it camera-relative: stick right (1, 0) with camera yaw 90 gives 90 +
					// 90 = 180 degrees.
					float lookAngle = Mathf.Atan2(aimH, aimV) * Mathf.Rad2Deg + Camera.main.transform.localEulerAngles.y;
					// Inside the 0.1 dead zone the cannon keeps its last rotation instead of
					// snapping to forward.
					if (aimH > .1f || aimH < -.1f || aimV > .1f || aimV < -.1f)
					{
						cannon.rotation = Quaternion.Slerp(cannon.rotation, Quaternion.AngleAxis(lookAngle, transform.up), Time.deltaTime * 10f);
					}
				}
				if (Input.GetButtonDown("Dash") && !isDashing)
				{
					Dash();
				}
			}
			else
			{
				AIManager();
			}
			// With gamepad aiming cannonDirection stays zero, so this call leaves the rotation set
			// from the stick untouched.
			RotateToDirection(cannon, cannonDirection, cannonRotationSpeed);
		}
		// Runs even while frozen, so the reticle is parked on the tank.
		if (useMouse && !aiControlled)
		{
			HandleReticlePosition();
		}
	}

	// Called on an interval for managing/forcing movement and rotation.
	void FixedUpdate()
	{
		// Runs every physics step whatever canMove says, since it also tilts the body to the
		// ground.
		isGrounded = GroundedCheck();
		if (canMove)
		{
			if (!aiControlled)
			{
				FixedMove();
				// The dead zone keeps the body facing its last heading when there is no input.
				if (h > .1f || h < -.1f || v > .1f || v < -.1f)
					BodyRotation(bodyDirection);
			}
			// Damping applies to AI tanks as well as the player.
			ManageSpeed();
		}
		else
		{
			// Keeps the stored move target on the tank while frozen, so no old offset is left in
			// it.
			bodyDirection = transform.position;
		}
	}

	void HandleReticlePosition()
	{
		if (canMove)
		{
			RaycastHit hit;
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			// Only layers in reticleHitMask count; on a miss the reticle stays where it was.
			if (Physics.Raycast(ray, out hit, float.PositiveInfinity, reticleHitMask))
			{
				Vector3 hitPoint = hit.point;
				// Raised 0.1 units above the hit surface.
				hitPoint.y += .1f;
				reticle.position = hitPoint;
				reticle.up += hit.normal;           
			}
		}
		else
		{
			reticle.position = transform.position;
		}
	}

	// Tank movement management from user input. The calculations here are used in 'MoveToDirection()' and 'BodyRotation()' as parameters.
	void ManageTankMovement()
	{
		// Player input on the horizontal and vertical axis. Typically the W, A, S, D keys or arrow keys.
		h = Input.GetAxis("Horizontal");
		v = Input.GetAxis("Vertical");

		// These calculations find the camera's relative directions to move in, assuming the tank will be moving in the direction of the camera at all times.
		screenMovementSpace = Quaternion.Euler(0, Camera.main.transform.eulerAngles.y, 0);
		screenMovementForward = screenMovementSpace * Vector3.forward;
		screenMovementRight = screenMovementSpace * Vector3.right;
		// With camera yaw 0, v = 1 and h = 1 give (1, 0, 1); its length is about 1.41, but
		// FixedMove normalizes it, so diagonal movement is no faster.
		direction = (screenMovementForward * v) + (screenMovementRight * h);
		// bodyDirection is a world point one input-length ahead of the tank; FixedMove and
		// BodyRotation subtract the position back out.
		bodyDirection = transform.position + direction;
	}

	// Force based movement used with ManageTankMovement()
	bool FixedMove()
	{
		// Height is dropped so slopes don't matter, and within 0.5 units no force is applied: h =
		// 0.3 with v = 0 puts the target 0.3 away, so light stick input does not move the tank.
		Vector3 targetPos = bodyDirection - transform.position;
		targetPos.y = 0;
		distanceToTarget = targetPos.magnitude;
		if (distanceToTarget <= 0.5f)
		{
			return true;
		}
		// VelocityChange ignores mass; each step adds tankMoveSpeed * deltaTime, which is 15 *
		// 0.02 = 0.3 units/s at a 0.02 s fixed step.
		rb.AddForce(targetPos.normalized * tankMoveSpeed * Time.deltaTime, ForceMode.VelocityChange);
		return false;
	}

	// Adjusts the transform's rotation according to where the player's avatar is ultimately trying to move.
	public void BodyRotation(Vector3 lookDir)
	{
		// Takes a world point, not a direction, and flattens both ends so only yaw changes.
		Vector3 pos = transform.position;
		pos.y = 0;
		lookDir.y = 0;
		Vector3 lookDir2 = lookDir - pos;
		Quaternion newAngle = Quaternion.LookRotation(lookDir2);
		// Covers bodyRotationSpeed * deltaTime of the remaining angle per step, which is 10 * 0.02
		// = 0.2 at a 0.02 s step.
		Quaternion lookQuat = Quaternion.Slerp(transform.rotation, newAngle, bodyRotationSpeed * Time.deltaTime);
		rb.MoveRotation(lookQuat);
	}

	// Muffles linear speed.
	void ManageSpeed()
	{
		Vector3 temp = rb.velocity;
		temp.y = 0;
		// Removes 1.5 * deltaTime of horizontal velocity per step, about 3% at 0.02 s, and the
		// same again while total speed, vertical part included, is above tankMaxSpeed, so speed
		// eases toward the cap rather than being clamped.
		if (temp.magnitude > 0)
		{
			rb.AddForce(temp * -1f * 1.5f * Time.deltaTime, ForceMode.VelocityChange);

			if (rb.velocity.magnitude > tankMaxSpeed)
			{
				rb.AddForce(temp * -1f * 1.5f * Time.deltaTime, ForceMode.VelocityChange);
			}
		}
	}

	// Dash routine. Dash speed and dash cooldown are defined from the public variables titled 'dashForce' and 'dashDelay'
	void Dash()
	{
		// isDashing blocks further dashes until ResetDash clears it after dashDelay seconds; the
		// impulse along the body's forward depends on mass.
		isDashing = true;
		rb.AddForce(transform.forward * dashForce, ForceMode.Impulse);
		StartCoroutine(ResetDash());
	}

	IEnumerator ResetDash()
	{
		yield return new WaitForSeconds(dashDelay);
		isDashing = false;
	}

	// CannonDirection, RotateToDirection, WorldPoint:
	// These three methods control the cannon's rotation to read the mouse on a 3D plane. 
	// RotateToDirection is also used for AI options. 
	Vector3 CannonDirection(Vector3 target)
	{
		// The ground plane passes through the tank, so this vector has no vertical part and the
		// cannon stays level.
		return WorldPoint(target) - transform.position;
	}

	Vector3 WorldPoint(Vector3 screenPoint)
	{
		Ray ray = Camera.main.ScreenPointToRay(screenPoint);
		Plane groundPlane = new Plane(Vector3.up, transform.position);

		float hitPointDist = 0.0f;
		if (groundPlane.Raycast(ray, out hitPointDist))
		{
			Vector3 point = ray.GetPoint(hitPointDist);
			return point;
		}

		return Vector3.zero;
	}

	void RotateToDirection(Transform _transform, Vector3 direction, float rotationSpeed)
	{
		// LookRotation needs a non-zero vector.
		if (direction != Vector3.zero)
		{
			Quaternion lookRotation = Quaternion.LookRotation(direction);
			_transform.rotation = Quaternion.Slerp(_transform.rotation, lookRotation, rotationSpeed * Time.deltaTime);
		}
		else
		{
			_transform.rotation = _transform.rotation;
		}
	}

	bool RandomPoint(Vector3 center, float range, out Vector3 result)
	{
		// Up to 30 random points inside a sphere of radius range are tried, and the first one with
		// navigation-mesh ground within 1 unit wins; when every try misses, the result is zero and
		// the method returns false.
		for (int i = 0; i < 30; i++)
		{
			Vector3 randomPoint = center + Random.insideUnitSphere * range;
			NavMeshHit hit;
			if (NavMesh.SamplePosition(randomPoint, out hit, 1.0f, NavMesh.AllAreas))
			{
				result = hit.position;
				return true;
			}
		}
		result = Vector3.zero;
		return false;
	}

	// Grounded check controlling movement speed on an irregular surface.
	// Modified code from here: http://forum.unity3d.com/threads/rigidbody-controller-script-for-curvy-wall-running-surfaces-and-platforms-now-with-push-away-body-physics.284547/
	bool GroundedCheck()
	{
		RaycastHit hit;
		for (int i = 0; i < groundedChecks.Length; i++)
		{
			if (Physics.Raycast(groundedChecks[i].position, -Vector3.up, out hit, checkLength))
			{
				float slopeAngle = Vector3.Angle(hit.normal, Vector3.up);
				// On a slope steeper than slopeLimit an extra downward change of 2 * tankMoveSpeed
				// * deltaTime is added, which is 2 * 15 * 0.02 = 0.6 units/s per step.
				if (slopeAngle > slopeLimit)
				{
					Vector3 dir = new Vector3(0, -tankMoveSpeed * Time.deltaTime * 2f, 0);
					rb.AddForce(dir, ForceMode.VelocityChange);
				}
				// Projecting forward onto the surface plane tilts the body to match the ground
				// while keeping its heading.
				Vector3 adjustedForward = transform.forward - Vector3.Dot(transform.forward, hit.normal) * hit.normal;
				transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(adjustedForward, hit.normal), Time.deltaTime * 4f);

				return true;
			}
		}
		return false;
	}

	void OnTriggerEnter(Collider other)
	{
		// Only standing destructibles are added, but leaving the trigger removes any destructible.
		if (aiControlled && other.GetComponent<Building_Destructible>() && !other.GetComponent<Building_Destructible>().destroyed)
		{		
			nearbyDestructibles.Add(other.transform);
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (aiControlled && other.GetComponent<Building_Destructible>())
		{
			nearbyDestructibles.Remove(other.transform);
		}
	}

	void AIManager()
	{
		// Between refreshes, both the cached nearestEnemy and distanceToNearest stay as last
		// computed.
		if (checkForNearest)
		{
			nearestEnemy = FindClosestEnemy();
		}

		if (currentState == aiState.Pursuing)
		{
			// Only a non-multiplayer AI gives up a pursuit.
			if (distanceToNearest > pursuitDistance && !multiplayerAI)
			{
				currentState = aiState.Wandering;
			}
			// Beyond 20 units the AI closes in. Closer, it targets a point one unit from the tank,
			// away from the enemy, so it backs off.
			if (distanceToNearest > 20f)
			{
				agent.SetDestination(nearestEnemy.position);
			}
			else
			{
				Vector3 dir = nearestEnemy.position - transform.position;
				dir = dir.normalized * -1;
				agent.SetDestination(transform.position + dir);
			}
		}

		if (currentState == aiState.Wandering)
		{
			// A state change made above is acted on in the same call.
			if (distanceToNearest < pursuitDistance)
			{
				currentState = aiState.Pursuing;
			}

			// If RandomPoint fails, the flag stays set and the search is retried next frame.
			if (findRandomPatrolPoint && RandomPoint(transform.position, 100, out randomPoint))
			{
				agent.SetDestination(randomPoint);
				findRandomPatrolPoint = false;
				StartCoroutine(DelayFindingRandomPoint());
			}

		}
			
		// A slow wandering AI shoots at a random nearby destructible that still stands; otherwise it
		// aims at the nearest enemy.
		nearbyDestructibles.RemoveAll(t => t.GetComponent<Building_Destructible>().destroyed);
		if (currentState == aiState.Wandering && rb.velocity.magnitude < 3 && nearbyDestructibles.Count != 0)
		{
			// The destructible is picked again every frame, so the aim can jump between buildings.
			Vector3 dir = nearbyDestructibles[Random.Range(0, nearbyDestructibles.Count)].position - transform.position;
			dir.y = 0;
			cannonDirection = dir;
		}
		else
		{
			Vector3 dir = nearestEnemy.position - transform.position;
			dir.y = 0;
			cannonDirection = dir;
		}

		// These calls go straight to the fire methods, so TankShooting's input-side cooldown and
		// energy checks do not apply; the AI's own flags pace the shots.
		if (distanceToNearest < fireDistance)
		{
			if (aiCanFireMain)
			{		
				shooting.FireMain();
				aiCanFireMain = false;
				StartCoroutine(DelayAIFireMain());
			}
			if (aiCanFireAlt)
			{
				shooting.FireAlternate();
				aiCanFireAlt = false;
				StartCoroutine(DelayAIFireAlt());
			}
		}
	}

	IEnumerator DelayFindingRandomPoint()
	{
		yield return new WaitForSeconds(patrolDelay);
		findRandomPatrolPoint = true;
	}

	IEnumerator DelayAIFireMain()
	{
		// With aiFireRate 2, the main gun waits between 1.5 and 2.5 seconds.
		yield return new WaitForSeconds(Random.Range(aiFireRate - .5f, aiFireRate + .5f));
		aiCanFireMain = true;
	}

	IEnumerator DelayAIFireAlt()
	{
		yield return new WaitForSeconds(Random.Range(.1f, .4f));
		aiCanFireAlt = true;
	}

	IEnumerator ResetEnemyCheck()
	{
		yield return new WaitForSeconds(1);
		checkForNearest = true;
	}

	Transform FindClosestEnemy()
	{
		if (enemies.Count != 0)
		{
			float distance = Mathf.Infinity;
			for (int i = 0; i < enemies.Count; i++)
			{
				Vector3 diff = enemies[i].transform.position - transform.position;
				// Squared distances are used for comparing, but distanceToNearest stores the true
				// distance.
				float curDistance = diff.sqrMagnitude;
				// Skips this tank itself and dead tanks, so every entry needs a TankHealth.
				if (curDistance < distance && enemies[i] != gameObject && !enemies[i].GetComponent<TankHealth>().dead)
				{
					nearestEnemy = enemies[i].transform;
					distanceToNearest = Vector3.Distance(transform.position, nearestEnemy.position);
					distance = curDistance;
				}
			}
			checkForNearest = false;
			StartCoroutine(ResetEnemyCheck());
			// If every entry is skipped, the previous nearestEnemy is returned unchanged.
			return nearestEnemy;
		}
		else
		{
			return null;
		}
	}

	void SetTankMaterial(Material mat)
	{
		for (int i = 0; i < tankRenderers.Length; i++)
		{
			tankRenderers[i].material = mat;
		}
	}
}
