/*
 * Tests of the PeriodicTable scene, reached after the lab helper has set up a returning player.
 * The scene holds 118 tiles named "GridComponent" plus a zero-based index, marks the blob's
 * element as current, marks some tiles as evolved, and shows evolution icons after about a second.
 * Taps are turned into screen points from a tile's world position; tapping an evolved tile changes
 * the blob, tapping an icon loads the tool it names unless five are evolved, and the back button
 * lowers the chart camera and music before loading the Lab.
 */
using UnityEngine;
using Xunit;

public class TableTests
{
	/// <summary>
	/// Names are zero-based, so atomic number 16 looks up "GridComponent15".
	/// </summary>
	static GridComponent TileOf(int atomicNumber) { return GameObject.Find("GridComponent" + (atomicNumber - 1)).GetComponent<GridComponent>(); }

	[Fact]
	public void TableShowsEveryElementAndPicksTheBlobsOwn() {
		LabTests.Returning("P", 15, 16);
		Host.LoadScene("PeriodicTable");
		Host.Frame();
		Assert.Equal(118, GridComponentsHandler.Instance.GetComponentsInChildren<GridComponent>().Length);
		Assert.Equal(15, GridComponentsHandler.Instance.CurrentGridComponent.ElementDescription.atomicNumber);
		Assert.True(TileOf(16).HasBeenEvolved);
		Assert.False(TileOf(17).HasBeenEvolved);
		// The icon on 17 is not shown on the first frame but is after one second, with MOTION as
		// its condition; the tile for 1 shows none.
		Assert.False(TileOf(17).HasVisibleEvolutionIcon());
		Host.Run(1);
		Assert.True(TileOf(17).HasVisibleEvolutionIcon());
		Assert.Equal(BlobEvoCondition.MOTION, TileOf(17).EvolutionIcon.BlobEvoCondition);
		Assert.False(TileOf(1).HasVisibleEvolutionIcon());
	}

	static void TapTile(int atomicNumber) {
		Host.Tap(Camera.main.WorldToScreenPoint(TileOf(atomicNumber).transform.position));
		// FeedInput is needed after the tap for the scene to receive it.
		Host.FeedInput();
	}

	[Fact]
	public void TappingAnEvolvedElementChangesTheBlob() {
		var player = LabTests.Returning("P", 15, 16);
		Host.LoadScene("PeriodicTable");
		Host.Run(1.5f);
		TapTile(16);
		Host.Frame();
		Assert.Equal("S", BlobController.Instance.MainDescription.name);
		Assert.Equal(16, GridComponentsHandler.Instance.CurrentGridComponent.ElementDescription.atomicNumber);
		Assert.Contains("sound S", player.Lines);
	}

	[Theory]
	[InlineData(17, "Spinner")]
	[InlineData(14, "Oscillator")]
	[InlineData(11, "Mixer")]
	public void TappingAnEvolutionIconLeadsToItsTool(int atomicNumber, string tool) {
		LabTests.Returning("P", 15);
		// Registering the tool as a marker scene lets the test check which scene loads without
		// building the real tool.
		Host.RegisterScene(tool, () => Player.Marker(tool));
		Host.LoadScene("PeriodicTable");
		Host.Run(1.5f);
		TapTile(atomicNumber);
		Host.Run(3);
		Assert.Equal(tool, Application.loadedLevelName);
	}

	[Fact]
	public void IconsStopLeadingAwayOnceFiveAreEvolved() {
		// With five numbers passed, 15 and 1 to 4, tapping 17 leaves the table loaded instead of
		// going to the Spinner.
		LabTests.Returning("P", 15, 1, 2, 3, 4);
		Host.LoadScene("PeriodicTable");
		Host.Run(1.5f);
		TapTile(17);
		Host.Run(3);
		Assert.Equal("PeriodicTable", Application.loadedLevelName);
	}

	[Fact]
	public void BackLeavesForTheLabWithTheChartDown() {
		var player = LabTests.Returning("P", 15);
		Host.LoadScene("PeriodicTable");
		Host.Run(2);
		var blobCamera = Object.FindObjectOfType<BlobCamera>().transform;
		// The chart camera rests near y = -200; 0.2 s after Back it has moved below -200.05 and
		// the music is quieter.
		Assert.InRange(blobCamera.position.y, -201f, -199f);
		var music = GameObject.Find("Music").GetComponent<AudioSource>();
		float volume = music.volume;
		player.Tap("BackButton");
		Host.Run(0.2f);
		Assert.True(blobCamera.position.y < -200.05f);
		Assert.True(music.volume < volume);
		Host.Run(3);
		Assert.Equal("Lab", Application.loadedLevelName);
		Assert.Contains("sound curtainUp", player.Lines);
	}
}
