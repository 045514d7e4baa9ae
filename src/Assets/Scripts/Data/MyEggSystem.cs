/*
 * Tracks eggs in two lists, idle and incubating, and moves an egg between them when incubation
 * starts or stops. The start time is stored as a local date string, then parsed to measure elapsed
 * minutes against a per-grade limit. Finished eggs leave the incubating list and go to a callback.
 * At most maxIncubator eggs incubate at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class MyEgg
{
	public int grade;
	public bool incubating = false;
	public string startIncubatingDate = System.DateTime.Now.ToString(); 
}	

public class MyEggSystem 
{
	public int maxIncubator = 1;

	public List<MyEgg> eggList = new List<MyEgg>();
	public List<MyEgg> eggIncubatingList = new List<MyEgg>();

	public static int EGG_MAX_GRADE = 4;

	public static float[] INCUBATING_TIME_GRADE = { // 60 * n(minute)
		5.0f,
		15.0f,
		30.0f, 
		60.0f }; 

	public MyEgg Add(int grade)
	{
		MyEgg egg = new MyEgg();
		egg.grade = grade;

		eggList.Add(egg);

		return egg;
	}

	public void CheckIncubatingTimer(System.Action<List<MyEgg>> onComplete) {

		List<MyEgg> retList = new List<MyEgg>();
		foreach(MyEgg egg in eggIncubatingList) {
						
			System.DateTime bDate = System.DateTime.Parse(egg.startIncubatingDate);
			System.TimeSpan subTime = System.DateTime.Now - bDate;

			// Grade 1 uses index 0, so a grade-2 egg finishes after more than 15 minutes; grades
			// outside 1 to 4 throw.
			if(subTime.TotalMinutes > INCUBATING_TIME_GRADE[egg.grade-1])
			{
				retList.Add(egg);
			}
		}

		// A second loop does the removal because the list cannot change while foreach walks it.
		foreach(MyEgg egg in retList) {
			eggIncubatingList.Remove(egg);
		}

		onComplete(retList);
	}

	public bool StartIncubating(int grade) {
		if(eggIncubatingList.Count >= maxIncubator)
			return false;

		foreach(MyEgg eggTemp in eggList) {
			if(eggTemp.grade == grade) {
				eggTemp.incubating = true;
				eggTemp.startIncubatingDate = System.DateTime.Now.ToString();

				// Returning right after Remove stops the foreach before it reads the changed list.
				eggList.Remove(eggTemp);
				eggIncubatingList.Add(eggTemp);
				return true;
			}
		}
		return false;
	}

	public void StopIncubating(MyEgg myEgg) {

		foreach(MyEgg eggTemp in eggIncubatingList) {
			if(eggTemp == myEgg) {
				myEgg.incubating = false;
				myEgg.startIncubatingDate = string.Empty;

				eggIncubatingList.Remove(eggTemp);
				eggList.Add(eggTemp);
				return;
			}
		}
	}

	public void RemoveEgg(MyEgg myEgg) {

		foreach(MyEgg eggTemp in eggIncubatingList) {
			if(eggTemp == myEgg) {
				eggIncubatingList.Remove(eggTemp);
				return;
			}
		}
		
	}


}
