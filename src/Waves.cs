using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sends the computer's monsters of the level's WavesSetup entry from the gates: each wave opens
/// its Delay seconds after the previous one (scaled for the difficulty), or at once when the player
/// calls it early, which pays the shown reward in crystal.
/// </summary>
public class Waves : MonoBehaviour
{
	List<Wave> waves;
	string sceneName;
	GameLogic logic;
	GraphInfo graphInfo;
	int nextWave;
	float delay;
	float timer;
	int spawningGates;

	/// <summary>
	/// Called by GameLogic.StartGame. A scene with no wave setup has no waves, and then never
	/// counts as ended, so such games end some other way.
	/// </summary>
	public void StartAllWaves()
	{
		logic = The.gameLogic;
		graphInfo = logic.GraphInfo;
		sceneName = Session.CurrentLevel != null && !string.IsNullOrEmpty(Session.CurrentLevel.Scene) ? Session.CurrentLevel.Scene : Application.loadedLevelName;
		var config = WavesSetup.GetConfig(sceneName);
		waves = config != null ? config.Waves : null;
		nextWave = 0;
		if (WaveButton.instance != null)
			WaveButton.SetInitialState();
		if (waves == null)
		{
			Debug.Log("No waves for " + sceneName);
			return;
		}
		ScheduleNextWave();
	}

	public bool IsEnded()
	{
		return waves != null && nextWave >= waves.Count && spawningGates == 0;
	}

	/// <summary>
	/// Opens the next wave now; the earlier it is called, the bigger the reward.
	/// </summary>
	public void AllowNextWave()
	{
		if (!IsWaiting() || !logic.GameStarted)
			return;
		int reward = GetEarlyReward();
		if (reward > 0)
			logic.DropResource(ResourceType.Crystal, reward, default(GraphPosition), 0);
		LaunchNextWave();
	}

	bool IsWaiting()
	{
		return waves != null && nextWave < waves.Count && !logic.GameEnded;
	}

	void Update()
	{
		if (!IsWaiting())
			return;
		timer -= Time.deltaTime;
		if (timer <= 0)
		{
			LaunchNextWave();
			return;
		}
		WaveButton.SetTimer(timer, delay);
		int reward = GetEarlyReward();
		WaveButton.SetReward(reward);
		if (WaveButton.instance != null)
			WaveButton.SetActive(reward > 0);
	}

	/// <summary>
	/// The sum of the next wave's gate rewards, times the share of its countdown still left.
	/// </summary>
	int GetEarlyReward()
	{
		if (delay <= 0)
			return 0;
		int total = 0;
		foreach (var gate in waves[nextWave])
			total += gate.Reward;
		return Mathf.RoundToInt(total * Mathf.Clamp01(timer / delay));
	}

	void LaunchNextWave()
	{
		Wave wave = waves[nextWave];
		nextWave++;
		WaveButton.SetWave(nextWave, waves.Count);
		foreach (var gate in wave)
			StartCoroutine(SpawnGate(gate));
		ScheduleNextWave();
	}

	/// <summary>
	/// Starts the countdown to the next wave; waves with no delay open at once.
	/// </summary>
	void ScheduleNextWave()
	{
		if (nextWave >= waves.Count)
		{
			delay = timer = 0;
			WaveButton.SetTimer(0, 0);
			if (WaveButton.instance != null)
				WaveButton.SetActive(false);
			ShowGateIcons(null);
			return;
		}
		var wave = waves[nextWave];
		delay = timer = wave.Delay * GetDelayKoef(nextWave == 0 ? DifficultySetting.FirstWaveDelay : DifficultySetting.DelayBetweenWaves);
		ShowGateIcons(wave);
		if (delay <= 0)
			LaunchNextWave();
	}

	/// <summary>
	/// Marks the gates the coming wave leaves from.
	/// </summary>
	void ShowGateIcons(Wave wave)
	{
		if (graphInfo == null || graphInfo.GateIcons == null)
			return;
		for (int i = 0; i < graphInfo.GateIcons.Count; i++)
		{
			bool used = false;
			if (wave != null)
				foreach (var gate in wave)
					used |= GetGateIndex(gate) == i;
			if (graphInfo.GateIcons[i] != null)
				graphInfo.GateIcons[i].enabled = used;
		}
	}

	/// <summary>
	/// Maps with fewer gates than the setup names share them in turn.
	/// </summary>
	int GetGateIndex(WaveGate gate)
	{
		return gate.Gate % graphInfo.Gates.Count;
	}

	/// <summary>
	/// Difficulty multiplier of a delay: the scene's own entry in DifficultyLevelsSetup.PerLevel
	/// (for the difficulty, else its base), otherwise the difficulty's entry. A multiplier of 0,
	/// the tables' unset value, leaves the delay as configured.
	/// </summary>
	float GetDelayKoef(DifficultySetting setting)
	{
		var difficulty = Session.sessionPlayer != null ? Session.sessionPlayer.DifficultyLevel : DifficultyLevel.None;
		DifficultyLevelConfig config = null;
		DifficultyLevelSetup levelSetup;
		if (DifficultyLevelsSetup.PerLevel.TryGetValue(sceneName, out levelSetup))
		{
			if (levelSetup.PerLevel == null || !levelSetup.PerLevel.TryGetValue(difficulty, out config))
				config = levelSetup.BaseConfig;
		}
		else
		{
			DifficultyLevelsSetup.DifficultyLevels.TryGetValue(difficulty, out config);
		}
		float koef = config != null ? config.Get(setting) : 1;
		return koef > 0 ? koef : 1;
	}

	/// <summary>
	/// Spawns a gate's groups GroupDelay seconds apart; a group without curves is one monster.
	/// </summary>
	IEnumerator SpawnGate(WaveGate gate)
	{
		spawningGates++;
		Node gateNode = graphInfo.Gates[GetGateIndex(gate)];
		PathInfo path = gateNode.Path != null ? gateNode.Path.GetPath(gate.Path) : null;
		for (int group = 1; group <= gate.Groups && !logic.GameEnded; group++)
		{
			if (group > 1)
				yield return new WaitForSeconds(gate.GroupDelay);
			if (gate.Count == 0)
				SpawnMonster(gate, 0, gateNode, path);
			foreach (var curve in gate)
			{
				if (!curve.Covers(group))
					continue;
				for (int i = 0; i < curve.Count && !logic.GameEnded; i++)
				{
					if (i > 0 && curve.Spacing > 0)
						yield return new WaitForSeconds(curve.Spacing / 10f);
					SpawnMonster(gate, curve.LevelAdd, gateNode, path);
				}
			}
		}
		spawningGates--;
	}

	/// <summary>
	/// The computer's monster at the mission's level for its kind (as the computer builds them in
	/// campaigns) plus the gate's and curve's additions; it walks the gate's path to the finish.
	/// </summary>
	void SpawnMonster(WaveGate gate, int levelAdd, Node gateNode, PathInfo path)
	{
		var player = The.Players.Computer;
		int level;
		if (Session.GameType == GameType.Campaign && Session.CurrentCampaignConfig != null)
			level = logic.DetectMonsterLevel(Session.CurrentCampaignConfig.Campaign, player.player, gate.MonsterKind, Session.GetCurrentLevelIndex());
		else
			level = player.GetMonsterUpgradeLevel(gate.MonsterKind);
		logic.AddMonster(player, gate.MonsterKind, gateNode, path, false, level + gate.LevelAdd + levelAdd);
	}
}
