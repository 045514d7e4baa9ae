using UnityEngine;

// Plays its object's show-up tween : scales in from nothing.
public class NGUI_TweenPlay : MonoBehaviour {

	public float time = 0.5f;

	Vector3 originScale;

	void Awake() {
		originScale = transform.localScale;
	}

	public void Play() {
		ITweenUtils.RemoveAllTweening( gameObject, false );
		transform.localScale = originScale;
		iTween.ScaleFrom( gameObject, Vector3.zero, time );
	}
}
