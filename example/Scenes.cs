// The prefabs and scenes of the game, built in code in their plainest form: what the editor's prefab
// and scene files would hold. Art and sound are blank named placeholders. In each scene the object whose
// Awake must run first comes first.
using System;
using EnergyBarToolkit;
using PathologicalGames;
using PigeonCoopToolkit.Effects.Trails;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

static class Scenes
{
    const int GroundLayer = 8;
    static GameObject gameManager, standardShell, spreadshotShell, bullet, explosion, blast, sparks, burst, popup, reticle;
    static Material tankMaterial, arenaMaterial;
    static AudioClip explosionSound, shellExplosionSound, cannonSound, machineGunSound, pickupSound, impactSound;

    public static void Register()
    {
        Engine.MakeAssets(MakePrefabs);
        Engine.AddScene("Title", Title);
        for (int i = 1; i <= 10; i++) Engine.AddScene("Mission " + i, Mission);
        Engine.AddScene("Arena", Arena);
    }

    static void MakePrefabs()
    {
        var manager = new GameObject("GameManager").AddComponent<GameManager>();
        manager.jingle = new AudioClip { name = "jingle", length = 2 };
        manager.transitionMask = new Texture2D { name = "transition mask" };
        manager.titleScene = 0;
        manager.totalPlayableScenes = 10;
        gameManager = manager.gameObject;
        explosionSound = new AudioClip { name = "explosion", length = 1 };
        shellExplosionSound = new AudioClip { name = "shell explosion" };
        cannonSound = new AudioClip { name = "cannon" };
        machineGunSound = new AudioClip { name = "machine gun" };
        pickupSound = new AudioClip { name = "pickup" };
        impactSound = new AudioClip { name = "impact" };

        explosion = Effect("Explosion", 1);
        blast = Effect("Barrel Blast", 0.3f);
        sparks = Effect("Hit Sparks", 0.3f);
        burst = Effect("Pickup Burst", 1);
        standardShell = Shell("Shell", global::Shell.shellType.Standard);
        spreadshotShell = Shell("Spreadshot Shell", global::Shell.shellType.Spreadshot);
        var machineGunBullet = Projectile("Bullet", 0.25f).AddComponent<MachineGunBullet>();
        machineGunBullet.hitMask = -1;
        machineGunBullet.hitParticles = sparks;
        machineGunBullet.hitSound = new AudioClip { name = "bullet hit" };
        bullet = machineGunBullet.gameObject;

        popup = new GameObject("Time Popup");
        popup.AddComponent<Canvas>();
        popup.AddComponent<UIWorldTimer>();
        Text("Text", popup, "");
        reticle = new GameObject("Reticle");
        Child("Ring", reticle).AddComponent<ReticleRotation>();

        tankMaterial = new Material { name = "Tank" };
        arenaMaterial = new Material { name = "Arena Tank", color = new Color(0.2f, 0.6f, 1) };
    }

    static GameObject Effect(string name, float duration)
    {
        var go = new GameObject(name);
        go.AddComponent<ParticleSystem>().duration = duration;
        return go;
    }

    static GameObject Projectile(string name, float radius)
    {
        var go = new GameObject(name);
        go.AddComponent<Rigidbody>();
        var sphere = go.AddComponent<SphereCollider>();
        sphere.radius = radius;
        sphere.isTrigger = true;
        return go;
    }

    static GameObject Shell(string name, Shell.shellType type)
    {
        var shell = Projectile(name, 0.5f).AddComponent<Shell>();
        shell.type = type;
        shell.hitMask = -1;
        shell.spreadDamage = 5;
        shell.explosionParticles = explosion;
        shell.explosionSound = shellExplosionSound;
        return shell.gameObject;
    }

    static void Title()
    {
        Manager(false);
        Configuration(false);
        Camera();
    }

    static void Mission()
    {
        Configuration(true);
        Camera();
        World();
        Tank("Enemy 1", "Enemy", -45, 25, true, false);
        Tank("Enemy 2", "Enemy", 45, 25, true, false);
        Building("Building 1", -25, 15);
        Building("Building 2", 0, 20);
        Building("Building 3", 25, 15);
        Pickup("Standard Pickup", Pickup_Weapon.pickupType.Standard, -10);
        Pickup("Spreadshot Pickup", Pickup_Weapon.pickupType.Spreadshot, 10);
    }

    static void Arena()
    {
        Manager(true);
        Configuration(false);
        var multiplayer = Camera().gameObject.AddComponent<UIManager_Multiplayer>();
        var pause = Child("Pause Canvas", multiplayer.gameObject);
        pause.AddComponent<Canvas>();
        multiplayer.mPausePanel = Child("Pause Panel", pause);
        Button("Restart", multiplayer.mPausePanel, multiplayer.RestartMission);
        Button("Title", multiplayer.mPausePanel, multiplayer.BackToTitle);
        World(true);
        Tank("Enemy 1", "Enemy", -45, 25, true, true);
        Tank("Enemy 2", "Enemy", 45, 25, true, true);
    }

