using UnityEngine;

/// <summary>
/// Serializable so a pair of bounds can be edited in the Inspector; nothing enforces Minimum ≤
/// Maximum.
/// </summary>
[System.Serializable]
public class MinMax
{
    /// <summary>
    /// The minimum value.
    /// </summary>
    public float Minimum;

    /// <summary>
    /// The maximum value.
    /// </summary>
    public float Maximum;
}
