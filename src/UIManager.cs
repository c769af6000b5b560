/*
 * Drives the HUD, result screens and title menus, branching on whether the loaded scene is
 * GameManager.instance.titleScene. In gameplay scenes, Start binds the bars to the Player-tagged
 * tank and hides all countdown and result objects, and Update copies health, gun energy, time
 * limit and destructible count into the HUD every frame. Timed coroutines reveal those objects
 * with LeanTween scale pops and SoundManager impacts. The opening countdown enables tank movement
 * and sets gameStarted, which the Escape abort panel waits for. The results sequence may save a
 * new best time with ES2, and the overheat flash loops on the shared overheated flag. In the title
 * scene, buttons swap the main panel with options, controls or mission-select panels, while other
 * buttons forward to GameManager transitions.
 */
using UnityEngine;
using System.Collections;
using EnergyBarToolkit;
using UnityEngine.UI;
using TMPro;
public class UIManager : MonoBehaviour
{
	[Header("General UI")]
	public CanvasGroup mainCanvas;
	public CanvasGroup titleCanvas;

	public EnergyBar healthBar;
	public EnergyBar machineGunEnergyBar;

	public TextMeshProUGUI gameTimer;
	public TextMeshProUGUI remainingDestructibles;

	public GameObject abortMissionPanel;
	public GameObject overheatedText;
	/// <summary>
	/// Decides whether the next Escape press opens or closes the abort panel; only Update flips it.
	/// </summary>
	bool showingAbortPanel = false;

	[Header("Title Objects")]
	public GameObject titleMenuPanel;
	public GameObject missionSelectPanel;

	[Header("Options Objects")]
	public GameObject optionsPanel;
	public GameObject controlsPanel;


	private TankHealth playerHealth;
	private TankShooting playerShooting;

	/// <summary>
	/// Nothing in this class sets it; Overheat keeps flashing the gun bar until it becomes false.
	/// </summary>
	[HideInInspector] public bool overheated;
	public Color gunOverheatColor = Color.white;
	/// <summary>
	/// Captured in Start before any flash changes the bar, and restored after each flash; only
	/// filled in gameplay scenes.
	/// </summary>
	private Color machineGunBarColor;

	[Header("Countdown UI")]
	public GameObject countdownTextObject;
	public Texture countdown3;
	public Texture countdown2;
	public Texture countdown1;
	public GameObject openingMessage;

	public AudioClip impactSound;

	[Header("Mission Status")]
	public GameObject missionStatusObject;
	public Texture successTexture;
	public Texture failedTexture;

	public GameObject missionTimeObject;
	public GameObject missionTimeBestObject;
	public GameObject newBestTimeAlert;

	public GameObject menuPanelFull;
	public GameObject menuPanelHalf;
	public GameObject retryButton;
	public GameObject nextMissionButton;
	public GameObject titleButton;

	public AudioClip resultsImpactSound;

	/// <summary>
	/// Gameplay scenes need an object tagged Player carrying TankHealth, with TankShooting on the
	/// same object, and every result and countdown field assigned, since each is dereferenced here.
	/// </summary>
	void Start ()
	{
		//Handling UI elements referenced from script
		if (Application.loadedLevel != GameManager.instance.titleScene) {
			//In non-title scenes
			playerHealth = GameObject.FindGameObjectWithTag ("Player").GetComponent<TankHealth> ();
			playerShooting = playerHealth.GetComponent<TankShooting> ();
			// The bars measure the values Update pushes against these maxima, so they must be set
			// before the first Update.
			healthBar.valueMax = playerHealth.maxHealth;
			machineGunEnergyBar.valueMax = playerShooting.maxMachineGunEnergy;
			// Taken from the bar renderer now, so overheat flashing always has the original colour
			// to return to.
			machineGunBarColor = machineGunEnergyBar.GetComponent<FilledRendererUGUI> ().spriteBarColor;
			overheatedText.SetActive (false);
			abortMissionPanel.SetActive (false);

			mainCanvas.gameObject.SetActive (true);
			titleCanvas.gameObject.SetActive (false);
			mainCanvas.interactable = false;	//Disables main interface input until countdown plays

			// Every countdown and result object starts hidden, so OpeningCountdown and
			// MissionStatus can reveal them one at a time.
			countdownTextObject.SetActive (false);
			missionStatusObject.SetActive (false);
			openingMessage.SetActive (false);
			missionTimeObject.SetActive (false);
			missionTimeBestObject.SetActive (false);
			newBestTimeAlert.SetActive (false);
			menuPanelFull.SetActive (false);
			menuPanelHalf.SetActive (false);
			retryButton.SetActive (false);
			nextMissionButton.SetActive (false);
			titleButton.SetActive (false);

		} else {
			//In the title scene
			mainCanvas.gameObject.SetActive (false);
			titleCanvas.gameObject.SetActive (true);

			titleMenuPanel.SetActive (true);
			optionsPanel.SetActive (false);
			controlsPanel.SetActive (false);
			missionSelectPanel.SetActive (false);
		}
	}
	
