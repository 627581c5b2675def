/*
 * Builds one tile per database element at load, chooses a filled or empty prefab by whether the
 * evolution tracker marks the element evolved, gives each tile one of two texture atlas pairs, and
 * grows the table bounds to enclose every tile's collider. Awake must finish building before
 * Start, because Start finds the tile whose atomic number matches the blob's current description
 * and selects it silently. A coroutine then reselects that tile 0.8 s later, with its picked
 * effect, unless the player has picked first. Taps arrive through the picker's event: an unevolved
 * tile with a visible icon starts a scene fade for its evolution condition, and an evolved tile
 * becomes the selection. Once the evolved count reaches 118, Update keeps firing the picked effect
 * on random tiles.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GridComponentsHandler : MonoBehaviour
{
	
	#region static instance
	/// <summary>
	/// Assigned in Awake, so Instance is null until this component has woken, and a later handler's
	/// Awake replaces it.
	/// </summary>
	private static GridComponentsHandler instance;
	public static GridComponentsHandler Instance
	{
		get { return instance; }
	}
	#endregion
	
	#region private vars
	
	
	
	//assigned in editor
	public PTDataBase DataBase;
	public Transform GridPositionsParent;
	public Transform ElementDescriptionsParent;
	
	public GridComponent FullGridComponentPrefab;
	public GridComponent EmptyGridComponentPrefab;
	
	public List<EvolutionIcon> EvolutionIcons;
	public List<EvolutionIcon> SecretIcons;
	
	// assigned in editor
	public List<GameObject> LetterPrefabs;
	public List<GameObject> NumberPrefabs;
	public List<GameObject> AttributePrefabs;

	//assigned in editor
	public DeviceLockFilter HighResDeviceLockFilter;
	
	//private
	GridComponentPicker gridComponentPicker;
	
	/// <summary>
	/// Filled in database order, so entry i belongs to DataBase.Elements[i].
	/// </summary>
	List<GridComponent> gridComponents;
	GridComponent currentGridComponent;
	/// <summary>
	/// Awake sets this inverted (min at +infinity, max at -infinity), so the first Encapsulate
	/// makes it exactly the first collider's bounds.
	/// </summary>
	Bounds tableBounds;

	/// <summary>
	/// Incremented while tiles are built, so the 5 and 118 thresholds in Awake must be read after
	/// CreateGridComponents.
	/// </summary>
	int evolvedElementCount = 0;
	bool evolvedAll = false;
	public ParticleSystem celebrationConfetti;
	float evolvedAllTimer = 0;

	bool allEvolutionsAreSecret = false;
	/// <summary>
	/// Set only by PickGridComponent when pickedByPlayer is true, and it stops DelayedPickElement
	/// from replacing the player's choice.
	/// </summary>
	bool playerHasPickedElement = false;	

	/// <summary>
	/// GetSecretIcon increments before indexing, so the first icon returned is index 1 when there
	/// are two or more secret icons.
	/// </summary>
	int secretIconIndex = 0;
	
	#endregion

	/// <summary>
	/// Pair 1 serves element indices below 64 and pair 2 serves the rest; Awake loads the
	/// resolution that the device filter allows.
	/// </summary>
	Texture elementTexture1, elementAlphaTexture1, elementTexture2, elementAlphaTexture2;

	#region properties
	public Bounds TableBounds
	{
		get { return tableBounds; }
		set { tableBounds = value; }
	}
	
	public GridComponent CurrentGridComponent { get { return currentGridComponent; } }
	#endregion
	
	#region main methods
	private void Awake()
	{		
		instance = this;
		
		gridComponents = new List<GridComponent>();
		gridComponentPicker = this.GetOrAddComponent<GridComponentPicker>();
		tableBounds.SetMinMax( new Vector3(float.PositiveInfinity, float.PositiveInfinity), new Vector3(float.NegativeInfinity, float.NegativeInfinity) );
		
		gridComponentPicker.OnPickedComponent += OnPickedGridComponent;
		
		// The atlases must be loaded before CreateGridComponents, because each tile receives them
		// in InitElement.
		if(HighResDeviceLockFilter.Passed)
		{
			elementTexture1				= (Texture)Resources.Load ("Atlases/Atlas4096_0");
			elementAlphaTexture1		= (Texture)Resources.Load ("Atlases/Atlas4096_0_a");
			elementTexture2				= (Texture)Resources.Load ("Atlases/Atlas4096_1");
			elementAlphaTexture2		= (Texture)Resources.Load ("Atlases/Atlas4096_1_a");
		}
		else
		{
			elementTexture1				= (Texture)Resources.Load ("Atlases/Atlas2048_0");
			elementAlphaTexture1		= (Texture)Resources.Load ("Atlases/Atlas2048_0_a");
			elementTexture2				= (Texture)Resources.Load ("Atlases/Atlas2048_1");
			elementAlphaTexture2		= (Texture)Resources.Load ("Atlases/Atlas2048_1_a");
		}
		
		CreateGridComponents();
		SetTableBounds();
		
		// With five or more evolved elements, every evolution icon is made unclickable.
		bool evolvedEnough = evolvedElementCount >= 5;

		foreach(EvolutionIcon icon in EvolutionIcons)
		{
			icon.isClickable = !evolvedEnough;
		}
		
		evolvedAll = evolvedElementCount >= 118;
		
		if(evolvedAll && celebrationConfetti != null)
		{
			celebrationConfetti.gameObject.SetActive (true);
		}
	}
	
	void Start()
	{
		int startAtomicNumber = BlobController.Instance.MainDescription.AtomicNumber;
		// Passing false, false plays no sound and leaves playerHasPickedElement unset;
		// currentGridComponent is still null here, so the blob description is not changed either.
		GridComponent startGridComponent = gridComponents.Find(g=> g.ElementDescription.atomicNumber == startAtomicNumber);
		PickGridComponent(startGridComponent, false, false);

		AudioManager.PreLoad("selectElement");
		AudioManager.PreLoad("selectTool");
		
		AudioManager.PreLoad("evoIconBurner");
		AudioManager.PreLoad("evoIconMixer");
		AudioManager.PreLoad("evoIconOscillator");
		AudioManager.PreLoad("evoIconSpinner");
		AudioManager.PreLoad("evoIconFreezer");

		StartCoroutine(DelayedPickElement());
	}

	private IEnumerator DelayedPickElement()
	{
		yield return new WaitForSeconds(0.8f);
		
		if(playerHasPickedElement == false)
		{
			PickGridComponent(currentGridComponent, true, false);
		}
	}

	private void OnPickedGridComponent(GridComponent pickedGridComponent)
	{	
		// A null tile is ignored, and so is an unevolved tile with no visible icon; an evolved
		// tile never takes the first branch.
		if(pickedGridComponent && pickedGridComponent.HasVisibleEvolutionIcon() && pickedGridComponent.HasBeenEvolved == false)
		{	
			// Clicked runs even on an unclickable icon, but the scene fade only happens when
			// isClickable is true.
			pickedGridComponent.EvolutionIcon.Clicked();
			
			if(pickedGridComponent.EvolutionIcon.isClickable)
			{
				// The back button is hidden before the fade so the table cannot be left while a
				// tool scene loads.
				SingleBehaviour<BackButton>.Instance.SetActive(false);
				// actually start the evolution
				if(pickedGridComponent.EvolutionIcon.BlobEvoCondition == BlobEvoCondition.COLD)
				{ 
					SingleBehaviour<SceneSwitch>.Instance.StartFaidOut("Freezer", Vector3.zero);
				}
				if(pickedGridComponent.EvolutionIcon.BlobEvoCondition == BlobEvoCondition.HEAT) 		
				{ 
					SingleBehaviour<SceneSwitch>.Instance.StartFaidOut("Burner", Vector3.zero); 
				}
				if(pickedGridComponent.EvolutionIcon.BlobEvoCondition == BlobEvoCondition.MIXING) 		
				{	
					SingleBehaviour<SceneSwitch>.Instance.StartFaidOut("Mixer", Vector3.zero); 
				}
				if(pickedGridComponent.EvolutionIcon.BlobEvoCondition == BlobEvoCondition.MOTION)		
				{	
					SingleBehaviour<SceneSwitch>.Instance.StartFaidOut("Spinner", Vector3.zero); 
				}
				if(pickedGridComponent.EvolutionIcon.BlobEvoCondition == BlobEvoCondition.VOLTAGE) 	
				{	
					SingleBehaviour<SceneSwitch>.Instance.StartFaidOut("Oscillator", Vector3.zero); 
				}
			}
		}
		else if(pickedGridComponent && pickedGridComponent.HasBeenEvolved)
		{ 
			PickGridComponent(pickedGridComponent, true, true);
		}
	}
	#endregion
	
	#region public methods
	/// <summary>
	/// The blob description changes only when a different tile replaces an existing selection, so
	/// re-picking the same tile leaves it alone. Every normal and secret icon is deactivated before
	/// each tile is told of the pick, so tiles start from a cleared icon state.
	/// </summary>
	public void PickGridComponent(GridComponent newGridComponent, bool pickedByPlayer = true, bool playSound = true)
	{
		if (currentGridComponent && currentGridComponent != newGridComponent) 
		{
			BlobController.Instance.ChangeBlobDescription(newGridComponent.ElementDescription.symbol, true);
		}
		
		if(playSound)
		{
			BlobFaceController.Instance.SayMyName();
		}
		
		if (pickedByPlayer)
		{	
			newGridComponent.OnPicked();
			playerHasPickedElement = true;
		}
		currentGridComponent = newGridComponent;
		
		foreach (EvolutionIcon icon in EvolutionIcons)
		{
			icon.DeActivate();
		}
		
		foreach (EvolutionIcon icon in SecretIcons) 
		{
			icon.DeActivate();
		}
		
		foreach(GridComponent gridComponent in gridComponents)
		{
			gridComponent.OnGridComponentWasPicked(newGridComponent, pickedByPlayer);
		}
	}
	#endregion
	
	#region private methods
	private void CreateGridComponents()
	{
		// The loop index is passed in as atomicNumber but is used as an index into Elements.
		for (int i = 0; i < DataBase.Elements.Length; i++)
		{
			GridComponent gridComponent = CreateGridComponent(i);
			gridComponents.Add(gridComponent);
		}
	}
	
	private GridComponent CreateGridComponent(int atomicNumber)
	{
		PTElement elementDescription = DataBase.Elements[atomicNumber];
		
		bool elementHasBeenEvolved = EvolutionTracker.Instance.ElementHasBeenEvolved(elementDescription.atomicNumber);
		
		GridComponent gridComponent = (elementHasBeenEvolved) ? Instantiate(FullGridComponentPrefab, elementDescription.Pos, Quaternion.identity) as GridComponent : Instantiate(EmptyGridComponentPrefab, elementDescription.Pos, Quaternion.identity) as GridComponent;
		gridComponent.transform.parent = transform;
		gridComponent.name = "GridComponent" + atomicNumber;
		
		if (elementDescription == null) 
			Debug.LogError("No ElementDescription component to match GridComponent with atomic number " + atomicNumber);
		
		gridComponent.ElementDescription = elementDescription;
		gridComponent.HasBeenEvolved = elementHasBeenEvolved;
		
		if (gridComponent.HasBeenEvolved)
		{			
			// A neighbour value of -1 means no neighbour and counts as unevolved; the four flags
			// choose soft or plain corners.
			gridComponent.InitBorders(
				CheckPositionForEvolved(elementDescription.Up), 
				CheckPositionForEvolved(elementDescription.Down), 
				CheckPositionForEvolved(elementDescription.Left), 
				CheckPositionForEvolved(elementDescription.Right));
			evolvedElementCount++;
		}

		// Index 63 gets the first atlas pair, and index 64 onward gets the second.
		if(atomicNumber < 64)
		{
			gridComponent.InitElement(elementTexture1, elementAlphaTexture1);
		}
		else
		{
			gridComponent.InitElement(elementTexture2, elementAlphaTexture2);
		}


		return gridComponent;
	}
	
	bool CheckPositionForEvolved(int i)
	{
		if (i == -1) return false;
		return EvolutionTracker.Instance.ElementHasBeenEvolved(i);
	}
	
	private void SetTableBounds()
	{
		foreach (GridComponent gridComponent in gridComponents)
		{
			// With no tiles the bounds stay inverted.
			tableBounds.Encapsulate(gridComponent.collider.bounds);
		}
	}
	#endregion

	void Update()
	{
		if(evolvedAll)
		{
			evolvedAllTimer += Time.deltaTime;

			// The timer resets to 0 instead of subtracting 0.05, so this fires at most once per
			// frame, about 20 times a second at high frame rates.
			if(evolvedAllTimer >= 0.05f)
			{
				evolvedAllTimer = 0;
				// The integer Random.Range excludes its upper bound, so the index stays within the
				// list.
				gridComponents[ Random.Range(0, gridComponents.Count) ].OnPicked();
			}

		}
	}

	public bool GetEvolvedAll()
	{
		return evolvedAll;
	}
	public bool GetSecretEvolveThreshold()
	{
		return allEvolutionsAreSecret;
	}

	public EvolutionIcon GetSecretIcon()
	{
		// The index wraps round-robin: with three secret icons the calls return 1, 2, 0, 1 and so
		// on.
		secretIconIndex ++;
		secretIconIndex %= SecretIcons.Count;

		return SecretIcons[secretIconIndex];
	}

	public void LeaveScene()
	{
		// Only visible confetti is changed: emission stops and negative gravity makes the
		// remaining particles rise away.
		if(this.celebrationConfetti != null && this.celebrationConfetti.gameObject.activeSelf)
		{	
			this.celebrationConfetti.enableEmission = false;
			this.celebrationConfetti.gravityModifier = -30;
		}
	}
}
