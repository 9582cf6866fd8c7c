/*
 * Checks the rules under the player paths: price caps and short gold, slot and lock refusals,
 * picker clamping, critical damage, dodges and reused texts, cooldowns, heal capping, replay and
 * loss rewards, and the end of the opponent list.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The rules, branches and error paths that the jobs rest on.
public class Rules : Play
{
	[Fact]
	public void StatPricesClimbToMaxAndShortGoldHidesTheButtons()
	{
		// Entry 0 at 6 costs 120 of 130 gold; at 7 it shows MAX, and the 10 gold left hides the
		// buttons and refuses a Health upgrade.
		Start(Progress((0, 6), (2, 3), (10, 130)));
		Type("Main.LoadShop", "Comix.LoadLevel");
		Assert.Equal("$45", TextOf("CriticalPrice"));
		Type("Shop.UpgradeStat 0");
		Assert.Equal("120", TextOf("Price"));
		Type("Shop.ConfirmNotification");
		Assert.Equal((7, 10), (Stats[0], Stats[10]));
		Assert.Equal("MAX", TextOf("DamagePrice"));
		Assert.False(Shown("DamageUpgrade") || Shown("HealthUpgrade"));
		Assert.Contains("not clickable", Type("Shop.UpgradeStat 1"));
	}

	[Fact]
	public void ASkillWithNoFreeSlotOrUnderALockStaysOut()
	{
		OpenActiveSkillsWithKatana2();
		// Skill3 is not bought, so it cannot be picked up; without SkillLoadout's earlier Skill1
		// drag, Skill2 dropped at 400,100 returns to Active and entries 5 to 9 stay unchanged.
		Assert.Contains("not clickable", Type("ShopSkills.DragStart Skill3"));
		Type("ShopSkills.DragStart Skill2", "mouse 400 100", "ShopSkills.Dragging Skill2", "ShopSkills.Drop Skill2");
		AssertBackInItsWindow("Skill2", "Active");
		Type("Shop.LoadLevel 3Shop");
		Assert.Equal(new[] { 1, 5, 9, 13, 26 }, Stats[5..10]);
	}

	[Fact]
	public void PickerClampsTheSurvivalIndexToTheLastOpponent()
	{
		// Entry 13 at 9 points past the last opponent, so the picker shows Opponent8 with Right
		// disabled.
		Start(Progress((12, 9), (13, 9)));
		Type(ToPicker);
		Assert.Equal("AZHTRON", TextOf("Name"));
		Assert.True(Shown("Opponent8") && Shown("Tick") && Shown("Fight"));
		Assert.False(GameObject.Find("Right").GetComponent<Button>().interactable);
	}

	[Fact]
	public void CriticalHitsDealHalfAsMuchAgain()
	{
		Start(Progress((2, 25)));
		Type(ToFight);
		Type("HudManager.ClickedButton 0");
		int dealt = int.Parse(TextOf("CriticalText"));
		// A base of 13 to 25, times 2.2, times 1.5, truncates to 42 to 82, taken straight off 350.
		Assert.InRange(dealt, (int)(13 * 2.2f * 1.5f), (int)(25 * 2.2f * 1.5f));
		Assert.Equal(350 - dealt, Health("Enemy"));
	}

	[Fact]
	public void DodgedAttacksLeaveTheHeroWholeAndFinishedTextsAreReused()
	{
		// With entry 3 at 34 both enemy attacks are dodged, and the second Dodged and Hit texts
		// reuse the first objects.
		Start(Progress((2, 0), (3, 34)));
		Type(ToFight);
		Type("HudManager.ClickedButton 0", "wait 4", "HudManager.ClickedButton 0", "wait 4");
		Assert.Equal(200, Health("Hero"));
		Assert.Single(Engine.All(), g => g.name == "Dodged(Clone)");
		Assert.Single(Engine.All(), g => g.name == "Hit(Clone)");
	}

	[Fact]
	public void ASkillWaitsOutItsCooldown()
	{
		Start();
		Type(ToFight);
		// The cooldown outlasts 3.3 seconds but ends by 3.6.
		Type("HudManager.ClickedButton 0", "wait 3.3");
		Assert.True(Shown("Cooldown0"));
		Assert.Contains("not clickable", Type("HudManager.ClickedButton 0"));
		Type("wait 0.3");
		Assert.False(Shown("Cooldown0"));
		Assert.Contains("sound: Swing", Type("HudManager.ClickedButton 0"));
	}

	[Fact]
	public void AHeartHealsNoMoreThanTheMaximum()
	{
		// Health is still full at 200, so the heart shows +0.
		Start(Progress((3, 34), (4, 25)));
		Type(ToFight);
		for (int i = 0; i < 8 && !Shown("Heart(Clone)"); i++)
			Type("HudManager.ClickedButton 0", "wait 3.6");
		Type("click Heart(Clone)");
		Assert.Equal((200, "+0"), (Health("Hero"), TextOf("HealText")));
	}

	[Fact]
	public void ReplayingABeatenOpponentUnlocksNothing()
	{
		// Beating opponent 0 with entry 12 at 3 leaves it at 3.
		Start(Progress((0, 7), (5, 30), (12, 3)));
		Type(ToFight.Append("HudManager.ClickedButton 0").ToArray());
		Assert.Equal("0/350", TextOf("EnemyHealth"));
		Assert.Equal(3, Stats[12]);
	}

	[Fact]
	public void ALossPaysCoinsOnlyAndOffersAReplay()
	{
		// A loss pays 5 coins and no blood, offers only Replay, and Replay reloads Level8.
		Start(Progress((1, 0), (3, 0), (12, 8), (13, 8)));
		Type(ToFight.Append("wait 8").ToArray());
		Assert.True(Shown("Defeat") && Shown("Replay"));
		Assert.False(Shown("Victory") || Shown("Next"));
		Assert.Equal("5", TextOf("CoinsAdded"));
		Assert.Equal((15, 0), (Stats[10], Stats[11]));
		Assert.Contains("not clickable", Type("WinLoose.GoLevel 1"));
		Assert.Contains("scene: Level8", Type("WinLoose.GoLevel 0"));
		Assert.Contains("scene: 3Shop", Type("wait 8", "WinLoose.GoShop"));
	}

	[Fact]
	public void BeatingTheLastOpponentShowsAllBeaten()
	{
		// Two rounds of all five skills, 50.5 seconds apart, beat opponent 8; entry 12 becomes 9
		// and AllBeaten shows with Replay instead of Next.
		Start(Progress((0, 7), (2, 25), (3, 34), (5, 28), (6, 28), (7, 28), (8, 28), (9, 28), (12, 8), (13, 8)));
		string[] round = Enumerable.Range(0, 5).Select(i => "HudManager.ClickedButton " + i).ToArray();
		Type(ToFight.Concat(round).Append("wait 50.5").Concat(round).Append("wait 3.5").ToArray());
		Assert.True(Shown("Victory") && Shown("AllBeaten") && Shown("Replay"));
		Assert.False(Shown("Next"));
		Assert.Equal(9, Stats[12]);
	}
}