	void Update ()
	{
		//Using conditional because the UI ref might actually be null in title scene
		if (Application.loadedLevel != GameManager.instance.titleScene) {
			// Pushed every frame without change checks, so the bars always show the tank's live
			// values.
			healthBar.valueCurrent = playerHealth.currentHealth;
			machineGunEnergyBar.valueCurrent = playerShooting.currentMachineGunEnergy;



			// Shows GameManager's sceneTimeLimit as formatted by ConvertFloatToTime; no time
			// arithmetic happens here.
			gameTimer.text = "Time: " + GameManager.instance.ConvertFloatToTime (GameManager.instance.sceneTimeLimit);
			// Counts whatever is still in GameManager's destructibles collection at this frame.
			remainingDestructibles.text = "Remaining: " + GameManager.instance.destructibles.Count;

			//Pause/abort menu
			if (Input.GetKeyDown (KeyCode.Escape) && GameManager.instance.gameStarted) {
				// Escape does nothing until OpeningCountdown sets gameStarted. Each press flips
				// the panel, canvas input and cursor together so they stay in step with
				// showingAbortPanel; Time.timeScale is not touched.
				if (!showingAbortPanel) {
					abortMissionPanel.SetActive (true);
					showingAbortPanel = true;
					mainCanvas.interactable = true;
					Cursor.visible = true;
				} else {
					mainCanvas.interactable = false;
					abortMissionPanel.SetActive (false);
					showingAbortPanel = false;
					Cursor.visible = false;
				}
			}
		}
	}

	/// <summary>
	/// Starts the countdown: gameStarted becomes true about 3.4 s later (1.75 + 0.2 + 0.3 + 0.2 +
	/// 0.3 + 0.2 + 0.3 + 0.15), and the opening message hides 1 s after that.
	/// </summary>
	public void CallOpeningCountdown ()
	{
		StartCoroutine (OpeningCountdown ());
	}

