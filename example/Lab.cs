/*
 * Builds the lab scene and the blob room that other scenes reuse. Room creates a physics world,
 * four static walls whose collision masks leave out the blob's core and shield bits, and a blob.
 * The blob's three body components are given matching bits and then disabled. BlobPrefabs builds
 * the blob's face, gas, effect, status and outgrowth prefabs and registers each under a "Blob/"
 * path, and StatusEffects and MiniBlob are called from it. Lab joins the ambience, the camera with
 * its back button, the room, the five tool buttons, the toy box, the chart and the decor. LabDecor
 * looks up "Ground" and the tool objects by name, so it has to run after Room and the tool loop.
 */
using UnityEngine;
using NativeBox2D;

/// <summary>The lab and the blob, with the prefabs the blob loads.</summary>
public static partial class Scenes
{
	/// <summary>
	/// These names are used as object names, as scene names for ToolButton, and by LabDecor to find
	/// each tool again.
	/// </summary>
	public static readonly string[] Tools = { "Burner", "Freezer", "Spinner", "Oscillator", "Mixer" };
	// Collision categories: the blob's core and its shields touch nothing of the room, its bones
	// do; toys touch everything.
	const int RoomBits = 1, CoreBits = 2, BoneBits = 4, ShieldBits = 8, ToyBits = 16;

	/// <summary>The prefabs the blob and its effects load by path.</summary>
	static void BlobPrefabs() {
		var face = Host.Prefab("Face");
		// Clips takes name and length pairs. The face gets seven clips, with Hit the shortest at
		// 0.6.
		Clips(face, "Idle", 2f, "Hit", 0.6f, "Drag", 1f, "Name", 1f, "Evo", 1f, "Popup", 1f, "Frezz", 1f);
		face.AddComponent<BlobFaceMetaData>();
		Resources.Register("Blob/Face", face);

		var gas = Host.Prefab("GasParticles");
		gas.AddComponent<ParticleSystem>();
		gas.AddComponent<MeshRenderer>().material = Blank();
		Resources.Register("Blob/GasParticles", gas);
		var tail = Host.Prefab("GasTail");
		tail.AddComponent<MeshRenderer>().material = Blank();
		Resources.Register("Blob/GasTail", tail);

		IceBlock();
		// These three effects are built with looping off, unlike the other particle prefabs here.
		foreach (string effect in new[] { "EvolvingEffect", "EvolvingEffectTrailing", "BlobSweat" }) {
			var go = Host.Prefab(effect);
			go.AddComponent<ParticleSystem>().loop = false;
			Resources.Register("Blob/" + effect, go);
		}
		StatusEffects();

		var horn = Host.Prefab("Horn");
		Shown(horn);
		// The horn follows the blob's rotation. The glasses below use the fixed outgrowth
		// component instead.
		horn.AddComponent<BlobOutgrowth>().FollowRotation = true;
		Resources.Register("Blob/Outgrowths/Horn", horn);
		var glasses = Host.Prefab("Glasses");
		Shown(glasses);
		glasses.AddComponent<BlobOutgrowthFixed>();
		Resources.Register("Blob/Outgrowths/Glasses", glasses);
		var radiation = Host.Prefab("Radiation");
		var glow = Create("Glow", radiation.transform);
		// The Glow child starts inactive. Its particle system is handed to the radiation size
		// controller.
		glow.SetActive(false);
		radiation.AddComponent<RadiationSizeController>().systemToChange = glow.AddComponent<ParticleSystem>();
		Resources.Register("Blob/Radiation", radiation);
	}

	/// <summary>A particle effect that plays where it is put and stops with its group.</summary>
	static GameObject Effect(string name) {
		var go = Host.Prefab(name);
		go.AddComponent<ParticleSystem>();
		go.AddComponent<EffectGroup>();
		return go;
	}

	static GameObject Splat(string name) {
		// Each call builds a fresh prefab that loads "Meshes/Splat" again. The mesh array holds
		// that one mesh.
		var splat = Host.Prefab(name);
		Shown(splat);
		splat.AddComponent<BlobSplat>().SplatMeshes = new[] { (Mesh)Resources.Load("Meshes/Splat") };
		return splat;
	}

