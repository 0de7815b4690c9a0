/*
 * Drops the object to local y 0 over 0.2 seconds, then plays the Dosun sound when the move
 * completes.
 */
using UnityEngine;
using System.Collections;

public class ResultBonsai : MonoBehaviour {

	[SerializeField]
	private AudioSource Dosun;

	// Use this for initialization
	void Start () {

		Hashtable param = new Hashtable ();
		
		param.Add ("y", 0.0f);
		param.Add ("islocal", true);
		param.Add ("time", 0.2f);
		param.Add ("oncomplete", "PlaySoundDosun");
		param.Add ("oncompletetarget", gameObject);
		iTween.MoveTo (gameObject, param);

	}

	void PlaySoundDosun() {
		Dosun.Play ();
	}

}
