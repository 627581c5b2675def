/*
 * A ScriptableObject asset holds the element table, and each PTElement is a serializable record. A
 * record stores the element's tile position in Pos and the indices of its four neighbours.
 */
using UnityEngine;

public class PTDataBase : ScriptableObject
{
	public int EntryCount;
	public PTElement[] Elements;
}

[System.Serializable]
public class PTElement
{
	public string name;
	public string symbol;
	public int atomicNumber;

	//Attributes
	public bool IsMagnetic = false;
	public bool IsRadioactive = false;
	public bool isCorrosive = false;

	public int x;
	public int y;
	
	public Vector3 Pos;
	
	/// <summary>
	/// CheckPositionForEvolved treats -1 as no neighbour.
	/// </summary>
	public int Down;
	public int Up;
	public int Left;
	public int Right;

	/// <summary>
	/// Returns true when at least one of the three attribute flags is set.
	/// </summary>
	internal bool GotAttribute ()
	{
		return IsMagnetic || IsRadioactive || isCorrosive;
	}
}
