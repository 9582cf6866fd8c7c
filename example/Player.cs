// The start: does the Unity player's part for the scripts in src/. It holds the build list, builds each scene in
// code with what its scene file would hold (sprites and clips are named blank placeholders), plays the animation
// clips' events, runs the frames and takes one command a line on standard input (see README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs the game's scripts without a window, taking commands from standard input one at a time.
/// Main reads lines and hands each to Run, which sets an input field, clicks an object, waits,
/// prints the shown state or calls a script method through Call, and then advances Engine frames.
/// Engine calls Build with a build-list index whenever a scene loads, and Build recreates that
/// scene's objects and wiring in code. While building, each clickable command gets an entry in the
/// shared gates table, keyed by lowercased command text. Call checks that table, so gates only ever
/// describe the most recently built scene.
/// </summary>
public static class Player
{
	/// <summary>
	/// Order matters because Build maps indexes to scenes: 0 to 3 are the menu scenes, 4 to 13 are
	/// Level0 to Level9, and 14 is WinLoose, making 15 entries.
	/// </summary>
	static readonly string[] scenes = new[] { "1Main", "2Intro", "3Shop", "4Victims" }
		.Concat(Enumerable.Range(0, 10).Select(i => "Level" + i)).Append("WinLoose").ToArray();

	// A command that a button or icon of the scene sends gets through only while that object is shown,
	// interactable and not covered, as the event system lets a click through.
	static readonly Dictionary<string, Func<bool>> gates = new Dictionary<string, Func<bool>>();

