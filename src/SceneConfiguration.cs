/*
 * Starts each scene: it creates a GameManager from the prefab if none exists, passes this scene's
 * intro flag and time limit into it, calls SceneSetup, and then sets the cursor for the title
 * scene or for gameplay.
 */
using System.Collections;
using UnityEngine;

public class SceneConfiguration : MonoBehaviour
{
    public GameObject gameManagerPrefab;
    public bool gameStartIntro = true;
    public float missionTimeLimit = 20;

    void Awake()
    {
        // Runs in Awake so a GameManager exists before any Start reads GameManager.instance.
        if (FindObjectOfType(typeof(GameManager)) == null)
        {
            GameObject obj = Instantiate(gameManagerPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            obj.name = "GameManager";
            Debug.Log("No GameManager found in the scene so we have created one.");
        }
    }

    void Start() //finally located game configurations to load into the game manager
    {
        // These two fields must be set before SceneSetup, which reads showGameStartIntro.
        GameManager.instance.showGameStartIntro = gameStartIntro;
        GameManager.instance.sceneTimeLimit = missionTimeLimit;
        GameManager.instance.SceneSetup();

        StartCoroutine(HideMouseCursor());
    }

    IEnumerator HideMouseCursor()
    {
        // Waits 0.1 seconds after the scene starts, then sets the cursor lock and visibility,
        // which overrides earlier settings.
        yield return new WaitForSeconds(0.1f);
        Cursor.lockState = CursorLockMode.Confined;

        if (Application.loadedLevel == GameManager.instance.titleScene) //if new loaded level is title, show cursor
            Cursor.visible = true;
        else //in-game, hide cursor
            Cursor.visible = false;
    }
}
