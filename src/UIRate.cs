using UnityEngine;

/// <summary>
/// A panel that UIManager shows; the scene wires its buttons.
/// </summary>
public class UIRate : MonoBehaviour
{
}
