using UnityEngine;

/// <summary>
/// Shake component that CameraManager adds to the main camera and exposes as Shake. No code
/// starts a shake, so it holds no behaviour of its own.
/// </summary>
public class CameraShake : MonoBehaviour
{
}
