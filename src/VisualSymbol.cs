/*
 * Spells the element symbol at Start from letter prefabs whose names equal each character. Letters
 * run rightwards by Spacing, and the object can then shift left for right alignment.
 */
using UnityEngine;

public class VisualSymbol : MonoBehaviour {
	
	private string symbolName = string.Empty;
	public string SymbolName { get{ return symbolName; } set{symbolName = value;} }
	
	public Color Color;
	public bool rightAligned = false;
	public float Scale = 0.75f;
	public float Spacing = 1f;

	void Start()
	{
		Create();
	}
	
	private void Create()
	{	
		int n = 0;
		
		foreach (char c in symbolName)
		{
			// The name match is exact and case-sensitive, so a symbol such as Fe needs prefabs
			// named F and e.
			GameObject goLetter = GridComponentsHandler.Instance.LetterPrefabs.Find(g => g.name == c.ToString());
			// A character without a prefab is skipped without advancing n, so it leaves no gap.
			if(!goLetter)
			{
				Debug.Log("No physical representation available for letter: " + c);
				continue;
			}
			GameObject go = (GameObject)Instantiate(goLetter, transform.position + new Vector3(n * Spacing,0,2), transform.rotation);
			go.transform.GetChild(0).renderer.material.SetColor("_Color",Color);
			go.transform.parent = transform;
			go.transform.localScale = new Vector3(Scale, Scale, Scale);
			go.isStatic = true;
			
			n ++;
		}
		gameObject.isStatic = true;
		
		// The shift is the full n*Spacing, so with two letters at Spacing 1 the object moves 2
		// units left.
		if(rightAligned) transform.position -= Vector3.right * n * Spacing;
	}
}
