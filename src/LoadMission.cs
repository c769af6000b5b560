/*
 * Drives one mission-select button: its label shows the scene number, it is disabled with greyed
 * text when that scene is beyond GameManager's unlocked count, and a click asks GameManager for a
 * masked transition to that scene.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LoadMission : MonoBehaviour
{
    public int sceneToLoad = 1;

    void Awake() //made so display text will match scene to load for admin purposes
    {
        GetComponentInChildren<TextMeshProUGUI>().text = sceneToLoad.ToString();
    }

    void Start()
    {
        // Unlocked means sceneToLoad is at most totalScenesUnlocked, so with 3 unlocked, buttons 1
        // to 3 stay usable.
        if (sceneToLoad > GameManager.instance.totalScenesUnlocked)
        {
            GetComponent<Button>().interactable = false;
            GetComponentInChildren<TextMeshProUGUI>().color = GetComponent<Button>().colors.disabledColor;
        }
        else
            GetComponent<Button>().interactable = true;
    }

    public void SelectMission()
    {
        GameManager.instance.CallTransitionToSpecific(sceneToLoad);
    }
}
