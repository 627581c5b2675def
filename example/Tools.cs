/*
 * Builds the five tool scenes, Congratulations and the ice-block prefab, and holds helpers used by
 * both files. Shown gives an object a renderer with the blank material, Particles makes a new
 * object with a ParticleSystem, and Water places the level the blob floats on. Each tool builder
 * starts with BlobCamera and Room, then creates the tool's controller and controls. References are
 * filled so that each object exists before the field that points at it is set. IceBlock differs:
 * it builds prefabs through Host.Prefab and registers the block with Resources.
 */
using UnityEngine;
using NativeBox2D;

/// <summary>The five tool scenes and Congratulations: each holds the room, the blob, the camera
/// with the back button, and the tool's own controls.</summary>
public static partial class Scenes
{
	static MeshRenderer Shown(GameObject go) {
		var r = go.AddComponent<MeshRenderer>();
		// The renderer is returned so a caller such as Oscillator can keep it in a field.
		r.material = Blank();
		return r;
	}

	static ParticleSystem Particles(string name, Transform parent, Vector3 at) {
		return Create(name, parent, at).AddComponent<ParticleSystem>();
	}

	/// <summary>The blob floating on water whose level is at y.</summary>
	static BlobWaterLimit Water(float y) {
		return Create("WaterLimit", null, new Vector3(0, y, 0)).AddComponent<BlobWaterLimit>();
	}

	static void Burner() {
		BackButton back;
		BlobCamera(out back);
		Room(new Vector3(0, 0, 0));
		var burner = Create("Burner");
		Source(burner, "burnerBoil", true);
		var controller = burner.AddComponent<BurnerController>();
		controller.SmokeEmitter = Particles("Smoke", burner.transform, new Vector3(0, 1, 0));
		// Smoke sits one unit above the burner and the bubbles one unit below it.
		controller.BubbleEmitter = Particles("Bubbles", burner.transform, new Vector3(0, -1, 0));

		var slider = Create("BurnSlider", null, new Vector3(0, -3.5f, -1));
		var burnSlider = Box<BurnSlider>(slider, Vector3.one);
		burnSlider.MaxLimit = 4;
		burnSlider.RotLimit = 30;
		burnSlider.RotationParent = Create("Knob", slider.transform).transform;

		var flame = Create("BurnFlame", null, new Vector3(0, -4, 0));
		Source(flame, "flame", true);
		var joint = Create("flameJoint1", flame.transform);
		Shown(joint);
		// The chain runs flameJoint1, then flameMid, then flameJoint2, and only flameJoint1 is
		// drawn. It is built before BurnFlame is added, so all of it exists when BurnFlame's Awake
		// runs.
		Create("flameJoint2", Create("flameMid", joint.transform).transform);
		flame.AddComponent<BurnFlame>();

		var liquid = Create("Liquid", null, new Vector3(0, -2, 0));
		Shown(liquid);
		// The water level is placed at y = -2, the same height as the Liquid object.
		liquid.AddComponent<LiquidController>().waterLimit = Water(-2);
	}

