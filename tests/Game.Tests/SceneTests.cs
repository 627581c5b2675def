using UnityEngine;
using Xunit;

public class SceneTests
{
	/// <summary>Every scene, with all it holds, runs a while without a script failing.</summary>
	[Theory]
	[InlineData("TitleScreen")]
	[InlineData("Lab")]
	[InlineData("Lab", "S")]
	[InlineData("Lab", "Na")]
	[InlineData("Lab", "U")]
	[InlineData("Lab", "Si")]
	[InlineData("Lab", "Cl")]
	[InlineData("Burner")]
	[InlineData("Freezer")]
	[InlineData("Spinner")]
	[InlineData("Oscillator")]
	[InlineData("Mixer")]
	[InlineData("Congratulations")]
	[InlineData("PeriodicTable")]
	[InlineData("PhotoBooth")]
	[InlineData("BannerTest")]
	public void SceneRunsWithoutErrors(string scene, string element = "P") {
		var player = LabTests.Returning(element, 15);
		player.Start();
		Host.Run(1);
		Host.LoadScene(scene);
		Host.Run(4);
		Assert.DoesNotContain(player.Lines, l => l.StartsWith("error"));
	}
}
