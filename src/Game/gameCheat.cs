/*
 * Draws an IMGUI cheat panel when the cheat flag is set: while GameManager.instance exists it
 * shows score, distance and difficulty and offers run cheats; otherwise it offers lobby cheats
 * that edit PlayerData directly, taking their argument from the text field.
 */
using UnityEngine;

public class gameCheat : MonoBehaviour {

	public bool cheat;
	public static bool CHEAT_SUPER_STATE = false;

	string inputData = string.Empty;

	void OnGUI () {
		if( cheat == false ) 	return;

		if( null != GameManager.instance ) {
			// t += 50 advances t before the Rect is built, so each button sits 50 pixels below the
			// previous one: 0, 50, 100 in the left column.
			float t = 0 ;
			GUI.Button( new Rect( 0, t += 0, 100, 50 ), "Score : " + PlayStatus.GetScore().ToString());
			if( GUI.Button( new Rect( 0, t += 50, 100, 50 ), "Distance : " + PlayStatus.distance.ToString() )) {
				PlayStatus.distance.Add(200f);
			}
			GUI.Button( new Rect( 0, t += 50, 100, 50 ), "Diff : " + NPCGenerator.instance.diff.ToString() );

			if( GUI.Button( new Rect( 400, 0, 100, 30 ), "Difficulty UP" )) {
				NPCGenerator.instance.Difficult_UP();
			}

			// The right column restarts at 0, but its first button lands at 50 because Difficulty
			// UP already occupies the top at y 0.
			t = 0;
			if( GUI.Button( new Rect( 400, t += 50, 200, 30 ), "Stop" )) {
				GameManager.instance.StopGame();
			}
			if( GUI.Button( new Rect( 400, t += 50, 200, 30 ), "GetBox" )) {
				PlayStatus.OnItemBoxGet();
			}
			if( GUI.Button( new Rect( 400, t += 50, 200, 30 ), "QuestAllComplete" )) {
				// Marks every running quest finished by setting its count to its maximum.
				foreach( Quest_Running quest in PlayerData.quest.runningList.Values ) {
					quest.cnt = quest.maxCnt;
					quest.complete = true;
				}
			}

			if( GUI.Button( new Rect( 400, t += 50, 200, 30 ), "SuperState " + CHEAT_SUPER_STATE.ToString() )) {
				CHEAT_SUPER_STATE = !CHEAT_SUPER_STATE;
			}

			if( GUI.Button( new Rect( 400, t += 50, 200, 30 ), "SpeedUp " )) {
				GameManager.instance.SetGameSpeedScale( 3.0f );
			}
			if( GUI.Button( new Rect( 400, t += 50, 200, 30 ), "SpeedDefault " )) {
				GameManager.instance.SetGameSpeedScale( 1.0f );
			}
		} else {
			float t = 0;
			// Whatever is typed here becomes the argument of the buttons below; EquipItem and
			// Enchant parse it with int.Parse, so non-numeric text throws FormatException.
			inputData = GUI.TextField( new Rect(0, t += 50, 300, 50), inputData);
			t = 0;
			if( GUI.Button( new Rect( 200, t += 50, 200, 50 ), "AddStar")) {
				PlayerData.userInfo.stars += 10;
			}
			t = 0;
			if( GUI.Button( new Rect( 400, t += 50, 200, 50 ), "AddGmoeny")) {
				PlayerData.userInfo.gMoney += 1000;
			}
			if( GUI.Button( new Rect( 400, t += 50, 200, 50 ), "AddCmoeny")) {
				PlayerData.userInfo.cMoney += 100;
			}
			if( GUI.Button( new Rect( 400, t += 50, 200, 50 ), "AddSmoeny")) {
				PlayerData.userInfo.sMoney += 100;
			}
            if (GUI.Button(new Rect(400, t += 50, 200, 50), "AddItem"))
            {
				PlayerData.inventory.AddItem( inputData, 1);
			}
			if( GUI.Button( new Rect( 400, t += 50, 200, 50 ), "EquipItem")) {
				PlayerData.curCharacter.Equip( int.Parse( inputData ) );
				PlayerData.curCharacter.CalcStat();
			}
			if( GUI.Button( new Rect( 400, t += 50, 200, 50 ), "Enchant")) {
				PlayerData.inventory.EnchantItem( int.Parse( inputData ), ( bool result ) => {} );
				PlayerData.curCharacter.CalcStat();
			}
			if( GUI.Button( new Rect( 400, t += 50, 200, 50 ), "LearnSkill")) {
				PlayerData.curCharacter.skillSystem.LearnSkill( inputData );
				PlayerData.curCharacter.CalcStat();
			}
		}

	}
}