	static GameObject[] Flashes(Transform parent) {
		// Both flashes start inactive. The lightning and electricity prefabs each get their own
		// pair.
		var flashes = new[] { Create("Flash1", parent), Create("Flash2", parent) };
		foreach (var flash in flashes) flash.SetActive(false);
		return flashes;
	}

	/// <summary>What the blob brings back into the lab from the tools: snow, splats, rain, smoke,
	/// lightning, sparks and, once exploded, mini blobs.</summary>
	static void StatusEffects() {
		var snow = Host.Prefab("BlobSnow");
		snow.AddComponent<ParticleSystem>();
		snow.AddComponent<BlobSnow>();
		Resources.Register("Blob/BlobSnow", snow);

		var splats = Host.Prefab("BlobSplatController").AddComponent<BlobSplatController>();
		// The controller gets new splat and emitter prefabs built just for it.
		splats.BlobSplatsPrefab = Splat("BlobSplat");
		splats.SplatEmitterPrefab = Effect("SplatEmitter");
		Resources.Register("Blob/BlobSplatController", splats.gameObject);

		var rain = Host.Prefab("BlobRain");
		rain.AddComponent<ParticleSystem>();
		Source(rain, "rain", true);
		rain.AddComponent<BlobRain>().BlobSplatsPrefab = Splat("RainSplat");
		Resources.Register("Blob/BlobRain", rain);

		foreach (string smoke in new[] { "BlobSmokeIdle", "BlobSmokeTrail", "BlobGasSmokeTrail" }) {
			var go = Host.Prefab(smoke);
			go.AddComponent<ParticleSystem>();
			// GasSmoke is true only for the third name, "BlobGasSmokeTrail".
			go.AddComponent<BlobSmoke>().GasSmoke = smoke == "BlobGasSmokeTrail";
			Resources.Register("Blob/" + smoke, go);
		}

		var storm = Host.Prefab("BlobGasLightning");
		storm.AddComponent<KillTimer>();
		Source(storm, "thunder");
		var lightning = storm.AddComponent<BlobLightning>();
		lightning.flashes = Flashes(storm.transform);
		lightning.lightningPlane = Create("LightningPlane", storm.transform);
		// Lightning and electricity below use the same timing: 0.5 to 2 and 0.1.
		lightning.timeRangeMin = 0.5f;
		lightning.timeRangeMax = 2f;
		lightning.flashInterval = 0.1f;
		Resources.Register("Blob/BlobGasLightning", storm);

		var sparks = Host.Prefab("BlobElectricity");
		Source(sparks, "electricity", true);
		var electricity = sparks.AddComponent<BlobElectricity>();
		electricity.emitter = Create("Sparks", sparks.transform).AddComponent<ParticleSystem>();
		electricity.flashes = Flashes(sparks.transform);
		electricity.lightningPlane = Create("LightningPlane", sparks.transform);
		electricity.timeRangeMin = 0.5f;
		electricity.timeRangeMax = 2f;
		electricity.flashInterval = 0.1f;
		electricity.SplatPrefab = Effect("ElectricSplat");
		Resources.Register("Blob/BlobElectricity", sparks);

		var minis = Host.Prefab("MiniBlobController").AddComponent<MiniBlobController>();
		minis.BlobMiniBlobPrefab = MiniBlob("MiniBlob");
		minis.HardMiniBlobPrefab = MiniBlob("HardMiniBlob");
		minis.GasMiniBlobPrefab = MiniBlob("GasMiniBlob");
		// Three kinds of mini blob share the cap of 5.
		minis.MaxMiniBlobs = 5;
		Resources.Register("Blob/MiniBlobController", minis.gameObject);
	}