	/// <summary>
	/// Each number appears at scale 15 and shrinks to 1 over 0.2 s, the first two also tilting. The
	/// impact plays once the tween lands, and the next number follows 0.3 s later.
	/// </summary>
	IEnumerator OpeningCountdown ()
	{
		//General initialization of countdown and animation values
		Vector3 largeScale = new Vector3 (15, 15, 15);

		//Prepares UI for opening message
		yield return new WaitForSeconds (1.75f);
		// Uses the raw time limit, so a limit of 60 reads "You start with 60 seconds to clear the
		// area!".
		openingMessage.GetComponent<TextMeshProUGUI> ().text = "You start with " + GameManager.instance.sceneTimeLimit + " seconds to clear the area!";
		openingMessage.SetActive (true);

		//Bouncy rotating countdown texture
		countdownTextObject.SetActive (true);
		countdownTextObject.GetComponent<RawImage> ().texture = countdown3;
		// Scale and rotation are reset before every number, so each tween starts from the same
		// pose rather than from the previous tilt.
		countdownTextObject.transform.localScale = largeScale;
		countdownTextObject.transform.localRotation = Quaternion.Euler (Vector3.zero);
		LeanTween.scale (countdownTextObject, Vector3.one, 0.2f).setEase (LeanTweenType.easeInOutQuad);
		LeanTween.rotateLocal (countdownTextObject, new Vector3 (0, 0, 12), 0.2f).setEase (LeanTweenType.easeInOutQuad);

		//Sound effect
		yield return new WaitForSeconds (0.2f);
		if (impactSound) {
			// Only the fifth argument differs between the three countdown impacts: 1.5, then 1.25,
			// then 1.
			SoundManager.PlaySFX (impactSound, false, 0, SoundManager.GetVolumeSFX () * 1, 1.5f, transform.position, null);
		}

		//Next number
		yield return new WaitForSeconds (0.3f);
		countdownTextObject.GetComponent<RawImage> ().texture = countdown2;
		countdownTextObject.transform.localScale = largeScale;
		countdownTextObject.transform.localRotation = Quaternion.Euler (Vector3.zero);
		LeanTween.scale (countdownTextObject, Vector3.one, 0.2f).setEase (LeanTweenType.easeInOutQuad);
		LeanTween.rotateLocal (countdownTextObject, new Vector3 (0, 0, -10), 0.2f).setEase (LeanTweenType.easeInOutQuad);
		yield return new WaitForSeconds (0.2f);
		if (impactSound) {
			SoundManager.PlaySFX (impactSound, false, 0, SoundManager.GetVolumeSFX () * 1, 1.25f, transform.position, null);
		}

		//Final number
		yield return new WaitForSeconds (0.3f);
		countdownTextObject.GetComponent<RawImage> ().texture = countdown1;
		countdownTextObject.transform.localScale = largeScale;
		countdownTextObject.transform.localRotation = Quaternion.Euler (Vector3.zero);
		// The last number has no rotation tween, so after the reset above it lands upright.
		LeanTween.scale (countdownTextObject, Vector3.one, 0.2f).setEase (LeanTweenType.easeInOutQuad);
		yield return new WaitForSeconds (0.2f);
		if (impactSound) {
			SoundManager.PlaySFX (impactSound, false, 0, SoundManager.GetVolumeSFX () * 1, 1f, transform.position, null);
		}

		//Ending the countdown sequence
		yield return new WaitForSeconds (0.3f);
		// Shrinks to nothing over 0.1 s; deactivation waits 0.15 s so the tween is finished first.
		LeanTween.scale (countdownTextObject, Vector3.zero, 0.1f).setEase (LeanTweenType.easeInOutQuad);
		yield return new WaitForSeconds (0.15f);
		countdownTextObject.SetActive (false);
		// Tank control, the gameStarted flag that unlocks Escape, and the HUD all switch on
		// together. mainCanvas stays non-interactable until the abort panel or MissionStatus
		// enables it.
		GameManager.instance.ToggleTankMovement (true);
		GameManager.instance.gameStarted = true;
		ToggleMainHUD (true);


		//Toggle off the opening message
		yield return new WaitForSeconds (1f);
		openingMessage.SetActive (false);

	}

	/// <summary>
	/// Switches only the four live HUD widgets; the abort panel and overheat text are handled
	/// elsewhere.
	/// </summary>
	public void ToggleMainHUD (bool enabling)
	{
		healthBar.gameObject.SetActive (enabling);
		machineGunEnergyBar.gameObject.SetActive (enabling);
		gameTimer.gameObject.SetActive (enabling);
		remainingDestructibles.gameObject.SetActive (enabling);
	}

	/// <summary>
	/// The texture is chosen before the coroutine starts, so the image is already correct when it
	/// appears 0.2 s later.
	/// </summary>
	public void CallMissionStatus (bool success)
	{
		//Configuring object texture

		if (success) {
			missionStatusObject.GetComponent<RawImage> ().texture = successTexture;
		} else {
			missionStatusObject.GetComponent<RawImage> ().texture = failedTexture;
		}

		StartCoroutine (MissionStatus (success));
	}

