/*
 * Drives one periodic-table cell on the grid. Start builds the symbol, number and optional
 * attribute visuals only for evolved cells and links the element material to the background. When
 * any cell is picked, OnGridComponentWasPicked checks whether the blob's evolutions target this
 * cell's symbol, sets the border from that and brings the matching shared evolution icon in from
 * the picked cell. Click, release and pick events are forwarded to the background and element
 * children.
 */
using UnityEngine;

public class GridComponent : MonoBehaviour 
{
	public VisualAtomicNumber VisualAtomicNumberPrefab;
    public VisualAttribute VisualAttributePrefab;
	public VisualSymbol VisualSymbolPrefab;

	VisualAtomicNumber visualAtomicNumber;
    VisualAttribute visualAttribute;
	VisualSymbol visualSymbol; 
	
	GridComponentBorder gridComponentBorder;
	GridComponentElement gridComponentElement;
	GridComponentBackground gridComponentBackground;

	public EvolutionIcon EvolutionIcon {
		get {
			return evolutionIcon;
		}
	}

	EvolutionIcon evolutionIcon;

	PTElement elementDescription;

	public PTElement ElementDescription {
		get {
			return elementDescription;
		}
		set {
			elementDescription = value;
		}
	}

	bool hasBeenEvolved;
	public bool HasBeenEvolved {
		get { return hasBeenEvolved; }
		set { hasBeenEvolved = value; }
	}

	GridComponent prevPickedGridComponent;

	void Awake () {

		gridComponentBorder = GetComponentInChildren<GridComponentBorder>();
		gridComponentElement = GetComponentInChildren<GridComponentElement>();
		gridComponentBackground = GetComponentInChildren<GridComponentBackground>();
			
	}

	void Start () {
		if (elementDescription == null) {
			Debug.LogError("No element desc");
		}

		if (hasBeenEvolved) {
			visualAtomicNumber = (VisualAtomicNumber) Instantiate( VisualAtomicNumberPrefab);
			visualAtomicNumber.AtomicNumber = elementDescription.atomicNumber;
            visualAtomicNumber.transform.position += transform.position;
            visualAtomicNumber.transform.parent = this.transform;

            if( elementDescription.GotAttribute()) 
            {
                visualAttribute = (VisualAttribute)Instantiate( VisualAttributePrefab);
				visualAttribute.ElementDescription = elementDescription;
                visualAttribute.transform.position += transform.position;
                visualAttribute.transform.parent = this.transform;
            }

			visualSymbol = (VisualSymbol) Instantiate( VisualSymbolPrefab);
			visualSymbol.SymbolName = elementDescription.symbol;
			visualSymbol.transform.position += transform.position;
			visualSymbol.transform.parent = this.transform;

			// GetMaterial returns the material that InitElement sets for an evolved cell, so
			// InitElement has to run before Start; otherwise null is assigned and the background
			// skips the element.
			if (hasBeenEvolved && gridComponentBackground != null) {
				gridComponentBackground.ElementMaterial = gridComponentElement.GetMaterial();
			}

		}
		gameObject.isStatic = true;
	}

	public bool HasVisibleEvolutionIcon ()
	{
		// Unity's object-to-bool conversion: false when no icon was found or it has been
		// destroyed.
		return evolutionIcon;
	}

	public void OnGridComponentWasPicked (GridComponent pickedGridComponent, bool showEvoIcon = true) {

		// Figure out wether and how we should add some evolution graphics
		EvolutionIcon icon = GetEvolutionIcon(hasBeenEvolved);
		bool isPickedComponent = pickedGridComponent == this;
		bool pickedComponentCanGoToThisComponent = icon != null ? true : false;

		UpdateGridComponentBorder(isPickedComponent, pickedComponentCanGoToThisComponent);

		// Returning here leaves evolutionIcon holding the earlier icon, though the border is
		// already updated.
		if (!showEvoIcon) {
			return;
		}

		// Activation order of the game objects is very important! :D
		if ( !icon && gridComponentElement != null) {
			gridComponentElement.transform.parent = transform;
			gridComponentElement.transform.rotation = transform.rotation;
		}

		// The icon starts at the picked cell and slides here. Evolved cells pass isNew false, so
		// their icon fades out after arriving.
		if (icon && !isPickedComponent) {
			icon.Activate( transform, pickedGridComponent.transform, !hasBeenEvolved);
			icon.transform.Rotate(Vector3.up, 180);
		}

		evolutionIcon = icon;
		prevPickedGridComponent = pickedGridComponent;
	}

	EvolutionIcon GetEvolutionIcon (bool hasBeenEvolved)
	{
		EvolutionIcon evolutionIcon = null;

		var evos = SingleBehaviour <BlobController>.Instance.MainDescription.evos;
		// Find returns the first evolution targeting this symbol. No match yields a null icon,
		// which everything above treats as "cannot evolve into this cell".
		var filteredEvos = evos.Find(b => b.TargetDescription == elementDescription.symbol);
		if (filteredEvos != null) {
			// Unevolved cells get the shared secret icon when the evolution is secret or the
			// handler's threshold check passes. Evolved cells get the condition's icon, which is
			// null if none in the list matches.
			if (!hasBeenEvolved && (filteredEvos.Secret || GridComponentsHandler.Instance.GetSecretEvolveThreshold())) {
				evolutionIcon = GridComponentsHandler.Instance.GetSecretIcon();
			}
			else {
				evolutionIcon = GridComponentsHandler.Instance.EvolutionIcons.Find(e => e.BlobEvoCondition == filteredEvos.Condition);
			}
		}

		return evolutionIcon;
	}

	void UpdateGridComponentBorder (bool picked, bool pickedComponentCanGoToThisComponent) {
		
		// Clearing first means only one of picked, evolved or evolvable shows, in that priority.
		// Passing false leaves the shared picked border where it is.
		gridComponentBorder.EnableAll(false); // THIS NEEDS TO COME FIRST!!

		if (picked) {
			gridComponentBorder.EnablePickedRenderers(true);
		}
		else if (hasBeenEvolved) {
			gridComponentBorder.EnableEvolvedRenderers(true);
		}else if (pickedComponentCanGoToThisComponent) {
			gridComponentBorder.EnableEvolvableRenderers(true);
		}
	}

	public void OnClicked () {
		if (gridComponentBackground != null) {
			gridComponentBackground.OnClicked();
		}
	}
	public void OnReleased () {
		if (gridComponentBackground != null) {
			gridComponentBackground.OnReleased();
		}
	}

	public void OnPicked () {
		if (gridComponentElement != null) {
			gridComponentElement.Jump();
		}
	}

	public void InitBorders (bool evolvedU, bool evolvedD, bool evolvedL, bool evolvedR) {
		
		gridComponentBorder.InitBorders(evolvedU, evolvedD, evolvedL, evolvedR);	
	}

	internal void InitElement(Texture elementTexture1, Texture elementAlphaTexture1) 
	{
		if (gridComponentElement != null) {

			gridComponentElement.Setup( hasBeenEvolved, elementDescription.atomicNumber, elementTexture1, elementAlphaTexture1);
		}
	}
}