	/// <summary>
	/// Builds one kind of mini blob. It is a dynamic body in the ToyBits category, which both the
	/// blob's bones and its shields include in their masks. Its face and shadow prefabs are named
	/// after it, so "HardMiniBlob" gets "HardMiniBlobFace" and "HardMiniBlobShadow".
	/// </summary>
	static GameObject MiniBlob(string name) {
		var prefab = Host.Prefab(name);
		prefab.AddComponent<SphereCollider>();
		prefab.AddComponent<B2DBody>().type = BodyType.DYNAMIC_BODY;
		prefab.AddComponent<B2DShape>().catogoryBits = ToyBits;
		Shown(prefab);
		// IsMiniBlob marks this ToyDrag apart from the ordinary toys in ToyBox, which leave it
		// unset.
		prefab.AddComponent<ToyDrag>().IsMiniBlob = true;
		var mini = prefab.AddComponent<MiniBlob>();
		var face = Host.Prefab(name + "Face");
		face.AddComponent<MiniBlobFace>().Eyes = Create("Eyes", face.transform).transform;
		mini.FacePrefabs = new[] { face };
		var shadow = Host.Prefab(name + "Shadow");
		Shown(shadow);
		shadow.AddComponent<MiniBlobShadow>();
		mini.ShadowPrefab = shadow;
		return prefab;
	}

	static GameObject Voice() {
		var voice = Host.Prefab("Voice");
		var v = voice.AddComponent<BlobVoice>();
		// Each reaction gets its own list of sound names: two for happy and hit, one for the rest.
		v.happy = new[] { "happy1", "happy2" };
		v.hit = new[] { "hit1", "hit2" };
		v.pickedUp = new[] { "pickedUp1" };
		v.anticipation = new[] { "anticipation1" };
		v.tickle = new[] { "tickle1" };
		return voice;
	}

	/// <summary>A static box of the room, tagged for the blob's contacts, that shadows can hit too.</summary>
	static GameObject Wall(string name, Vector3 center, Vector3 size, int tag) {
		var go = Create(name, null, center);
		go.AddComponent<BoxCollider>().size = size;
		var body = go.AddComponent<B2DBody>();
		body.type = BodyType.STATIC_BODY;
		body.UserData = tag;
		// 0xFFFF & ~(2 | 8) = 0xFFF5: every category but the blob's core and shields. Only the
		// bones and the toys hit the walls.
		go.AddComponent<B2DShape>().maskBits = 0xFFFF & ~(CoreBits | ShieldBits);
		return go;
	}

	/// <summary>The world, the room and the blob: what every scene with the blob holds.</summary>
	public static BlobController Room(Vector3 blobAt, string element = "P") { return Room(blobAt, Vector3.zero, element); }

	/// <summary>The room moved by offset, with the blob at blobAt in it.</summary>
	static BlobController Room(Vector3 blobAt, Vector3 offset, string element) {
		// The physics world is created before any body, so the walls and the blob have a world to
		// join.
		new GameObject("B2DWorld").AddComponent<B2DWorld>();
		// The extents set the room's inside. Ground and roof are 2 thick at y = -5 and 9, so the
		// floor is at -4 and the ceiling at 8. The side walls at x = ±17 are 2 wide, so their
		// inner faces are at ±16. Lab's camera limits use these same numbers.
		Wall("Ground", offset + new Vector3(0, -5, 0), new Vector3(40, 2, 1), CollisionTag.Ground);
		Wall("Roof", offset + new Vector3(0, 9, 0), new Vector3(40, 2, 1), CollisionTag.Roof);
		Wall("LeftWall", offset + new Vector3(-17, 2, 0), new Vector3(2, 16, 1), CollisionTag.Wall);
		Wall("RightWall", offset + new Vector3(17, 2, 0), new Vector3(2, 16, 1), CollisionTag.Wall);

		var blob = Create("Blob", null, offset + blobAt);
		blob.tag = "Blob";
		blob.AddComponent<SphereCollider>().radius = 1f;
		var bc = blob.AddComponent<BlobController>();
		blob.AddComponent<BlobFaceController>();
		// The three body components are fetched, not added here. Each is given the bit constants
		// and then switched off.
		var soft = blob.GetComponent<B2DBlob>();
		soft.CoreCatogoryBits = CoreBits;
		soft.BoneCatogoryBits = BoneBits;
		soft.BoneMaskBits = RoomBits | ToyBits;
		// The chained assignment gives both shield layers ShieldBits as category and ToyBits as
		// mask.
		soft.ToyShieldCatogoryBits = soft.ToyShield2CatogoryBits = ShieldBits;
		soft.ToyShieldMaskBits = soft.ToyShield2MaskBits = ToyBits;
		var mesh = blob.GetComponent<B2DMeshBlob>();
		mesh.ToyShield2CatogoryBits = ShieldBits;
		mesh.ToyShield2MaskBits = ToyBits;
		var gas = blob.GetComponent<B2DGasBlob>();
		gas.CoreCatogoryBits = CoreBits;
		gas.ToyShield2CatogoryBits = ShieldBits;
		gas.ToyShield2MaskBits = ToyBits;
		soft.enabled = mesh.enabled = gas.enabled = false;
		// The cast result is null if no BlobDescription is registered under that element's path.
		bc.MainDescription = (BlobDescription)Resources.Load("Elements/" + element);
		bc.BlobTexMat = Blank();
		bc.BlobTex2TexMat = Blank();
		bc.BlobTex2ColorMat = Blank();
		bc.DefaultVoice = Voice().GetComponent<BlobVoice>();
		return bc;
	}