	static void Freezer() {
		BackButton back;
		// Framed to hold the nozzle, which stays 10 units above the blob, and the blob below it.
		BlobCamera(out back).transform.position = new Vector3(0, 4, -16);
		Room(new Vector3(0, 0, 0));
		var freezer = Create("Freezer");
		Source(freezer, "shower", true);
		var controller = freezer.AddComponent<FrezzerController>();
		// Snow falls from y = 8, the lower edge of the nozzle area below.
		var snow = Particles("Snow", null, new Vector3(0, 8, 0));
		controller.SnowParticleDelegate = snow.gameObject.AddComponent<ParticleDelegate>();
		var frost = Create("FrostPlate", null, new Vector3(0, 0, 2));
		Shown(frost);
		controller.FrostPlate = frost.AddComponent<Frost>();
		// The freeze effect is a prefab, not a scene object. FreezeSnap is added after its two
		// particle children, and the controller gets the prefab as SpawnEffectPrefab.
		var effect = Host.Prefab("FreezeEffect");
		effect.AddComponent<EffectGroup>();
		Particles("iceShatterFlash", effect.transform, Vector3.zero);
		Particles("iceShatterStart", effect.transform, Vector3.zero);
		effect.AddComponent<FreezeSnap>();
		controller.SpawnEffectPrefab = effect;

		var floor = Create("FrezzFloor", null, new Vector3(0, -4, 1));
		Shown(floor);
		floor.AddComponent<FrezzFloor>();

		var area = Create("NozzleArea", null, new Vector3(0, 11, 0));
		// The area is centered at y = 11 with the nozzle and measures 24 by 6, so it spans x from
		// -12 to 12 and y from 8 to 14.
		area.AddComponent<BoxCollider>().size = new Vector3(24, 6, 2);
		var nozzle = Create("FrezzNozzle", null, new Vector3(0, 11, 0));
		var frezzNozzle = Box<FrezzNozzle>(nozzle, new Vector3(2, 2, 2));
		frezzNozzle.Area = area.transform;
		frezzNozzle.NozzelJoint = Create("NozzleJoint", nozzle.transform).transform;
		// The nozzle holds the same snow system whose ParticleDelegate the controller has.
		frezzNozzle.SnowParticleSystems = new[] { snow };
		Create("FrezzMeter", null, new Vector3(-6, 3, 1)).AddComponent<FrezzMeter>();
		Create("FrezzVavle", null, new Vector3(-6, 1, 1)).AddComponent<FrezzVavle>();
		// The rope hangs from the nozzle at local y = 2, which is world y = 13, with RopeEnd as
		// its child. FrezzRopeTop sits one unit higher at y = 14 and gets the rope as Child.
		var rope = Create("FrezzRope", nozzle.transform, new Vector3(0, 2, 0));
		Create("RopeEnd", rope.transform);
		rope.AddComponent<FrezzRope>();
		var ropeTop = Create("FrezzRopeTop", null, new Vector3(0, 14, 0)).AddComponent<FrezzRopeTop>();
		ropeTop.Child = rope.transform;
	}

	/// <summary>The ice block a blob freezes into, with its crack and break effects.</summary>
	public static void IceBlock() {
		var ice = Host.Prefab("BlobIceBlock");
		var block = ice.AddComponent<BlobIceBlock>();
		var square = (Mesh)Resources.Load("Meshes/IceBlock");
		// All three ice meshes are the same placeholder square, which is also the body's collision
		// mesh.
		block.iceMeshes = new[] { square, square, square };
		var hit = Host.Prefab("IceHit");
		hit.AddComponent<EffectGroup>();
		Particles("Shards", hit.transform, Vector3.zero);
		// One hit prefab serves as both the hit effect and the die effect.
		block.HitEffectPrefab = block.DieEffectPrefab = hit;
		var body = ice.AddComponent<B2DIceBlob>();
		body.CollisionMesh = square;
		body.ToyShield2CatogoryBits = ShieldBits;
		body.ToyShield2MaskBits = ToyBits;
		body.enabled = false;
		Resources.Register("Blob/BlobIceBlock", ice);
	}

	static void Spinner() {
		BackButton back;
		BlobCamera(out back);
		Room(new Vector3(0, 0, 0));
		var spinner = Create("Spinner");
		var controller = spinner.AddComponent<SpinnerController>();
		controller.spinSound = Source(spinner, "spin", true);
		controller.breakSound = Source(spinner, "spinBreak");
		// Three splats sit at x = -3, 0 and 3 and y = -3. Each starts inactive and has two meshes
		// to choose from.
		controller.SpinnerSplats = new SpinnerSplat[3];
		for (int i = 0; i < 3; i++) {
			var splat = Create("Splat" + i, null, new Vector3(i * 3 - 3, -3, 1));
			Shown(splat);
			controller.SpinnerSplats[i] = splat.AddComponent<SpinnerSplat>();
			controller.SpinnerSplats[i].SplatMeshes = new[] { (Mesh)Resources.Load("Meshes/Splat"), (Mesh)Resources.Load("Meshes/Splat2") };
			splat.SetActive(false);
		}
		var wheel = Create("SpinWheel", null, new Vector3(0, 0, 1));
		wheel.AddComponent<SphereCollider>().radius = 5;
		// A kinematic body moves only as set in code, not under gravity or by contacts.
		wheel.AddComponent<B2DBody>().type = BodyType.KINEMATIC_BODY;
		var spinWheel = wheel.AddComponent<SpinWheel>();
		// BlobHolder and FingerEmitter are created at the root, not under the wheel. The sparks
		// are a child of FingerEmitter, so they follow it.
		spinWheel.BlobHolder = Create("BlobHolder").transform;
		spinWheel.FingerEmitter = Create("FingerEmitter").transform;
		Particles("Sparks", spinWheel.FingerEmitter, Vector3.zero).gameObject.AddComponent<ScaleParticles>();
		Create("SmallSpinWheel", null, new Vector3(6, 3, 1)).AddComponent<SmallSpinWheel>();
		Create("SpinStrap", null, new Vector3(0, 5, 1)).AddComponent<SpinStrap>();
		var effect = Create("SpinEffect", wheel.transform);
		Particles("SpinSparks", effect.transform, Vector3.zero);
		Create("SpinGlow", effect.transform);
		// Spark sounds come at 0.5, 1.5 and 3 seconds.
		effect.AddComponent<SpinSparkSounds>().burstTimes = new[] { 0.5f, 1.5f, 3f };
		effect.AddComponent<SpinEffect>();
	}

