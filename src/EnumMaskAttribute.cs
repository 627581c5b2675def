/*
 * Inspector attribute holding an enum's names, plus a lookup from a name to its position.
 */
using UnityEngine;
using System;

public class EnumMaskAttribute : PropertyAttribute
{
	public string[] names;
	
	public EnumMaskAttribute(Type enumType)
	{
		names = Enum.GetNames(enumType);
	}
	
	/// <summary>
	/// Returns the name's index in Enum.GetNames order, or -1 when no name matches exactly.
	/// </summary>
	public static int GetEnumIndex(string enumAsString, Type enumType)
	{
		int index = 0;
		foreach (string x in Enum.GetNames(enumType))
		{
			if (x.CompareTo(enumAsString) == 0) return index;
			index++;
		}
		return -1;
	}
	
}
