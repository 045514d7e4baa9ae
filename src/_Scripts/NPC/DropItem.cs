/*
 * Moves a dropped pickup: Initialize strips components it can't use, tosses it toward a landing
 * height and fades it in, then Update scrolls it left each frame by the shared drop speed and game
 * speed until it passes the scroll end and is handed back to DropItemGenerator. SetScrollMove
 * pauses or resumes that scroll, and OnItemGet ends pickup by disabling the collider and fading
 * out.
 */
using UnityEngine;

public class DropItem : MonoBehaviour
{
	//--------------------
	// public member
	//--------------------
	public DropItemGenerator.Type	dropItemType;
	
	//--------------------
	// private member
	//--------------------
    bool init;
	bool scroll;
	
	//--------------------
	// property
	//--------------------	
    public int objPoolID
    {
        get
        {
            // The enum's integer value doubles as the pool id, one pool per item type.
            return (int)dropItemType;
        }
    }
	
	//--------------------
	// 초기화
	//--------------------
    public void Initialize(float movePosX, float targetPosY)
    {
        // 코인 프리펩도 매직 미러와 같기에 그냥 쓸수 없는 컴포넌트들을 제거해줘야 한다.
        Destroy (GetComponent<SmoothMoveToTarget>());        
        gameObject.GetComponent<PackedSprite>().StopAnim();        
        Destroy (gameObject.GetComponent<iTween>());


        // 떨어지는 위치에 대한 연산        
        float moveY = targetPosY - transform.position.y;
		
		// 스티밍때문에 추가
		movePosX = Mathf.Min(movePosX, 6);
		
        // move		
        iTween.MoveAdd( gameObject , new Vector3(movePosX, moveY, 0), 1.0f );
        // appear
        iTween.FadeTo( gameObject , 1.0f, 0.5f);
		
		// Update scrolls only while both flags are true.
		init = true;
		scroll = true;

        collider.enabled = true;
    }
	
	//--------------------
	// Update
	//--------------------
	void Update()
	{
		if(!init || !scroll){
			return;
		}
		
		Vector3 pos = transform.position;
		// With speed 2, gameSpeed 1.5 and a 0.02-second frame, the item moves 0.06 units left.
		pos.x -= Time.deltaTime * DropItemGenerator.instance.speed * GameManager.instance.gameSpeed;
		transform.position = pos;
		
		if(pos.x < GameManager.instance.scrollEndPosition){
            // Clearing init first keeps later frames from returning the item a second time.
            init = false;
			DropItemGenerator.instance.OnDropItemDestroy(this);
		}
	}	

	//---------------------	
	// 스크롤 이동 초기화
	//---------------------	
	public void SetScrollMove(bool bEnable){
		scroll = bEnable;
	}

    //--------------------
    // 아이템이 얻어 졌을때
    //--------------------
    public void OnItemGet()
    {
        // Turning the collider off keeps the item from being collected again while it fades out.
        collider.enabled = false;
        gameObject.GetComponent<PackedSprite>().PlayAnim("itemGet");
        iTween.FadeTo(gameObject, 0.0f, 0.5f);
    }

}
