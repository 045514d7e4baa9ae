/*
 * Keeps one persistent set of audio sources, found once from the child hierarchy, and plays,
 * stops, mutes and sets the volume of them by name. Awake publishes the component as the static
 * instance and runs Init. Init fills BgmList from the children of a "BGM" node and SfxList from
 * the children of "Effect" and "Voice" nodes, keyed by each child's name. Each play, stop, mute
 * and volume call enables the source it touches first, and an unknown name logs a warning instead
 * of throwing.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour {

	public bool isSfxMute = false;

	public Dictionary<string, AudioSource> BgmList = new Dictionary<string, AudioSource>();
	public Dictionary<string, AudioSource> SfxList = new Dictionary<string, AudioSource>();

	public static SoundManager instance = null;

	void Awake()
	{
		instance = this;
		// The object is kept across scene loads, so the lookup tables built in Init stay valid for
		// the whole session.
		DontDestroyOnLoad(this);
		Init();
	}

	public void Init()
	{
		// Dictionary.Add throws on a key that is already present. So Init must run once per
		// instance, and a child under Effect must not share its name with a child under Voice.
		for (int i = 0; i < transform.GetChildCount(); i++)
		{
			var node = transform.GetChild(i);
			if (node)
			{

				if(node.name == "BGM")
				{
					for (int j = 0; j < node.GetChildCount(); j++)
					{
						GameObject obj = node.GetChild(j).gameObject;
						if(obj)
						{
							BgmList.Add(obj.name, obj.GetComponent<AudioSource>());
						}
					}
				}
				else if(node.name == "Effect" || node.name == "Voice")
				{
					for (int j = 0; j < node.GetChildCount(); j++)
					{
						GameObject obj = node.GetChild(j).gameObject;
						if(obj)
						{
							SfxList.Add(obj.name, obj.GetComponent<AudioSource>());
						}
					}
				}
				else
				{
					// Any other direct child is only logged, and its children are not registered.
					Debug.LogWarning("What!!!? Error " + node.name);
				}

			}
		}
	}

	/// <summary>
	/// The volumes come from the saved user info, so this gives the stored values only after
	/// PlayerData has loaded them.
	/// </summary>
	public void SetVolumeFromSaveData() {
		SetBGMVolume(PlayerData.userInfo.bgmSoundVolume);
		SetSFXVolume(PlayerData.userInfo.sfxSoundVolume);
	}

	public void SetBGMVolume(float v)
	{
		foreach (KeyValuePair<string, AudioSource> p in BgmList) {
			p.Value.enabled = true;
			p.Value.volume = v;
		}
	}
	public void SetSFXVolume(float v)
	{
		foreach (KeyValuePair<string, AudioSource> p in SfxList) {
			p.Value.enabled = true;
			p.Value.volume = v;
		}
	}
	public void SetBGMMute(bool b) {

		foreach (KeyValuePair<string, AudioSource> p in BgmList) {
			p.Value.enabled = true;
			p.Value.mute = b;
		}
	}
	public void SetSFXMute(bool b) {

		// isSfxMute records the last requested SFX mute state; SetBGMMute keeps no matching flag.
		if (b) {
			isSfxMute = true;
		} else {
			isSfxMute = false;
		}

		foreach (KeyValuePair<string, AudioSource> p in SfxList) {
			p.Value.enabled = true;
			p.Value.mute = b;
		}
	}

	public void StopAllSound() {
		foreach (KeyValuePair<string, AudioSource> p in BgmList) {
			p.Value.enabled = true;
			p.Value.Stop();
		}
		foreach (KeyValuePair<string, AudioSource> p in SfxList) {
			p.Value.enabled = true;
			p.Value.Stop();
		}
	}

	public void StopAllBGM() {
		foreach (KeyValuePair<string, AudioSource> p in BgmList) {
			p.Value.enabled = true;
			p.Value.Stop();
		}
	}

	public void PlayBGM(string name) {
		if (BgmList.ContainsKey(name)) {
			BgmList[name].enabled = true;
			BgmList[name].Play();
		} else {
			Debug.LogWarning("[SOUND] " + name + "Not Found");
		}
	}
	public void StopBGM(string name) {
		if (BgmList.ContainsKey(name)) {
			BgmList[name].enabled = true;
			BgmList[name].Stop();
		} else {
			Debug.LogWarning("[SOUND] " + name + "Not Found");
		}
	}
	public bool IsPlayingBGM(string name) {
		if (BgmList.ContainsKey(name)) {
			return BgmList[name].isPlaying;
		} else {
			Debug.LogWarning("[SOUND] " + name + "Not Found");
			return false;
		}
	}

	public void PlaySFX(string name) {
		if (SfxList.ContainsKey(name)) {
			SfxList[name].enabled = true;
			SfxList[name].Play();
		} else {
			Debug.LogWarning("[SOUND] " + name + "Not Found");
		}
	}
	
	/// <summary>
	/// Returns the stored source itself, so changes the caller makes to it carry into later PlaySFX
	/// calls for the same name; returns null for an unknown name.
	/// </summary>
	public AudioSource GetSFXSource(string name) {
		if (SfxList.ContainsKey(name)) {
			return SfxList[name];
		} else {
			Debug.LogWarning("[SOUND] " + name + "Not Found");
			return null;
		}
	}
	public void StopSFX(string name) {
		if (SfxList.ContainsKey(name)) {
			SfxList[name].enabled = true;
			SfxList[name].Stop();
		} else {
			Debug.LogWarning("[SOUND] " + name + "Not Found");
		}
	}
	public bool IsPlayingSFX(string name) {
		if (SfxList.ContainsKey(name)) {
			return SfxList[name].isPlaying;
		} else {
			Debug.LogWarning("[SOUND] " + name + "Not Found");
			return false;
		}
	}
	public void StopAllSFX() {
		foreach (KeyValuePair<string, AudioSource> p in SfxList) {
			p.Value.enabled = true;
			p.Value.Stop();
		}
	}
}
