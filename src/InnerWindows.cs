using UnityEngine;

/// <summary>
/// Inner windows.
/// </summary>
[System.Serializable]
public class InnerWindows {
	/// <summary>
	/// The name of the root.
	/// </summary>
	public string RootName;
	/// <summary>
	/// The window.
	/// </summary>
	public GameObject Window;
}
