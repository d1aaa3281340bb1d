using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A fixed pool of inactive copies of a prefab under a parent. Get hands out one that is not in
/// use (the caller activates it), or null when all of them are.
/// </summary>
public class GOStack
{
    List<GameObject> items = new List<GameObject>();

    public GOStack(GameObject prefab, int count, GameObject parent)
    {
        if (prefab == null)
            return;

        for (int i = 0; i < count; i++)
        {
            GameObject go = Object.Instantiate(prefab);
            go.SetActive(false);
            go.transform.SetParent(parent.transform);
            items.Add(go);
        }
    }

    public GameObject Get()
    {
        foreach (GameObject go in items)
        {
            if (go != null && !go.activeSelf)
                return go;
        }
        return null;
    }
}