	public static void Main(string[] args)
	{
		// The first argument replaces the folder that Application.persistentDataPath points to, so
		// each run can keep its saves apart.
		if (args.Length > 0)
			Application.persistentDataPath = args[0];
		Start();
		string line;
		// The loop stops at end of input, or once a frame has called Application.Quit, which sets
		// Engine.quit.
		while (!Engine.quit && (line = Console.ReadLine()) != null)
		{
			try
			{
				// A command that throws (bad number, unknown object, an exception from an invoked
				// script method) throws before Run's frame loop, so no frame runs for it, and the
				// next line is still read.
				Run(line);
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + e.Message);
			}
		}
	}

	// Loads the first scene and runs its first frame, before any input.
	public static void Start()
	{
		Engine.Start(scenes, Build);
		Engine.Frame();
	}

	public static void Run(string line)
	{
		// The split gives at most two parts, the command word and everything after it, so "mouse
		// 10 20" keeps "10 20" together as one argument.
		string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return;
		string arg = words.Length > 1 ? words[1] : null;
		// Every command, "show" and an empty "wait" result aside, advances one frame after its
		// effect.
		int frames = 1;
		switch (words[0])
		{
		case "key":
			// The key stays set only until the end of the next frame, because Engine.Frame resets
			// Input.keyDown, so GetKeyDown sees it in exactly one Update.
			Input.keyDown = Enum.Parse<KeyCode>(arg, true);
			break;
		case "mouse":
			float[] xy = arg.Split(' ').Select(n => float.Parse(n, CultureInfo.InvariantCulture)).ToArray();
			Input.mousePosition = new Vector3(xy[0], xy[1], 0);
			break;
		case "click":
			// No gate is checked here, unlike Call: every MonoBehaviour on the named active object
			// gets OnMouseDown.
			Find(arg).SendMessage("OnMouseDown");
			break;
		case "wait":
			// Seconds become frames at unscaledDeltaTime, 0.02 s by default: "wait 1" runs 50
			// frames. "wait 0.005" gives 0.25, which rounds to 0, so no frame runs at all.
			frames = (int)Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) / Time.unscaledDeltaTime);
			break;
		case "show":
			break;
		default:
			Call(words[0], arg);
			break;
		}
		// A scene that a frame loads runs its first frame before the next input.
		for (int i = 0; i < frames && !Engine.quit; i++)
			while (Engine.Frame() && !Engine.quit) { }
		// Show runs after the frame, so it prints the state that the frame produced.
		if (words[0] == "show")
			Show();
	}

	/// <summary>
	/// Only objects active in the hierarchy are found, and with duplicate names the first one in
	/// tree order wins.
	/// </summary>
	static GameObject Find(string name) => GameObject.Find(name) ?? throw new ArgumentException("no active object " + name);

	// Type.Method [arg]: what a button's click does.
	static void Call(string command, string arg)
	{
		// The first part names the type and the last part names the method, so "Shop.UpgradeStat"
		// looks up the type Shop and its method UpgradeStat.
		string[] names = command.Split('.');
		Type type = typeof(Main).Assembly.GetType(names[0]);
		// This is the first active object carrying that component; if there is none, target is
		// null and the method check below throws.
		UnityEngine.Object target = type == null ? null : UnityEngine.Object.FindObjectOfType(type);
		// The overload is picked by name and by parameter count, one when an argument was given
		// and none otherwise, so "Victims.SetMiddle -1" needs a public one-parameter SetMiddle.
		MethodInfo method = target?.GetType().GetMethods().FirstOrDefault(m => m.Name == names.Last() && m.GetParameters().Length == (arg == null ? 0 : 1));
		if (method == null)
			throw new ArgumentException("nothing active answers " + command);
		// For example, "Victims.SetMiddle -1" is looked up as "victims.setmiddle -1", matching the
		// lowercased keys that Gate stores. A command with no gate always runs.
		string click = (command + " " + arg).Trim();
		if (gates.TryGetValue(click.ToLowerInvariant(), out Func<bool> open) && !open())
		{
			Console.WriteLine("not clickable: " + click);
			return;
		}
		Type parameter = method.GetParameters().FirstOrDefault()?.ParameterType;
		// A Component parameter treats the argument as the name of an active object and passes
		// that object's component. Any other type is converted with invariant culture, so "true"
		// becomes a bool and "-1" an int.
		object[] args = arg == null ? null : new[] { typeof(Component).IsAssignableFrom(parameter) ? Find(arg).GetComponent(parameter) : Convert.ChangeType(arg, parameter, CultureInfo.InvariantCulture) };
		// DoNotWrapExceptions lets the method's own exception reach Main's catch with its own
		// message, not wrapped in TargetInvocationException.
		method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
	}

	// Each active object that shows something.
	static void Show()
	{
		// Objects are visited in tree order; an active object with none of these components prints
		// no line.
		foreach (GameObject g in Engine.All().Where(g => g.activeInHierarchy))
		{
			List<string> shown = new List<string>();
			if (g.GetComponent<Text>() is Text text)
				shown.Add("\"" + text.text + "\"");
			if (g.GetComponent<Slider>() is Slider slider)
				shown.Add("value " + slider.value.ToString("0.##", CultureInfo.InvariantCulture));
			if (g.GetComponent<Button>() is Button button)
				shown.Add(button.interactable ? "button" : "button off");
			// An Image sprite is preferred; the SpriteRenderer is read only when there is no Image
			// or it has no sprite.
			Sprite sprite = g.GetComponent<Image>()?.sprite ?? g.GetComponent<SpriteRenderer>()?.sprite;
			if (sprite != null)
				shown.Add("sprite " + sprite.name);
			if (shown.Count > 0)
				Console.WriteLine(g.name + ": " + string.Join(", ", shown));
		}
	}

	static void Build(int level)
	{
		// The gates of the old scene point at objects that the load has destroyed, so they are
		// dropped before the new scene registers its own.
		gates.Clear();
		switch (level)
		{
		case 0:
			MainScene();
			break;
		case 1:
			Icon("Comix").AddComponent<Comix>();
			break;
		case 2:
			ShopScene();
			break;
		case 3:
			VictimsScene();
			break;
		case 14:
			ResultScene();
			break;
		default:
			// Indexes 4 to 13 become battle levels 0 to 9; for example, index 13 (Level9) builds
			// BattleScene(9), the survival mode.
			BattleScene(level - 4);
			break;
		}
	}

	static void MainScene()
	{
		Ads ads = Add<Ads>("Ads");
		ads.caPub = "test-interstitial";
		ads.sounds = Clips("Menu", "Battle1", "Battle2", "Battle3", "Battle4", "Result1", "Result2");
		AudioSource music = ads.gameObject.AddComponent<AudioSource>();
		(music.clip, music.playOnAwake) = (ads.sounds[0], true);
		Main main = Add<Main>("Main");
		main.objects = new[] { Icon("SoundOff", null, false), Label("ExitWindow", null, "Exit the game?", false).gameObject };
		main.survivalButton = Clickable("Survival", null, "Main.LoadSurvival");
	}

	// The skill that each lock of the shop covers, in the order of Shop.UpgradeSkill: locks 0-11 lie in the
	// Active window, 12-15 in Passive, 16-24 in Mega.
	static readonly int[] lockedSkills = { 2, 3, 4, 6, 7, 8, 10, 11, 12, 14, 15, 16, 27, 29, 28, 30, 17, 18, 19, 20, 21, 22, 23, 24, 25 };

	/// <summary>
	/// Lock 5 maps to 1 (Active), lock 13 to 2 (Passive) and lock 20 to 3 (Mega). Window 0, Stats,
	/// has no locks.
	/// </summary>
	static int WindowOfLock(int i) => i < 12 ? 1 : i < 16 ? 2 : 3;

	static void ShopScene()
	{
		Shop shop = Add<Shop>("Shop");
		shop.gameObject.AddComponent<AudioSource>();
		shop.sounds = Clips("Click", "Buy");
		// Window order is Stats, Active, Passive, Mega, and only Stats starts shown. At 1280 by
		// 720 each window is placed at (640, 460).
		Transform[] windows = new[] { "Stats", "Active", "Passive", "Mega" }.Select((n, i) => Rect(n, null, Screen.width / 2, Screen.height / 2 + 100, i == 0)).ToArray();
		GameObject notification = Go("Notification", null, false);
		// shop.windows holds the four windows at indexes 0 to 3, then the notification and its
		// gold and blood icons at 4 to 6.
		shop.windows = windows.Select(w => w.gameObject).Concat(new[] { notification, Icon("GoldIcon", notification.transform), Icon("BloodIcon", notification.transform) }).ToArray();
		shop.notificationTexts = new[] { Label("Description", notification.transform), Label("Price", notification.transform), Label("Gold"), Label("Blood") };
		shop.notiButton = Clickable("Confirm", notification.transform, "Shop.ConfirmNotification");
		string[] stats = { "Damage", "Health", "Critical", "Dodge", "Drop" };
		shop.statSliders = stats.Select(s => Add<Slider>(s + "Level", windows[0])).ToArray();
		shop.statPrices = stats.Select(s => Label(s + "Price", windows[0])).ToArray();
		shop.statButtons = stats.Select((s, i) => Clickable(s + "Upgrade", windows[0], "Shop.UpgradeStat " + i).gameObject).ToArray();
		shop.locks = lockedSkills.Select((s, i) => Clickable("Lock" + i, windows[WindowOfLock(i)], "Shop.UpgradeSkill " + i).gameObject).ToArray();

		ShopSkills skills = shop.gameObject.AddComponent<ShopSkills>();
		skills.shopScript = shop;
		skills.activeSkills = Rect("ActiveSkills", null, Screen.width / 2, Screen.height / 2);
		skills.skillImages = Enumerable.Range(0, 5).Select(i => Rect("Slot" + i, skills.activeSkills, -260 + 130 * i, -250)).ToArray();
		skills.specsText = Label("Specs", null, "", false);
		// Per-window counters lay icons out in rows of six: the k-th icon sits at x = -300 +
		// 120·(k % 6), y = 200 - 100·(k / 6), so k = 7 lands at (-180, 100).
		int[] placed = new int[4];
		skills.allDrags = Enumerable.Range(1, 30).Select(s =>
		{
			int locked = Array.IndexOf(lockedSkills, s);
			// The unlocked skills 1, 5, 9 and 13 go to Active and 26 goes to Passive, giving 16
			// icons in Active, 5 in Passive and 9 in Mega.
			int window = locked >= 0 ? WindowOfLock(locked) : s == 26 ? 2 : 1;
			int k = placed[window]++;
			RectTransform icon = Rect("Skill" + s, windows[window], -300 + 120 * (k % 6), 200 - 100 * (k / 6));
			icon.gameObject.AddComponent<Image>().sprite = new Sprite { name = icon.name };
			DragObject drag = icon.gameObject.AddComponent<DragObject>();
			(drag.skillNumber, drag.firstParent, drag.firstPosition) = (s, windows[window], icon.anchoredPosition);
			if (locked >= 0)
				foreach (string m in new[] { "DragStart", "Dragging", "Drop" })
					Gate("ShopSkills." + m + " " + icon.name, icon.gameObject, shop.locks[locked]);
			return icon;
		}).ToArray();
	}

	static void VictimsScene()
	{
		Victims victims = Add<Victims>("Victims");
		victims.textes = new[] { Label("Name"), Label("Health"), Label("Attack") };
		// Indexes 0 to 8 are the hidden opponents, followed by Lock at 9, Tick at 10 and the Fight
		// button at 11.
		victims.victims = Enumerable.Range(0, 9).Select(i => Icon("Opponent" + i, null, false))
			.Concat(new[] { Icon("Lock"), Icon("Tick", null, false), Clickable("Fight", null, "Victims.GoGame true").gameObject }).ToArray();
		victims.arrows = new[] { Clickable("Left", null, "Victims.SetMiddle -1"), Clickable("Right", null, "Victims.SetMiddle 1") };
	}

	// The opponents' health and attack as the picker lists them; Level9, the survival mode, meets the last.
	static readonly int[] enemyHealth = { 350, 700, 2500, 5500, 12000, 15000, 20000, 35000, 50000 };
	static readonly int[,] enemyAttack = { { 21, 29 }, { 38, 52 }, { 43, 57 }, { 51, 69 }, { 55, 75 }, { 64, 86 }, { 72, 98 }, { 94, 126 }, { 108, 193 } };

	static void BattleScene(int level)
	{
		Add<Camera>("Main Camera");
		HudManager hud = Add<HudManager>("GameHud");
		hud.gameObject.AddComponent<AudioSource>();
		// Level 8 and the survival Level 9 both use the last stats. For example, level 2 gets 2500
		// health and an attack range of 43 to 57.
		int n = Math.Min(level, 8);
		(hud.enemyStartingHealth, hud.enemyAttack) = (enemyHealth[n], new Vector2(enemyAttack[n, 0], enemyAttack[n, 1]));
		(hud.enemyPos, hud.enemyAttackTimer, hud.survivalMode) = (-1, 3, level == 9);
		hud.sounds = Clips("Click", "Hit", "Coin", "Heal", "Victory", "Hurt");
		Hero hero = Add<Hero>("Hero");
		(hero.hudder, hero.sounder, hero.sounds) = (hud, hero.gameObject.AddComponent<AudioSource>(), Clips("Swing"));
		Enemy enemy = Add<Enemy>("Enemy");
		(enemy.hudder, enemy.sounder) = (hud, enemy.gameObject.AddComponent<AudioSource>());
		enemy.sounder.clip = Clips("Strike")[0];
		// The order is hero first, then enemy.
		hud.anims = new[] { hero.gameObject.AddComponent<Animator>(), enemy.gameObject.AddComponent<Animator>() };
		hero.gameObject.AddComponent<HeroClips>();
		enemy.gameObject.AddComponent<EnemyClips>();
		hud.sliders = new[] { Add<Slider>("HeroHealthBar"), Add<Slider>("EnemyHealthBar") };
		hud.texts = new[] { Label("HeroHealth"), Label("EnemyHealth"), Label("Gold"), Label("Blood") };
		hud.objects = new[] { Label("PauseWindow", null, "Paused", false).gameObject, Icon("PauseButton"), Icon("SoundOff", null, false) };
		hud.cooldowns = Enumerable.Range(0, 5).Select(i => Icon("Cooldown" + i, null, false)).ToArray();
		hud.skillButtons = hud.cooldowns.Select((cooldown, i) =>
		{
			cooldown.AddComponent<Animator>();
			cooldown.AddComponent<Disabler>();
			cooldown.AddComponent<ClipEnd>();
			// A skill button is refused while its own cooldown overlay or the pause window
			// (objects[0]) is shown.
			return Clickable("SkillButton" + i, null, "HudManager.ClickedButton " + i, cooldown, hud.objects[0]);
		}).ToArray();
		hud.skillSprites = Sprites("Skill", 30);
		hud.damager = Add<DamageManager>("Damage");
		hud.damager.canvas = Go("Canvas").transform;
		// Indexes 0 to 4 are text effects with a child Text, and 5 to 7 are sprites. Indexes 0 to
		// 5 end through Disabler and ClipEnd, while Coin and Heart (6, 7) are collectables, and
		// only Heart heals.
		hud.damager.effects = new[] { "Hit", "Critical", "Dodged", "Heal", "CoinText", "Spark", "Coin", "Heart" }.Select((name, i) =>
		{
			// A prefab: kept outside the scene, copied by Instantiate.
			GameObject prefab = new GameObject(name);
			// Outside roots, the prefab is never enabled by Load, never found by Find, Show or
			// Frame, and never killed by a scene load.
			Engine.roots.Remove(prefab);
			if (i < 5)
				Label(name + "Text", prefab.transform);
			else
				prefab.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name };
			if (i < 6)
			{
				prefab.AddComponent<Disabler>();
				prefab.AddComponent<ClipEnd>();
			}
			else
			{
				prefab.AddComponent<Rigidbody2D>();
				prefab.AddComponent<Collectables>().health = i == 7;
			}
			return prefab;
		}).ToArray();
		SetBackground background = Add<SetBackground>("Background");
		(background.render, background.sprites) = (background.gameObject.AddComponent<SpriteRenderer>(), Sprites("Background", 3));
	}

	static void ResultScene()
	{
		WinLoose result = Add<WinLoose>("WinLoose");
		result.gameObject.AddComponent<AudioSource>().clip = Clips("Click")[0];
		result.iconButton = Clickable("OtherGame", null, "WinLoose.OpenRandomGame");
		result.icons = Sprites("OtherGame", 3);
		string[] names = { "Victory", "WinArt", "BloodIcon", "BloodAdded", "Defeat", "LoseArt", "TryAgain", "Next", "Replay", "AllBeaten" };
		result.objects = names.Select(name => Icon(name, null, false)).ToArray();
		// objects[7] is Next and objects[8] is Replay, so GoLevel 1 and GoLevel 0 each get through
		// only while their icon is shown.
		Gate("WinLoose.GoLevel 1", result.objects[7]);
		Gate("WinLoose.GoLevel 0", result.objects[8]);
		// The third text sits on the BloodAdded icon itself.
		result.texts = new[] { Label("CoinsAdded"), Label("Gold"), result.objects[3].AddComponent<Text>() };
	}

	static GameObject Go(string name, Transform parent = null, bool active = true)
	{
		GameObject g = new GameObject(name);
		if (parent != null)
			g.transform.SetParent(parent);
		// A new object starts active, so this only ever deactivates it. Awake and OnEnable come
		// later, from Load for new roots or from a parent's Enable.
		g.SetActive(active);
		return g;
	}

	/// <summary>
	/// Every component type used here must have a parameterless constructor, because AddComponent
	/// creates it with new.
	/// </summary>
	static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component, new() => Go(name, parent, active).AddComponent<T>();

	static Text Label(string name, Transform parent = null, string text = "", bool active = true)
	{
		Text label = Add<Text>(name, parent, active);
		label.text = text;
		return label;
	}

	static GameObject Icon(string name, Transform parent = null, bool active = true)
	{
		GameObject g = Go(name, parent, active);
		g.AddComponent<Image>().sprite = new Sprite { name = name };
		return g;
	}

	// A button that sends command when clicked; covers are what lies over it when they are shown.
	static Button Clickable(string name, Transform parent, string command, params GameObject[] covers)
	{
		GameObject g = Icon(name, parent);
		// The gate is registered before the Button exists, which works because the gate looks up
		// the Button each time it is asked.
		Gate(command, g, covers);
		return g.AddComponent<Button>();
	}

	static void Gate(string command, GameObject target, params GameObject[] covers)
	{
		// A later Gate with the same command replaces the earlier one. The target must be active
		// in the hierarchy, while covers are tested with activeSelf only.
		gates[command.ToLowerInvariant()] = () => target.activeInHierarchy && (target.GetComponent<Button>()?.interactable ?? true) && !covers.Any(c => c.activeSelf);
	}

	static RectTransform Rect(string name, Transform parent, float x, float y, bool active = true)
	{
		GameObject g = new GameObject(name);
		RectTransform r = g.AddComponent<RectTransform>();
		if (parent != null)
			r.SetParent(parent);
		// The position is set after parenting, so it is relative to the parent.
		r.anchoredPosition = new Vector2(x, y);
		g.SetActive(active);
		return r;
	}

	/// <summary>
	/// Names are numbered from 1: Sprites("Skill", 30) gives Skill1 to Skill30.
	/// </summary>
	static Sprite[] Sprites(string prefix, int count) => Enumerable.Range(1, count).Select(i => new Sprite { name = prefix + i }).ToArray();
	static AudioClip[] Clips(params string[] names) => names.Select(n => new AudioClip { name = n }).ToArray();
}