    static void Manager(bool multiplayer)
    {
        var manager = ((GameObject)Object.Instantiate(gameManager, Vector3.zero, Quaternion.identity)).GetComponent<GameManager>();
        manager.name = "GameManager";
        manager.gameStarted = false;
        manager.multiplayerScene = multiplayer;
    }

    static void Configuration(bool intro)
    {
        var configuration = new GameObject("Scene Configuration").AddComponent<SceneConfiguration>();
        configuration.gameManagerPrefab = gameManager;
        configuration.gameStartIntro = intro;
    }

    static void World(bool arena = false)
    {
        new GameObject("Pool").AddComponent<SpawnPool>();
        var ground = new GameObject("Ground") { layer = GroundLayer };
        ground.transform.position = new Vector3(0, -1, 0);
        ground.AddComponent<BoxCollider>().size = new Vector3(400, 2, 400);
        Tank("Player", "Player", 0, -20, false, arena);
    }

    // A top-down camera holding UIManager and the whole UI that its fields name.
    static UIManager Camera()
    {
        var cam = new GameObject("Main Camera") { tag = "MainCamera" };
        cam.transform.position = new Vector3(0, 60, 0);
        cam.transform.rotation = Quaternion.Euler(90, 0, 0);
        cam.AddComponent<Camera>();
        var ui = cam.AddComponent<UIManager>();
        ui.gunOverheatColor = Color.red;
        ui.impactSound = ui.resultsImpactSound = impactSound;

        var hud = Child("HUD", cam);
        hud.AddComponent<Canvas>();
        ui.mainCanvas = hud.AddComponent<CanvasGroup>();
        ui.healthBar = Child("Health", hud).AddComponent<EnergyBar>();
        ui.machineGunEnergyBar = Child("Energy", hud).AddComponent<EnergyBar>();
        ui.machineGunEnergyBar.gameObject.AddComponent<FilledRendererUGUI>();
        ui.gameTimer = Text("Timer", hud, "");
        ui.remainingDestructibles = Text("Remaining", hud, "");
        ui.overheatedText = Text("Overheated", hud, "Overheated!").gameObject;
        ui.abortMissionPanel = Child("Abort Panel", hud);
        Button("Abort", ui.abortMissionPanel, ui.Button_AbortMission);
        ui.countdownTextObject = Image("Countdown", hud);
        ui.countdown3 = new Texture { name = "3" };
        ui.countdown2 = new Texture { name = "2" };
        ui.countdown1 = new Texture { name = "1" };
        ui.openingMessage = Text("Opening Message", hud, "").gameObject;
        ui.missionStatusObject = Image("Mission Status", hud);
        ui.successTexture = new Texture { name = "mission complete" };
        ui.failedTexture = new Texture { name = "mission failed" };
        ui.missionTimeObject = Text("Mission Time", hud, "").gameObject;
        ui.missionTimeBestObject = Text("Best Time", hud, "").gameObject;
        ui.newBestTimeAlert = Text("New Best Time", hud, "New best time!").gameObject;
        ui.menuPanelFull = Child("Menu Panel Full", hud);
        ui.menuPanelHalf = Child("Menu Panel Half", hud);
        ui.nextMissionButton = Button("Next Mission", hud, ui.Button_NextMission);
        ui.retryButton = Button("Retry", hud, ui.Button_Retry);
        ui.titleButton = Button("Title", hud, ui.Button_Title);

        var title = Child("Title Screen", cam);
        title.AddComponent<Canvas>();
        ui.titleCanvas = title.AddComponent<CanvasGroup>();
        ui.titleMenuPanel = Child("Title Menu", title);
        Button("Missions", ui.titleMenuPanel, ui.Button_TitleMissionSelect);
        Button("Options", ui.titleMenuPanel, ui.Button_OpenOptions);
        Button("Controls", ui.titleMenuPanel, ui.Button_ShowControls);
        Button("Exit", ui.titleMenuPanel, ui.Button_TitleExitGame);
        ui.missionSelectPanel = Child("Mission Select", title);
        for (int i = 1; i <= 11; i++)
        {
            var mission = Button("Mission " + i, ui.missionSelectPanel, null).AddComponent<LoadMission>();
            mission.sceneToLoad = i;
            mission.GetComponent<Button>().onClick.AddListener(mission.SelectMission);
        }
        Button("Missions Back", ui.missionSelectPanel, ui.Button_TitleBackToMain);
        ui.optionsPanel = Child("Options Panel", title);
        Volume("Music", ui.optionsPanel, VolumeControl.volumeType.Music);
        Volume("SFX", ui.optionsPanel, VolumeControl.volumeType.SFX);
        Button("Options Back", ui.optionsPanel, ui.Button_BackFromOptions);
        ui.controlsPanel = Child("Controls Panel", title);
        Text("Controls Text", ui.controlsPanel, "Move: Horizontal/Vertical  Aim: mouse  Cannon: Fire  Machine gun: FireAlt  Dash: Dash  Abort: Escape");
        Button("Controls Back", ui.controlsPanel, ui.Button_HideControls);
        ui.missionSelectPanel.SetActive(false);
        ui.optionsPanel.SetActive(false);
        ui.controlsPanel.SetActive(false);
        return ui;
    }

