/*
 * Shows the symbol, atomic number and attribute of whichever grid component the handler currently
 * reports. Update polls the handler every frame. Only when the reported component changes does it
 * destroy the previous three visuals and instantiate fresh ones from the prefabs, so rebuilding
 * happens once per change.
 */
using UnityEngine;
public class ElementDisplay : MonoBehaviour 
{
	public VisualAtomicNumber VisualAtomicNumberPrefab;
	public VisualAttribute VisualAttributePrefab;
	public VisualSymbol VisualSymbolPrefab;
	
	GridComponent gridComponent;

	VisualAtomicNumber visualAtomicNumber;
	VisualAttribute visualAttribute;
	VisualSymbol visualSymbol;
	private float characterScale = 1f;
	

	void Update ()
	{
		// A reference comparison, so reporting the same component again leaves the existing
		// visuals in place.
		if (gridComponent != GridComponentsHandler.Instance.CurrentGridComponent)
		{
			gridComponent = GridComponentsHandler.Instance.CurrentGridComponent;

			if (visualSymbol) {
				Destroy(visualSymbol.gameObject);
			}
			if (visualAttribute) {
                Destroy(visualAttribute.gameObject);
            }
			if (visualAtomicNumber) {
				Destroy(visualAtomicNumber.gameObject);
			}

			visualSymbol = (VisualSymbol) Instantiate( VisualSymbolPrefab);
			// Adding this position keeps the prefab's own offset relative to the display, and
			// parenting afterwards keeps that world position.
			visualSymbol.transform.position += transform.position;
			visualSymbol.transform.parent = this.transform;
			visualSymbol.SymbolName = gridComponent.ElementDescription.symbol;

			visualAtomicNumber = (VisualAtomicNumber) Instantiate(VisualAtomicNumberPrefab);
			visualAtomicNumber.transform.position += transform.position;
			visualAtomicNumber.transform.parent = this.transform;
			visualAtomicNumber.AtomicNumber = gridComponent.ElementDescription.atomicNumber;

		   	visualAttribute = (VisualAttribute) Instantiate( VisualAttributePrefab);
            visualAttribute.transform.position += transform.position;
            visualAttribute.transform.parent = this.transform;
			visualAttribute.ElementDescription = gridComponent.ElementDescription;
		}
	}
}