	/// <summary>
	/// Canvas input stays off until the last step so buttons cannot be pressed mid-animation.
	/// Success shows both times, possibly the new-best alert, and the full panel with Next Mission.
	/// Failure pops the half panel, and both paths end with Retry and Title.
	/// </summary>
	IEnumerator MissionStatus (bool successful)
	{
		mainCanvas.interactable = false;
		ToggleMainHUD (false);

		//Object initialization
		if (successful) {
			// The panel is active but at zero scale, so it stays invisible until the pop tween
			// grows it.
			menuPanelFull.transform.localScale = Vector3.zero;
			menuPanelFull.SetActive (true);
		
			missionTimeObject.GetComponent<TextMeshProUGUI> ().text = "Mission Time: " + GameManager.instance.ConvertFloatToTime (GameManager.instance.missionTimer);
			// The text is filled now, but the object stays inactive from Start at scale 15 until
			// its reveal shrinks it to 1.
			missionTimeObject.transform.localScale = new Vector3 (15, 15, 15);

			missionTimeBestObject.GetComponent<TextMeshProUGUI> ().text = "Best Time: " + GameManager.instance.ConvertFloatToTime (GameManager.instance.bestTimeForMission);
			missionTimeBestObject.transform.localScale = new Vector3 (15, 15, 15);
		} else {
			menuPanelHalf.transform.localScale = Vector3.zero;
			menuPanelHalf.SetActive (true);
		}

		//Initialization of the show
		yield return new WaitForSeconds (0.2f);
		missionStatusObject.SetActive (true);

		missionStatusObject.transform.localScale = new Vector3 (15, 15, 15);
		LeanTween.scale (missionStatusObject, new Vector3 (1, 1, 1), 0.2f).setEase (LeanTweenType.easeInOutQuad);
		yield return new WaitForSeconds (0.2f);
		if (resultsImpactSound) {
			// Random.Range on floats picks a fifth argument between 0.8 and 1.2, so repeated
			// impacts differ.
			SoundManager.PlaySFX (resultsImpactSound, false, 0, SoundManager.GetVolumeSFX () * 1, Random.Range (0.8f, 1.2f), transform.position, null);
		}

		//Mission Time display
		yield return new WaitForSeconds (0.2f);
		if (successful) {
			missionTimeObject.SetActive (true);
			LeanTween.scale (missionTimeObject, new Vector3 (1, 1, 1), 0.15f).setEase (LeanTweenType.easeInOutQuad);
			yield return new WaitForSeconds (0.15f);
			if (resultsImpactSound) {
				SoundManager.PlaySFX (resultsImpactSound, false, 0, SoundManager.GetVolumeSFX () * 1, Random.Range (0.8f, 1.2f), transform.position, null);
			}

			yield return new WaitForSeconds (0.35f);
			missionTimeBestObject.SetActive (true);
			LeanTween.scale (missionTimeBestObject, new Vector3 (1, 1, 1), 0.15f).setEase (LeanTweenType.easeInOutQuad);
			yield return new WaitForSeconds (0.15f);
			if (resultsImpactSound) {
				SoundManager.PlaySFX (resultsImpactSound, false, 0, SoundManager.GetVolumeSFX () * 1, Random.Range (0.8f, 1.2f), transform.position, null);
			}

			//EXTRA: Best time beating alert
			yield return new WaitForSeconds (0.35f);
			// Uses <=, so matching the stored best also triggers the alert. The comparison reads
			// bestTimeForMission before it is overwritten below.
			if (GameManager.instance.missionTimer <= GameManager.instance.bestTimeForMission) 
			{
				GameManager.instance.PlayJingle ();
				TextMeshProUGUI bestTimeText = missionTimeBestObject.GetComponent<TextMeshProUGUI> ();
				TextMeshProUGUI newBestTimeAlertText = newBestTimeAlert.GetComponent<TextMeshProUGUI> ();
				// Original colours are saved so each red flash can restore them.
				Color startingColor = bestTimeText.color;
				Color alertColor = newBestTimeAlertText.color;

				newBestTimeAlert.transform.localScale = new Vector3 (15, 15, 15);
				newBestTimeAlert.SetActive (true);
				LeanTween.scale (newBestTimeAlert, new Vector3 (1, 1, 1), 0.2f).setEase (LeanTweenType.easeInOutQuad);

				yield return new WaitForSeconds (0.2f);
				if (resultsImpactSound) {
					SoundManager.PlaySFX (resultsImpactSound, false, 0, SoundManager.GetVolumeSFX () * 1, Random.Range (0.8f, 1.2f), transform.position, null);
				}

				//Prepare and flash the new time amount
				yield return new WaitForSeconds (0.05f);
				bestTimeText.text = "Best Time: " + GameManager.instance.ConvertFloatToTime (GameManager.instance.missionTimer); //Temporarily sets display
				// Ten cycles of 0.075 s red and 0.075 s original give 1.5 s of flashing, ending on
				// the original colours.
				for (int i = 0; i < 10; i++) {
					bestTimeText.color = Color.red;
					newBestTimeAlertText.color = Color.red;
					yield return new WaitForSeconds (0.075f);
					bestTimeText.color = startingColor;
					newBestTimeAlertText.color = alertColor;
					yield return new WaitForSeconds (0.075f);
				}
				// The stored best changes only after the flash. The save key is the fixed prefix
				// plus Application.loadedLevelName, so each level keeps its own best time.
				GameManager.instance.bestTimeForMission = GameManager.instance.missionTimer;
				ES2.Save<float> (GameManager.instance.bestTimeForMission, "Destructanks.sav?tag=BestMissionTime" + Application.loadedLevelName);
				yield return new WaitForSeconds (1.5f);

			}

			//Showing menu buttons on successful mission completion
			LeanTween.scale (menuPanelFull, new Vector3 (1.3f, 1.3f, 1.3f), 0.2f).setEase (LeanTweenType.easeInQuad);
			yield return new WaitForSeconds (0.2f);
			LeanTween.scale (menuPanelFull, new Vector3 (1, 1, 1), 0.1f).setEase (LeanTweenType.easeOutQuad);
			yield return new WaitForSeconds (0.15f);

			// Next Mission appears only on the success path.
			nextMissionButton.SetActive (true);
		} else {
			LeanTween.scale (menuPanelHalf, new Vector3 (1.3f, 1.3f, 1.3f), 0.2f).setEase (LeanTweenType.easeInQuad);
			yield return new WaitForSeconds (0.2f);
			LeanTween.scale (menuPanelHalf, new Vector3 (1, 1, 1), 0.1f).setEase (LeanTweenType.easeOutQuad);
			yield return new WaitForSeconds (0.15f);

		}

		//Show buttons that are always available
		retryButton.SetActive (true);
		titleButton.SetActive (true);
		Cursor.visible = true;
		yield return new WaitForSeconds (0.2f);
		mainCanvas.interactable = true;
	}