    // A slider wired to both callbacks: VolumeControl changes only its own channel.
    static void Volume(string name, GameObject panel, VolumeControl.volumeType type)
    {
        var slider = Child(name, panel).AddComponent<Slider>();
        var volume = slider.gameObject.AddComponent<VolumeControl>();
        volume.control = type;
        slider.onValueChanged.AddListener(value => { volume.SetMusicVolume(); volume.SetSFXVolume(); });
    }

    static void Tank(string name, string tag, float x, float z, bool ai, bool arena)
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.position = new Vector3(x, 1, z);
        go.AddComponent<Rigidbody>().mass = 50;
        go.AddComponent<SphereCollider>().radius = 1;
        if (ai) go.AddComponent<NavMeshAgent>();
        var main = go.AddComponent<TankMain>();
        var health = go.AddComponent<TankHealth>();
        var shooting = go.AddComponent<TankShooting>();
        go.AddComponent<MeshRenderer>().sharedMaterial = tankMaterial;

        main.aiControlled = ai;
        main.multiplayerAI = arena;
        main.tankMaterial = arenaMaterial;
        main.body = go.transform;
        main.cannon = Child("Cannon", go).transform;
        main.groundedChecks = new[] { Child("Ground Check", go).transform };
        main.dashTrails = new Trail[0];
        main.reticlePrefab = reticle;
        main.reticleHitMask = 1 << GroundLayer;
        main.timerCanvas = popup;
        health.maxHealth = ai ? 20 : 100;
        health.explosionParticles = explosion;
        health.explosionAudio = explosionSound;
        shooting.mainFireTransform = Child("Main Fire", main.cannon.gameObject, 0, 0, 2).transform;
        shooting.altFireTransform = Child("Alt Fire", main.cannon.gameObject, 0.6f, 0, 1.8f).transform;
        shooting.standardShell = standardShell;
        shooting.spreadshotShell = spreadshotShell;
        shooting.tankBullet = bullet.GetComponent<Rigidbody>();
        shooting.barrelExplosion = blast;
        shooting.mainFireSound = cannonSound;
        shooting.altFireSound = machineGunSound;
        shooting.altFireDelay = 0.1f;

        if (ai && !arena)
        {
            var bar = Child("Health Bar", go, 0, 3, 0);
            bar.AddComponent<Canvas>();
            bar.AddComponent<EnergyBar>();
            var sensor = Child("Sensor", go).AddComponent<SphereCollider>();
            sensor.radius = 15;
            sensor.isTrigger = true;
        }
    }

    static void Building(string name, float x, float z)
    {
        var go = new GameObject(name) { tag = "Destructible" };
        go.transform.position = new Vector3(x, 3, z);
        go.AddComponent<BoxCollider>().size = new Vector3(6, 6, 6);
        go.AddComponent<Building_Destructible>();
    }

    static void Pickup(string name, Pickup_Weapon.pickupType type, float x)
    {
        var go = new GameObject(name);
        go.transform.position = new Vector3(x, 1, -20);
        var sphere = go.AddComponent<SphereCollider>();
        sphere.radius = 1.5f;
        sphere.isTrigger = true;
        var pickup = go.AddComponent<Pickup_Weapon>();
        pickup.type = type;
        pickup.pickupParticles = burst;
        pickup.pickupParticlesTurret = burst;
        pickup.pickupSound = pickupSound;
    }

    static GameObject Child(string name, GameObject parent, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static TextMeshProUGUI Text(string name, GameObject parent, string text)
    {
        var label = Child(name, parent).AddComponent<TextMeshProUGUI>();
        label.text = text;
        return label;
    }

    static GameObject Image(string name, GameObject parent)
    {
        var go = Child(name, parent);
        go.AddComponent<RawImage>();
        return go;
    }

    static GameObject Button(string name, GameObject parent, Action onClick)
    {
        var go = Child(name, parent);
        var button = go.AddComponent<Button>();
        if (onClick != null) button.onClick.AddListener(onClick);
        Text("Label", go, name);
        return go;
    }
}
