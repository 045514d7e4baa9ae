// Stand-in for the SpriteManager 2 PackedSprite plug-in component (not served): keeps the animation playing; nothing is drawn.
using UnityEngine;

public class PackedSprite : MonoBehaviour
{
	public string curAnim;
	public bool animating;

	public void PlayAnim(string name)
	{
		curAnim = name;
		animating = true;
	}

	public void StopAnim()
	{
		animating = false;
	}
}