// The hero's attack clips' events: when the Animator's "Attack" turns non-zero, the attack plays, then the base
// state is entered.
class HeroClips : MonoBehaviour
{
	Base baseState;

	void Start()
	{
		baseState = ScriptableObject.CreateInstance<Base>();
	}

	void Update()
	{
		Animator animator = GetComponent<Animator>();
		int attack = animator.GetInteger("Attack");
		// The check runs every frame while "Attack" is non-zero and the game is not paused. A
		// timeScale of 0 skips it without clearing the value.
		if (attack == 0 || Time.timeScale == 0)
			return;
		Console.WriteLine("clip: hero attack " + attack);
		Hero hero = GetComponent<Hero>();
		hero.PlaySound(0);
		hero.Damage(attack);
		// No state machine runs here, so the base state's OnStateEnter is called directly with
		// this Animator after the damage.
		baseState.OnStateEnter(animator, new AnimatorStateInfo(), 0);
	}
}

// The enemy's attack clip's events, on the trigger "Attack".
class EnemyClips : MonoBehaviour
{
	void Update()
	{
		Animator animator = GetComponent<Animator>();
		if (!animator.GetBool("Attack") || Time.timeScale == 0)
			return;
		// The trigger is cleared first so that each SetTrigger yields exactly one hit.
		animator.ResetTrigger("Attack");
		Console.WriteLine("clip: enemy attack " + animator.GetInteger("Skill"));
		Enemy enemy = GetComponent<Enemy>();
		enemy.PlaySound();
		enemy.Damage();
	}
}

// The closing event of a clip: a cooldown overlay's after 1 / speed seconds, a damage text's or spark's after a second.
class ClipEnd : MonoBehaviour
{
	void OnEnable()
	{
		Animator animator = GetComponent<Animator>();
		// A speed of 2 ends after 0.5 s and a missing Animator after 1 s. Invoke counts scaled
		// time, so a pause delays the end.
		Invoke("End", animator == null ? 1 : 1 / animator.speed);
	}

	void End()
	{
		// This needs a Disabler on the same object; the cooldown overlays and the effect prefabs
		// with ClipEnd each carry one.
		GetComponent<Disabler>().SetDisable();
	}
}
