/*
 * Runs one play session. Start takes the stage from the start dialog when its category is
 * positive, loads that stage scene additively, starts music, waits one frame, initializes player
 * data and fades, calling StartGame once the fade completes. StartGame spawns the prefab whose id
 * matches the current job, resets speeds and starts the NPC generator, background scroll and score
 * coroutine. StopGame zeroes speed, waits two seconds, shows results and clears spawned objects
 * before re-arming readyToStart.
 */
using UnityEngine; 
using System.Collections;
using System.Collections.Generic;


public class GameManager : MonoBehaviour {

	public static GameManager instance = null;

	public int StageNum = 1;


	public bool readyToStart = true;

	public bool isPlaying = false;

	public static Player player;




	public float scrollSpeed = 100.0f;


	float _gameSpeed = 1.0f;
	float _gameTimeScale = 1.0f;
	public float gameSpeed {
		// Effective speed is the product of three factors, e.g. base 2 from item 5, time scale 0.5
		// and generator speed 1 give 1.0.
		get { return _gameSpeed * _gameTimeScale * NPCGenerator.gameSpeed; }
	}

	public float scrollEndPosition = -80.0f;


	void Awake() {
		instance = this;

	}


	IEnumerator Start () {

		if (UI_DLG_StartGame.STAGE_CATEGORY > 0) {
			StageNum = UI_DLG_StartGame.STAGE_CATEGORY;
		}
		Application.LoadLevelAdditive("_Scene_InGame_Act"+StageNum);

		AudioController.PlayMusic("bgm_stage_1");

		yield return 0;
		PlayerData.Init ();

		ScreenFadeInOut.FadeOut (0.5f, Color.black, () => {
			StartGame();
		});
		yield return new WaitForSeconds (0.5f);
	}



	public void StartGame () {

		// isPlaying blocks a second start during a run; readyToStart stays false until stopGame
		// has finished its cleanup.
		if (isPlaying) return;
		if (!readyToStart) return;

		player = null;

		foreach (Player c in PlayerData.instance.playersPrefab) {
			if (c.id == PlayerData.curCharacter.job) {

				GameObject o = GameObject.Instantiate(c.gameObject) as GameObject;
				player = o.GetComponent<Player>();
			}
		}
		if (null == player) {
			Debug.LogError("Player Create Error");
			Application.LoadLevelAsync("_Scene_Robby");
			return ;
		}
		player.gameObject.SetActiveRecursively(true);

		_gameSpeed = 1.0f;
		_gameTimeScale = 1.0f;

		if (UI_DLG_StartGame.IsUse(5)) {
			_gameSpeed = 2.0f;
		}

		
		readyToStart = false;
		isPlaying = true;

		PlayStatus.ClearData();
		NPCGenerator.instance.StartGenerator(StageNum);

		
		BGManager.instance.StartScrolling();
		player.StartGame();



		StartCoroutine(checkScore());
	}


	public void StopGame() {
		StartCoroutine(stopGame());
	}

	public void SetGameSpeedScale(float timeScale) {
		_gameTimeScale = timeScale;
	}



	IEnumerator stopGame() {
		
		isPlaying = false;
		// With the base factor at 0, gameSpeed becomes 0, so checkScore adds no further distance.
		_gameSpeed = 0.0f;

		BGManager.instance.StopScrolling();
		player.StopGame();
		
		
		yield return new WaitForSeconds(2.0f);
		
		
		UI_DLG_Result.instance.Show();

		DropItemGenerator.instance.DestroyAll();
		NPCGenerator.instance.DestroyAll();
		
		readyToStart = true;
	}

	
	IEnumerator checkScore () {
		
		float timeToSleep = 0.1f;
		while (true) {
			yield return new WaitForSeconds(timeToSleep);

			if (!NPCGenerator.instance.bossMode) {
				// Each 0.1 s tick adds timeToSleep * gameSpeed * scrollSpeed, e.g. 0.1 * 1 * 100 =
				// 10 units; boss mode adds none.
				PlayStatus.distance.Add(timeToSleep * gameSpeed * instance.scrollSpeed);
			}
			
			PlayStatus.playTime.Add(timeToSleep);

			UI_PlayerInfo.instance.UpdateScore(PlayStatus.GetScore());
			UI_PlayerInfo.instance.UpdateDistance(PlayStatus.distance.GetFloat());
			
		}
	}



}