	/// <summary>The camera of a blob scene, with SceneSwitch on it and the back button as its child.</summary>
	public static SceneSwitch BlobCamera(out BackButton back, bool home = false) {
		var camera = MainCamera();
		var sceneSwitch = camera.gameObject.AddComponent<SceneSwitch>();
		// At z = 10 the button hangs 10 units in front of the camera and moves with it, because it
		// is the camera's child.
		var button = Create("BackButton", camera.transform, new Vector3(-6, 4.5f, 10));
		Box<STColliderButton>(button, new Vector3(1.5f, 1.5f, 1));
		Clips(button, "BackButtonIntro", 0.5f, "BackButtonFlipIntro", 0.5f, "BackButtonOutro", 0.5f, "BackButtonFlipOutro", 0.5f,
			"BackButtonHint", 1f, "BackButtonFlipHint", 1f, "BackButtonFlip", 0.5f, "BackButtonDeactivate", 0.5f, "BackButtonFlippedDeactivate", 0.5f);
		back = button.AddComponent<BackButton>();
		back.IsHomeButton = home;
		return sceneSwitch;
	}

	static void Lab() {
		var ambience = Create("RoomAmbience").AddComponent<RoomAmbience>();
		ambience.maxVolume = 0.5f;
		ambience.labAmbience = Source(ambience.gameObject, "labAmbience", true);
		ambience.toolAmbience = Source(ambience.gameObject, "toolAmbience", true);

		BackButton back;
		var sceneSwitch = BlobCamera(out back, true);
		// Lab reaches the camera through the scene switch that BlobCamera returns.
		var camera = sceneSwitch.camera;
		var labCamera = camera.gameObject.AddComponent<LabCamera>();
		// The limits match the room's inner faces built by Room: x = ±16, top 8 and floor -4.
		labCamera.LeftWall = Create("CameraLeft", null, new Vector3(-16, 0, 0)).transform;
		labCamera.RightWall = Create("CameraRight", null, new Vector3(16, 0, 0)).transform;
		labCamera.TopWall = Create("CameraTop", null, new Vector3(0, 8, 0)).transform;
		labCamera.BottomWall = Create("CameraBottom", null, new Vector3(0, -4, 0)).transform;
		camera.gameObject.AddComponent<LabDrag>().Cam = labCamera;

		// The room has to exist before LabDecor, which looks up "Ground" by name.
		Room(new Vector3(0, 2, 0));

		var lab = Create("Lab");
		lab.AddComponent<LabController>().sceneSwitch = sceneSwitch;
		lab.AddComponent<BlobEffectLoader>();
		lab.AddComponent<CheckPlayerPrefs>();

		var intro = Create("LabIntro").AddComponent<LabIntro>();
		// One slot per tool, filled in the loop. The other intro arrays are left empty.
		intro.DisableButtons = new STColliderButton[Tools.Length];
		intro.DisableObjects = new GameObject[0];
		intro.ShakeObjects = new GameObject[0];
		intro.shakePitches = new float[0];
		for (int i = 0; i < Tools.Length; i++) {
			// The first three tools go left at x = -13.5 + 2.5i, giving -13.5, -11 and -8.5. The
			// last two go right at 9 + 2.5(i - 3), giving 9 and 11.5. All sit on y = -3.
			var tool = Create(Tools[i], null, new Vector3(i < 3 ? -13.5f + 2.5f * i : 9 + 2.5f * (i - 3), -3, 0));
			var button = Box<STColliderButton>(tool, new Vector3(2, 2, 2), true);
			button.AllowRollover = true;
			tool.AddComponent<BlobCollider>();
			tool.AddComponent<ToolButton>().SceneName = Tools[i];
			intro.DisableButtons[i] = button;
		}

		ToyBox(new Vector3(5, -3, 0));
		Chart();
		LabDecor(camera);
	}

