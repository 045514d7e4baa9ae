/*
 * Shows the current job's character name and story. Awake hides the dialog. Show makes it visible,
 * plays a punch-scale animation, and fills both labels through UpdateUI.
 */
using UnityEngine;

public class UI_DLG_Story : MonoBehaviour {
	
	public static UI_DLG_Story instance;
	
	public UILabel characterName_control;
	public UILabel characterStory_control;
	
	void Awake() {
		instance = this;
		transform.localPosition = Vector3.zero;
		
		gameObject.SetActiveRecursively(false);
	}
	
	
	public void Show() {
		gameObject.SetActiveRecursively(true);
		
		iTween.PunchScale(this.gameObject,new Vector3(0.5f,0.1f,0),1.300f);
		
		UpdateUI();
	}
	
	public void Hide() {
		gameObject.SetActiveRecursively(false);
	}	
		
	private void OnClose() {
		Hide();
	}
	
	public void UpdateUI() {
		int job = PlayerData.curCharacter.job;
		// Keys are built from the job number; job 2 reads "IDS_CHARACTER_NAME_JOB_2" and
		// "IDS_CHARACTER_STORY_JOB_2".
		characterName_control.text = DataManager.GetString("IDS_CHARACTER_NAME_JOB_" + job.ToString());
		characterStory_control.text = DataManager.GetString("IDS_CHARACTER_STORY_JOB_" + job.ToString());	
	}
	
}
