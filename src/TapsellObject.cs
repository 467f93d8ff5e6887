/*
 * Each construction creates a new GameObject that survives scene loads and carries a
 * TapsellWrapper component.
 */
using UnityEngine;
public class TapsellObject
{
	public TapsellWrapper wrapper;
	public GameObject gameObject;
	public TapsellObject(){
        gameObject = new GameObject("TapsellObject");
        MonoBehaviour.DontDestroyOnLoad(gameObject);
		wrapper = gameObject.AddComponent<TapsellWrapper>();
	}
}
