using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One WaitForSeconds per duration, made once and handed out again.
/// </summary>
public static class Yielders
{
    private static Dictionary<float, WaitForSeconds> m_Waits = new Dictionary<float, WaitForSeconds>();

    public static WaitForSeconds Get(float seconds)
    {
        WaitForSeconds wait;
        if (!m_Waits.TryGetValue(seconds, out wait))
        {
            wait = new WaitForSeconds(seconds);
            m_Waits.Add(seconds, wait);
        }
        return wait;
    }
}
