/*
 * Loads the Lab scene and checks the blob's falling, hopping, dragging and throwing, the toy box,
 * the tool buttons, the chart, saved progress and status effects brought back from other scenes.
 * Returning writes a save file into a new folder and hands it to a Player. The game's behaviour is
 * then read from object positions, singletons and the printed lines. Some tests keep their Player
 * in the static field current, so player() can tap through it.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class LabTests
{
	/// <summary>A player whose save says the game has started before, with this element last used.</summary>
	public static Player Returning(string element, params int[] evolved) {
		// Each call gets its own folder, named with a 32-digit hex GUID, so saves never leak
		// between tests.
		string data = Path.Combine(Path.GetTempPath(), "game-tests-" + System.Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(data);
		// For example, Returning("S", 16, 17) writes LastUsedElement="S" and two AtomicNumber
		// entries, 16 and 17, under EvolvedElements.
		File.WriteAllText(Path.Combine(data, "PersistentData.xml"),
			"<PersistentData FirstStart=\"true\" ResetCount=\"0\" LastUsedElement=\"" + element + "\"><EvolvedElements>" +
			string.Concat(System.Array.ConvertAll(evolved, n => "<AtomicNumber>" + n + "</AtomicNumber>")) + "</EvolvedElements></PersistentData>");
		return new Player(data);
	}

	static Transform Blob() { return BlobController.Instance.transform; }

	[Fact]
	public void LastElementSpawnsFallsSettlesAndHops() {
		Returning("S");
		Host.LoadScene("Lab");
		Assert.Equal("S", BlobController.Instance.MainDescription.name);
		Host.Run(0.5f);
		// Half a unit of time in, the blob must already be below 1.5. After 4 more it rests
		// between -3.5 and -2.
		Assert.True(Blob().position.y < 1.5f);
		Host.Run(4);
		float rest = Blob().position.y;
		Assert.InRange(rest, -3.5f, -2f);
		Host.Run(6.5f);
		float top = rest;
		// top starts at the resting height, so it only grows. Over 30 frames it must pass rest + 1
		// for a hop to count.
		for (int i = 0; i < 30; i++) { Host.Frame(); top = Mathf.Max(top, Blob().position.y); }
		Assert.True(top > rest + 1f);
	}

	[Fact]
	public void AMeshBlobIsAsWideAsItsScaledMesh() {
		Returning("Si");
		Host.LoadScene("Lab");
		Host.Run(0.5f);
		// For Si the shadow width must equal 1.5 to 3 decimal places.
		Assert.Equal(1.5f, BlobController.Instance.ShadowWidth, 3);
	}

	static Vector2 At(GameObject go) { return Host.ScreenPointOf(go); }

	[Fact]
	public void TheFirstStartTourLeavesTheLabDraggable() {
		// A Player without a save file is a first start. After 13 the tour must be over.
		new Player();
		Host.LoadScene("Lab");
		Host.Run(13);
		Assert.False(EvolutionTracker.Instance.IsFirstStart());
		float x = Camera.main.transform.position.x;
		// Dragging 800 pixels leftward across the screen must move the camera more than 3 units to
		// the right.
		Host.Drag(new Vector2(900, 600), new Vector2(100, 600), 20);
		Host.FeedInput();
		Assert.True(Camera.main.transform.position.x > x + 3f);
	}

	[Fact]
	public void DragMovesTheBlobAndReleaseThrowsIt() {
		Returning("S");
		Host.LoadScene("Lab");
		Host.Run(3);
		float rest = Blob().position.y;
		Vector2 from = At(Blob().gameObject);
		// Dragging 200 pixels up over 60 steps must lift the blob more than 1 above rest and end
		// the drag. The next 30 frames must carry it more than 2 above rest, and after 4 more it
		// settles within 0.5 of rest.
		Host.Drag(from, from + new Vector2(0, 200), 60);
		Host.FeedInput();
		Assert.True(Blob().position.y > rest + 1f);
		Assert.False(BlobDrag.Instance.Draging);
		float top = 0;
		for (int i = 0; i < 30; i++) { Host.Frame(); top = Mathf.Max(top, Blob().position.y); }
		Assert.True(top > rest + 2f);
		Host.Run(4);
		Assert.InRange(Blob().position.y, rest - 0.5f, rest + 0.5f);
	}

	[Fact]
	public void LandingsStillSoundAfterTheElementChangesMidLanding() {
		var player = Returning("S");
		Host.LoadScene("Lab");
		// Waits up to 300 frames for the first landing sound, since Line returns -1 until one is
		// printed. The element is then changed while that landing is under way.
		for (int i = 0; i < 300 && player.Line("sound elementSoftLands") < 0; i++) Host.Frame();
		BlobController.Instance.ChangeBlobDescription("S", true);
		Host.Run(2);
		int before = player.Lines.Count;
		Vector2 from = At(Blob().gameObject);
		Host.Drag(from, from + new Vector2(0, 200), 20);
		Host.FeedInput();
		Host.Run(3);
		// GetRange keeps only the lines printed after the count taken before the drag, so an
		// earlier landing sound cannot satisfy the check.
		Assert.Contains("sound elementSoftLands", player.Lines.GetRange(before, player.Lines.Count - before));
	}

	[Fact]
	public void AToyComesOutOfTheBoxAndCanBeThrown() {
		current = Returning("S");
		Host.LoadScene("Lab");
		Host.Run(2);
		player().Tap("ToyBox");
		Host.Run(2);
		// The toy tapped out of the box is found by its ToyDrag component. A drag of (200, 200)
		// pixels must move it more than 1 unit in both x and y.
		var toy = Object.FindObjectOfType<ToyDrag>();
		Assert.NotNull(toy);
		Vector3 before = toy.transform.position;
		Vector2 from = At(toy.gameObject);
		Host.Drag(from, from + new Vector2(200, 200), 40);
		Host.FeedInput();
		Assert.True(toy.transform.position.y > before.y + 1f);
		Assert.True(toy.transform.position.x > before.x + 1f);
		Host.Frame();
		Assert.False(toy.Draging);
	}

	/// <summary>
	/// Each test that calls player() assigns current first; otherwise it holds the Player of
	/// whichever test ran before.
	/// </summary>
	static Player current;
	static Player player() { return current; }

	[Fact]
	public void ToolButtonsLeadToToolsAndBackLeadsHome() {
		current = Returning("S");
		Host.RegisterScene("Freezer", () => Player.Marker("Freezer"));
		Host.LoadScene("Lab");
		Host.Run(2);
		player().Tap("Freezer");
		Host.Run(3);
		Assert.Equal("Freezer", Application.loadedLevelName);
		Assert.Contains("sound selectTool", player().Lines);
		Host.LoadScene("Lab");
		Host.Run(2);
		player().Tap("BackButton");
		Host.Run(3);
		// TitleScreen is not registered here, so the Back button's destination comes from
		// Scenes.Register.
		Assert.Equal("TitleScreen", Application.loadedLevelName);
	}

	[Fact]
	public void DraggingTheBlobOntoAToolLoadsIt() {
		current = Returning("S");
		Host.RegisterScene("Freezer", () => Player.Marker("Freezer"));
		Host.LoadScene("Lab");
		Host.Run(2);
		var camera = Camera.main.transform;
		Vector3 here = camera.position;
		// Where the freezer shows once the camera has followed the blob to the lab's left wall.
		camera.position = new Vector3(-8.3f, 1.77f, -10);
		// The freezer's screen point is taken with the camera moved to the left wall. The camera
		// is then put back so the blob's point uses its real position.
		Vector2 freezer = At(GameObject.Find("Freezer"));
		camera.position = here;
		Vector2 blob = At(Blob().gameObject);
		Host.Drag(new[] { blob, new Vector2(100, 150), new Vector2(100, 150), freezer, freezer }, 40);
		Host.FeedInput();
		Host.Run(3);
		Assert.Equal("Freezer", Application.loadedLevelName);
	}

	[Fact]
	public void PullingTheChartDownLoadsThePeriodicTable() {
		current = Returning("S");
		Host.RegisterScene("PeriodicTable", () => Player.Marker("PeriodicTable"));
		Host.LoadScene("Lab");
		Host.Run(2);
		Vector2 handle = At(GameObject.Find("ChartHandle"));
		// Pulling the handle 400 pixels down the screen must load the periodic table and play the
		// curtain sound.
		Host.Drag(handle, handle - new Vector2(0, 400), 20);
		Host.FeedInput();
		Host.Run(4);
		Assert.Equal("PeriodicTable", Application.loadedLevelName);
		Assert.Contains("sound curtainDown", player().Lines);
	}

	[Fact]
	public void ProgressIsKeptAcrossRunsAndDeletedOnRequest() {
		var first = Returning("S");
		// Kept after Returning, because the later Players must be given this same folder.
		string data = Application.persistentDataPath;
		Host.LoadScene("Lab");
		Host.Run(1);
		BlobController.Instance.ChangeBlobDescription("Cl");
		EvolutionTracker.Instance.EvolveElement(17);
		Scenes.Quit();

		new Player(data);
		Host.LoadScene("Lab");
		Host.Run(1);
		Assert.Equal("Cl", BlobController.Instance.MainDescription.name);
		Assert.True(EvolutionTracker.Instance.ElementHasBeenEvolved(17));
		PlayerPrefs.SetInt("delete_progress", 1);
		Host.Pause(true);
		Host.Pause(false);
		Assert.Equal(0, PlayerPrefs.GetInt("delete_progress"));
		Assert.False(EvolutionTracker.Instance.ElementHasBeenEvolved(17));
		Host.LoadScene("Lab");
		Assert.Equal("H", BlobController.Instance.MainDescription.name);
		Scenes.Quit();

		new Player(data);
		PlayerPrefs.SetInt("delete_progress", 1);
		Host.LoadScene("Lab");
		Host.Run(1);
		Host.LoadScene("Lab");
		Assert.Equal("P", BlobController.Instance.MainDescription.name);
	}

	/// <summary>
	/// Each case puts a status into BlobController.savedStatusData before the Lab loads. It then
	/// expects the matching effect component in the scene and no line starting with "error".
	/// </summary>
	[Theory]
	[InlineData("H", "coldness", typeof(BlobSnow))]
	[InlineData("S", "motion", typeof(BlobSplatController))]
	[InlineData("Cl", "motion", typeof(BlobRain))]
	[InlineData("S", "hotness", typeof(BlobSmoke))]
	[InlineData("S", "voltage", typeof(BlobElectricity))]
	[InlineData("H", "voltage", typeof(BlobLightning))]
	[InlineData("S", "exploded", typeof(MiniBlob))]
	[InlineData("S", "frozen", typeof(BlobIceBlock))]
	public void TheBlobBringsItsStatusBackIntoTheLab(string element, string status, System.Type effect) {
		var player = Returning(element);
		var data = new BlobStatusData();
		if (status == "coldness") data.Coldness = 50;
		if (status == "motion") data.Motion = 50;
		if (status == "hotness") data.Hotness = 50;
		if (status == "voltage") data.EffectVoltage = data.Voltage = 0.5f;
		if (status == "exploded") data.Exploded = true;
		if (status == "frozen") data.Frozzen = true;
		BlobController.savedStatusData = data;
		Host.LoadScene("Lab");
		Host.Run(2);
		// The effect type arrives as a Type, so the generic FindObjectOfType is closed over it by
		// reflection and invoked as a static method with no arguments.
		var found = typeof(Object).GetMethod("FindObjectOfType").MakeGenericMethod(effect).Invoke(null, null);
		Assert.NotNull(found);
		Assert.DoesNotContain(player.Lines, l => l.StartsWith("error"));
	}
}
