/*
 * Builds per-element sprite atlases and a high-resolution picture of each element's blob. A key or
 * IMGUI button photographs the current element, while "Take photos" walks every ElementDescription
 * in turn. Each photo switches the blob through BlobController, waits for it to settle, then
 * captures one frame per matching atlas cell through FrameCapture. The numTexturesInAtlas value
 * set in Awake is shared by the atlas lookup and the cell layout. Atlases are written to disk
 * either after each single photo or once after the full run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PhotoBooth : MonoBehaviour {

	public KeyCode TakePhotoKey = KeyCode.A;

	public List<GameObject> ObjectsToRemove;

	public List<Atlas> atlases;

	public int NumAtlasDivisions = 8;

	private int numTexturesInAtlas;

	public HigResPicture HighResPicture;

	private List<string> animationClipNames;
	private AnimationClip currentAnimationClip;
	private float animationTime;

	public Transform ElementDescriptionsParent;
	private List<ElementDescription> elementDescriptions;

	public FrameCapture FrameCapture;

	private string currentElement = "H";
	private int currentAtomicNumber = 1;

	void Awake()
	{	
		// Cells per atlas, e.g. 8 divisions give an 8x8 grid of 64 elements.
		numTexturesInAtlas = NumAtlasDivisions * NumAtlasDivisions;
		elementDescriptions = new List<ElementDescription>( ElementDescriptionsParent.GetComponentsInChildren<ElementDescription>( ) );
	}

	void Start( )
	{
		animationClipNames = new List<string>( );
		SetAnimationClipNames( BlobFaceController.Instance.BlobFaceAnimation );
	}

	void Update()
	{
		// Re-applying the chosen clip at the slider time every frame holds the face in a fixed
		// pose for capture.
		if ( currentAnimationClip )
		{
			BlobFaceController.Instance.ForcePlayAnimationAtTime( currentAnimationClip.name, animationTime );
		}
		
		if ( Input.GetKeyDown( TakePhotoKey ) )
		{
			ElementDescription description = elementDescriptions.Find( e => e.atomicNumber == BlobController.Instance.MainDescription.AtomicNumber );

			StartCoroutine( TakePhoto( description, true ) );
		}
	}

	void OnGUI()
	{	
		string lastElement = currentElement;
		currentElement = GUILayout.TextField( currentElement, GUILayout.Height( 20 ) );
		// Any edit to the text field, even a partial symbol, is sent to ChangeBlob straight away.
		if ( lastElement != currentElement )
		{
			ChangeBlob( currentElement );
		}
		
		GUILayout.Label( "Number: " + currentAtomicNumber.ToString( ) );
		
		if ( GUILayout.Button( "Take photos" ) )
		{
			StartCoroutine( TakePhotos( ) );
		}
		
		if ( GUILayout.Button( "Take photo" ) )
		{
			ElementDescription description = elementDescriptions.Find( e => e.atomicNumber == BlobController.Instance.MainDescription.AtomicNumber );
		
			StartCoroutine( TakePhoto( description, true ) );
		}
		
		GUILayout.Space( 10 );
		
		foreach ( string AnimationName in animationClipNames )
		{
			if ( GUILayout.Button( AnimationName ) )
			{
				currentAnimationClip = BlobFaceController.Instance.BlobFaceAnimation.GetClip( AnimationName );
			}
		}
		
		if ( currentAnimationClip )
		{
			animationTime = GUILayout.HorizontalSlider( animationTime, 0, currentAnimationClip.length  );			
		}
	}

	/// <summary>
	/// Returns whether BlobController accepted the symbol. It matches the symbol without regard to
	/// case and stores the canonical spelling back into currentElement.
	/// </summary>
	private bool ChangeBlob( string symbol )
	{
		bool didChange = BlobController.Instance.ChangeBlobDescription( symbol );
		
		if ( didChange )
		{
			currentAtomicNumber = elementDescriptions.Find( e => e.symbol.ToLower( ) == symbol.ToLower( ) ).atomicNumber;
			currentElement = elementDescriptions.Find( e => e.symbol.ToLower( ) == symbol.ToLower( ) ).symbol;
			
			//Destroy unwanted parts of the blob
			Transform[] transforms = BlobController.Instance.transform.GetComponentsInChildren<Transform>( );
			foreach ( Transform child in transforms )
			{
				// Instantiated objects carry the prefab name plus "(Clone)", so this matches
				// spawned copies of the listed objects.
				GameObject objectToRemove = ObjectsToRemove.Find( g => g.name + "(Clone)" == child.name );

				if ( objectToRemove )
				{
					Destroy( child.gameObject );
				}
			}

			return true;
		}

		return false;
	}

	private IEnumerator TakePhotos()
	{
		foreach ( ElementDescription description in elementDescriptions )
		{
			// Yielding on the nested coroutine keeps the photos strictly sequential. Passing
			// save=false defers disk writes to the single SaveAtlases call afterwards.
			yield return StartCoroutine( TakePhoto( description, false, true ) );
		}

		SaveAtlases( );
	}

	private List<Atlas> GetAtlases( int atomicNumber )
	{
		// Atlas Number n holds atomic numbers n*64+1 through n*64+64 with 64 cells. For example,
		// 70 falls in atlas 1. Several atlases may share a Number, and each of them receives the
		// image.
		List<Atlas> returnAtlases = atlases.FindAll( a => atomicNumber > a.Number * numTexturesInAtlas && atomicNumber <= a.Number * numTexturesInAtlas + numTexturesInAtlas );
		return returnAtlases;
	}

	private IEnumerator TakePhoto( ElementDescription elementDescription, bool save, bool randomizePose = false )
	{
		Debug.Log( "Taking photo of: " + elementDescription.name + " " + elementDescription.symbol + " " + elementDescription.atomicNumber );
		
		// This local shadows the field, so the GUI label changes only through ChangeBlob.
		int currentAtomicNumber = BlobController.Instance.MainDescription.AtomicNumber;
		if ( currentAtomicNumber != elementDescription.atomicNumber )
		{
			ChangeBlob( elementDescription.symbol );
			SetAnimationClipNames( BlobFaceController.Instance.BlobFaceAnimation );
			
			if ( randomizePose )
			{
				// Waiting a frame lets the newly built blob exist before its pose is randomized.
				// The one-second wait then lets it settle.
				yield return new WaitForEndOfFrame( );
				PoseRandomizer.Instance.RandomizeBlobPose( animationClipNames );
			}
			
			yield return new WaitForSeconds( 1 );
		}
				
		// Capturing at the end of the frame ensures rendering of the current frame has finished.
		yield return new WaitForEndOfFrame( );

		List<Atlas> atlasesWithElementInIt = GetAtlases( elementDescription.atomicNumber );

		foreach ( Atlas atlas in atlasesWithElementInIt )
		{
			// Cell edge in pixels, e.g. a 1024 atlas with 8 divisions gives 128.
			int imageSize = atlas.Size / NumAtlasDivisions;
			
			Vector2 pos = GetAtlasPosition( elementDescription.atomicNumber, atlas.Size, NumAtlasDivisions );
			pos *= imageSize;
			
			Texture2D texture = FrameCapture.DoCapture( imageSize, imageSize, atlas.CameraDistance );

			atlas.AddTexture( ( int )pos.x, ( int )pos.y, imageSize, imageSize, texture );
			// Each captured texture is destroyed right after it is copied into the atlas.
			DestroyImmediate( texture );
		}

		//HighRes picture
		Texture2D textureHighRes = FrameCapture.DoCapture( HighResPicture.Size, HighResPicture.Size, HighResPicture.CameraDistance );
		HighResPicture.AddTexture( textureHighRes );
		// The high-resolution picture is saved under the element symbol on every call, whatever
		// the value of save.
		HighResPicture.Save( elementDescription.symbol );
		DestroyImmediate( textureHighRes );

		if ( save )
		{		
			SaveAtlases( );
		}
	}

	private void SetAnimationClipNames( Animation animation )
	{
		// A missing Animation leaves the previous clip names in place.
		if ( !animation )
		{
			return;
		}
		
		animationClipNames.Clear( );
		foreach ( AnimationState state in animation )
		{		
			animationClipNames.Add( state.name );
		}
	}
	
	private Vector2 GetAtlasPosition( int atomicNumber, int atlasSize, int numDivisions )
	{
		// Only one atlas span is subtracted.
		if ( atomicNumber > numTexturesInAtlas )
		{
		   atomicNumber -= numTexturesInAtlas;
		}
		
		atomicNumber -= 1;

		Vector2 pos = Vector2.zero;
		
		// The integer division runs before the cast, so y is already the row. For example, atomic
		// number 10 becomes index 9, giving row 1 and column 1. Atomic number 70 becomes 6 and
		// then 5, giving row 0 and column 5.
		float y = Mathf.Floor( ( float )( atomicNumber / numDivisions ) );
		float x = atomicNumber - y * numDivisions;
		
		pos.x = x;
		pos.y = y;

		return pos;
	}

	private void SaveAtlases()
	{
		foreach ( Atlas atlas in atlases )
		{
			atlas.Save( );
		}
	}
}
