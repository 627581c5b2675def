/*
 * Counts down LifeTime seconds from Start, exposes the remainder as TimeLeft, and deactivates the
 * object at zero.
 */
using UnityEngine;
public class KillTimer : MonoBehaviour
{
	public float TimeLeft{
		get{
			return life;
		}
	}
	public float LifeTime=20;
	float life;
	void Start()
	{
		life=LifeTime;
	}

	void Update()
	{
		life-=Time.deltaTime;
		if(life<=0)
			gameObject.SetActive(false);
	}
}