	/// <summary>What moves in the lab around the blob: its shadow, the shaking shelves and camera,
	/// the clock, the fan, the screens and the blinking lights.</summary>
	static void LabDecor(Camera camera) {
		// "Ground" is the wall Room created.
		GameObject.Find("Ground").AddComponent<ShadowDepth>().Depth = 0.5f;
		// y = -4 puts the shadow on the ground's top face, where the floor is.
		var shadow = Create("BlobShadow", null, new Vector3(0, -4, 0.5f));
		Shown(shadow);
		var blobShadow = shadow.AddComponent<BlobShadow>();
		blobShadow.MaxDistance = 10;
		camera.gameObject.AddComponent<BlobCameraShake>();
		// Each shelf is parented under the tool object with the same name, 0.8 units below it.
		foreach (string tool in Tools) Create(tool + "Shelf", GameObject.Find(tool).transform, new Vector3(0, -0.8f, 0)).AddComponent<BlobShake>();

		var clock = Create("Clock", null, new Vector3(8, 5, 2));
		var clockArms = clock.AddComponent<Clock>();
		clockArms.hoursArm = Create("HoursArm", clock.transform).transform;
		clockArms.minutesArm = Create("MinutesArm", clock.transform).transform;
		// The fan turns 90 degrees per unit of speed's time base around z.
		Create("Fan", null, new Vector3(-8, 6, 2)).AddComponent<RotationAnimator>().speed = new Vector3(0, 0, 90);
		var bubbles = Create("Bubbles", null, new Vector3(-3, 6, 2)).AddComponent<WaveAnimator>();
		bubbles.waveAmount = new Vector3(0, 0.2f, 0);
		bubbles.speed = 2;
		var screen = Create("Screen", null, new Vector3(3, 6, 2));
		Shown(screen);
		screen.AddComponent<UVAnimator>().speed = new Vector2(0.1f, 0);
		screen.AddComponent<SetRenderQuque>().RenderQueue = 3000;
		var monitor = Create("Monitor", null, new Vector3(5, 6, 2));
		Shown(monitor);
		// The three offsets select the lower-left, lower-right and upper-left halves of a texture
		// split at 0.5.
		monitor.AddComponent<UVFrameAnimator>().frameOffsets = new[] { Vector2.zero, new Vector2(0.5f, 0), new Vector2(0, 0.5f) };
		monitor.GetComponent<UVFrameAnimator>().speed = 2;
		var crane = Create("Crane", null, new Vector3(-5, 7, 2)).AddComponent<MoveIntervalAnimator>();
		crane.moveDuration = 1;
		crane.timeBeforeMove = 2;
		crane.timeAfterMove = 2;
		crane.moveOffset = new Vector3(2, 0, 0);
		var sign = Create("Sign", null, new Vector3(10, 6, 2)).AddComponent<DisplayIntervalAnimator>();
		sign.displayDuration = 2;
		sign.timeBefore = 1;
		sign.timeAfter = 1;
		Create("Flask", null, new Vector3(12, -3, 1)).AddComponent<BopAnimation>();
		Create("Card", null, new Vector3(-12, 6, 2)).AddComponent<IntervalRotator>();
		var corner = Create("Corner", null, new Vector3(0, 0, 5)).AddComponent<ViewportAnchor>();
		corner.ViewportCamera = camera;
		corner.XAnchor = 2;
		corner.YAnchor = 2;
	}

