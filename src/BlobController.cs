/*
 * Drives one blob object by keeping exactly one physics body active, chosen from the soft bone
 * blob, the rigid mesh, the gas and, while frozen, the ice block, and rebuilding body, outgrowths,
 * attached objects, face and voice whenever the element or frozen state changes. Awake restores
 * the element and status data from static fields so a new instance carries them on, and Start
 * caches components and performs the first build. Each Update reads positions from the active body
 * to place the transform, mesh, face and shadow width. It then scores every evolution of the
 * element, blends physics and shader toward the leader and calls Evolve once the score reaches
 * 0.985. Collision callbacks count bounces, play landing sounds and raise events, rate-limited by
 * FixedUpdate and a 0.1 s coroutine.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(MeshRenderer), typeof(B2DMeshBlob), typeof(B2DBlob))]
[RequireComponent(typeof(MeshFilter), typeof(B2DGasBlob), typeof(BlobDrag))]
public class BlobController : SingleBehaviour<BlobController>, B2DCollisionListener
{
	public int BlobMeshSubdivsions = 2;
	public bool InheritState = true;
	/// <summary>
	/// Number of undragged hits over which ClampRestitution fades a bone blob's restitution above
	/// 0.9 back down to 0.9.
	/// </summary>
	public float MaxBounce = 10;

	/// <summary>
	/// Static so the element outlives this instance: Awake reads it, and Evolve and
	/// ChangeBlobDescription overwrite it.
	/// </summary>
	public static BlobDescription savedMainDescription = null;
	public static BlobStatusData savedStatusData = null;

	/// <summary>
	/// Strength is the body's last-frame speed (multiplied by SuperHeavyness for heavy hits), and
	/// the normal argument receives the normalized last-frame velocity.
	/// </summary>
	public delegate void OnBlobCollisionDG(float strength, Vector2 normal, Vector3 pos); 
	public event OnBlobCollisionDG OnBlobHeavyCollision;
	public event OnBlobCollisionDG OnBlobNormalCollision;
	
	public delegate void OnBlobEvoDG(BlobDescription bd);
	/// <summary>
	/// Raised only by Evolve, after the new element is built; ChangeBlobDescription does not raise
	/// it.
	/// </summary>
	public event OnBlobEvoDG OnBlobEvo;

	private Transform trans;
	private MeshFilter mf;
	private Renderer rend;
	private B2DBlob b2Blob = null;
	private B2DMeshBlob b2MeshBlob = null;
	private B2DGasBlob b2GasBlob = null;
	/// <summary>
	/// Stays null until Frezz first fetches it from the ice block, so every use checks for null.
	/// </summary>
	private B2DIceBlob b2IceBlob = null;
	/// <summary>
	/// The active body; null from DestoryBlob until RebuildBlob picks a branch, which is why the
	/// public force methods guard on it.
	/// </summary>
	private AB2DBlob currentB2Blob = null;
	private BlobDrag blobDrag = null;

	private BlobMesh blobMesh = null;
	[HideInInspector] public BlobGasController blobGasController = null;
	private BlobFaceController blobFaceController = null;

	/// <summary>
	/// World positions of the bones, then outline points around their mean, pushed outward by each
	/// bone's radius; RebuildBlob sizes both to the element's edge count, which must match
	/// BlobBones.Length for Update's indexing.
	/// </summary>
	private Vector2[] bonePoses;
	private Vector2[] pathPoses;

	[HideInInspector] public BlobStatusData StatusData = null;

	[HideInInspector] public Color SmokeColor = Color.white;
	[HideInInspector] public float ShadowWidth = 0f;

	/// <summary>
	/// Set each FixedUpdate and cleared after a landing response, so at most one landing response
	/// runs per physics step.
	/// </summary>
	private bool collsionReady = false;
	/// <summary>
	/// True for 0.1 s after a landing response, while CollsionWait is running.
	/// </summary>
	private bool collsionWait = false;
	/// <summary>
	/// While true, Update skips evolution scoring and GotEvolutionForCondition reports nothing.
	/// </summary>
	public bool EvoLock = false;
	public bool RebuildFlag = false;
	
	/// <summary>
	/// Replaced by copies in Awake, so texture and progress changes below go to this blob's own
	/// materials.
	/// </summary>
	public Material BlobTexMat;
	public Material BlobTex2TexMat;
	public Material BlobTex2ColorMat;
	
	public BlobDescription MainDescription;
	/// <summary>
	/// Both arrays are parallel to MainDescription.evos: index i of each belongs to the i-th
	/// evolution.
	/// </summary>
	private BlobDescription[] evoDescriptions;
	private BlobEvoController[] evoControllers;
	
	/// <summary>
	/// Captured once in Start and subtracted in Update to turn the body's center into a local
	/// position; it stays zero without a parent.
	/// </summary>
	private Vector3 parentPosition;
	/// <summary>
	/// Where the next body is built: DestoryBlob sets it from the outgoing body, and Resume sets it
	/// directly.
	/// </summary>
	private Vector3 spawnPoint;
	
	public BlobSplatController SplatController;

	public Color BlobColor;

	private float spawnAngle;
	/// <summary>
	/// Consecutive collisions while not dragged; dragging resets it.
	/// </summary>
	private int bounceHits;
	
	private GameObject[] attachedObject;
	
	private float stickySoundCooldown;

	public BlobVoice DefaultVoice;
	/// <summary>
	/// The description's voice when the current voice object was made, possibly null when
	/// DefaultVoice was used.
	/// </summary>
	private BlobVoice lastLoadedVoice;

	private BlobOutgrowth[] outgrowths;
	/// <summary>
	/// Bounce coroutines write animationScale; evolution progress above 0.85 writes evoScale;
	/// UpdateScale combines both.
	/// </summary>
	private float animationScale;
	private float evoScale; 
	private GameObject evolveEffect;
	/// <summary>
	/// Previous frame's leading evolution score, used to tell whether progress is still rising.
	/// </summary>
	private float lastEvoP;

	private float idleTimer;

	void Awake()
	{
		// Sounds played later by landings, evolution and sticking.
		AudioManager.PreLoad("elementSoftLands");
		AudioManager.PreLoad("elementHardLands");
		AudioManager.PreLoad("elementHeavyLands");
		AudioManager.PreLoad("elementEvolves");
		AudioManager.PreLoad("elementSticks");
		
		BlobTexMat = Instantiate(BlobTexMat) as Material;
		BlobTex2TexMat = Instantiate(BlobTex2TexMat) as Material;
		BlobTex2ColorMat = Instantiate(BlobTex2ColorMat) as Material;

		// The first instance takes the tracker's last element if that asset loads, else the
		// inspector value; later instances reuse the saved one.
		if (savedMainDescription == null)
		{
			if (EvolutionTracker.Instance && EvolutionTracker.Instance.LastUsedElement != string.Empty) {
				BlobDescription main = Resources.Load("Elements/"+EvolutionTracker.Instance.LastUsedElement) as BlobDescription;
				if (main != null) {
					MainDescription = main;
				}
			}
			savedMainDescription = MainDescription;
		}
		else {
			MainDescription = savedMainDescription;
		}

		// A fresh status unless one is saved and InheritState allows reuse; either way it becomes
		// the saved one for the next instance.
		if (savedStatusData == null || !InheritState)
		{
			StatusData = new BlobStatusData();
		}
		else {
			StatusData = savedStatusData;
		}
		savedStatusData = StatusData;
		
		if (EvolutionTracker.Instance) {
			EvolutionTracker.Instance.LastUsedElement = MainDescription.name;
		}

		// Must follow the final choice of MainDescription, since the arrays are sized from its
		// evolution list.
		LoadEvoDescriptions();
		animationScale = 1f;
		evoScale = 1f;
		evolveEffect = null;
	}

	// Use this for initialization
	void Start ()
	{
		trans = transform;
		mf = GetComponent<MeshFilter>();
		rend = renderer;
		b2Blob = GetComponent<B2DBlob>();
		b2MeshBlob = GetComponent<B2DMeshBlob>();
		b2GasBlob = GetComponent<B2DGasBlob>();
		blobDrag = GetComponent<BlobDrag>();
		blobFaceController = GetComponent<BlobFaceController>();

		if(trans.parent != null) {
			parentPosition = trans.parent.position;
		}
		spawnPoint = trans.position;
		
		// RebuildBlob later resizes this mesh to the element's edge count with UpdateBoneCount.
		blobMesh = new BlobMesh(24, BlobMeshSubdivsions);

		blobGasController = new BlobGasController(trans);
		
		// currentB2Blob is still null here, so DestoryBlob does nothing and the body is built at
		// the transform's position.
		RebuildBlob(false);
		RebuildShader();
		
		B2DCollisionManager.AddOnCollisionListener(CollisionTag.Blob, this);
		
		if(SingleBehaviour<LabCamera>.Instance != null) {
			SingleBehaviour<LabCamera>.Instance.SetTarget(trans);
		}
	}
	
	
	void LoadEvoDescriptions() {
		evoControllers = new BlobEvoController[MainDescription.evos.Count];
		evoDescriptions = new BlobDescription[MainDescription.evos.Count];
		int i = 0;
		foreach (BlobEvo evo in MainDescription.evos)
		{
			evoControllers[i] = new BlobEvoController(evo);
			// A target that fails to load stays null; Update then treats a frame led by it as
			// having no evolution.
			evoDescriptions[i] = Resources.Load("Elements/"+evo.TargetDescription) as BlobDescription;
			++i;
		}
	}

	// Update is called once per frame
	void Update ()
	{
		// i is reused, first as the bone index, then as the evolution index.
		int i = 0;
		Vector2 center = Vector2.zero;
		float angle = 0;
		
		if (!StatusData.Frozzen)
		{
			foreach (BlobOutgrowth outgrowth in outgrowths)
			{
				outgrowth.UpdateRotation();
			}
		}

		if (StatusData.Frozzen && b2IceBlob != null) {
			ShadowWidth = b2IceBlob.Width;
			center = currentB2Blob.Center;
		}
		else if (MainDescription.ShapeType == BlobShapeType.BLOB) {
			// The leftmost and rightmost bone edges give the full width of the blob.
			float left = 9999;
			float right = -9999;
			foreach (B2BlobBone bone in b2Blob.BlobBones) {
				// Records each bone position and sums them for the mean center.
				center += bonePoses[i] = bone.LastPos;
				angle += bone.Angle;
				
				left = Mathf.Min(bone.LastPos.x - bone.Radius, left);
				right = Mathf.Max(bone.LastPos.x + bone.Radius, right);
				++i;
			}
			// Bones at x = -1 and x = 2 with radius 0.5 give left -1.5, right 2.5 and a width of
			// 4.
			ShadowWidth = right - left;
			// The mean bone angle only drives the face; the transform uses the body's own Angle
			// below.
			angle /= i;
			center /= i;
			
			for (i = 0; i < b2Blob.BlobBones.Length; ++i) {
				Vector2 shift = bonePoses[i]-center;
				// A bone at (2, 0) around center (0, 0) with radius 0.5 gives (2.5, 0); a bone
				// exactly at the center adds nothing, since its normalized shift is zero.
				pathPoses[i] = shift + shift.normalized * b2Blob.BlobBones[i].Radius;
			}

			foreach (BlobOutgrowth outgrowth in outgrowths)
			{
				// Outgrowths get the outline by ref before the mesh vertices are built from it.
				outgrowth.UpdateOnPath(ref pathPoses);
			}
			blobMesh.UpdateVertices(ref pathPoses);
			mf.sharedMesh = blobMesh.NextFrameMesh();
			
			if (stickySoundCooldown > 0) {
				stickySoundCooldown -= Time.deltaTime;
			}
		}
		else if (MainDescription.ShapeType == BlobShapeType.GAS) {
			blobGasController.Update(ref b2GasBlob.Points,b2GasBlob.Velocity, currentB2Blob.Center);
			center = currentB2Blob.Center;
			angle = blobGasController.Angle;
			ShadowWidth = blobGasController.Width;
		}
		else if (MainDescription.ShapeType == BlobShapeType.MESH) {
			ShadowWidth = b2MeshBlob.Width;
			center = currentB2Blob.Center;
		}
		
		// Body angle is in radians; the transform needs degrees.
		trans.localEulerAngles = new Vector3(0f,0f, currentB2Blob.Angle * Mathf.Rad2Deg);
		blobFaceController.SetAngle(angle);
		// A body in build mode is rebuilt each frame instead of being followed.
		if (currentB2Blob.BuildMode) {
			RebuildBlob(false);
		}
		else {
			trans.localPosition = new Vector3(center.x,center.y) - parentPosition;
		}
		
		StatusData.Update();
		
		// Zero unless the partial-evolution branch below raises it this frame.
		evoScale = 0;
		if (!EvoLock)
		{
			float evoCoreP = 0;
			BlobDescription evoDesc = null;
			BlobEvo evoGene = null;
			i = 0;
			foreach (BlobEvo evo in MainDescription.evos)
			{
				float p = evoControllers[i].EvaluateEvo(this, Time.deltaTime);
				// Strict comparison: the earliest of tied evolutions wins, and an evolution
				// scoring 0 is never chosen.
				if (p > evoCoreP)
				{
					evoGene = evo;
					evoDesc = evoDescriptions[i];
					evoCoreP = p;
				}

				++i;
			}

			// No evolution in progress: restore the element's own material and shader and reapply
			// cold and voltage effects.
			if (evoDesc == null)
			{
				RebuildB2DMaterial();
				RebuildShader();
				UpdateStatusDataTempEffect();
				blobFaceController.Evolveing = false;
				lastEvoP = 0;
			}
			else if (evoCoreP >= 0.985f)
			{
				Evolve(evoDesc, evoGene);
				blobFaceController.Evolveing = false;
				lastEvoP = 0;
			}
			else 
			{
				RebuildB2DMaterial(evoDesc, evoCoreP);
				RebuildShader(evoDesc, evoCoreP);
				// Scores 0.85 and below give 0, 0.925 gives the eased value of 0.5, and 1 gives 1;
				// UpdateScale turns that into up to 20% shrink.
				evoScale = Ease.CubicEaseIn(Mathf.Clamp01((evoCoreP-0.85f)/0.15f));
				// The face shows evolving only while the score rose by more than 0.0001 since the
				// last frame.
				blobFaceController.Evolveing = (evoCoreP > lastEvoP + 0.0001f);
				lastEvoP = evoCoreP;
			}
		}
		else {
			RebuildB2DMaterial();
			RebuildShader();
			UpdateStatusDataTempEffect();
			blobFaceController.Evolveing = false;
			lastEvoP = 0;
		}
		
		UpdateScale();
		
		if (blobDrag.Draging) {
			idleTimer = 0;
		} else if(SingleBehaviour<LabCamera>.Instance != null && MainDescription.ShapeType != BlobShapeType.GAS && !StatusData.Frozzen) {
			idleTimer += Time.deltaTime;
			float timeLimit = 10;
			if (idleTimer > timeLimit) {
				// Sticky joints are released first so the jump can leave the surface.
				if (MainDescription.StickyStrength != 0 && currentB2Blob == b2Blob) {
					b2Blob.ReleaseAllStickyJoints();
				}
				
				Vector2 jump = Vector2.up * 15;
				if (MainDescription.ShapeType == BlobShapeType.MESH) {
					jump = Vector2.up * 5;
				}
				ApplyForce(jump);
				
				// Values 0 to 3: half the idle jumps get a face reaction, the other half none.
				int r = Random.Range(0, 4);
				switch (r) {
				case 0:
					blobFaceController.SayMyName();
					break;
				case 1:
					blobFaceController.Hit();
					break;
				}
				// Restarting at 5 makes further jumps come every 5 s instead of every 10 s.
				idleTimer = timeLimit - 5f;
			}
		}
	}
	
	void UpdateScale() {
		// With evoScale 1 and animationScale 1, scale is 0.8 and the face gets 1 - 0.2 * 0.8 =
		// 0.84, shrinking less than the body.
		float scale = (1-evoScale*0.2f) * animationScale;
		blobFaceController.Scale = 1-(1-scale)*0.8f;
		
		if (MainDescription.ShapeType == BlobShapeType.GAS) {
			blobGasController.SetScale(scale);
		}
		else {
			Material material = rend.material;
			material.SetVector("_Scale", new Vector4(scale,scale,scale,1));
			foreach (BlobOutgrowth outgrowth in outgrowths)
			{
				outgrowth.Scale = scale;
				// Outgrowths shrink to nothing as the evolution completes.
				outgrowth.LocalScale = 1-evoScale;
			}
		}
	}
	
	/// <summary>
	/// Replaces the element, resets status, locks further evolution unless this one chains, and
	/// rebuilds body, material and shader at the old body's position.
	/// </summary>
	void Evolve(BlobDescription evoDescription, BlobEvo evo) {
		savedMainDescription = MainDescription = evoDescription;
		if (EvolutionTracker.Instance) {
			EvolutionTracker.Instance.LastUsedElement = MainDescription.name;
		}
		StatusData.Reset();
		
		EvoLock = !evo.ChainEvo;
		if (!EvoLock) {
			// Under the lock the arrays keep the old element's data; Update does not read them
			// while locked.
			LoadEvoDescriptions();
		}
		
		RebuildBlob(false);
		RebuildB2DMaterial();
		RebuildShader();
		AudioManager.Play("elementEvolves");
		
		// Without a tracker every evolution counts as the first.
		bool firstTimeEvolved = !EvolutionTracker.Instance || !EvolutionTracker.Instance.ElementHasBeenEvolved(evoDescription.AtomicNumber);
		if (OnBlobEvo != null) {
			OnBlobEvo(MainDescription);
		}

		StartCoroutine(BounceAnimation());
		blobFaceController.Popup(firstTimeEvolved);
		
		// The effect object is created once and reused, so the MOTION trailing variant is only
		// chosen if it is the first evolution to create it.
		if (evolveEffect == null) {
			if (evo.Condition == BlobEvoCondition.MOTION) {
				evolveEffect = (GameObject) Instantiate(Resources.Load("Blob/EvolvingEffectTrailing"));
			}
			else {
				evolveEffect = (GameObject) Instantiate(Resources.Load("Blob/EvolvingEffect"));
			}
			evolveEffect.transform.parent = transform;
			evolveEffect.transform.localPosition = new Vector3(0,0,-2);
		}
		// Stop then Play restarts the particles even if still playing.
		evolveEffect.particleSystem.Stop();
		evolveEffect.particleSystem.Play();
	}

	/// <summary>
	/// Returns false and changes nothing when the asset is missing; unlike Evolve it keeps EvoLock
	/// and raises no event.
	/// </summary>
	public bool ChangeBlobDescription(string blobDescriptionAssetName, bool animate = false)
	{
		BlobDescription bd = Resources.Load("Elements/" + blobDescriptionAssetName) as BlobDescription;
		if (!bd)
		{
			return false;
		}

		savedMainDescription = MainDescription = bd;
		
		if (EvolutionTracker.Instance)
		{
			EvolutionTracker.Instance.LastUsedElement = MainDescription.name;
		}
		StatusData.Reset();
		if (!EvoLock)
		{
			LoadEvoDescriptions();
		}

		RebuildBlob(false);
		RebuildB2DMaterial();
		RebuildShader();

		if (animate)
		{
			// Stopping all coroutines also ends a running CollsionWait, so its flag is cleared by
			// hand.
			StopAllCoroutines();
			collsionWait = false;
			StartCoroutine(BounceAnimationShort());
		}

		return true;
	}
	
	void RebuildB2DMaterial() {
		// Motion 0 gives 1, Motion 50 gives 0.55 and Motion 100 gives 0.1; strength and damping
		// are scaled by it and floored at 0.1.
		float motionRatio = 0.1f + (1-StatusData.Motion/100f)*0.9f;
		
		currentB2Blob.Friction = MainDescription.Friction;
		currentB2Blob.Restitution = ClampRestitution(MainDescription.Restitution);
		currentB2Blob.MaxDensity = MainDescription.MaxDensity;
		currentB2Blob.BlobStrength = Mathf.Max(0.1f, MainDescription.BlobStrength * motionRatio);
		currentB2Blob.BlobDamping = Mathf.Max(0.1f, MainDescription.BlobDamping * motionRatio);
		SmokeColor = MainDescription.SmokeColor;
		BlobColor = MainDescription.BlobColor;
	}
	
	void RebuildB2DMaterial(BlobDescription evoDescription, float p) {
		// Same blend between the current element and the target at progress p, with a milder
		// motion range: Motion 100 gives 0.3 here.
		float motionRatio = 0.3f + (1-StatusData.Motion/100f)*0.7f;
		
		currentB2Blob.Friction = Mathf.Lerp(MainDescription.Friction, evoDescription.Friction, p);
		currentB2Blob.Restitution = ClampRestitution(Mathf.Lerp(MainDescription.Restitution, evoDescription.Restitution, p));
		currentB2Blob.MaxDensity = Mathf.Lerp(MainDescription.MaxDensity, evoDescription.MaxDensity, p);
		currentB2Blob.BlobStrength = Mathf.Max(0.1f, Mathf.Lerp(MainDescription.BlobStrength, evoDescription.BlobStrength, p) * motionRatio);
		currentB2Blob.BlobDamping = Mathf.Max(0.1f, Mathf.Lerp(MainDescription.BlobDamping, evoDescription.BlobDamping, p) * motionRatio);
		SmokeColor = Color.Lerp(MainDescription.SmokeColor, evoDescription.SmokeColor, p);
		BlobColor = Color.Lerp(MainDescription.BlobColor, evoDescription.BlobColor, p);
	}
	
	/// <summary>
	/// Gas never bounces and meshes cap at 0.9; for other shapes the excess over 0.9 fades with
	/// bounceHits, so r = 1.2 with MaxBounce 10 becomes 1.05 after 5 hits and 0.9 after 10.
	/// </summary>
	float ClampRestitution(float r) {
		if (MainDescription.ShapeType == BlobShapeType.GAS) {
			return 0f;
		}
		if (r >= 0.9f) {
			if (MainDescription.ShapeType == BlobShapeType.MESH) {
				r = 0.9f;
			} else {
				float diffR = r-0.9f;
				diffR *= Mathf.Max(0, 1-bounceHits/MaxBounce);
				r = 0.9f + diffR;
			}
		}
		return r;
	}
	
	void UpdateStatusDataTempEffect() {
		// Coldness 100 gives a white tint with alpha 0.35 on solids, or full snow on gas; zero
		// coldness leaves the tint as it is.
		if (StatusData.Coldness != 0) {
			if (MainDescription.ShapeType == BlobShapeType.GAS) {
				blobGasController.SetSnowness(StatusData.Coldness/100f);
			}
			else {
				UpdateTintColor(new Color(1f, 1f, 1f, StatusData.Coldness/100f * 0.35f));
			}
		}
		// Voltage only affects gas blobs.
		if (StatusData.EffectVoltage != 0) {
			if (MainDescription.ShapeType == BlobShapeType.GAS) {
				blobGasController.SetStormyness(StatusData.EffectVoltage);
			}
		}
	}
	
	void UpdateTintColor (Color color) {
		Material mat = rend.material;
		mat.SetColor("_Tint", color);

		foreach (BlobOutgrowth outgrowth in outgrowths)
		{
			outgrowth.UpdateTint(color);
		}
	}

	/// <summary>
	/// DestoryBlob runs first so spawnPoint and spawnAngle come from the outgoing body and the new
	/// one appears in its place.
	/// </summary>
	void RebuildBlob(bool buildMode) {
		DestoryBlob();

		outgrowths = new BlobOutgrowth[MainDescription.OutgrowthInstances.Count];
		int i = 0;
		foreach (BlobOutgrowthInstance ins in MainDescription.OutgrowthInstances)
		{
			BlobOutgrowth outgrowth = Instantiate(ins.outgrowth) as BlobOutgrowth;

			GameObject outgrowthObj = outgrowth.gameObject;
			outgrowth.Instance = ins;
			// The instance's position is an offset turned by the blob's rotation; the rotation
			// value is set as an absolute z angle.
			outgrowthObj.transform.position = trans.position + trans.transform.TransformDirection(ins.position);
			outgrowthObj.transform.parent = trans;
			Vector3 rot = outgrowthObj.transform.eulerAngles;
			rot.z = ins.rotation;
			outgrowthObj.transform.eulerAngles = rot;

			outgrowths[i] = outgrowth;
			++i;

			outgrowth.ApplyBlobDescription(MainDescription);
		}

		// Frozen takes precedence over the shape type. Each branch assigns currentB2Blob before
		// RebuildB2DMaterial, which writes to it.
		if (StatusData.Frozzen && b2IceBlob != null)
		{
			currentB2Blob = b2IceBlob;
			RebuildB2DMaterial();
			b2IceBlob.BuildMeshBlob(spawnPoint);
			b2IceBlob.enabled = true;
			blobDrag.blob = b2IceBlob;
			blobFaceController.Frezz();
		}
		else if (MainDescription.ShapeType == BlobShapeType.MESH)
		{
			currentB2Blob = b2MeshBlob;
			RebuildB2DMaterial();
			b2MeshBlob.BuildMeshBlob(MainDescription, spawnPoint, spawnAngle);
			b2MeshBlob.enabled = true;
			blobDrag.blob = b2MeshBlob;
			
			Mesh mesh = MainDescription.ShapeMesh.Clone();
			mesh.Scale(new Vector3(MainDescription.MeshScale, MainDescription.MeshScale, 1f));
			mf.sharedMesh = mesh;

			blobFaceController.ApplyNewFace(MainDescription.FacePrefab, MainDescription);
		}
		else if (MainDescription.ShapeType == BlobShapeType.BLOB)
		{
			Vector2[] path;
			MainDescription.CreatePath(out path);
			currentB2Blob = b2Blob;
			RebuildB2DMaterial();
			b2Blob.enabled = true;
			blobDrag.blob = b2Blob;
			
			b2Blob.StickyLifeTime = MainDescription.StickyLifeTime;
			b2Blob.StickyStrength = MainDescription.StickyStrength;
			
			// The render mesh is resized before the bones exist; the pose arrays below must match
			// the bone count used by Update.
			blobMesh.UpdateBoneCount(MainDescription.Edges, BlobMeshSubdivsions);
			
			b2Blob.BuildMode = buildMode;
			b2Blob.BuildBlob(MainDescription, path, spawnPoint);
			
			bonePoses = new Vector2[MainDescription.Edges];
			pathPoses = new Vector2[MainDescription.Edges];
			
			blobFaceController.ApplyNewFace(MainDescription.FacePrefab, MainDescription);

			float angle = 0;
			Vector2 center = Vector2.zero;
			i = 0;
			foreach (B2BlobBone bone in b2Blob.BlobBones) {
				center += bonePoses[i] = bone.LastPos;
				angle += bone.Angle;
				++i;
			}
			angle /= i;
			center /= i;

			// Seeds pathPoses the same way Update does, so the outline is valid before the first
			// frame.
			for (i = 0; i < b2Blob.BlobBones.Length; ++i) {
				Vector2 shift = bonePoses[i]-center;
				pathPoses[i] = shift + shift.normalized * b2Blob.BlobBones[i].Radius;
			}
			
			foreach (BlobOutgrowth outgrowth in outgrowths)
			{
				outgrowth.PreparePath(ref path);
			}
		}
		else if (MainDescription.ShapeType == BlobShapeType.GAS)
		{
			currentB2Blob = b2GasBlob;
			RebuildB2DMaterial();
			b2GasBlob.enabled = true;
			blobDrag.blob = b2GasBlob;
			// Snow and storm start on if the status already passes the thresholds when the gas is
			// built.
			blobGasController.ApplyNewGas(MainDescription,
				StatusData.Coldness >= GasGasToSnowness.SnowStart,
				StatusData.EffectVoltage >= GasGasToSnowness.StormStart);
			b2GasBlob.BuildMode = buildMode;
			b2GasBlob.BuildBlob(MainDescription, spawnPoint);
			// Gas draws through the gas controller, so no mesh is shown.
			mf.sharedMesh = null;
			
			blobFaceController.ApplyNewFace(MainDescription.FacePrefab, MainDescription);
		}

		attachedObject = new GameObject[MainDescription.AttachedObjects.Length];
		i = 0;
		foreach (GameObject ao in MainDescription.AttachedObjects)
		{
			GameObject go = Instantiate(ao) as GameObject;
			// Each prefab's own position is treated as an offset from the blob.
			go.transform.position += trans.position;
			go.transform.parent = trans;
			attachedObject[i] = go;
			++i;
		}
		
		trans.eulerAngles = Vector3.zero;

		SmokeColor = MainDescription.SmokeColor;
		
		

		// A voice object is only recreated when none exists or the element's voice differs; a null
		// element voice falls back to DefaultVoice.
		if(SingleBehaviour<BlobVoice>.Instance == null || MainDescription.Voice != lastLoadedVoice) {
			if (SingleBehaviour<BlobVoice>.Instance != null) {
				DestroyImmediate(SingleBehaviour<BlobVoice>.Instance.gameObject);
			}
			BlobVoice voice = Instantiate(MainDescription.Voice != null ? MainDescription.Voice : DefaultVoice) as BlobVoice;
			voice.transform.parent = transform;

			lastLoadedVoice = MainDescription.Voice;
		}
		
		SingleBehaviour<BlobVoice>.Instance.SetSymbol(MainDescription.name,MainDescription.NoNameSound);
		SingleBehaviour<BlobVoice>.Instance.mainPitch = MainDescription.VoicePitch;
		blobFaceController.ReloadVoice();
	}

	void DestoryBlob() {
		// Does nothing when no body is active, as on the first build or after Supend.
		if (currentB2Blob != null) {
			spawnPoint = currentB2Blob.DestroyBlob();
			spawnAngle = currentB2Blob.Angle;
			
			b2Blob.enabled = false;
			b2MeshBlob.enabled = false;
			b2GasBlob.enabled = false;
			if (b2IceBlob != null) {
				b2IceBlob.enabled = false;
			}
			blobGasController.Destroy();

			foreach (GameObject go in attachedObject)
			{
				Destroy(go);
			}
			attachedObject = new GameObject[0];

			foreach (BlobOutgrowth outgrowth in outgrowths)
			{
				Destroy(outgrowth.gameObject);	
			}
			outgrowths = new BlobOutgrowth[0];
			
			// Left null so force calls do nothing until RebuildBlob selects a body.
			currentB2Blob = null; //forced to refresh
		}
	}
	
	/// <summary>
	/// Restores the single-texture material with progress 0, or the gas's own colour.
	/// </summary>
	void RebuildShader() {
		if (MainDescription.ShapeType == BlobShapeType.GAS) {
			blobGasController.ResetBlendColor();
		} else {
			Material mat = BlobTexMat;
			mat.SetTexture("_MainTexture", MainDescription.Texture);
			mat.SetFloat ("_Progress", 0);
			rend.material = mat;

			foreach (BlobOutgrowth outgrowth in outgrowths)
			{
				outgrowth.ResetBlend();
			}
		}
	}
	
	/// <summary>
	/// Picks a two-input material: colour blend toward a gas target, texture blend toward a target
	/// of the same shape, colour blend toward any other shape; outgrowths fade to the target
	/// colour.
	/// </summary>
	void RebuildShader(BlobDescription evoDescription, float p) {
		float bp = Ease.CubicEaseIn(p, 0f, 1f, 1f);
		
		if (MainDescription.ShapeType == BlobShapeType.GAS) {
			blobGasController.BlendColor(evoDescription.ShapeType == BlobShapeType.GAS ? evoDescription.GasColor : evoDescription.BlobColor, bp);
		}
		else {
			Material material = null;
			if (evoDescription.ShapeType == BlobShapeType.GAS) {
				material = BlobTex2ColorMat;
				material.SetColor("_SecondColor", evoDescription.GasColor);
				foreach (BlobOutgrowth outgrowth in outgrowths)
				{
					outgrowth.UpdateBlend(evoDescription.GasColor, bp);
				}
			}
			else {
				if (evoDescription.ShapeType == MainDescription.ShapeType) {
					material = BlobTex2TexMat;
					material.SetTexture("_SecondTex", evoDescription.Texture);
				}
				else {
					material = BlobTex2ColorMat;
					material.SetColor("_SecondColor", evoDescription.BlobColor);
				}
				foreach (BlobOutgrowth outgrowth in outgrowths)
				{
					outgrowth.UpdateBlend(evoDescription.BlobColor, bp);
				}
			} 
			material.SetTexture("_MainTexture", MainDescription.Texture);
			material.SetFloat ("_Progress", bp);
			
			rend.material = material;
		}
	}
	
	void OnDrawGizmos() {
		Gizmos.DrawIcon(transform.position, "BlobDescription Icon.png", true);
	}
	
	public void OnCollisionBegin (int thisIndex, int otherIndex, ref B2DCollisionData data) {
		if(!gameObject.activeSelf) {
			return;
		}
		// A zero contact point is treated as no usable contact.
		if (data.WorldManifold.pointA == Vector2.zero) {
			return;
		}
		// Impact strength is the body's speed in the last frame.
		float vol = currentB2Blob.LastFrameVelocity.magnitude;
		
		// Sticking only applies to the bone blob and not against other blobs or blob triggers; the
		// sound then waits 1 to 1.8 s before it can repeat.
		if(MainDescription.StickyStrength != 0 && currentB2Blob == b2Blob && otherIndex != CollisionTag.Blob && otherIndex != CollisionTag.BlobTrigger) {
			b2Blob.OnStickyHit(ref data);

			if(stickySoundCooldown <= 0 && vol >= 0.15f) {
				float pitch = Random.Range(0.8f,1.1f);
				float volume = vol+0.1f;
				AudioManager.Play ("elementSticks", pitch, volume);
				stickySoundCooldown = Random.Range(1f,1.8f);
			}
		}

		
		
		if (vol >= 0.01f && SplatController != null) {
			if (otherIndex == CollisionTag.Wall || otherIndex == CollisionTag.Ground || otherIndex == CollisionTag.Roof) {
				SplatController.OnCollsion(data, vol);
			}
		}
		// Bounce counting runs before the gate below, so it counts every hit, including those
		// during the 0.1 s wait.
		if (vol >= 0.01f) {
			if (blobDrag.Draging) {
				bounceHits = 0;
			}
			else {
				++bounceHits;
			}
		}

		// Landing events, sounds and face hits are limited to one per physics step and one per 0.1
		// s, and skipped while dragged.
		if (!collsionReady || collsionWait || blobDrag.Draging) {
			return;
		}
		
		if (otherIndex == CollisionTag.Wall || otherIndex == CollisionTag.Ground || otherIndex == CollisionTag.Roof) {
			if (OnBlobNormalCollision != null) {
				OnBlobNormalCollision.Invoke(vol, currentB2Blob.LastFrameVelocity.normalized, data.WorldManifold.pointA);
			}
			
			if (vol >= 0.05f && b2IceBlob != null && currentB2Blob == b2IceBlob) {
				b2IceBlob.OnCollsion(data, vol);
			}
			
			// Speed 0.1 or less gives 0, 0.35 gives 0.5 (pitch 1.0, volume 0.5), and 0.6 or more
			// gives 1.
			float bh = Mathf.Clamp01((vol-0.1f)/0.5f);
			if (currentB2Blob == b2Blob && vol > 0.05f) {
				AudioManager.Play("elementSoftLands", 0.8f + 0.4f * bh, bh);
			}
			else if (currentB2Blob == b2MeshBlob && vol > 0.01f) {
				// The heavy sound needs both a heavy element and a subscriber; otherwise a hard
				// landing plays. Gas bodies play no landing sound.
				if (MainDescription.SuperHeavyness != 0 && OnBlobHeavyCollision != null) {
					OnBlobHeavyCollision.Invoke(vol * MainDescription.SuperHeavyness, currentB2Blob.LastFrameVelocity.normalized, data.WorldManifold.pointA);

					AudioManager.Play("elementHeavyLands", 0.8f + 0.4f * bh, bh);
				}
				else {
					AudioManager.Play("elementHardLands", 0.8f + 0.4f * bh, bh);
				}
			}
			
			if (vol > 0.25f) {
				blobFaceController.Hit();
			}
			// Stays false until the next FixedUpdate.
			collsionReady = false;
			
			StartCoroutine(CollsionWait());
		}
	}
	
	public void OnCollisionEnd(int thisIndex, int otherIndex) {

	}
	
	public void OnPostSolveCollision(int thisIndex, int otherIndex, System.IntPtr impulse) {
		
	}
	
	IEnumerator CollsionWait() {
		collsionWait = true;
		yield return new WaitForSeconds(0.1f);
		collsionWait = false;
	}
	
	void FixedUpdate() {
		collsionReady = true;
	}

	/// <summary>
	/// Each of these forwards to the active body and does nothing, or returns zero, while none is
	/// active.
	/// </summary>
	public void PushBlob (Vector2 normal, Vector2 velocity, Vector2 point) {
		if (currentB2Blob == null) return;
		currentB2Blob.PushBlob(normal, velocity, point);
	}

	public Vector2 GetForce() {
		if (currentB2Blob == null) return Vector2.zero;
		return currentB2Blob.GetForce();
	}

	public void ApplyForce(Vector2 force) {
		if (currentB2Blob == null) return;
		currentB2Blob.ApplyForce(force);
	}

	public void AddForce(Vector2 force) {
		if (currentB2Blob == null) return;
		currentB2Blob.AddForce(force);
	}
	
	/// <summary>
	/// Refuses gas and elements with an available COLD evolution; otherwise reuses or loads the ice
	/// block and rebuilds as ice, returning true.
	/// </summary>
	public bool Frezz () {
		if (MainDescription.ShapeType == BlobShapeType.GAS) {
			return false;
		}
		if (GotEvolutionForCondition(BlobEvoCondition.COLD)) {
			return false;
		}
		
		BlobIceBlock ib = SingleBehaviour<BlobIceBlock>.Instance;
		if (ib == null) {
			ib = ((GameObject) Instantiate(Resources.Load("Blob/BlobIceBlock"))).GetComponent<BlobIceBlock>();
		}
		b2IceBlob = ib.GetComponent<B2DIceBlob>();
		ib.Reset();
		
		StatusData.Frozzen = true;
		RebuildBlob(false);
		
		return true;
	}

	public void Unfrezz() {
		StatusData.Frozzen = false;
	    // Leaving coldness at 70 keeps the frost tint on the rebuilt body.
	    StatusData.Coldness = 70f;
		RebuildBlob(false);
	}

	public void Supend() {
		gameObject.SetActive(false);
		// Deactivating stopped a running CollsionWait, so its flag is cleared here.
		collsionWait = false;
		// Later callbacks and rebuilds find no active body until Resume.
		DestoryBlob();

		if (SingleBehaviour<LabCamera>.Instance != null) {
			SingleBehaviour<LabCamera>.Instance.SetTarget(null);
		}
	}

	public void Resume(Vector3 position, bool boom = false) {
		gameObject.SetActive(true);
		// Set before RebuildBlob, whose DestoryBlob is a no-op after Supend and so keeps this
		// point.
		spawnPoint = position;
		trans.position = position;
		RebuildBlob(false);
		StartCoroutine(BounceAnimation());
		if (!boom) {
			blobFaceController.SayMyName();
		}
		// The boom always uses the non-trailing effect if none exists yet.
		if (boom) {
			AudioManager.Play("elementEvolves");
			if (evolveEffect == null) {
				evolveEffect = (GameObject) Instantiate(Resources.Load("Blob/EvolvingEffect"));
				evolveEffect.transform.parent = transform;
				evolveEffect.transform.localPosition = new Vector3(0,0,-2);
			}
			evolveEffect.particleSystem.Stop();
			evolveEffect.particleSystem.Play();
		}

		if (SingleBehaviour<LabCamera>.Instance != null) {
			SingleBehaviour<LabCamera>.Instance.SetTarget(trans);
		}
	}

	public void ExplodeEvo () {
		// i keeps evoDescriptions in step with the evolution list.
		int i = 0;
		foreach (BlobEvo evo in MainDescription.evos)
		{
			if (evo.Condition == BlobEvoCondition.MIXING && !EvoLock) {
				// Only the first MIXING evolution is used; with none, or while evolving is locked
				// and evoDescriptions still hold the last element's, the blob is only marked as
				// exploded.
				Evolve (evoDescriptions[i], evo);
				return;
			}
			++i;
		}
		StatusData.Exploded = true;
	}

	public BlobDrag GetBlobDrag() {
		return blobDrag;
	}

	IEnumerator BounceAnimation ()
	{
		float time = 0;
		float duration = 1.4f;
		while (time < duration)
		{
			time += Time.deltaTime;
			
			// Damped wobble of up to 10%: at time 0.5 of 1.4, 1 - 0.643 * sin(15) * 0.1 is about
			// 0.958.
			float progress = 1 - (1-time/duration) * Mathf.Sin((time) * 30) *0.1f;

			animationScale = progress;

			yield return new WaitForEndOfFrame();
		}

		// Exactly 1 at the end, since the last frame can overshoot the duration.
		animationScale = 1;
	}
	
	IEnumerator BounceAnimationShort ()
	{
		float time = 0;
		float duration = 0.6f;
		while (time < duration)
		{
			time += Time.deltaTime;
			
			// Same wobble at half the amplitude over 0.6 s.
			float progress = 1 - (1-time/duration) * Mathf.Sin((time) * 30) *0.05f;

			animationScale = progress;
			
			yield return new WaitForEndOfFrame();
		}
		
		animationScale = 1;
	}
	
	public bool GotEvolutionForCondition(BlobEvoCondition blobEvoCondition) {
		// Reports nothing while locked, and OFF is never reported.
		if (EvoLock || blobEvoCondition == BlobEvoCondition.OFF) {
			return false;
		}
		foreach (BlobEvo evo in MainDescription.evos)
		{
			if (evo.Condition == blobEvoCondition) {
				return true;
			}
		}
		return false;
	}

    internal void RemoveStickConnectedTo(System.IntPtr bodyPtr) {
        // Sticky joints exist only on the bone blob, so other bodies are skipped.
        if (b2Blob != null && currentB2Blob == b2Blob)
        {
            b2Blob.RemoveStickConnectedTo(bodyPtr);
        }
    }

    public float GetMass() {
        if (currentB2Blob == null) return 0;
        return currentB2Blob.GetMass();
    }
}
