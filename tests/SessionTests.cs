/*
 * Checks how saves persist against a Server child process. A save made on the first start is
 * pushed to the server. It is then read back from the kept local folder and, after a start with
 * the same device ID, from the server. A hand-edited local save still loads, but it sets both
 * hacking flags.
 */
using UnityEngine;
using Xunit;

/// <summary>Saves kept locally and on the server stand-in, and the tamper guard.</summary>
public class SessionTests
{
	[Fact]
	public void ProgressIsLoadedFromTheLocalSaveAndWithLocalDataEmptiedFromTheServer()
	{
		using (new Server())
		{
			Accounts.Start();
			Host.Run("click Singleplayer", "click Close");
			var save = Session.LoadSave();
			save.CompleteLevel(World.Level("level01"));
			save.AddGold(321);
			int gold = save.CurrentGold;
			// The later start with only the device ID finds progress only because of this upload.
			Session.SaveToServer();
			string device = GlobalSetup.DeviceID;

			// keepData restarts in the same data folder, so the save comes from disk as a new
			// object with the same level and gold.
			Accounts.Start(keepData: true);
			var local = Session.LoadSave();
			Assert.NotSame(save, local);
			Assert.True(local.IsLevelCompleted(World.Level("level01")));
			Assert.Equal(gold, local.CurrentGold);

			// The same device with its data folder emptied signs in again and gets the server's save.
			Accounts.Start(device: device);
			Assert.Equal(device, GlobalSetup.DeviceID);
			var remote = Session.LoadSave();
			Assert.NotNull(remote);
			Assert.True(remote.IsLevelCompleted(World.Level("level01")));
			Assert.Equal(gold, remote.CurrentGold);
		}
	}

	[Fact]
	public void ATamperedSaveIsReadButFlagsHacking()
	{
		using (new Server())
		{
			Accounts.Start();
			Host.Run("click Singleplayer", "click Close");
		}
		// Clearing the held save makes the next LoadSave read the stored one again, which happens
		// here after the server has stopped.
		Session.Save = null;
		Assert.NotNull(Session.LoadSave());
		Assert.False(JsonHelper.WasHacked);

		string key = SessionPlayer.SaveFileName("", SessionPlayer.RWMode.Write);
		// Only the JSON text in PlayerPrefs is changed. The edited name still loads, and the
		// mismatch is what raises JsonHelper.WasHacked and GameLogic.WasHacked.
		PlayerPrefs.SetString(key, PlayerPrefs.GetString(key).Replace("\"Name\":\"Player\"", "\"Name\":\"Cheater\""));
		Session.Save = null;
		Assert.Equal("Cheater", Session.LoadSave().Name);
		Assert.True(JsonHelper.WasHacked);
		Assert.True(GameLogic.WasHacked);
	}
}
