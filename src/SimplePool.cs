using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps despawned objects by prefab name and hands them out again before making new ones from the
/// prefab that Resources holds under that name.
/// </summary>
public static class SimplePool
{
    private static Dictionary<string, Stack<GameObject>> m_Pools = new Dictionary<string, Stack<GameObject>>();

    public static GameObject Spawn(string name, Vector3 pos, Quaternion rot)
    {
        Stack<GameObject> pool;
        if (m_Pools.TryGetValue(name, out pool))
        {
            while (pool.Count > 0)
            {
                GameObject go = pool.Pop();
                // Objects of a scene that was unloaded are gone and are skipped.
                if (go)
                {
                    go.transform.position = pos;
                    go.transform.rotation = rot;
                    go.SetActive(true);
                    return go;
                }
            }
        }
        GameObject obj = GameObject.Instantiate(Resources.Load(name) as GameObject, pos, rot);
        obj.name = name;
        return obj;
    }

    public static void Despawn(GameObject go)
    {
        go.SetActive(false);
        if (!m_Pools.ContainsKey(go.name))
        {
            m_Pools.Add(go.name, new Stack<GameObject>());
        }
        m_Pools[go.name].Push(go);
    }
}
