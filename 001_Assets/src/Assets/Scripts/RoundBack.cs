using UnityEngine;

/// <summary>
/// ラウンドの背景
/// </summary>
public class RoundBack : MonoBehaviour
{

    /// <summary>
    /// Awake
    /// </summary>
    private void Awake()
    {
    }
}
