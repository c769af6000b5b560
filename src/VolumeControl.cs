/*
 * Binds a UI Slider to either the music or the SFX volume, chosen by control. Awake loads
 * SoundManager's current level into the slider and mirrors it into GameManager. SetMusicVolume and
 * SetSFXVolume push slider changes to SoundManager and GameManager, then save the levels.
 */
using UnityEngine;
using UnityEngine.UI;

public class VolumeControl : MonoBehaviour
{
	public enum volumeType
	{
		Music,
		SFX
	}

	public volumeType control;


	private Slider mainSlider;

	void Awake ()
	{
		mainSlider = GetComponent<Slider> ();
		if (control == volumeType.Music) {
			mainSlider.value = SoundManager.GetVolumeMusic ();
			GameManager.instance.musicLevel = mainSlider.value;
		}
		if (control == volumeType.SFX) {
			mainSlider.value = SoundManager.GetVolumeSFX ();
			GameManager.instance.sfxLevel = mainSlider.value;
		}
	}

	public void SetMusicVolume ()
	{
		// Acts only when the slider is interactable and set to Music, so the handler does nothing
		// on an SFX slider.
		if (mainSlider.interactable && control == volumeType.Music) {
			SoundManager.SetVolumeMusic (mainSlider.value);
			GameManager.instance.musicLevel = mainSlider.value;
			GameManager.instance.SaveVolumeLevels ();
		}
	}

	public void SetSFXVolume ()
	{
		if (mainSlider.interactable && control == volumeType.SFX) {
			SoundManager.SetVolumeSFX (mainSlider.value);
			GameManager.instance.sfxLevel = mainSlider.value;
			GameManager.instance.SaveVolumeLevels ();
		}
	}

}