	public void CallOverheat ()
	{
		StartCoroutine (Overheat ());
	}

	/// <summary>
	/// Alternates the bar colour every 0.05 s, with an extra frame per cycle from yield null. The
	/// flag is checked once per cycle, so stopping can lag by one cycle. If overheated is already
	/// false, the text shows and hides in the same frame.
	/// </summary>
	IEnumerator Overheat ()
	{
		FilledRendererUGUI gunBar = machineGunEnergyBar.GetComponent<FilledRendererUGUI> ();
		overheatedText.SetActive (true);
		while (overheated) {
			gunBar.spriteBarColor = gunOverheatColor;
			yield return new WaitForSeconds (0.05f);
			gunBar.spriteBarColor = machineGunBarColor;
			yield return new WaitForSeconds (0.05f);
			yield return null;
		}
		overheatedText.SetActive (false);
		gunBar.spriteBarColor = machineGunBarColor;
	}

	/// <summary>
	/// Title canvas input is locked for the 0.3 s swap. The incoming panel starts at zero scale and
	/// pops to 1.3 then 1, while the outgoing one shrinks to zero and is deactivated once both
	/// tweens end.
	/// </summary>
	IEnumerator TitleMissionSelectTransition (bool show)
	{
		titleCanvas.interactable = false;
		if (show) {
			missionSelectPanel.transform.localScale = Vector3.zero;
			missionSelectPanel.SetActive (true);
			LeanTween.scale (titleMenuPanel, Vector3.zero, 0.2f).setEase (LeanTweenType.easeInOutQuad);
			LeanTween.scale (missionSelectPanel, new Vector3 (1.3f, 1.3f, 1.3f), 0.2f).setEase (LeanTweenType.easeInQuad);
			yield return new WaitForSeconds (0.2f);
			LeanTween.scale (missionSelectPanel, new Vector3 (1, 1, 1), 0.1f).setEase (LeanTweenType.easeOutQuad);
			yield return new WaitForSeconds (0.1f);
			// The title panel is left at zero scale, which is why the return branch resets it to
			// zero before growing it again.
			titleMenuPanel.SetActive (false);
		} else {
			titleMenuPanel.transform.localScale = Vector3.zero;
			titleMenuPanel.SetActive (true);
			LeanTween.scale (missionSelectPanel, Vector3.zero, 0.2f).setEase (LeanTweenType.easeInOutQuad);
			LeanTween.scale (titleMenuPanel, new Vector3 (1.3f, 1.3f, 1.3f), 0.2f).setEase (LeanTweenType.easeInQuad);
			yield return new WaitForSeconds (0.2f);
			LeanTween.scale (titleMenuPanel, new Vector3 (1, 1, 1), 0.1f).setEase (LeanTweenType.easeOutQuad);
			yield return new WaitForSeconds (0.1f);
			missionSelectPanel.SetActive (false);
		}
		titleCanvas.interactable = true;
	}

