using UnityEngine;
using System.Collections.Generic;

// The game's message box: one in each scene, one message at a time, the others wait their turn.
public class NGUI_MessagePopup : MonoBehaviour {

	public enum TYPE { MB_YES, MB_YESNO }

	public delegate void OnCloseDelegate( bool yes );

	public UILabel		text_control;
	public UILabel		priceText_control;
	public UISprite		priceIcon_control;
	public GameObject	yesButton_control;
	public GameObject	noButton_control;

	public static NGUI_MessagePopup instance;

	class Message {
		public TYPE type;
		public string text;
		public string moneyType;	// null : no price
		public int price;
		public OnCloseDelegate onClose;
	}

	Message current = null;
	Queue<Message> waiting = new Queue<Message>();

	void Awake() {
		instance = this;
		gameObject.SetActive( false );
	}

	// immediately : shown at once, even over the one showing (as a result from inside its delegate); else it waits its turn
	public static void ShowByTable( TYPE type, string stringId, bool immediately = false, OnCloseDelegate onClose = null ) {
		ShowByString( type, DataManager.GetString( stringId ), immediately, onClose );
	}

	public static void ShowByString( TYPE type, string text, bool immediately, OnCloseDelegate onClose ) {
		Show( type, text, null, 0, immediately, onClose );
	}

	public static void ShowBuy( string msg, string moneyType, int price, OnCloseDelegate onClose ) {
		Show( TYPE.MB_YESNO, msg, moneyType, price, false, onClose );
	}

	public static void ShowBuyItem( string msg, Data_ITEM itemData, OnCloseDelegate onClose ) {
		if ( itemData.price_gMoney > 0 ) {
			ShowBuy( msg, "gMoney", itemData.price_gMoney, onClose );
		} else if ( itemData.price_cMoney > 0 ) {
			ShowBuy( msg, "cMoney", itemData.price_cMoney, onClose );
		} else {
			ShowBuy( msg, "sMoney", itemData.price_sMoney, onClose );
		}
	}

	public static void ShowLearnSkill( string msg, Data_SKILL skillData, OnCloseDelegate onClose ) {
		ShowBuy( msg, "gMoney", skillData.price, onClose );
	}

	public static void ShowEnchantItem( string msg, Data_ITEM_ENCHANT enchantData, OnCloseDelegate onClose ) {
		if ( enchantData.price_cMoney > 0 ) {
			ShowBuy( msg, "cMoney", enchantData.price_cMoney, onClose );
		} else {
			ShowBuy( msg, "gMoney", enchantData.price_gMoney, onClose );
		}
	}

	// the next waiting message, at once
	public static void ShowNext() {
		if ( instance.waiting.Count > 0 ) {
			instance.Open( instance.waiting.Dequeue() );
		}
	}

	static void Show( TYPE type, string text, string moneyType, int price, bool immediately, OnCloseDelegate onClose ) {
		Message m = new Message();
		m.type = type;
		m.text = text;
		m.moneyType = moneyType;
		m.price = price;
		m.onClose = onClose;

		if ( immediately || instance.current == null ) {
			instance.Open( m );
		} else {
			instance.waiting.Enqueue( m );
		}
	}

	void Open( Message m ) {
		current = m;
		gameObject.SetActive( true );

		text_control.text = m.text;

		bool hasPrice = m.moneyType != null;
		priceText_control.gameObject.SetActive( hasPrice );
		priceIcon_control.gameObject.SetActive( hasPrice );
		if ( hasPrice ) {
			priceIcon_control.spriteName = m.moneyType;
			priceText_control.text = string.Format( "{0:#,##0}", m.price );
		}

		yesButton_control.SetActive( true );
		noButton_control.SetActive( m.type == TYPE.MB_YESNO );
	}

	public void OnYes() {
		Close( true );
	}

	public void OnNo() {
		Close( false );
	}

	// it still shows while its delegate runs, so what the delegate asks for waits (or comes at once, see ShowNext)
	void Close( bool yes ) {
		Message closing = current;
		if ( closing.onClose != null ) {
			closing.onClose( yes );
		}

		if ( current != closing ) {
			return;	// the delegate brought up another one
		}

		current = null;
		gameObject.SetActive( false );
		ShowNext();
	}
}
