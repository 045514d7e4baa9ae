// Stand-in for the SpriteManager 2 PackedSprite plug-in component (not served): nothing is drawn, so its animations do nothing.
using UnityEngine;

public class PackedSprite : MonoBehaviour
{
	public void PlayAnim(string name)
	{
	}

	public void StopAnim()
	{
	}
}
