/*
 * Runs one persistent game controller that carries progress and settings between scenes, saved and
 * loaded through ES2 under tags in one save file. SceneConfiguration fills in the intro flag and
 * the time limit, then calls SceneSetup, which gathers the scene's destructibles and tanks and
 * either starts the countdown or enables play. Each frame, HandleGameTimer counts the limit down
 * and the mission time up, and it ends the mission on time-out or when the destructibles list is
 * empty. Scene changes go through a masked TransitionKit effect: each Call method subscribes a
 * handler to onScreenObscured, and the handler loads the scene and unsubscribes itself.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Collections;
using TMPro;
using Random = UnityEngine.Random;
using Prime31.TransitionKit;



public class GameManager : MonoBehaviour
{

    /// <summary>
    /// Set by SceneConfiguration before SceneSetup runs, and read there to choose the countdown
    /// path.
    /// </summary>
    [HideInInspector] public bool showGameStartIntro;
    /// <summary>
    /// Gates HandleGameTimer; cleared here when the mission ends, and by TankHealth when the player
    /// dies.
    /// </summary>
    [HideInInspector] public bool gameStarted = true;
    /// <summary>
    /// Counts up from zero for the whole mission, while sceneTimeLimit counts down; SceneSetup
    /// resets it.
    /// </summary>
    [HideInInspector] public float missionTimer;
    [HideInInspector] public float bestTimeForMission = 600;
    /// <summary>
    /// Replaced by each scene's SceneConfiguration; enemy deaths add to it through TankHealth.
    /// </summary>
    [HideInInspector] public float sceneTimeLimit = 30;
    public int totalPlayableScenes = 10;
    /// <summary>
    /// Highest scene build index the player may pick; loaded from the save in Start and compared by
    /// LoadMission.
    /// </summary>
    public int totalScenesUnlocked = 1;
    [HideInInspector] public float musicLevel = 1;
    [HideInInspector] public float sfxLevel = 1;


    [Header("Music Assignments")] public AudioClip titleMusic;
    public AudioClip gameMusic;
    public AudioClip jingle;

    [Header("Levels")] public Texture2D transitionMask;
    public int titleScene;
    [HideInInspector] public int sceneSelectedFromTitle;


    [HideInInspector] public List<GameObject> destructibles = new List<GameObject>();

    List<GameObject> tanks = new List<GameObject>();
    public bool multiplayerScene;

    UIManager ui;

    void Awake() //ensuring there's only one instance no matter what happens
    {
        // Every other copy, such as the one kept from an earlier scene, has its GameObject destroyed.
        foreach (GameManager manager in FindObjectsOfType<GameManager>())
            if (manager != this)
                Destroy(manager.gameObject);
        DontDestroyOnLoad(gameObject);

        // Applied on every Awake, so any scene that brings its own copy reapplies these settings.
        Application.targetFrameRate = 60;
        Cursor.lockState = CursorLockMode.Confined;
    }


    static GameManager _instance;
    public static bool isActive { get { return _instance != null; } }

    /// <summary>
    /// Unity's overloaded null check also treats a destroyed copy as null, so after Awake removes a
    /// cached copy the getter searches again, and as a last resort it builds a bare GameManager
    /// with no inspector assignments.
    /// </summary>
    public static GameManager instance
    {
        get
        {
            if (_instance == null) //check for instances and if none makes one
            {
                _instance = FindObjectOfType(typeof(GameManager)) as GameManager;

                if (_instance == null)
                {
                    var obj = new GameObject("GameManager");
                    DontDestroyOnLoad(obj);
                    _instance = obj.AddComponent<GameManager>();
                }
            }

            return _instance;
        }
    }


    void Start()
    {
        // Each saved value is used only if its tag exists; otherwise the field keeps its default,
        // and the volumes are pushed to SoundManager either way.
        if (ES2.Exists("Destructanks.sav?tag=MissionsUnlocked"))
            totalScenesUnlocked = ES2.Load<int>("Destructanks.sav?tag=MissionsUnlocked");

        if (ES2.Exists("Destructanks.sav?tag=MusicVolume"))
            musicLevel = ES2.Load<float>("Destructanks.sav?tag=MusicVolume");

        if (ES2.Exists("Destructanks.sav?tag=SFXVolume"))
            sfxLevel = ES2.Load<float>("Destructanks.sav?tag=SFXVolume");

        SoundManager.SetVolumeMusic(musicLevel);
        SoundManager.SetVolumeSFX(sfxLevel);
    }

    /// <summary>
    /// Must run after the new scene has loaded, because it clears the lists and rebuilds them from
    /// the tags in the current scene.
    /// </summary>
    public void SceneSetup()
    {
        destructibles.Clear();
        tanks.Clear();
        missionTimer = 0f;

        // In multiplayer scenes ui is not fetched again and keeps whatever reference it already
        // held.
        if (!multiplayerScene)
            ui = Camera.main.GetComponent<UIManager>();

        //fetching the best time we have for this mission
        if (ES2.Exists("Destructanks.sav?tag=BestMissionTime" + Application.loadedLevelName))
            bestTimeForMission = ES2.Load<float>("Destructanks.sav?tag=BestMissionTime" + Application.loadedLevelName);
        else bestTimeForMission = 600;


        // Completion depends on entries leaving this list; SceneSetup only fills it.
        destructibles.AddRange(GameObject.FindGameObjectsWithTag("Destructible")); //adding all the objects in the scene
        // The player is added first, followed by every tank tagged Enemy.
        tanks.Add(GameObject.FindGameObjectWithTag("Player"));
        tanks.AddRange(GameObject.FindGameObjectsWithTag("Enemy"));

        // The intro freezes tanks and hides the HUD until the UI countdown; non-intro gameplay
        // scenes start at once; the title scene only hides the HUD.
        if (showGameStartIntro)
        {
            ToggleTankMovement(false);
            gameStarted = false;
            ui.ToggleMainHUD(false);
            ui.CallOpeningCountdown();
        }
        else if (Application.loadedLevel != titleScene && !multiplayerScene)
        {
            ui.ToggleMainHUD(true);
            ToggleTankMovement(true);
            gameStarted = true;
        }
        else if (Application.loadedLevel == titleScene)
        {
            ui.ToggleMainHUD(false);
        }
    }


    void Update()
    {
        HandleGameTimer();
    }

    void HandleGameTimer()
    {
        // With sceneTimeLimit 30 at 60 fps, each frame removes about 0.0167 s, so time runs out
        // after about 1800 frames unless enemy kills add time.
        if (gameStarted)
        {
            sceneTimeLimit -= Time.deltaTime; //this is used to keep track of how much time is left
            missionTimer += Time.deltaTime; //this will continue to add time to make up for the full mission time

            if (sceneTimeLimit <= 0) //call out the time status if it hits zero
            {
                gameStarted = false;
                // Clamped so a countdown display never shows a negative remainder.
                sceneTimeLimit = 0;
                CallTimeExpired();
            }

            if (destructibles.Count <= 0) //if we run out of destructibles, we call mission status
            {
                gameStarted = false;
                CallMissionComplete();
            }
        }
    }

    public void ToggleTankMovement(bool allowMovement)
    {
        // Returns early on the title scene or before SceneSetup has filled the list.
        if (tanks.Count == 0 || Application.loadedLevel == titleScene)
        {
            return;
        }
        else
        {
            for (int i = 0; i < tanks.Count; i++)
                tanks[i].GetComponent<TankMain>().canMove = allowMovement;
        }
    }

    void CallMissionComplete()
    {
        ToggleTankMovement(false);
        // Unlocks the next build index: finishing scene 3 with 3 unlocked saves 4, while finishing
        // scene 2 with 5 unlocked keeps 5.
        if (Application.loadedLevel >= totalScenesUnlocked)
            totalScenesUnlocked = Application.loadedLevel + 1;

        ES2.Save(totalScenesUnlocked, "Destructanks.sav?tag=MissionsUnlocked");
        ui.CallMissionStatus(true);
    }


    void CallTimeExpired()
    {
        ToggleTankMovement(false);
        ui.CallMissionStatus(false);
    }

    public string ConvertFloatToTime(float timeToUpdate)
    {
        TimeSpan time = TimeSpan.FromSeconds(timeToUpdate);
        // Formats as minutes:seconds:milliseconds, so 75.5 seconds gives "01:15:500".
        string clockTime = string.Format("{1:D2}:{2:D2}:{3:D3}", time.Hours, time.Minutes, time.Seconds, time.Milliseconds);
        return clockTime;
    }


    /// <summary>
    /// The handler runs once, when the mask fully covers the screen, so the reload happens out of
    /// sight; GameManager survives the load, so the handler can then remove itself.
    /// </summary>
    public void CallTransitionRetry()
    {
        var trans = new ImageMaskTransition { maskTexture = transitionMask, duration = 0.8f, backgroundColor = Color.black };
        TransitionKit.instance.transitionWithDelegate(trans);
        TransitionKit.onScreenObscured += TransitionRetry;
    }

    void TransitionRetry() //for retrying the level
    {
        Application.LoadLevel(Application.loadedLevel);
        TransitionKit.onScreenObscured -= TransitionRetry;
    }


    public void CallTransitionNextMission()
    {
        var trans = new ImageMaskTransition { maskTexture = transitionMask, duration = 0.8f, backgroundColor = Color.black };
        TransitionKit.instance.transitionWithDelegate(trans);
        TransitionKit.onScreenObscured += TransitionNextMission;
    }

    void TransitionNextMission()
    {
        int currentMission = Application.loadedLevel;
        int missionToLoad = currentMission + 1;

        // With totalPlayableScenes 10, finishing scene 10 asks for 11, which is out of range, so
        // the title loads instead.
        if (missionToLoad <= totalPlayableScenes)
            Application.LoadLevel(missionToLoad);
        else
            Application.LoadLevel(titleScene);

        TransitionKit.onScreenObscured -= TransitionNextMission;
    }

    public void CallTransitionTitle()
    {
        var trans = new ImageMaskTransition { maskTexture = transitionMask, duration = 0.8f, backgroundColor = Color.black };
        TransitionKit.instance.transitionWithDelegate(trans);
        TransitionKit.onScreenObscured += TransitionTitle;
    }

    void TransitionTitle() //for returning to the title
    {
        Application.LoadLevel(titleScene);
        TransitionKit.onScreenObscured -= TransitionTitle;
    }

    public void CallTransitionToSpecific(int sceneNumber)
    {
        // Stored in a field because the obscured handler takes no arguments.
        sceneSelectedFromTitle = sceneNumber;
        var trans = new ImageMaskTransition { maskTexture = transitionMask, duration = 0.8f, backgroundColor = Color.black };
        TransitionKit.instance.transitionWithDelegate(trans);
        TransitionKit.onScreenObscured += TransitionSpecific;
    }


    void TransitionSpecific() //for transitioning to a specific scene
    {
        Application.LoadLevel(sceneSelectedFromTitle);

        TransitionKit.onScreenObscured -= TransitionSpecific;
    }

    public void SaveVolumeLevels()
    {
        ES2.Save(musicLevel, "Destructanks.sav?tag=MusicVolume");
        ES2.Save(sfxLevel, "Destructanks.sav?tag=SFXVolume");
    }


    public void PlayJingle()
    {
        // This local hides the field of the same name and holds the current SoundManager music
        // volume, not the saved setting.
        float musicLevel = SoundManager.GetVolumeMusic();
        SoundManager.SetVolumeMusic(SoundManager.GetVolumeMusic() * 0.3f);
        // Music drops to 30%, for example 0.8 to 0.24, while the jingle plays at the old music
        // volume; JingleSequence restores 0.8 after the clip's length.
        SoundManager.PlaySFX(jingle, false, 0, musicLevel, 1, transform.position, null);

        float waitTime = jingle.length;
        StartCoroutine(JingleSequence(waitTime, musicLevel));
    }

    IEnumerator JingleSequence(float waitTime, float originalVolume)
    {
        yield return new WaitForSeconds(waitTime);
        SoundManager.SetVolumeMusic(originalVolume);
    }
}
