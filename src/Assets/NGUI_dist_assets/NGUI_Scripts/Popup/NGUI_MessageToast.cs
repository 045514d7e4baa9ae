/*
 * Shows one string-table message in a label and hides it showTime seconds later. A new message
 * restarts the timer. Calls made before Awake sets the instance do nothing.
 */
using UnityEngine;
using System.Collections;

// A short message that hides itself after a moment.
public class NGUI_MessageToast : MonoBehaviour {

	public UILabel	text_control;
	public float	showTime = 2.0f;

	public static NGUI_MessageToast instance;

	void Awake() {
		instance = this;
		gameObject.SetActive( false );
	}

	public static void ShowByTable( string stringId ) {
		if ( null == instance ) {
			return;
		}

		// The object is activated before the coroutine starts, since Unity cannot start one on an
		// inactive object.
		instance.gameObject.SetActive( true );
		instance.text_control.text = DataManager.GetString( stringId );
		// Stopping the running timer keeps an earlier message's timer from hiding this one early.
		instance.StopCoroutine( "HideLater" );
		instance.StartCoroutine( "HideLater" );
	}

	IEnumerator HideLater() {
		yield return new WaitForSeconds( showTime );
		gameObject.SetActive( false );
	}
}
