// Stand-in for the NGUI plug-in's widgets (not served): components that hold their state; nothing is drawn.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
}

public class UISprite : MonoBehaviour
{
	public string spriteName = "";
	public Color color = Color.white;
}

public class UISlicedSprite : UISprite
{
}

public class UISlider : MonoBehaviour
{
	float value = 1f;

	public float sliderValue { get { return value; } set { this.value = Mathf.Clamp(value, 0f, 1f); } }
}

// Reposition lays the active children out in a column, one cell apart.
public class UIGrid : MonoBehaviour
{
	public float cellHeight = 200f;

	public void Reposition()
	{
		int i = 0;
		for (int c = 0; c < transform.childCount; c++)
		{
			Transform t = transform.GetChild(c);
			if (!t.gameObject.activeSelf)
				continue;
			t.localPosition = new Vector3(0f, -i * cellHeight, t.localPosition.z);
			i++;
		}
	}
}

public class UICheckbox : MonoBehaviour
{
	public bool startsChecked = true;
}

public class UITexture : MonoBehaviour
{
}

public class UIFont : MonoBehaviour
{
}

public class UIPanel : MonoBehaviour
{
}
