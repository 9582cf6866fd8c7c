/*
 * Runs one battle scene. Start loads the stats array saved under "impStats", derives hero damage
 * and health from it, fills the HUD and starts the EnemyAttacker coroutine. Animation events drive
 * combat by calling SendDamage and TakeDamage, which roll random damage, update both health bars
 * and end the match through GameFinished once either side reaches zero. Skill buttons start
 * attacks through ClickedButton, collectables heal or add money, and Escape pauses. The array is
 * written back when money is picked up, a level is won or sound is toggled, so its index layout
 * must match Main and Shop.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class HudManager : MonoBehaviour
{
	/// <summary>
	/// Saved stats: 0-4 are upgrade levels (damage, health, critical, dodge, drop), 5-9 hold the
	/// skill number in each of the five slots with 0 for empty, 10 and 11 hold the two currencies,
	/// 12 and 13 are the level counters compared in GameFinished, and 14 is the sound flag.
	/// </summary>
	private int[] webstorageStats;
	public int enemyStartingHealth;
	public Vector2 enemyAttack;
	public float enemyPos;
	public float enemyAttackTimer;
	[HideInInspector]
	public bool fighting;

	private int heroStartingHealth;
	private int heroCurrentHealth;
	private int enemyCurrentHealth;
	private int collectedMoney;
	private bool paused;
	private bool gameFinished;
	private AudioSource sound;
	
	private float heroDamage;
	private float currentSendDamage;
	private float currentTakeDamage;
	
	//Methods for Hud
	public DamageManager damager;
	public bool survivalMode;
	public Animator[] anims;
	public Slider[] sliders;
	public Text[] texts;
	public Button[] skillButtons;
	public Sprite[] skillSprites;
	public GameObject[] cooldowns;
	public GameObject[] objects;
	public AudioClip[] sounds;
	
	//Battle script
	void Start ()
	{
		webstorageStats = ES2.LoadArray<int>("impStats");
		// Level 1 gives 1 + 1.2 = 2.2 times the rolled damage, and each further level adds 1.2.
		heroDamage = 1f + webstorageStats[0] * 1.2f;
		// Level 1 gives 200 health and level 3 gives 400.
		heroStartingHealth = webstorageStats[1] * 100 + 100;
		
		enemyCurrentHealth = enemyStartingHealth;
		heroCurrentHealth = heroStartingHealth;
		
		sound = GetComponent<AudioSource>();
		SetHeroStats();
		SetEnemyStats();
		SetTextes();
		SetSoundIcon();
		
		// Slots live at indices 5-9 and match buttons 0-4; skill numbers start at 1, hence the -1
		// on the sprite index.
		for(int i=5;i<10;i++)
		{
			if(webstorageStats[i] == 0)
			{
				skillButtons[i-5].interactable = false;
			}
			else
			{
				skillButtons[i-5].image.sprite = skillSprites[webstorageStats[i]-1];
				// Stretches the cooldown animation to the skill's time: a 3.5 s cooldown gives a
				// speed of about 0.29, so a one-second clip lasts 3.5 s.
				cooldowns[i-5].GetComponent<Animator>().speed = 1 / GetCooldownTime(webstorageStats[i]);
			}
		}
		
		// Started by name so that GameFinished can stop it by the same name.
		StartCoroutine("EnemyAttacker");
	}
	
	//For android, press escape == back, so here i used escape for pause button
	void Update ()
	{	
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(paused)
			{
				Time.timeScale = 1;
			}
			else
			{
				// A timeScale of 0 also halts the scaled WaitForSeconds in EnemyAttacker, so the
				// enemy stops attacking while paused.
				Time.timeScale = 0;
			}
			paused = !paused;
			// objects[0] is shown only while paused, and objects[1] only while not.
			objects[0].SetActive(paused);
			objects[1].SetActive(!paused);
			PlaySound(0);
		}
	}
	
	//Anime Attack Skill Loaded from Animator Controller
	public void ClickedButton(int i)
	{
		// Blocks a new skill once the match is over or while another attack is still running.
		if(gameFinished || fighting)
			return;
		
		// i is the button slot 0-4; the animator receives the skill number stored in that slot.
		anims[0].SetInteger("Attack", webstorageStats[i+5]);
		cooldowns[i].SetActive(true);
		fighting = true;
	}
	
	//Every skill cooldown time (like 20second etc.)
	float GetCooldownTime(int i)
	{
		// Seconds per skill number 1-30, the same figures the shop's specs text shows; any other
		// number falls back to 10.
		switch (i)
		{
		case 1:
			return 3.5f;
		case 2:
			return 9.4f;
		case 3:
			return 10.9f;
		case 4:
			return 20.3f;
		case 5:
			return 8.5f;
		case 6:
			return 14.3f;
		case 7:
			return 18;
		case 8:
			return 18.7f;
		case 9:
			return 4.4f;
		case 10:
			return 14.1f;
		case 11:
			return 12.5f;
		case 12:
			return 24.7f;
		case 13:
			return 9.1f;
		case 14:
			return 33.6f;
		case 15:
			return 45.6f;
		case 16:
			return 36.5f;
		case 17:
			return 8.8f;
		case 18:
			return 17.2f;
		case 19:
			return 30.7f;
		case 20:
			return 29.9f;
		case 21:
			return 27.1f;
		case 22:
			return 27.1f;
		case 23:
			return 8f;
		case 24:
			return 80f;
		case 25:
			return 80f;
		case 26:
			return 50f;
		case 27:
			return 60f;
		case 28:
			return 50f;
		case 29:
			return 40f;
		case 30:
			return 40f;
		}
		return 10;
	}
	
	//When animator send raycast and check is the enemy or not
	//Send hit and calculate damage
	public void SendDamage(Vector2 v)
	{
		if(gameFinished)
			return;
		
		// v is the damage range sent by the animation; a roll of 20 with heroDamage 2.2 gives 44.
		currentSendDamage =  Random.Range(v.x, v.y) * heroDamage;
		int skill = 0;
		// Int Range(0,100) yields 0-99, so critical level 1 gives a 4% chance (4 of 100 values) of
		// x1.5 damage.
		if(Random.Range(0,100)<webstorageStats[2]*4)
		{
			skill = 1;
			currentSendDamage *= 1.5f;
		}
		
		// Bonus drop chance is also 4% per level; within it, effect 7 is picked about 40% of the
		// time and effect 6 otherwise.
		if(Random.Range(0,100)<webstorageStats[4]*4)
		{
			if(Random.value>0.6f)
				damager.SendCoinFx(7,new Vector2(2.5f, enemyPos));
			else
				damager.SendCoinFx(6,new Vector2(2.5f, enemyPos));
		}
		
		// Damage is truncated to int before subtraction; health is clamped at 0 and the win path
		// runs instead of the hit reaction.
		enemyCurrentHealth -= (int)currentSendDamage;
		if(enemyCurrentHealth < 1)
		{
			enemyCurrentHealth = 0;
			GameFinished(true);
		}
		else
		{
			anims[1].SetTrigger("Damaged");
		}
		SetEnemyStats();
		PlaySound(1);
		
		// Popup codes used in this class: 1 marks a critical hit, 2 a dodge, 3 a heal and 4 money.
		damager.SendDamage(new Vector2(Random.Range(1.5f,3.5f), Random.Range(enemyPos-1f, enemyPos+1)),skill, (int)currentSendDamage);
	}
	
	void SetEnemyStats()
	{
		// The float cast avoids integer division: 150 of 300 gives 0.5, not 0.
		sliders[1].value = enemyCurrentHealth / (float) enemyStartingHealth;
		texts[1].text = enemyCurrentHealth + "/" + enemyStartingHealth;
	}
	
	//Enemy attack until we call StopCoroutine EnemyAttacker
	IEnumerator EnemyAttacker()
	{
		for( ; ; ) 
		{ 
			// Waits enemyAttackTimer plus 0-1 s of scaled time, so a timer of 2 gives a wait of 2
			// to 3 s.
			yield return new WaitForSeconds(enemyAttackTimer + Random.value);
			if(survivalMode)
			{
				// Int Range(0,3) picks skill 0, 1 or 2.
				anims[1].SetInteger("Skill",Random.Range(0,3));
			}
			anims[1].SetTrigger("Attack");
		}
	}

	//When enemy send raycast and check is the hero or not,
	//Send hit and calculate damage
	public void TakeDamage()
	{
		if(gameFinished)
			return;
		
		currentTakeDamage =  Random.Range(enemyAttack.x, enemyAttack.y);
		int skill = 0;
		// Dodge is checked first, at 3% per level; only a hit that is not dodged gets the 9%
		// critical roll (values 91-99 of 0-99).
		if(Random.Range(0,100)<webstorageStats[3]*3)
		{
			skill = 2;
		}
		else if (Random.Range(0, 100) > 90)
		{
			skill = 1;
			currentTakeDamage *= 1.5f;
		}
		damager.SendDamage(new Vector2(Random.Range(-4.7f,-2.7f), Random.Range(-2.5f, -0.5f)), skill, (int)currentTakeDamage);
		
		// A dodge still shows its popup but leaves health untouched.
		if(skill == 2)
		{
			return;
		}
		
		heroCurrentHealth -= (int)currentTakeDamage;
		PlaySound(5);
		if(heroCurrentHealth < 1)
		{
			heroCurrentHealth = 0;
			GameFinished(false);
		}
		SetHeroStats();
	}
	
	void SetHeroStats()
	{
		sliders[0].value = heroCurrentHealth / (float) heroStartingHealth;
		texts[0].text = heroCurrentHealth + "/" + heroStartingHealth;
	}
	
	//When collect health or money
	//Health heal %5-%10
	//Money +1
	public void ClickedCollectables(Vector2 v, bool health)
	{
		if(health)
		{
			// A dead hero cannot be healed.
			if(heroCurrentHealth < 1)
				return;
			
			PlaySound(3);
			// Heals from 5% up to just under 10% of max health (int Range excludes the top); with
			// 200 max that is 10-19.
			int healValue = Random.Range(heroStartingHealth/20, heroStartingHealth/10);
			heroCurrentHealth += healValue;
			// Overheal is trimmed from the shown amount: at 190/200, a heal of 15 becomes 10.
			if(heroCurrentHealth > heroStartingHealth) 
			{
				healValue -= heroCurrentHealth - heroStartingHealth;
				heroCurrentHealth = heroStartingHealth;
			}
			SetHeroStats();
			damager.SendDamage(new Vector2(-4f, -1f), 3, healValue);
		}
		else
		{
			PlaySound(2);
			damager.SendDamage(v, 4, 1);
			// Money goes straight into the saved total and is written at once, so it survives
			// leaving the match.
			webstorageStats[10]++;
			collectedMoney++;
			ES2.Save(webstorageStats,"impStats");
			SetTextes();
		}
	}
	
	void SetTextes()
	{
		texts[2].text = "$" + webstorageStats[10];
		texts[3].text = webstorageStats[11] + "";
	}
	
	//finished match, Win or Loose
	//If you win you will have new level to play
	void GameFinished(bool win)
	{
		// Both SendDamage and TakeDamage can reach here; this guard limits the result and the save
		// to the first call.
		if(gameFinished)
			return;
		
		gameFinished = true;
		StopCoroutine("EnemyAttacker");
		
		if(win)
		{
			anims[1].SetTrigger("Dead");
			anims[1].GetComponent<AudioSource>().enabled = false;
			PlaySound(4);
			// Progress advances only when index 13 equals index 12, so a win with index 13 below
			// index 12 unlocks nothing.
			if(webstorageStats[13] == webstorageStats[12])
			{
				webstorageStats[12]++;
				ES2.Save(webstorageStats,"impStats");
			}
		}
		else
		{
			anims[0].SetInteger("Attack", 0);
			anims[0].SetTrigger("Dead");
		}
		// Needs a GameObject named Ads with an Ads component, and records the result on it before
		// WinLoose loads three seconds later.
		GameObject.Find("Ads").GetComponent<Ads>().win = win;
		Invoke("NextLevel", 3f);
	}

	void NextLevel ()
	{
		Application.LoadLevel("WinLoose");
	}
	
	//When pause and press shop button
	public void GoShop()
	{
		// timeScale persists across scene loads, so it is reset before leaving a paused battle.
		Time.timeScale = 1;
		PlaySound(0);
		Application.LoadLevel("3Shop");
	}
	
	public void RestartLevel()
	{
		PlaySound(0);
		Time.timeScale = 1;
		Application.LoadLevel(Application.loadedLevel);
	}
	
	public void OpenUrl()
	{
		Application.OpenURL("market://search?q=elrerex");
	}
	
	void PlaySound(int i)
	{
		sound.PlayOneShot(sounds[i]);
	}
	
	public void ChangeSound()
	{
		if(AudioListener.volume == 0)
		{
			AudioListener.volume = 1;
		}
		else
		{
			AudioListener.volume = 0;
		}
		// Stores 0 or 1; Main reads this value back into AudioListener.volume at startup.
		webstorageStats[14] = (int)AudioListener.volume;
		ES2.Save(webstorageStats,"impStats");
		SetSoundIcon();
	}
	
	void SetSoundIcon()
	{
		if(AudioListener.volume == 0)
		{
			objects[2].SetActive(true);
		}
		else
		{
			objects[2].SetActive(false);
		}
	}
}
