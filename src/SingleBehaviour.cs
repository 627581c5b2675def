/*
 * Instance points to the most recently enabled T and becomes null when any instance disables.
 */
using UnityEngine;

public class SingleBehaviour<T> : MonoBehaviour where T:MonoBehaviour
{

	static T _instance;
	public static T Instance {get{return _instance;}}

	protected void OnEnable (){
		_instance = this as T;
	}
	
	protected void OnDisable (){
		_instance = null;
	}
}
