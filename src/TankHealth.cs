using System.Collections;
using UnityEngine;
using PathologicalGames;
using Random = UnityEngine.Random;

/// <summary>
/// Tracks health, plays hit flash and shake, and explodes the tank at zero health.
/// </summary>
public class TankHealth : MonoBehaviour
{
    public int maxHealth = 10;
    [HideInInspector] public int currentHealth;
    [HideInInspector] public bool dead;

    private float shakeIntensity = 0.5f;
    private float flashLength = 0.3f;
    public Color flashColor = Color.red;
    private Color startingColor;
    bool flashing;


    public GameObject explosionParticles;
    public AudioClip explosionAudio;

    //our health UI elements
    private Canvas healthCanvas;
    private EnergyBar healthBar;


    private MeshRenderer[] meshes;
    TankMain main;


    void Awake()
    {
        // Reading .material gives each renderer its own copy, so flashing recolors only this tank.
        meshes = GetComponentsInChildren<MeshRenderer>();
        main = GetComponent<TankMain>();
        currentHealth = maxHealth;
        dead = false;
        // Needs at least one MeshRenderer. This single color is restored on every mesh after a
        // flash.
        startingColor = meshes[0].material.color;

        //adding our own enemy UI to all our enemies
        if (main.aiControlled && !GameManager.instance.multiplayerScene)
            if (GetComponentInChildren<Canvas>())
            {
                healthCanvas = GetComponentInChildren<Canvas>();
                healthCanvas.worldCamera = Camera.main;
                healthBar = GetComponentInChildren<EnergyBar>();
                healthBar.valueMax = maxHealth;
                healthBar.valueCurrent = currentHealth;
            }
    }

    void Update()
    {
        //for ai objects, make them keep facing the main camera
        if (main.aiControlled && !GameManager.instance.multiplayerScene)
            if (currentHealth > 0 && healthCanvas)
            {
                healthCanvas.transform.LookAt(Camera.main.transform);
                healthBar.valueCurrent = currentHealth;
            }
    }


    //if we get hit
    public void TakeDamage(int amount, float flashDuration, float shakeStrength)
    {
        // Damage always applies, even during a flash; only the effects are skipped.
        currentHealth -= amount;


        // Hits during a flash neither restart the effects nor change the shake strength.
        if (!flashing) //only works if we're not flashing at the moment
        {
            flashLength = flashDuration;
            shakeIntensity = shakeStrength;

            //if we have a shake effect strength, then execute, the strength # is based on how much damage we've taken
            if (shakeStrength > 0)
                StartCoroutine(ShakeEffect());

            StartCoroutine(FlashEffect());
            flashing = true;
        }


        // The dead flag makes OnDeath run only once, however many hits follow.
        if (currentHealth <= 0f && !dead) OnDeath();
    }

    IEnumerator ShakeEffect()
    {
        // shake is a coefficient for strength and its seconds before the shake stops
        float shake = shakeIntensity;
        // The shake lasts strength/(1+strength) seconds: a strength of 2 lasts 2/3 of a second.
        float decreaseRate = 1 + shakeIntensity;
        //store original position to return the tank back into initial position
        var originalPos = transform.localPosition;

        // while shake has any value, do this every frame:
        while (shake > 0)
        {
            // Yields first, so the first offset appears on the next frame.
            yield return null;

            //position of the tank will be original + random unit sphere * strength
            transform.localPosition = originalPos + Random.insideUnitSphere * shake;

            // lowering time for shake making it stop
            shake -= Time.deltaTime * decreaseRate;


            //will stop shake if timer is less than zero
            if (shake <= 0)
            {
                // returns the tank back to its original position, if it was in any offset state because of while loop
                transform.localPosition = originalPos;
            }
        }
    }

    IEnumerator FlashEffect()
    {
        //flashing damage visual
        for (int i = 0; i < 5; i++)
        {
            for (int j = 0; j < meshes.Length; j++)
                meshes[j].material.color = flashColor;
            // 5 cycles of two steps of flashLength/10 add up to flashLength: 0.3 gives steps of
            // 0.03.
            yield return new WaitForSeconds(flashLength / 10);

            for (int j = 0; j < meshes.Length; j++)
                meshes[j].material.color = startingColor;
            yield return new WaitForSeconds(flashLength / 10);
        }

        flashing = false;
    }

    void OnDeath()
    {
        dead = true;

        //if I'm dying and I've got the player tag
        if (gameObject.CompareTag("Player"))
        {
            // The timer and all movement stop before the failure screen is shown.
            GameManager.instance.gameStarted = false;
            GameManager.instance.ToggleTankMovement(false);

            if (explosionAudio)
                SoundManager.PlaySFX(explosionAudio, false, 0, SoundManager.GetVolumeSFX() * 1, Random.Range(0.9f, 1.1f), transform.position, null);

            if (explosionParticles)
            {
                var obj = PoolManager.Pools["Pool"].Spawn(explosionParticles.transform, transform.position, transform.rotation);
                PoolManager.Pools["Pool"].Despawn(obj, obj.GetComponent<ParticleSystem>().duration);
            }

            // Deactivated rather than destroyed, which also stops this object's coroutines.
            gameObject.SetActive(false);
            Camera.main.GetComponent<UIManager>().CallMissionStatus(false);
        }

        else //if I've got an enemy tag instead
        {
            if (explosionAudio)
                SoundManager.PlaySFX(explosionAudio, false, 0, SoundManager.GetVolumeSFX() * 1, Random.Range(0.9f, 1.1f), transform.position, null);

            if (explosionParticles)
            {
                var obj = PoolManager.Pools["Pool"].Spawn(explosionParticles.transform, transform.position, transform.rotation);
                PoolManager.Pools["Pool"].Despawn(obj, obj.GetComponent<ParticleSystem>().duration);
            }

            // The "+time" popup appears only in single-player scenes, 2 units above the tank.
            if (main.timerCanvas && !GameManager.instance.multiplayerScene)
            {
                Vector3 tempPos = transform.position;
                tempPos.y += 2f;
                var obj = PoolManager.Pools["Pool"].Spawn(main.timerCanvas.transform, tempPos, Quaternion.identity);
                obj.GetComponent<UIWorldTimer>().CallAnimation("+" + main.timeIncrease);
                GameManager.instance.sceneTimeLimit += main.timeIncrease;
            }

            gameObject.SetActive(false);
        }
    }
}
