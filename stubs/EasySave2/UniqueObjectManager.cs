// Stand-in for Easy Save 2's example UniqueObjectManager: keeps the prefabs that may be spawned, the
// objects already in the scene, and the objects it has spawned, so they can be saved and restored.
using System.Collections.Generic;
using UnityEngine;

public static class UniqueObjectManager
{
    /// <summary>Prefabs that InstantiatePrefab can spawn, looked up by name (a scene's inspector fills it; here only
    /// a caller that uses UniqueGameLogic does).</summary>
    public static GameObject[] Prefabs = new GameObject[0];
    /// <summary>Objects placed in the scene itself (filled as Prefabs is).</summary>
    public static GameObject[] SceneObjects = new GameObject[0];

    static readonly List<GameObject> created = new List<GameObject>();

    /// <summary>Spawned objects still alive, in spawn order.</summary>
    public static List<GameObject> CreatedObjects
    {
        get { created.RemoveAll(go => go == null); return created; }
    }

    public static GameObject InstantiatePrefab(string prefabName, Vector3 position, Quaternion rotation)
    {
        foreach (GameObject prefab in Prefabs)
        {
            if (prefab.name != prefabName) continue;
            GameObject go = Object.Instantiate(prefab, position, rotation);
            created.Add(go);
            return go;
        }
        Debug.LogError("UniqueObjectManager: no prefab named " + prefabName);
        return null;
    }

    public static void DestroyObject(GameObject go)
    {
        created.Remove(go);
        Object.Destroy(go);
    }
}
