/*
 * Shows a loading screen before the in-game scene: Start first turns on only the NPC that matches
 * the selected stage category. It then frees memory, waits half a second, and starts loading
 * "_Scene_InGame" once the fade-in callback runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class LoadingScene : MonoBehaviour {
	
	/// <summary>
	/// Indexed by stage category minus one, so category 1 shows element 0.
	/// </summary>
	[SerializeField] private GameObject[] actNpcList;
	
	
	
	// Use this for initialization
	IEnumerator Start () {
	
		SetNpc();
		
		// Collects garbage and unloads unused assets before the next scene is loaded.
		GC.Collect();
		Resources.UnloadUnusedAssets();
		
		yield return new WaitForSeconds(0.5f);
		
		ScreenFadeInOut.FadeIn(0.5f, Color.black, ()=>
		{
			Application.LoadLevelAsync("_Scene_InGame");
		});
			
	}
	
	private void SetNpc()
	{
		foreach(GameObject npc in actNpcList)
		{
			npc.SetActive(false);
		}
		
		// Worked example: a STAGE_CATEGORY of 3 activates actNpcList[2], if the array holds at
		// least three entries.
		if(UI_DLG_StartGame.STAGE_CATEGORY > -1)
		{
			if(actNpcList.Length > (UI_DLG_StartGame.STAGE_CATEGORY - 1))
			{
				GameObject npc = actNpcList[UI_DLG_StartGame.STAGE_CATEGORY - 1];
				if(null != npc) npc.SetActive(true);				
			}		
		}
	}
}
