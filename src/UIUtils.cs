using UnityEngine;

public class UIUtils {

	/// <summary>
	/// Loads the named prefab from Resources, keeps its instance across scene loads and sets
	/// instance to its T component.
	/// </summary>
	public static void LoadPrefab<T> (ref T instance, string name) where T : Component
	{
		GameObject obj = (GameObject)Object.Instantiate (Resources.Load (name), Vector3.zero, Quaternion.identity);
		Object.DontDestroyOnLoad (obj);
		instance = obj.GetComponent<T> ();
	}
}
