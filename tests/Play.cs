using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the example at 1Main with a save folder of its own and types commands as a user would.
public abstract class Play : IDisposable
{
	readonly StringWriter output = new StringWriter();
	readonly string save = Directory.CreateTempSubdirectory().FullName;

	protected Play()
	{
		Application.persistentDataPath = save;
		UnityEngine.Random.InitState(7);
		Console.SetOut(output);
	}

	public void Dispose()
	{
		Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
		Directory.Delete(save, true);
	}

	// The save of a first run, changed as a test needs it.
	protected static int[] Progress(params (int index, int value)[] changes)
	{
		int[] stats = { 1, 1, 1, 1, 1, 1, 5, 9, 13, 26, 10, 0, 0, 0, 1 };
		foreach ((int index, int value) in changes)
			stats[index] = value;
		return stats;
	}

	// Starts the example, on an earlier save when given one; returns what it printed.
	protected string Start(int[] stats = null, int[] skills = null)
	{
		if (stats != null)
		{
			ES2.Save(stats, "impStats");
			ES2.Save(skills ?? new int[25], "impSkills");
		}
		output.GetStringBuilder().Clear();
		Player.Start();
		return output.ToString();
	}

	// Types the lines; returns what they printed.
	protected string Type(params string[] lines)
	{
		output.GetStringBuilder().Clear();
		foreach (string line in lines)
			Player.Run(line);
		return output.ToString();
	}

	// From the main menu to the opponent picker, through the intro.
	protected static readonly string[] ToPicker = { "Main.LoadShop", "Comix.LoadLevel", "Shop.LoadLevel 4Victims" };
	protected static readonly string[] ToFight = { "Main.LoadShop", "Comix.LoadLevel", "Shop.LoadLevel 4Victims", "Victims.GoGame true" };

	// A first run's save with 'Katana lv.2' bought, in the shop's Active window.
	protected void OpenActiveSkillsWithKatana2()
	{
		int[] bought = new int[25];
		bought[0] = 1;
		Start(Progress(), bought);
		Type("Main.LoadShop", "Comix.LoadLevel", "Shop.OpenWindow 1");
	}

	protected static void AssertBackInItsWindow(string skill, string window)
	{
		RectTransform icon = GameObject.Find(skill).GetComponent<RectTransform>();
		Assert.Equal(window, icon.parent.name);
		Assert.Equal(icon.GetComponent<DragObject>().firstPosition, (Vector2)icon.anchoredPosition);
	}

	protected static int[] Stats => ES2.LoadArray<int>("impStats");
	protected static bool Shown(string name) => GameObject.Find(name) != null;
	protected static string TextOf(string name) => GameObject.Find(name).GetComponent<Text>().text;
	protected static string[] TextsOf(string name) => Engine.All().Where(g => g.name == name && g.activeInHierarchy).Select(g => g.GetComponent<Text>().text).ToArray();
	protected static int Health(string who) => int.Parse(TextOf(who + "Health").Split('/')[0]);
}
