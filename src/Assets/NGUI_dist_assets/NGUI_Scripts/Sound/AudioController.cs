// the game's sound calls, handed to SoundManager
public static class AudioController {

	/// <summary>
	/// Every call here needs SoundManager.instance to be set already.
	/// </summary>
	public static void Play(string name) {
		SoundManager.instance.PlaySFX(name);
	}

	public static void PlayMusic(string name) {
		// Any music already playing is stopped before the new track starts.
		SoundManager.instance.StopAllBGM();
		SoundManager.instance.PlayBGM(name);
	}

	public static void StopAll() {
		SoundManager.instance.StopAllSound();
	}

	public static bool IsPlaying(string name) {
		return SoundManager.instance.IsPlayingSFX(name);
	}

	public static void EnableMusic(bool enable) {
		// The flag is inverted because SoundManager takes a mute setting.
		SoundManager.instance.SetBGMMute(!enable);
	}
}
