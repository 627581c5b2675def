using UnityEngine;

/// <summary>
/// A heading with a note, drawn above a field in the inspector.
/// </summary>
public class InspectorNoteAttribute : PropertyAttribute
{
	public string Header;
	public string Note;
	
	public InspectorNoteAttribute(string header, string note)
	{
		this.Header = header;
		this.Note = note;
	}
}
