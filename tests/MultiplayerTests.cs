using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class MultiplayerTests
{
	[Fact]
	public void Scratch()
	{
		Host.Start();
		Host.Run("click Skirmish", "click Small", "wait 5");
		var c = The.Players.Computer;
		var h = The.Players.Local;
		foreach (var k in TiersSetup.GetMonsters(c.Race, 1)) Console.WriteLine("t1 " + k + " avail " + c.IsAvailableForResearch(k) + " tierres " + c.IsInResearchedTier(k) + " cost " + c.GetMonsterResearchCost(k) + " buy " + c.GetMonsterBuyCost(k));
		Console.WriteLine("t levels " + string.Join(",", c.sessionPlayer.MonsterLevel.Keys));
		for (int i = 0; i < 24; i++) {
		Host.Run("wait 5");
		Console.WriteLine("t " + Time.time + " HP " + The.gameLogic.HP + " ended " + The.gameLogic.GameEnded + " tier " + c.GetCurrentTier() + " res " + c.Resources[ResourceType.Wood] + "/" + c.Resources[ResourceType.Crystal]
		 + " researched " + string.Join(",", c.GetResearchedMonsters()) + " mobs " + UnityEngine.Object.FindObjectsOfType<Monster>().Count(m => m.IsAlive() && m.attackable.player == c) + " hero " + (c.Hero != null));
		}
	}
}