	/// <summary>
	/// Same swap pattern as TitleMissionSelectTransition, with the options panel in place of
	/// mission select.
	/// </summary>
	IEnumerator OptionsTransition (bool showOptions)
	{
		titleCanvas.interactable = false;
		if (showOptions) {
			optionsPanel.transform.localScale = Vector3.zero;
			optionsPanel.SetActive (true);
			LeanTween.scale (titleMenuPanel, Vector3.zero, 0.2f).setEase (LeanTweenType.easeInOutQuad);
			LeanTween.scale (optionsPanel, new Vector3 (1.3f, 1.3f, 1.3f), 0.2f).setEase (LeanTweenType.easeInQuad);
			yield return new WaitForSeconds (0.2f);
			LeanTween.scale (optionsPanel, new Vector3 (1, 1, 1), 0.1f).setEase (LeanTweenType.easeOutQuad);
			yield return new WaitForSeconds (0.1f);
			titleMenuPanel.SetActive (false);
		} else {
			titleMenuPanel.transform.localScale = Vector3.zero;
			titleMenuPanel.SetActive (true);
			LeanTween.scale (optionsPanel, Vector3.zero, 0.2f).setEase (LeanTweenType.easeInOutQuad);
			LeanTween.scale (titleMenuPanel, new Vector3 (1.3f, 1.3f, 1.3f), 0.2f).setEase (LeanTweenType.easeInQuad);
			yield return new WaitForSeconds (0.2f);
			LeanTween.scale (titleMenuPanel, new Vector3 (1, 1, 1), 0.1f).setEase (LeanTweenType.easeOutQuad);
			yield return new WaitForSeconds (0.1f);
			optionsPanel.SetActive (false);
		}
		titleCanvas.interactable = true;
	}

	/// <summary>
	/// Same swap pattern again, for the controls panel.
	/// </summary>
	IEnumerator ControlsTransition (bool showControls)
	{
		titleCanvas.interactable = false;
		if (showControls) {
			controlsPanel.transform.localScale = Vector3.zero;
			controlsPanel.SetActive (true);
			LeanTween.scale (titleMenuPanel, Vector3.zero, 0.2f).setEase (LeanTweenType.easeInOutQuad);
			LeanTween.scale (controlsPanel, new Vector3 (1.3f, 1.3f, 1.3f), 0.2f).setEase (LeanTweenType.easeInQuad);
			yield return new WaitForSeconds (0.2f);
			LeanTween.scale (controlsPanel, new Vector3 (1, 1, 1), 0.1f).setEase (LeanTweenType.easeOutQuad);
			yield return new WaitForSeconds (0.1f);
			titleMenuPanel.SetActive (false);
		} else {
			titleMenuPanel.transform.localScale = Vector3.zero;
			titleMenuPanel.SetActive (true);
			LeanTween.scale (controlsPanel, new Vector3 (0, 0, 0), 0.2f).setEase (LeanTweenType.easeInOutQuad);
			LeanTween.scale (titleMenuPanel, new Vector3 (1.3f, 1.3f, 1.3f), 0.2f).setEase (LeanTweenType.easeInQuad);
			yield return new WaitForSeconds (0.2f);
			LeanTween.scale (titleMenuPanel, new Vector3 (1, 1, 1), 0.1f).setEase (LeanTweenType.easeOutQuad);
			yield return new WaitForSeconds (0.1f);
			controlsPanel.SetActive (false);
		}
		titleCanvas.interactable = true;
	}

	//Most button calls are just calls to GameManager methods, because it has a worldwide reference to it and doesn't rely on a specific UIManager reference
	public void Button_Retry ()
	{
		GameManager.instance.CallTransitionRetry ();
	}

	public void Button_NextMission ()
	{
		GameManager.instance.CallTransitionNextMission ();
	}

	public void Button_Title ()
	{
		GameManager.instance.CallTransitionTitle ();
	}

	public void Button_AbortMission ()
	{
		// Takes the same GameManager title transition as the results Title button.
		GameManager.instance.CallTransitionTitle ();
	}

	public void Button_OpenOptions ()
	{
		StartCoroutine (OptionsTransition (true));
	}

	public void Button_BackFromOptions ()
	{
		StartCoroutine (OptionsTransition (false));
	}

	public void Button_ShowControls ()
	{
		StartCoroutine (ControlsTransition (true));
	}

	public void Button_HideControls ()
	{
		StartCoroutine (ControlsTransition (false));
	}

	public void Button_TitleMissionSelect ()
	{
		StartCoroutine (TitleMissionSelectTransition (true));
	}

	public void Button_TitleBackToMain ()
	{
		StartCoroutine (TitleMissionSelectTransition (false));
	}

	public void Button_TitleExitGame ()
	{
		// Application.Quit has no effect inside the Unity editor.
		Application.Quit ();
	}

}
