using UnityEngine;

/// <summary>
/// Names an element on an object: its atomic number and symbol.
/// </summary>
public class ElementDescription : MonoBehaviour
{
	public int atomicNumber;
	public string symbol;
}
