using UnityEngine;
using Xunit;

namespace Tests;

using Assert = Xunit.Assert;

public class PokerTests : SceneTest
{
	private static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>A chip with a sprite for each worth, as the chip prefab holds them.</summary>
	internal static PokerChip ChipPrefab()
	{
		GameObject chip = new GameObject("PokerChip");
		foreach (PokerChipType type in System.Enum.GetValues(typeof(PokerChipType))) Child(chip, type.ToString()).AddComponent<SpriteRenderer>().enabled = false;
		return chip.AddComponent<PokerChip>();
	}

	/// <summary>A poker player as the player prefab holds it, with an AI decider.</summary>
	internal static PokerPlayer PlayerPrefab(string name, PokerChip chipPrefab)
	{
		GameObject player = new GameObject(name);
		foreach (string text in new[] { "PlayerBetAmount", "TotalMoneyAmount", "Winner" }) Child(player, text).AddComponent<TextMesh>();
		Child(player, "FirstCardPosition");
		Child(player, "SecondCardPosition");
		Child(player, "Chips").AddComponent<PokerChipsContainer>().pokerChipPrefab = chipPrefab;
		player.AddComponent<PokerPlayerRoundInfo>();
		player.AddComponent<PokerAIActionDecider>();
		return player.AddComponent<PokerPlayer>();
	}

	[Fact]
	public void TheThreeInSceneSelfChecksReportEveryCheckPassed()
	{
		PokerChip chip = ChipPrefab();
		PokerPlayer player = PlayerPrefab("PokerPlayer", chip);
		player.startMoneyAmount = 200000;
		new GameObject("CardPairLogicTest").AddComponent<CardPairLogicTest>();
		new GameObject("PokerWinnerTest").AddComponent<PokerWinnerTest>().pokerPlayerPrefab = player;
		new GameObject("PokerPlayerChipsFillupTest").AddComponent<PokerPlayerChipsFillupTest>().usedPokerPlayer = player;
		Engine.Step(2);
		Assert.DoesNotContain(logs, line => line.Contains("Assert failed"));
	}
}
