using UnityEngine;
using System.Collections;

// The in-game background: the five lanes, the scrolling layers and their tint.
public class BGManager : MonoBehaviour
{
    public static BGManager instance;

    // the five lanes, top to bottom
    public Transform[] posList;

    // background layers: scroll left with the game speed, wrap after loopWidth
    public Renderer[] layers;
    public float scrollSpeed = 10.0f;
    public float loopWidth = 20.0f;

    public Color currentColor = Color.white;

    bool scrolling = false;

    void Awake()
    {
        instance = this;
    }

    public void StartScrolling()
    {
        scrolling = true;
    }

    public void StopScrolling()
    {
        scrolling = false;
    }

    public void ChangeColor(Color color)
    {
        currentColor = color;
        foreach (Renderer layer in layers)
        {
            layer.material.color = color;
        }
    }

    void Update()
    {
        if (!scrolling)
            return;

        float move = Time.deltaTime * scrollSpeed * GameManager.instance.gameSpeed;
        foreach (Renderer layer in layers)
        {
            Vector3 pos = layer.transform.localPosition;
            pos.x -= move;
            if (pos.x < -loopWidth)
                pos.x += loopWidth;
            layer.transform.localPosition = pos;
        }
    }
}
