using UnityEngine;

/// <summary>
/// Plays and stops every particle system under this object together.
/// </summary>
public class EffectGroup : MonoBehaviour
{
	public void Play()
	{
		foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>())
		{
			ps.Play();
		}
	}
	
	public void Stop()
	{
		foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>())
		{
			ps.Stop();
		}
	}
}
