using UnityEngine;
using System.Text;

/// <summary>
/// Writes text into a TextMesh, wrapped at word breaks so no line is wider than size (world
/// units), each character taken as charWidth times the mesh's character size.
/// </summary>
public class TextBox : MonoBehaviour
{
	public TextMesh textMesh;
	public float size = 4f;
	public float charWidth = 0.5f;
	
	public void SetText(string text)
	{
		int maxChars = Mathf.Max(1, Mathf.FloorToInt(size / (charWidth * textMesh.characterSize)));
		StringBuilder result = new StringBuilder();
		int lineLength = 0;
		foreach (string word in text.Split(' '))
		{
			if (lineLength > 0 && lineLength + 1 + word.Length > maxChars)
			{
				result.Append('\n');
				lineLength = 0;
			}
			else if (lineLength > 0)
			{
				result.Append(' ');
				lineLength++;
			}
			result.Append(word);
			lineLength += word.Length;
		}
		textMesh.text = result.ToString();
	}
}
