/*
 * Keeps a static list of enabled instances per T: OnEnable adds, OnDisable removes, and Instances
 * creates the list lazily.
 */
using UnityEngine;
using System.Collections.Generic;

public class MultiBehaviour<T> : MonoBehaviour where T:MonoBehaviour
{
	static List<T> _instances;
	public static List<T> Instances {
		get {
			if(_instances == null)
				_instances = new List<T>();
			return _instances;
		}
	}
	
	protected void OnEnable () {
		if(_instances == null)
			_instances = new List<T>();
		// A component that is not a T is added as null.
		_instances.Add(this as T);
	}
	
	protected void OnDisable () {
		_instances.Remove(this as T);
	}
}
