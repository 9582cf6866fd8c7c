/*
 * Drives the example through each screen as a player would, one fact per screen, using Play's
 * Start to seed a save and Type to send commands and capture what is printed. Assertions read the
 * printed lines (scenes, sounds, urls, ads, "not clickable"), live GameObjects found by name, and
 * the saved impStats array read back through Stats. Each fact begins at 1Main, so deeper screens
 * are reached by replaying the shared menu-to-picker or menu-to-fight command lists.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One test a job, from the start at 1Main.
public class Jobs : Play
{
	[Fact]
	public void MainMenu()
	{
		// A launch with no save prints no ad line and writes a save equal to Progress() unchanged.
		Assert.DoesNotContain("ad:", Start());
		Assert.Equal(Progress(), Stats);
		// The default save leaves Survival disabled; Survival below enables it through entries 3
		// and 12.
		Assert.False(GameObject.Find("Survival").GetComponent<Button>().interactable);
		Type("key Escape");
		Assert.True(Shown("ExitWindow"));
		Type("key Escape");
		Assert.False(Shown("ExitWindow"));
		// ChangeSound writes 0 to entry 14 and shows SoundOff; the later restart reads it back and
		// mutes AudioListener.
		Type("Main.ChangeSound");
		Assert.Equal(0, Stats[14]);
		Assert.True(Shown("SoundOff"));
		Assert.Contains("url: https://example.com", Type("Main.OpenUrl https://example.com"));
		// The first LoadShop passes through 2Intro; after Escape from the shop, the second goes
		// straight to 3Shop.
		Assert.Contains("scene: 2Intro", Type("Main.LoadShop"));
		Assert.Contains("scene: 1Main", Type("Comix.LoadLevel", "key Escape"));
		Assert.Contains("scene: 3Shop", Type("Main.LoadShop"));
		Start();
		Assert.Equal(0, AudioListener.volume);
		Assert.True(Shown("SoundOff"));
		Type("Main.ExitGame");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void Intro()
	{
		Start();
		Assert.Contains("scene: 2Intro", Type("Main.LoadShop"));
		Assert.Contains("scene: 3Shop", Type("Comix.LoadLevel"));
	}

	[Fact]
	public void ShopStats()
	{
		// Gold, entry 10, starts at 100: a Health level costs 20, leaving 80, and entry 1 and the
		// HealthLevel slider go from 1 to 2, with $40 shown next.
		Start(Progress((10, 100)));
		Type("Main.LoadShop", "Comix.LoadLevel", "Shop.UpgradeStat 1");
		Assert.Equal(("Upgrade Health", "20"), (TextOf("Description"), TextOf("Price")));
		Type("Shop.ConfirmNotification");
		Assert.False(Shown("Notification"));
		Assert.Equal((2, 80), (Stats[1], Stats[10]));
		Assert.Equal(2, GameObject.Find("HealthLevel").GetComponent<Slider>().value);
		Assert.Equal(("$40", "$80"), (TextOf("HealthPrice"), TextOf("Gold")));
		// Escape and CloseNotification each dismiss the dialog without buying.
		Type("Shop.UpgradeStat 0", "key Escape");
		Assert.False(Shown("Notification"));
		Type("Shop.UpgradeStat 0", "Shop.CloseNotification");
		Assert.False(Shown("Notification"));
		Assert.Contains("scene: 1Main", Type("key Escape"));
	}

	[Fact]
	public void ShopSkills()
	{
		// Marking skill 12 bought removes its lock in window 2 while 13 stays locked.
		int[] bought = new int[25];
		bought[12] = 1;
		Start(Progress((10, 100), (11, 100)), bought);
		Type("Main.LoadShop", "Comix.LoadLevel", "Shop.OpenWindow 2");
		Assert.False(Shown("Lock12"));
		Assert.True(Shown("Lock13"));
		// Katana lv.2 is priced in gold: confirming sets impSkills[0] to 1 and takes gold from 100
		// to 60.
		Type("Shop.OpenWindow 1", "Shop.UpgradeSkill 0");
		Assert.Equal("Buy 'Katana lv.2'?", TextOf("Description"));
		Assert.True(Shown("GoldIcon"));
		Type("Shop.ConfirmNotification");
		Assert.False(Shown("Lock0"));
		Assert.Equal(1, ES2.LoadArray<int>("impSkills")[0]);
		Assert.Equal(60, Stats[10]);
		// Skill 16 is priced in blood, entry 11, taking it from 100 to 25; with 25 left, skill
		// 17's confirm is refused and impSkills[17] stays 0.
		Type("Shop.OpenWindow 3", "Shop.UpgradeSkill 16", "Shop.ConfirmNotification");
		Assert.Equal(25, Stats[11]);
		Type("Shop.UpgradeSkill 17");
		Assert.True(Shown("BloodIcon"));
		Assert.Contains("not clickable", Type("Shop.ConfirmNotification"));
		Assert.Equal(new[] { 1, 0 }, ES2.LoadArray<int>("impSkills").Skip(16).Take(2));
	}

	[Fact]
	public void SkillLoadout()
	{
		OpenActiveSkillsWithKatana2();
		// Skill1 dropped at 640,600 returns to the firstPosition its DragObject recorded.
		Type("ShopSkills.DragStart Skill1", "mouse 640 600", "ShopSkills.Dragging Skill1", "ShopSkills.Drop Skill1");
		AssertBackInItsWindow("Skill1", "Active");
		Type("ShopSkills.DragStart Skill2");
		Assert.Equal("<color=#93FE3A>'Katana lv.2'</color>  damage <color=#FE2143>48-89</color>  cooldown <color=#93FE3A>9.4sec</color>", TextOf("Specs"));
		// A drop at 400,100 equips Skill2: the loadout entry at 5 turns from 1 to 2, and after
		// reloading 3Shop the icon sits under ActiveSkills at -260,-250.
		Type("mouse 400 100", "ShopSkills.Dragging Skill2", "ShopSkills.Drop Skill2");
		Assert.False(Shown("Specs"));
		Type("Shop.LoadLevel 3Shop");
		Assert.Equal(new[] { 2, 5, 9, 13, 26 }, Stats[5..10]);
		RectTransform equipped = GameObject.Find("Skill2").GetComponent<RectTransform>();
		Assert.Equal("ActiveSkills", equipped.parent.name);
		Assert.Equal((-260f, -250f), (equipped.anchoredPosition.x, equipped.anchoredPosition.y));
	}

	[Fact]
	public void OpponentPicker()
	{
		Start(Progress((12, 1)));
		// With entry 12 at 1, the picker opens on opponent 0 with its Tick and the Left arrow
		// disabled.
		Type(ToPicker);
		Assert.Equal(("IRON MANTIS", "350", "21-29"), (TextOf("Name"), TextOf("Health"), TextOf("Attack")));
		Assert.True(Shown("Opponent0") && Shown("Tick"));
		Assert.False(GameObject.Find("Left").GetComponent<Button>().interactable);
		// One step right shows CROOK BACK with no tick or lock; a second lands on a locked
		// opponent with no Fight button.
		Type("Victims.SetMiddle 1");
		Assert.Equal("CROOK BACK", TextOf("Name"));
		Assert.False(Shown("Tick") || Shown("Lock"));
		Type("Victims.SetMiddle 1");
		Assert.True(Shown("Lock"));
		Assert.False(Shown("Opponent2") || Shown("Fight"));
		Assert.Contains("not clickable", Type("Victims.GoGame true"));
		// Leaving by Escape or GoGame false keeps entry 13 at 0; only a fight with opponent 1
		// saves it as 1.
		Assert.Contains("scene: 3Shop", Type("key Escape"));
		Assert.Equal(0, Stats[13]);
		Assert.Contains("scene: 3Shop", Type("Shop.LoadLevel 4Victims", "Victims.GoGame false"));
		Type("Shop.LoadLevel 4Victims", "Victims.SetMiddle 1");
		Assert.Contains("scene: Level1", Type("Victims.GoGame true"));
		Assert.Equal(1, Stats[13]);
	}

	[Fact]
	public void Battle()
	{
		// With this save one click of skill 0 takes the enemy from 350 to 0.
		Start(Progress((0, 7), (3, 0), (5, 30)));
		Type(ToFight);
		Assert.Equal(("200/200", "350/350"), (TextOf("HeroHealth"), TextOf("EnemyHealth")));
		Assert.Contains("sound: Strike", Type("wait 4"));
		// One strike of 21 to 29, up to 1.5 times when critical, puts hero health between 156.5
		// and 179.
		Assert.InRange(Health("Hero"), 200 - 29 * 1.5, 200 - 21);
		Assert.Equal(Health("Hero") / 200f, GameObject.Find("HeroHealthBar").GetComponent<Slider>().value);
		Assert.Equal(0, GameObject.Find("Enemy").GetComponent<Animator>().GetInteger("Skill"));
		Type("HudManager.ClickedButton 0");
		Assert.True(Shown("Cooldown0"));
		Assert.Equal("0/350", TextOf("EnemyHealth"));
		// The killing number may be in HitText or CriticalText, so both active sets are searched.
		Assert.Contains(TextsOf("HitText").Concat(TextsOf("CriticalText")), t => int.Parse(t) >= 350);
		Assert.Equal(1, Stats[12]);
		// The result scene loads between 2.9 and 3.1 seconds after the kill.
		Assert.DoesNotContain("scene", Type("wait 2.9"));
		Assert.Contains("scene: WinLoose", Type("wait 0.2"));
	}

	[Fact]
	public void PickUps()
	{
		Start(Progress((1, 7), (3, 0), (4, 25)));
		Type(ToFight);
		// Up to eight attack rounds, until a Coin and a Heart are both on the field.
		for (int i = 0; i < 8 && !(Shown("Coin(Clone)") && Shown("Heart(Clone)")); i++)
			Type("HudManager.ClickedButton 0", "wait 3.6");
		// Health falls to 720 or less first, so the heal below is expected to add its whole
		// amount.
		while (Health("Hero") > 720)
			Type("wait 1");
		// The coin adds 1 gold, 10 to 11, and disappears; the heart heals 40 to 79.
		Type("click Coin(Clone)");
		Assert.Equal(11, Stats[10]);
		Assert.Equal(("$11", "$1"), (TextOf("Gold"), TextOf("CoinTextText")));
		Assert.False(Shown("Coin(Clone)"));
		int before = Health("Hero");
		Type("click Heart(Clone)");
		int healed = int.Parse(TextOf("HealText"));
		Assert.InRange(healed, 40, 79);
		Assert.Equal(before + healed, Health("Hero"));
	}

	[Fact]
	public void Pause()
	{
		Start();
		Type(ToFight);
		// Paused, time stands still: ten seconds pass with no Strike and skills refuse clicks.
		Type("key Escape");
		Assert.Equal(0, Time.timeScale);
		Assert.True(Shown("PauseWindow"));
		Assert.False(Shown("PauseButton"));
		Assert.DoesNotContain("sound: Strike", Type("wait 10"));
		Assert.Contains("not clickable", Type("HudManager.ClickedButton 0"));
		Type("key Escape");
		Assert.Equal(1, Time.timeScale);
		Assert.True(Shown("PauseButton"));
		// The HUD toggle writes the same entry 14 as the menu toggle.
		Type("HudManager.ChangeSound");
		Assert.True(Shown("SoundOff"));
		Assert.Equal(0, Stats[14]);
		Assert.StartsWith("url: market://search?q=", Type("HudManager.OpenUrl"));
		Assert.Contains("scene: Level0", Type("key Escape", "HudManager.RestartLevel"));
		// Leaving the pause window for the shop sets timeScale back to 1.
		Assert.Contains("scene: 3Shop", Type("key Escape", "HudManager.GoShop"));
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void Survival()
	{
		Start(Progress((3, 34), (12, 9)));
		Assert.True(GameObject.Find("Survival").GetComponent<Button>().interactable);
		Assert.Contains("scene: Level9", Type("Main.LoadSurvival"));
		Assert.Equal(9, Stats[13]);
		Animator enemy = GameObject.Find("Enemy").GetComponent<Animator>();
		// The enemy's Skill parameter, sampled each second for 20 seconds, must take more than one
		// value, each 0 to 2.
		int[] skills = Enumerable.Range(0, 20).Select(_ => { Type("wait 1"); return enemy.GetInteger("Skill"); }).Distinct().ToArray();
		Assert.True(skills.Length > 1);
		Assert.All(skills, s => Assert.InRange(s, 0, 2));
	}

	[Fact]
	public void Result()
	{
		Start(Progress((0, 7), (5, 30)));
		Type(ToFight);
		Type("HudManager.ClickedButton 0", "wait 3");
		Assert.True(Shown("Victory") && Shown("Next"));
		Assert.False(Shown("Defeat") || Shown("Replay"));
		// A win pays 1 coin and 1 blood: gold 10 to 11, entry 11 0 to 1.
		Assert.Equal(("1", "+1", "11"), (TextOf("CoinsAdded"), TextOf("BloodAdded"), TextOf("Gold")));
		Assert.Equal((11, 1), (Stats[10], Stats[11]));
		Assert.Matches(@"^url: market://details\?id=\S+\n$", Type("WinLoose.OpenRandomGame"));
		Assert.StartsWith("url: market://search?q=", Type("WinLoose.MoreGames"));
		Assert.Contains("scene: Level1", Type("WinLoose.GoLevel 1"));
		Assert.Equal(1, Stats[13]);
	}

	[Fact]
	public void AdsAndMusic()
	{
		// This save loses Level8 within 8 seconds; the first replay shows an interstitial, the
		// next does not.
		string start = Start(Progress((1, 0), (3, 0), (12, 8), (13, 8)));
		Assert.Contains("sound: Menu", start);
		Assert.Contains("ad: interstitial test-interstitial", start);
		string first = Type(ToFight.Append("wait 8").ToArray());
		Assert.Matches("scene: Level8\nsound: Battle[1-4]\n", first);
		Assert.Matches("scene: WinLoose\nsound: Result[12]\n", first);
		Assert.DoesNotContain("ad:", first);
		Assert.Contains("ad: interstitial", Type("WinLoose.GoLevel 0", "wait 8"));
		Assert.DoesNotContain("ad:", Type("WinLoose.GoLevel 0", "wait 8"));
		Assert.Contains("sound: Menu", Type("key Escape", "key Escape"));
		// Repeated scene loads still leave a single Ads object.
		Assert.Single(Engine.All(), g => g.name == "Ads");
	}
}
