using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each object is either queued inactive in objectList or handed out and tracked in popObjectList.
/// </summary>
[AddComponentMenu("Game/Util/InstanciatePool")]
public class InstanciatePool
{
    /// <summary>
    /// The object model will be copy.
    /// </summary>
    public GameObject prefabObject;

    // 재사용이 가능한 Object list
    private Queue<GameObject> objectList = new Queue<GameObject>();

    // 재사용 불가능한 object list (꺼낸 상태)
    private List<GameObject> popObjectList = new List<GameObject>();

    /// <summary>
    /// Reserve the specified nSize to instantiate our object at startup.
    /// </summary>
    /// <param name='nSize'>
    /// Reserve Size.
    /// </param>
    public void Reserve(int nSize)
    {
        if (null == prefabObject)
        {
            Debug.LogError("[InstanciatePool] prefabObject is NULL");
            return;
        }

        // nSize of zero or less creates nothing.
        for (int i = 0; i < nSize; ++i)
        {
            GameObject go = Object.Instantiate(prefabObject) as GameObject;
            go.SetActiveRecursively(false);
            objectList.Enqueue(go);
        }
    }

    /// <summary>
    /// Takes an object from the pool and enables it.
    /// </summary>
    public GameObject Instanciate()
    {
        if (null == prefabObject)
        {
            Debug.LogError("[InstanciatePool] prefabObject is NULL");
            return null;
        }

        // 큐 사이즈가 0 이하가 되었다면, 하나 생성해 놓는다.
        if (objectList.Count <= 0)
        {
            GameObject go = Object.Instantiate(prefabObject) as GameObject;
            go.SetActiveRecursively(false);
            objectList.Enqueue(go);
        }

        // 오브젝트 리스트에서 하나를 꺼낸다.
        GameObject obj = objectList.Dequeue();

        // Enable the game object.
        obj.SetActiveRecursively(true);

        // 파괴될때까지 popObjectList에서 관리하도록 한다.
        popObjectList.Add(obj);

        return obj;
    }

    /// <summary>
    /// Disables all objects and returns them to the pool.
    /// </summary>
    public void DestoryAll()
    {
        // Every handed-out object is deactivated and queued again. Callers must drop their
        // references.
        foreach (GameObject go in objectList)
        {
            go.SetActiveRecursively(false);
        }

        foreach (GameObject go in popObjectList)
        {
            go.SetActiveRecursively(false);
            objectList.Enqueue(go);
        }

        popObjectList.Clear();
    }

    /// <summary>
    /// Return each object only once. A second call queues it again, and it could then be handed out
    /// twice.
    /// </summary>
    public void Destroy(GameObject obj)
    {
        obj.SetActiveRecursively(false);
        objectList.Enqueue(obj);

        popObjectList.Remove(obj);
    }

    /// <summary>
    /// Raises the destroy event.
    /// Destroy All objectList.
    /// </summary>
    private void OnDestroy()
    {
        // Only queued objects are destroyed. Objects still handed out are left alone.
        foreach (GameObject go in objectList)
        {
            Object.Destroy(go);
        }

        objectList.Clear();
    }
}
