/*
 * Starts hidden, then each frame shows the renderer only while
 * OscillatorController.Instance.SliderActive equals Invert.
 */
using UnityEngine;

public class OscillatorMicLid : MonoBehaviour 
{
	public bool Invert;
	private Renderer rend;
	private OscillatorController oc;
	
	void Start () 
	{
		rend = renderer;
		oc = OscillatorController.Instance;	
		rend.enabled = false;
	}
	
	void Update () 
	{
		this.rend.enabled = oc.SliderActive == Invert;
	}
}
