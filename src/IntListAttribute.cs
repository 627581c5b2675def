/*
 * Inspector attribute pairing display names with int values by array index.
 */
using UnityEngine;

public class IntListAttribute : PropertyAttribute
{
	public string[] Names;
	public int[] Values;
	
	public IntListAttribute(string[] names, int[] values)
	{
		this.Names = names;
		this.Values = values;
	}
}
