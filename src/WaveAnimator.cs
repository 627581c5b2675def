using UnityEngine;

public class WaveAnimator : MonoBehaviour {
	
	public Vector3 waveAmount;
	public float speed;
	
	private Vector3 orgPosition;
	private Transform trans;
	
	private float timer;
	
	// Use this for initialization
	void Start () {
		trans = gameObject.transform;
		orgPosition = trans.localPosition;	
	}
	
	// Update is called once per frame
	void Update () {
		timer+=Time.deltaTime;
		// Swings around the start position by ±waveAmount, with a period of 2π/speed seconds.
		trans.localPosition = orgPosition + waveAmount * Mathf.Sin(timer*speed);
	}
}
