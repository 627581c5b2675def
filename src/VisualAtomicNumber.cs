/*
 * Builds an element's atomic number from digit prefabs at Start. Digits are taken least
 * significant first, each placed one Spacing further left, so they read in normal order.
 */
using UnityEngine;

public class VisualAtomicNumber : MonoBehaviour {
	
	private int atomicNumber = -1;
	public int AtomicNumber { get{ return atomicNumber; } set{ atomicNumber=value; } }
	
	public Color Color;
	public float Scale = 0.75f;
	public float Spacing = 1f;
	
	void Start()
	{
		Create();
	}
	
	private void Create()
	{	
		// For 26, digit 6 sits at offset 0 and digit 2 sits one Spacing to its left. A value of 0
		// or the default -1 skips the loop and creates no digits.
		int i = atomicNumber;
		
		int n = 0;
		while(i>0)
		{
			int digit = i % 10;
			// A digit with no prefab is skipped without advancing n, so it leaves no gap.
			if(digit>=GridComponentsHandler.Instance.NumberPrefabs.Count)
			{
				Debug.Log("No physical representation available for digit: " + digit);
				i /= 10;
				continue;
			}
			
			GameObject goDigit = (GameObject)Instantiate(GridComponentsHandler.Instance.NumberPrefabs[digit], transform.position - new Vector3(n * Spacing, 0,-2), transform.rotation);
			goDigit.transform.parent = transform;
			goDigit.transform.GetChild(0).renderer.material.SetColor("_Color",Color);
			goDigit.transform.localScale = new Vector3(Scale, Scale, Scale);
			goDigit.isStatic = true;
			
			i /= 10;
			n++;
		}
		gameObject.isStatic = true;
	}
}