	/// <summary>
	/// Builds the toy box and three toy prefabs. Each toy is a dynamic body in the ToyBits
	/// category, with its own shadow prefab.
	/// </summary>
	static void ToyBox(Vector3 at) {
		var box = Create("ToyBox", null, at);
		var button = Box<STColliderButton>(box, new Vector3(2, 2, 2));
		var anim = Clips(box, "toyBoxClicked", 0.5f);
		// The box's default clip is set to its single click clip.
		anim.clip = anim.GetClip("toyBoxClicked");
		var toyBox = box.AddComponent<ToyBox>();
		toyBox.Opening = Create("Opening", box.transform, new Vector3(0, 1.5f, 0)).transform;
		toyBox.PlacementsForMagneticToys = new[] { Create("MagnetPlace", null, new Vector3(-4, 0, 0)).transform };
		toyBox.ToyPrefabs = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			var toy = Host.Prefab("Toy" + i);
			toy.AddComponent<BoxCollider>().size = new Vector3(0.8f, 0.8f, 1);
			toy.AddComponent<B2DBody>().type = BodyType.DYNAMIC_BODY;
			toy.AddComponent<B2DShape>().catogoryBits = ToyBits;
			toy.AddComponent<MeshRenderer>().material = Blank();
			toy.AddComponent<ToyDrag>();
			// Only toy 0 is magnetic, which has to agree with the index list set after the loop.
			if (i == 0) toy.AddComponent<ToyMagnetic>();
			var toyShadow = Host.Prefab("ToyShadow" + i);
			Shown(toyShadow);
			toyShadow.AddComponent<ToyShadow>().MaxDistance = 10;
			toy.AddComponent<ToyShadowHandler>().ShadowPrefab = toyShadow;
			toyBox.ToyPrefabs[i] = toy;
		}
		// The index 0 matches the one toy given ToyMagnetic.
		toyBox.MagneticToysAmongPrefabs = new[] { 0 };
	}

	/// <summary>The periodic table's chart, seen through its own orthographic camera far to the side.</summary>
	static PulldownChart Chart() {
		// The chart gets its own camera at x = 100, far from the lab. Orthographic size 10 gives a
		// view 20 units tall, and depth 1 draws it after lower-depth cameras.
		var chartCamera = Create("ChartCamera", null, new Vector3(100, 0, -10)).AddComponent<Camera>();
		chartCamera.orthographic = true;
		chartCamera.orthographicSize = 10;
		chartCamera.depth = 1;
		var chart = Create("Chart", null, new Vector3(100, 10.5f, 0));
		Source(chart, "curtainMove");
		// The handle's 3 x 1 collider is what the pulldown uses. StageBottom and HandleEnd share
		// its local y of -2, and HandleStart sits half a unit above at -1.5.
		var handle = Create("ChartHandle", chart.transform, new Vector3(0, -2, 0));
		handle.AddComponent<BoxCollider>().size = new Vector3(3, 1, 1);
		var pull = chart.AddComponent<PulldownChart>();
		pull.OrthographicCamera = chartCamera;
		pull.Collider = handle.GetComponent<BoxCollider>();
		pull.StageBottom = Create("StageBottom", chart.transform, new Vector3(0, -2, 0)).transform;
		var screenHandle = Create("ScreenHandle", chart.transform).AddComponent<ScreenHandle>();
		screenHandle.HandleStartTransform = Create("HandleStart", chart.transform, new Vector3(0, -1.5f, 0)).transform;
		screenHandle.HandleEnd = Create("HandleEnd", chart.transform, new Vector3(0, -2, 0));
		screenHandle.HandleEnd.AddComponent<Rigidbody>();
		pull.ScreenHandle = screenHandle;
		return pull;
	}
}
