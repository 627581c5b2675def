/*
 * Spawns a shadow from ShadowPrefab that points back to this handler, and destroys it immediately
 * when this object is destroyed.
 */
using UnityEngine;

public class ToyShadowHandler : MonoBehaviour
{
	public GameObject ShadowPrefab;
	private ToyShadow shadow;
	
	void Start ()
	{
		shadow = ((GameObject)Instantiate (ShadowPrefab)).GetComponent<ToyShadow>();
		shadow.Toy = this;
	}
	
	void OnDestroy()
	{
		if (shadow != null) DestroyImmediate(shadow.gameObject);
		shadow = null;
	}
}
