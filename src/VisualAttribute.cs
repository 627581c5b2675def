/*
 * Adds up to three attribute badges at Start for the corrosive, magnetic and radioactive flags, in
 * that order, using AttributePrefabs indices 0, 1 and 2. The badges run leftwards by Spacing on
 * tiles; with isDisplay they stack upwards and the stack is recentred.
 */
using UnityEngine;

public class VisualAttribute : MonoBehaviour
{

	private PTElement elementDescription;
	public PTElement ElementDescription { get{ return elementDescription; } set{ elementDescription = value; } }
	public bool isDisplay = false;

	public float Scale = 0.5f;
	public float Spacing = 2.5f;

	void Start()
	{
		Create();
	}

	private void Create()
	{
		// Returning early leaves the object non-static.
		if(elementDescription == null) return;
		if(GridComponentsHandler.Instance.AttributePrefabs.Count == 0) return;

		int n = 0;
		Vector3 pos = Vector3.zero;
		// Corrosive is always first when present, so it sits at the object's own position with no
		// z offset.
		if(elementDescription.isCorrosive)
		{
			pos = transform.position;
			GameObject goCorrosive = (GameObject)Instantiate(GridComponentsHandler.Instance.AttributePrefabs[0], pos, transform.rotation);
			goCorrosive.transform.Rotate(Vector3.up, 180);
			goCorrosive.transform.parent = transform;
			goCorrosive.transform.localScale = new Vector3(Scale, Scale, Scale);
			goCorrosive.isStatic = true;
			n ++;
		}
		if(elementDescription.IsMagnetic)
		{
			// Subtracting (0, -Spacing*n, -2) moves the badge up Spacing*n and 2 along +z; the
			// tile case moves it left instead.
			if (isDisplay) 	pos = transform.position - new Vector3(0, -Spacing * n, -2);
			else 			pos = transform.position - new Vector3(Spacing * n, 0,-2);

			GameObject goMagnetic = (GameObject)Instantiate(GridComponentsHandler.Instance.AttributePrefabs[1], pos, transform.rotation);
			goMagnetic.transform.Rotate(Vector3.up, 180);
			goMagnetic.transform.parent = transform;
			goMagnetic.transform.localScale = new Vector3(Scale, Scale, Scale);
			goMagnetic.isStatic = true;
			n ++;
		}
		if(elementDescription.IsRadioactive)
		{
			if (isDisplay) 	pos = transform.position - new Vector3(0, -Spacing * n, -2);
			else 			pos = transform.position - new Vector3(Spacing * n, 0,-2);

			GameObject goRadioactive = (GameObject)Instantiate(GridComponentsHandler.Instance.AttributePrefabs[2], pos, transform.rotation);
			goRadioactive.transform.Rotate(Vector3.up, 180);
			goRadioactive.transform.parent = transform;
			goRadioactive.transform.localScale = new Vector3(Scale, Scale, Scale);
			goRadioactive.isStatic = true;
			n ++;
		}

		if(isDisplay)
		{
			// With two or more badges, the stack spans n-1 Spacings and is shifted down by half of
			// that to keep it centred.
			if(n >= 2)
			{
				// For example, three badges at Spacing 2.5 are shifted 2.5 units down.
				transform.localPosition -= Vector3.up * Spacing * 0.5f * (n - 1);
			}
		}
		
		gameObject.isStatic = true;
	}
}
