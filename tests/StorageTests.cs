using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StorageTests
{
	[Fact]
	public void SavedNumbersReadBackAddUpAndShowEdits()
	{
		Scenes.Boot();
		theDraw.DrawPoint("coins", 42);
		Assert.Equal(42, theDraw.DelePoint("coins", 0));
		theDraw.NewPoint("coins", 8);
		Assert.Equal(50, theDraw.DelePoint("coins", 0));
		theDraw.NewPoint("coins", -80);
		Assert.Equal(0, theDraw.DelePoint("coins", 0));
		Assert.Equal(0, theDraw.DelePoint("missing", 0));
		Assert.False(theDraw.A);

		// Editing one of the five slots that hold a value is seen on the next read.
		var before = Host.SavedKeys;
		theDraw.DrawPoint("gems", 7);
		string slot = Host.SavedKeys.Find(k => !before.Contains(k));
		PlayerPrefs.SetInt(slot, PlayerPrefs.GetInt(slot) + 1000);
		theDraw.DelePoint("gems", 0);
		Assert.True(theDraw.A);
	}
}
