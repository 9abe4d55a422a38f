/*
 * Checks DataManager's persistence: values read back at once after SetString, but only what Save
 * writes survives Restart. Save with a key list writes just those keys, deletions included. A
 * second DataManager yields to the first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityStandIn;
using Xunit;

public class SaveDataTests : EngineTest
{
	static DataManager NewDataManager() => new GameObject("DataManager").AddComponent<DataManager>();

	[Fact]
	public void SavedValuesComeBackAfterARestartAndUnsavedOnesDoNot()
	{
		DataManager data = NewDataManager();
		data.SetString("MusicVolume", "0.3");
		data.SetString("RumbleToggle", "0");
		Assert.Equal("0.3", data.GetString("MusicVolume", "1"));
		data.Save();
		data.SetString("DisplayArea", "0.9");
		// Both changes come after Save, so after the restart DisplayArea is gone and RumbleToggle
		// still reads "0".
		data.DeleteKey("RumbleToggle");

		Restart();
		data = NewDataManager();
		Assert.Equal("0.3", data.GetString("MusicVolume", "1"));
		Assert.Equal("0", data.GetString("RumbleToggle", "1"));
		Assert.False(data.HasKey("DisplayArea"));
		Assert.True(data.Idle());
	}

	[Fact]
	public void SavingSomeKeysStoresOnlyThoseAndTheirDeletions()
	{
		DataManager data = NewDataManager();
		data.SetString("CustomLevel0", "a");
		data.SetString("CustomLevel1", "b");
		data.Save();
		data.SetString("CustomLevel0", "c");
		data.DeleteKey("CustomLevel1");
		data.SetString("MusicVolume", "0.5");
		// The deletion of CustomLevel1 is written because its key is listed, while MusicVolume is
		// neither listed nor saved earlier, so it is lost.
		data.Save(new List<string> { "CustomLevel0", "CustomLevel1" });

		Restart();
		data = NewDataManager();
		Assert.Equal("c", data.GetString("CustomLevel0", ""));
		Assert.False(data.HasKey("CustomLevel1"));
		Assert.False(data.HasKey("MusicVolume"));
	}

	[Fact]
	public void ASecondDataManagerGivesWayToTheFirst()
	{
		DataManager first = NewDataManager();
		first.SetString("SelectedLanguage", "1");
		NewDataManager();
		// One frame lets the second manager's startup run; afterwards only the first remains,
		// still holding its unsaved value.
		Host.Frame();
		Assert.Same(first, DataManager.Instance);
		Assert.Single(Object.FindObjectsOfType<DataManager>());
	}
}
