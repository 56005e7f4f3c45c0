using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Time gates: a pet that is downloaded but not unlocked unlocks TimeGateInterval seconds after its
/// DownloadDate, by the wall clock, so a gate runs on while the app is closed.
/// </summary>
public class TimeKeeper : MonoBehaviour
{
	private bool timerShouldStart;

	void Start()
	{
		// A gate started in an earlier session goes on being checked.
		if (isTimeGateRunning())
		{
			TimerShouldStart = true;
		}
	}

	void Update()
	{
		// The carousel spawns its pets on the menu's first slide-in, before that nothing has a
		// highlighted pet to update.
		if (TimerShouldStart && GameController.instance.ActiveCharacter != null)
		{
			updateCharacterUnlockStatus();
		}
	}

	public bool TimerShouldStart
	{
		get
		{
			return timerShouldStart;
		}
		set
		{
			timerShouldStart = value;
		}
	}

	public bool isPendingTimeGate(string name)
	{
		CharacterModel model = SaveLoad.Inventory.Characters[name];
		return model.IsDownloaded && !model.IsUnlocked;
	}

	public bool isTimeGateRunning()
	{
		foreach (KeyValuePair<string, CharacterModel> kvp in SaveLoad.Inventory.Characters)
		{
			if (isPendingTimeGate(kvp.Key))
			{
				return true;
			}
		}
		return false;
	}

	public long getTimeLieftInSeconds(string name)
	{
		if (!isPendingTimeGate(name))
		{
			return 0;
		}

		CharacterModel model = SaveLoad.Inventory.Characters[name];
		// DownloadDate is stored as DateTime.Now.ToString().
		double elapsed = (DateTime.Now - DateTime.Parse(model.DownloadDate)).TotalSeconds;
		long left = model.TimeGateInterval - (long)elapsed;

		return left > 0 ? left : 0;
	}

	public string getFormattedTimeLeft(string name)
	{
		TimeSpan left = TimeSpan.FromSeconds(getTimeLieftInSeconds(name));

		if (left.Hours > 0)
		{
			return string.Format("{0}:{1:00}:{2:00}", left.Hours, left.Minutes, left.Seconds);
		}
		return string.Format("{0:00}:{1:00}", left.Minutes, left.Seconds);
	}

	/// <summary>
	/// Unlocks every pet whose gate has passed.
	/// </summary>
	public void updateCharacterUnlockStatus()
	{
		List<string> passed = new List<string>();
		foreach (KeyValuePair<string, CharacterModel> kvp in SaveLoad.Inventory.Characters)
		{
			if (isPendingTimeGate(kvp.Key) && getTimeLieftInSeconds(kvp.Key) <= 0)
			{
				passed.Add(kvp.Key);
			}
		}

		for (int i = 0; i < passed.Count; i++)
		{
			unlock(passed[i]);
		}

		TimerShouldStart = isTimeGateRunning();
	}

	public void fastForwardUnlock(string name)
	{
		unlock(name);
		TimerShouldStart = isTimeGateRunning();
	}

	private void unlock(string name)
	{
		SaveLoad.Inventory.Characters[name].IsUnlocked = true;
		GameController.instance.UI.CharacterSelect.setUnlockState(name);
		GameController.instance.updateProgressParameters();

		// The ring refreshes the shown pet by itself only once no gate runs at all.
		if (GameController.instance.GameState == GameController.GAMESTATE.MENU && GameController.instance.ActiveCharacter.name == name)
		{
			GameController.instance.updateCharacterState();
		}
	}
}
