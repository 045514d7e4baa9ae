/*
 * Button handler that opens the pause dialog through its static Show.
 */
using UnityEngine;

public class UI_PauseBtnEvent : MonoBehaviour
{
	void	   Pause()
	{
		UI_DLG_Pause.Show();
	}
}
