using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Escape toggles the pause panel. Every exit path restores Time.timeScale to 1, because timeScale
/// is global and would otherwise carry into the next scene.
/// </summary>
public class UIManager_Multiplayer : MonoBehaviour {

	bool isPaused; //Flag to indicate whether the game is paused at the moment
	public GameObject mPausePanel; //Reference to the pause panel object

	void Awake()
	{
		//Deactivate the pause panel initially
		mPausePanel.SetActive (false);
	}

	void Update ()
	{
		
		if (Input.GetKeyDown (KeyCode.Escape)) 
		{
			if(isPaused == true) //If the game is paused
			{
				Time.timeScale = 1; //Resume time
				mPausePanel.SetActive(false); //Make the pause panel disappear
				isPaused = false;
			}
			else //If the game isn't paused
			{
				// At 0.01, a 1s WaitForSeconds takes 100 real seconds.
				Time.timeScale = 0.01f; //Slow time almost to a halt
				mPausePanel.SetActive(true); //Make the pause panel appear
				isPaused = true;
			}
		}
	}

	//=In-game Pause Menu Button Functions=

	//Function called by the Restart Mission button
	public void RestartMission()
	{
		Time.timeScale = 1; //Resume time. 
		isPaused = false;
		GameManager.instance.CallTransitionRetry (); //This function was already written into the GameManager script so we're just going to call it

	}

	//Function called by the Back To Title button
	public void BackToTitle()
	{
		Time.timeScale = 1; //Resume time. 
		isPaused = false;
		GameManager.instance.CallTransitionTitle (); //Call the title transition in the GameManager script
	}

}