	static void Oscillator() {
		BackButton back;
		BlobCamera(out back);
		Room(new Vector3(0, 0, 0));
		Create("Oscillator").AddComponent<OscillatorController>();
		var slider = Create("OscillatorSlider", null, new Vector3(-2, -3.5f, -1));
		var oscillatorSlider = slider.AddComponent<OscillatorSlider>();
		// Unlike Box, this adds the collider after the component and hands it over through coll.
		oscillatorSlider.coll = slider.AddComponent<BoxCollider>();
		oscillatorSlider.MaxLimit = 4;

		var mic = Create("OscillatorMic", null, new Vector3(5, -3, -1));
		mic.AddComponent<BoxCollider>().size = new Vector3(1.5f, 1.5f, 1);
		var oscillatorMic = mic.AddComponent<OscillatorMic>();
		oscillatorMic.ShadowRenderer = Shown(Create("MicShadow", mic.transform));
		oscillatorMic.anim = Clips(mic, "micAnimation", 0.3f, "micAnimationOut", 0.3f);
		var lid = Create("MicLid", mic.transform);
		Shown(lid);
		lid.AddComponent<OscillatorMicLid>();

		// The rope at (-2, -2) takes the slider, at (-2, -3.5), as its child, so the two line up
		// at x = -2.
		var rope = Create("OscillatorRope", null, new Vector3(-2, -2, -1)).AddComponent<OscillatorRope>();
		rope.child = slider.transform;
		Create("BlobMagnet", null, Vector3.zero).AddComponent<BlobMagnet>();

		var lightning = Create("Lightning").AddComponent<LightningOscillator>();
		lightning.flashes = new[] { Create("Flash1", lightning.transform), Create("Flash2", lightning.transform) };
		// Both flashes and the lightning plane start inactive. Flashes come between 0.5 and 1.5
		// seconds apart, 0.1 seconds between flashes.
		foreach (var flash in lightning.flashes) flash.SetActive(false);
		lightning.lightningPlane = Create("LightningPlane", lightning.transform);
		lightning.lightningPlane.SetActive(false);
		lightning.animationCtrl = Create("LightningControl", lightning.transform);
		lightning.timeRangeMin = 0.5f;
		lightning.timeRangeMax = 1.5f;
		lightning.flashInterval = 0.1f;
	}

	static void Mixer() {
		BackButton back;
		BlobCamera(out back);
		Room(new Vector3(0, 0, 0));
		var tube = Create("TestTube", null, new Vector3(0, -1, 1));
		tube.AddComponent<BoxCollider>().size = new Vector3(4, 6, 1);
		var bigTube = tube.AddComponent<MixerBigTestTube>();
		// The water level sits at y = -2, one unit below the tube's center at y = -1. The tube is
		// 6 tall, so it spans y from -4 to 2.
		bigTube.WaterLimit = Water(-2);
		var fluid = Create("Fluid", tube.transform);
		Shown(fluid);
		bigTube.Fluid = fluid.transform;
		// The tube itself is the only object that shakes.
		bigTube.ShakeObjects = new[] { tube.transform };
		bigTube.Fill = 0.3f;
		// MixerController goes on the tube after MixerBigTestTube is filled in.
		tube.AddComponent<MixerController>();
		Create("BlobMagnet", null, new Vector3(0, 0, 0)).AddComponent<MixerBlobMagnet>();
	}

	static void Congratulations() {
		MainCamera().gameObject.AddComponent<SceneSwitch>();
		// The room is raised to y = 2, unlike the origin the tool scenes use.
		Room(new Vector3(0, 2, 0));
		var congratulations = Create("Congratulations").AddComponent<CongratulationsController>();
		// The path Audio/voices/name yields a placeholder clip named name.
		congratulations.VoiceAudioSource = Source(congratulations.gameObject, "voices/name");
		// Confetti sounds come at 0.5, 1 and 1.5 seconds.
		congratulations.confettiSoundTimes = new[] { 0.5f, 1f, 1.5f };
		congratulations.PulldownChart = Chart();
	}
}
