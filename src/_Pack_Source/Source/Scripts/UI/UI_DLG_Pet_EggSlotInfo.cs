/*
 * Drives one incubating-egg slot. Create derives the egg's item record from its grade, fills the
 * sprite and name, and starts a once-per-second countdown to hatching. Hatching early costs one
 * cMoney: it adds a random pet of the egg's grade, removes the egg, saves, and asks the pet dialog
 * to rebuild every slot.
 */
using UnityEngine;
using System.Collections;

public class UI_DLG_Pet_EggSlotInfo : MonoBehaviour
{
	public UISlicedSprite	control_egg;
	public UILabel control_eggName;
	public UILabel control_eggBirthTime;
	
	private MyEgg			eggInfo;
	private Data_ITEM		itemData;
	
	public void OnBirthDirect_Press()
	{
		// 보유량이 부족할 경우
		if ( PlayerData.userInfo.cMoney < 1 )
		{
			NGUI_MessagePopup.ShowByTable( NGUI_MessagePopup.TYPE.MB_YESNO, "IDS_NOT_ENOUGH_CMONEY", false,
				delegate( bool bRet )
				{
					if ( bRet )
					{
						UI_DLG_Charge_CMoney.Show();
					}
				});
			return;
		}
		
		// 소비 한다.
		PlayerData.userInfo.cMoney--;
		
		// Pet added and egg removed before the save, so both changes are stored together; the
		// rebuild that follows replaces this slot.
		PlayerData.petSystem.AddPetRandom( eggInfo.grade );
		PlayerData.eggSystem.RemoveEgg( eggInfo );
		
		PlayerData.SavePlayerInfo();
		
		// 성공했어요
		NGUI_MessagePopup.ShowByTable( NGUI_MessagePopup.TYPE.MB_YES, "IDS_PET_BIRTH_SUCCESS", true );
		
		// 갱신 한다.
		UI_DLG_Pet.instance.UpdateAllSlot();
		
	}
	
	public void Start()
	{
	}
	
	public void Create( MyEgg _eggInfo )
	{
		eggInfo = _eggInfo;
		
		// 등급에 따른 알템을 가져온다.
		int id = 30000 + eggInfo.grade; // EGG의 ID 찾아주는 방식
		if ( false == DataManager.TABLE_ITEM.ContainsKey( id ) )
		{
			Debug.LogError( "DLG_PET_EGGSLOTINFO ERROR id " + id.ToString() );
			return;		
		}
		
		itemData = DataManager.TABLE_ITEM[30000 + eggInfo.grade];
		
		// 알 데이터에 따른 UI 갱신
		UpdateUI();
		
		// 시간체크 코루틴
		StopCoroutine( "TimeCheck" );
		StartCoroutine( "TimeCheck" );
	}
	
	// 알 데이터에 따른 UI 갱신
	private void UpdateUI()
	{
		// 등급 이름
		control_egg.spriteName = "egg_grade" + eggInfo.grade.ToString();
		control_egg.GetComponent<iTweenEvent>().Play();
		
		control_eggName.text = DataManager.GetString( "IDS_ITEMNAME_" + itemData.id.ToString() );
		
		// 부화할 시간 체크
		UpdateTime();
	}
	
	public void UpdateTime()
	{
		// 부화까지 시간을 계산
		System.TimeSpan elapsedTime = System.DateTime.Now - System.DateTime.Parse( eggInfo.startIncubatingDate );
		// The table is indexed by grade minus one, so grade 1 uses the first entry.
		float incubatingMinutes = MyEggSystem.INCUBATING_TIME_GRADE[eggInfo.grade-1];
		
		// 남은 시간을 계산
		System.TimeSpan incubatingTime = System.TimeSpan.FromMinutes( incubatingMinutes );
		System.TimeSpan remainTime = incubatingTime - elapsedTime;
		// Once the incubation time has passed, the remaining time is held at zero so the display
		// reads 00:00:00.
		if ( remainTime < System.TimeSpan.Zero ) remainTime = System.TimeSpan.Zero;
		
		// 표시
		StringMerge strTime = new StringMerge();
		// Each field is zero-padded to two digits. Example: 1h 5m 9s shows as "01:05:09". Hours
		// come from TotalHours, so 125 hours shows as "125".
		strTime += ((int)remainTime.TotalHours / 10).ToString();
		strTime += ((int)remainTime.TotalHours % 10).ToString();
		strTime += ":";
		strTime += (remainTime.Minutes / 10).ToString();
		strTime += (remainTime.Minutes % 10).ToString();
		strTime += ":";
		strTime += (remainTime.Seconds / 10).ToString();
		strTime += (remainTime.Seconds % 10).ToString();
		
		control_eggBirthTime.text = strTime.text;
	}
	
	private IEnumerator TimeCheck()
	{
		// Loops until the coroutine is stopped or the object is destroyed, for example by the pet
		// dialog's rebuild.
		while ( true )
		{
			UpdateTime();
			yield return new WaitForSeconds( 1.0f );
		}
	}

}
