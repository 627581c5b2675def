using System.IO;
using UnityEngine;
using Xunit;

public class LabTests
{
	/// <summary>A player whose save says the game has started before, with this element last used.</summary>
	public static Player Returning(string element) {
		string data = Path.Combine(Path.GetTempPath(), "game-tests-" + System.Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(data);
		File.WriteAllText(Path.Combine(data, "PersistentData.xml"),
			"<PersistentData FirstStart=\"true\" ResetCount=\"0\" LastUsedElement=\"" + element + "\"><EvolvedElements /></PersistentData>");
		return new Player(data);
	}

	static Transform Blob() { return BlobController.Instance.transform; }

	[Fact]
	public void LastElementSpawnsFallsSettlesAndHops() {
		Returning("S");
		Host.LoadScene("Lab");
		Assert.Equal("S", BlobController.Instance.MainDescription.name);
		Host.Run(0.5f);
		Assert.True(Blob().position.y < 1.5f);
		Host.Run(4);
		float rest = Blob().position.y;
		Assert.InRange(rest, -3.5f, -2f);
		Host.Run(6.5f);
		float top = rest;
		for (int i = 0; i < 30; i++) { Host.Frame(); top = Mathf.Max(top, Blob().position.y); }
		Assert.True(top > rest + 1f);
	}
}
