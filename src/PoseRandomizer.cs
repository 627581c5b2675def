/*
 * Picks a random allowed clip from the given names, starts the face animation partway through it,
 * and sometimes tilts the main camera slightly.
 */
using UnityEngine;
using System.Collections.Generic;

public class PoseRandomizer : SingleBehaviour<PoseRandomizer>
{
	public string[] unwantedAnimations;
	public void RandomizeBlobPose(List<string> animationClipNames)
	{
		
		// Unwanted animations are never chosen. The integer Random.Range excludes its maximum, so
		// every index is valid. An empty list throws here.
		List<string> wantedClipNames = animationClipNames.FindAll(n => System.Array.IndexOf(unwantedAnimations, n) < 0);
		int randAnimationIndex = Random.Range(0, wantedClipNames.Count);
		string randAnimationName = wantedClipNames[randAnimationIndex];
		
		AnimationClip randAnimationClip = BlobFaceController.Instance.BlobFaceAnimation.GetClip(randAnimationName);
		
		if(randAnimationClip)
		{
			// Starts between 20% and 80% of the clip, so a 2-second clip starts between 0.4 and
			// 1.6 seconds.
			float animStartTime = Random.Range(0.2f,0.8f)*randAnimationClip.length;
			BlobFaceController.Instance.ForcePlayAnimationAtTime(randAnimationClip.name, animStartTime);
			Debug.Log("forcing animation to "+randAnimationClip.name+" at "+animStartTime);
		}
		
		// The integer range yields 0 to 3, so one call in four tilts. Random.Range(0,2) yields 0
		// or 1, which makes the sign -1 or 1 for a 3-degree tilt either way.
		if(Random.Range(0,4) == 0)
		{
			float camra = 3;
			camra *= Random.Range(0,2)*2-1;
			Camera.main.transform.localRotation = Quaternion.Euler(0,0,camra);
		}
		else
		{
			Camera.main.transform.localRotation = Quaternion.identity;
		}
	}
}
