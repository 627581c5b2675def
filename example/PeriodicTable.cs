/*
 * Builds the periodic table scene. The main camera is orthographic at size 12 and placed at (20,
 * -12, -10), and it carries the table camera and a back button with priority 1. A blob room is
 * built 200 units below the table, with a magnet and its own depth-1 camera, and both cameras are
 * handed to the controller. The grid handler receives the database, full and empty tile prefabs,
 * one icon per evolution condition plus a secret icon, and glyph templates for letters, digits and
 * attributes. The same high-res filter goes to both the table camera and the handler.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>The periodic table: a tile per element, the evolution icons, and the blob shown by a
/// second camera from a room far below the table.</summary>
public static partial class Scenes
{
	/// <summary>
	/// The order here sets the order of the icons in handler.EvolutionIcons.
	/// </summary>
	static readonly BlobEvoCondition[] Conditions = { BlobEvoCondition.HEAT, BlobEvoCondition.COLD, BlobEvoCondition.MOTION, BlobEvoCondition.VOLTAGE, BlobEvoCondition.MIXING };

	/// <summary>A template whose first child draws it, as the letter, digit and attribute prefabs are.</summary>
	static GameObject Glyph(string name) {
		var glyph = Host.Prefab(name);
		// The child called "Mesh" is made visible, and the returned root carries no component of
		// its own.
		Shown(Create("Mesh", glyph.transform));
		return glyph;
	}

	/// <summary>
	/// Each call builds a separate prefab and returns its component, not the object.
	/// </summary>
	static T Visual<T>(string name) where T : Component { return Host.Prefab(name).AddComponent<T>(); }

	static Renderer Part(string name, Transform parent, bool active = false) {
		var go = Create(name, parent);
		// The active state is set before Shown, so parts start hidden unless active is passed.
		go.SetActive(active);
		return Shown(go);
	}

	/// <summary>
	/// Builds a tile prefab with a 2 x 2 collider, nine border parts that start inactive, an
	/// element face and a highlighted background. Each call makes its own three visual prefabs, so
	/// the full and empty tiles never share them.
	/// </summary>
	static GridComponent Tile(string name) {
		var tile = Host.Prefab(name);
		tile.AddComponent<BoxCollider>().size = new Vector3(2, 2, 1);
		var border = Create("Border", tile.transform).AddComponent<GridComponentBorder>();
		border.EvolvedUL = Part("EvolvedUL", border.transform);
		border.EvolvedUR = Part("EvolvedUR", border.transform);
		border.EvolvedLL = Part("EvolvedLL", border.transform);
		border.EvolvedLR = Part("EvolvedLR", border.transform);
		border.SoftEvolvedUL = Part("SoftEvolvedUL", border.transform);
		border.SoftEvolvedUR = Part("SoftEvolvedUR", border.transform);
		border.SoftEvolvedLL = Part("SoftEvolvedLL", border.transform);
		border.SoftEvolvedLR = Part("SoftEvolvedLR", border.transform);
		border.Evolvable = Part("Evolvable", border.transform);
		var element = Create("Element", tile.transform);
		Shown(Create("Face", element.transform));
		element.AddComponent<GridComponentElement>();
		var background = Create("Background", tile.transform);
		Shown(background);
		background.AddComponent<GridComponentBackground>().HighlightColor = Color.yellow;
		var grid = tile.AddComponent<GridComponent>();
		grid.VisualAtomicNumberPrefab = Visual<VisualAtomicNumber>("VisualAtomicNumber");
		grid.VisualAttributePrefab = Visual<VisualAttribute>("VisualAttribute");
		grid.VisualSymbolPrefab = Visual<VisualSymbol>("VisualSymbol");
		return grid;
	}

	static void PeriodicTable() {
		var highRes = (DeviceLockFilter)Resources.Load("DeviceLockFilters/HighRes");
		var camera = MainCamera();
		camera.orthographic = true;
		camera.orthographicSize = 12;
		camera.transform.position = new Vector3(20, -12, -10);
		camera.gameObject.AddComponent<SceneSwitch>().AnimateCamera = false;
		var tableCamera = camera.gameObject.AddComponent<PeriodicTableCamera>();
		tableCamera.HighResDeviceLockFilter = highRes;
		// This repeats BlobCamera's nine back-button clips, but with a 2 x 2 collider, priority 1
		// and no home flag.
		var back = Create("BackButton", camera.transform, new Vector3(-13, 10, 10));
		var button = Box<STColliderButton>(back, new Vector3(2, 2, 1));
		button.UsePrioity = true;
		button.Prioity = 1;
		Clips(back, "BackButtonIntro", 0.5f, "BackButtonFlipIntro", 0.5f, "BackButtonOutro", 0.5f, "BackButtonFlipOutro", 0.5f,
			"BackButtonHint", 1f, "BackButtonFlipHint", 1f, "BackButtonFlip", 0.5f, "BackButtonDeactivate", 0.5f, "BackButtonFlippedDeactivate", 0.5f);
		back.AddComponent<BackButton>();

		// The room, the magnet and the blob camera all sit around y = -200. With blobAt at zero,
		// the blob is placed exactly at that point, with the camera 10 units in front of it.
		var below = new Vector3(0, -200, 0);
		Room(Vector3.zero, below, "P");
		Create("PTBlobMagnet", null, below).AddComponent<PTBlobMagnet>();
		var blobCamera = Create("BlobCamera", null, below + new Vector3(0, 0, -10));
		blobCamera.AddComponent<Camera>().depth = 1;
		var controller = Create("PeriodicTable").AddComponent<PeriodicTableController>();
		controller.BlobCamera = blobCamera.AddComponent<BlobCamera>();
		controller.PeriodicTableCamera = tableCamera;

		var picked = Create("PickedBorder").AddComponent<GridPickedBorder>();
		// The picked-border parts start active, unlike the tile border parts.
		picked.PickedUL = Part("PickedUL", picked.transform, true);
		picked.PickedUR = Part("PickedUR", picked.transform, true);
		picked.PickedLL = Part("PickedLL", picked.transform, true);
		picked.PickedLR = Part("PickedLR", picked.transform, true);
		picked.SoftPickedUL = Part("SoftPickedUL", picked.transform, true);
		picked.SoftPickedUR = Part("SoftPickedUR", picked.transform, true);
		picked.SoftPickedLL = Part("SoftPickedLL", picked.transform, true);
		picked.SoftPickedLR = Part("SoftPickedLR", picked.transform, true);
		picked.trans = picked.transform;

		var handlerObject = Create("GridComponents");
		var handler = handlerObject.AddComponent<GridComponentsHandler>();
		handler.DataBase = (PTDataBase)Resources.Load("PeriodicTable");
		handler.HighResDeviceLockFilter = highRes;
		handler.FullGridComponentPrefab = Tile("FullGridComponent");
		handler.EmptyGridComponentPrefab = Tile("EmptyGridComponent");
		handler.EvolutionIcons = new List<EvolutionIcon>();
		var icons = Create("EvolutionIcons");
		foreach (var condition in Conditions) {
			// Each name uses the enum's text, for example "EvolutionIconHEAT".
			var icon = Create("EvolutionIcon" + condition, icons.transform);
			Shown(Create("Icon", icon.transform));
			var evolutionIcon = icon.AddComponent<EvolutionIcon>();
			evolutionIcon.BlobEvoCondition = condition;
			handler.EvolutionIcons.Add(evolutionIcon);
		}
		var secret = Create("SecretIcon", icons.transform);
		Shown(Create("Icon", secret.transform));
		handler.SecretIcons = new List<EvolutionIcon> { secret.AddComponent<EvolutionIcon>() };
		handler.LetterPrefabs = new List<GameObject>();
		// The list holds 'A' to 'Z' at indexes 0 to 25 and 'a' to 'z' at 26 to 51, so 'c' is at
		// 28.
		for (char c = 'A'; c <= 'Z'; c++) handler.LetterPrefabs.Add(Glyph(c.ToString()));
		for (char c = 'a'; c <= 'z'; c++) handler.LetterPrefabs.Add(Glyph(c.ToString()));
		handler.NumberPrefabs = new List<GameObject>();
		// Each digit sits at the index equal to its value.
		for (int d = 0; d < 10; d++) handler.NumberPrefabs.Add(Glyph(d.ToString()));
		handler.AttributePrefabs = new List<GameObject> { Glyph("Corrosive"), Glyph("Magnetic"), Glyph("Radioactive") };

		// At z = 10 the display hangs in front of the camera. Being its child, it stays in the
		// lower right of the view.
		var display = Create("ElementDisplay", camera.transform, new Vector3(8, -9, 10)).AddComponent<ElementDisplay>();
		display.VisualAtomicNumberPrefab = Visual<VisualAtomicNumber>("DisplayAtomicNumber");
		display.VisualAttributePrefab = Visual<VisualAttribute>("DisplayAttribute");
		display.VisualSymbolPrefab = Visual<VisualSymbol>("DisplaySymbol");

		var music = Create("Music");
		Source(music, "music/periodicTable", true);
		music.AddComponent<ContinuousMusicPlayer>();
	}
}
