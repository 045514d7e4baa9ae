using UnityEngine;

// Sits on the UI's font : picks the font of the phone's country.
public class NGUI_FontLocalization : MonoBehaviour {

	public UIFont	font_kr;
	public UIFont	font_jp;
	public UIFont	font_cn;
	public UIFont	font_en;

	public UIFont	font;	// the font in use

	public void SetFont( string country ) {
		country = country.ToLower();

		font = font_en;
		if ( country == "kr" ) {
			font = font_kr;
		} else if ( country == "jp" ) {
			font = font_jp;
		} else if ( country == "cn" ) {
			font = font_cn;
		}
	}
}
