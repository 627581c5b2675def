/*
 * Rocks the object about its z axis on a sine wave, keeping its x and y angles; the random start
 * phase puts several copies out of step.
 */
using UnityEngine;

public class BopAnimation : MonoBehaviour
{
	public float speed = 5;
	public float bopAmount = 10;
	
	private float timer;
	private Transform trans;
	private float startRotation;
	
	private void Start()
	{
		trans = transform;
		timer = UnityEngine.Random.Range(0, Mathf.PI);
	}
	
	private void Update()
	{
		timer += Time.deltaTime * speed;
		Vector3 euler = trans.rotation.eulerAngles;
		euler.z = Mathf.Sin(timer) * bopAmount;
		trans.rotation = Quaternion.Euler(euler);
	}
}
