using UnityEngine;

public static class ComponentExtensions
{
	/// <summary>
	/// GetComponentInChildren that logs an error when nothing is found.
	/// </summary>
	public static T GetRequiredComponentInChildren<T>(this Component component) where T : Component
	{
		T found = component.GetComponentInChildren<T>();
		if (found == null) Debug.LogError(component.name + " needs a " + typeof(T).Name + " in its children");
		return found;
	}
	
	/// <summary>
	/// GetComponentsInChildren that logs an error when nothing is found.
	/// </summary>
	public static T[] GetRequiredComponentsInChildren<T>(this Component component) where T : Component
	{
		T[] found = component.GetComponentsInChildren<T>();
		if (found.Length == 0) Debug.LogError(component.name + " needs a " + typeof(T).Name + " in its children");
		return found;
	}
	
	public static T GetOrAddComponent<T>(this Component component) where T : Component
	{
		T found = component.GetComponent<T>();
		return found != null ? found : component.gameObject.AddComponent<T>();
	}
}
