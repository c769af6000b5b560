/*
 * A world-space label that turns to face the main camera, shows a given string, blinks it, holds
 * it, then despawns itself into the PoolManager pool named "Pool". Awake caches the text object,
 * and CallAnimation must be called after each spawn.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using TMPro;
using PathologicalGames;

public class UIWorldTimer : MonoBehaviour {

	private GameObject textObject;
	[HideInInspector] public string amountToShow;

	IEnumerator anim;

	void Awake ()
	{
		textObject = gameObject.GetComponentInChildren<TextMeshProUGUI> ().gameObject;
	}

	public void CallAnimation (string uiText)
	{
		//Set up so that it looks directly towards the camera
		GetComponentInChildren<Canvas> ().worldCamera = Camera.main;
		transform.LookAt (Camera.main.transform.position);

		textObject.GetComponent<TextMeshProUGUI> ().text = uiText;

		//Go!
		StartCoroutine (AnimateText ());
	}

	IEnumerator AnimateText ()
	{
		float flashTime = 0.1f;
		// Four cycles of 0.1 s on and 0.1 s off take 0.8 s; with the 2 s hold, despawn comes about
		// 2.8 s after CallAnimation.
		for (int t = 0; t < 4; t++) {
			textObject.SetActive (true);
			yield return new WaitForSeconds (flashTime);
			textObject.SetActive (false);
			yield return new WaitForSeconds (flashTime);
		}

		textObject.SetActive (true);

		yield return new WaitForSeconds (2f);

		PoolManager.Pools ["Pool"].Despawn (transform);
	}
}
