/*
 * Runs the shop scene: it loads the saved stats and the skill ownership array, then lets the
 * player buy stat upgrades and skills through a confirmation window. UpgradeStat and UpgradeSkill
 * record the item and its currency, SetNotificationTexts shows the price and disables confirm when
 * funds are short, and ConfirmNotification pays, applies and saves. Tabs switch through
 * OpenWindow, which refreshes either the stat prices or the skill locks. webstorageStats is public
 * because ShopSkills edits its slot entries directly, and LoadLevel saves it when leaving.
 */
using UnityEngine;
using UnityEngine.UI;

public class Shop : MonoBehaviour
{
	public int[] webstorageStats;
	/// <summary>
	/// One entry per purchasable skill 0-24; a value of 1 means owned.
	/// </summary>
	private int[] skillLockNumbers;
	/// <summary>
	/// Base price per level for stats 0-4; the cost is the current level times the base.
	/// </summary>
	private int[] statPriceValues = new int[5] {20,20,15,15,25};
	
	//NOTIFICATION WINDOW FOR SHOP - Confirm function when windows buttons pressed
	//Buy Skill with Gold or Diamonds, upgrade stats etc...
	
	private int currentPrice;
	private int currentStat;
	private bool buyWithGold;
	private bool upgradedStat; // for upgrading skill - bool false, for upgrading stat - bool true.
	private AudioSource sound;

	public Button notiButton;
	public GameObject[] locks;
	public Text[] notificationTexts;
	public Slider[] statSliders;
	public Text[] statPrices;
	public GameObject[] statButtons;
	public GameObject[] windows;
	public AudioClip[] sounds;
	
	//for open stats and skills windows
	void Awake ()
	{
		webstorageStats = ES2.LoadArray<int>("impStats");
		skillLockNumbers = ES2.LoadArray<int>("impSkills");
		notificationTexts[2].text = "$" + webstorageStats[10];
		notificationTexts[3].text = "" + webstorageStats[11];
		sound = GetComponent<AudioSource>();
		for(int i=0;i<5;i++)
		{
			statSliders[i].value = webstorageStats[i];
		}
		OpenWindow(0);
		SetStatText();
	}
	
	void Update ()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			// Escape closes an open confirmation window first; otherwise it saves and returns to
			// 1Main.
			if(windows[4].activeInHierarchy)
			{
				CloseNotification();
				
			}
			else
			{
				LoadLevel("1Main");
			}
		}
	}

	
	//when shop started, check for skill lock or not
	public void SetSkillLocks(int start, int end)
	{
		// start is inclusive and end exclusive; the loop only hides locks, so owned skills appear
		// unlocked.
		for(int i=start;i<end;i++)
		{
			if(skillLockNumbers[i] == 1)
			{
				locks[i].SetActive(false);
			}
		}
	}
	
	//this function call from unity gui
	//in buttons
	public void UpgradeSkill(int i)
	{
		currentStat = i;
		upgradedStat = false;
		// Items 16-24 cost the second currency (index 11), and items 0-15 cost gold (index 10).
		if(i>15)
		{
			buyWithGold = false;
		}
		else
		{
			buyWithGold = true;
		}
		
		switch (i) 
		{
		case 0:
			SetNotificationTexts("Buy 'Katana lv.2'?", 40, true);
			break;
		case 1:
			SetNotificationTexts("Buy 'Katana lv.3'?", 100, true);
			break;
		case 2:
			SetNotificationTexts("Buy 'Katana lv.4'?", 250, true);
			break;
		case 3:
			SetNotificationTexts("Buy 'Granade lv.1'?", 40, true);
			break;
		case 4:
			SetNotificationTexts("Buy 'Granade lv.2'?", 100, true);
			break;
		case 5:
			SetNotificationTexts("Buy 'Granade lv.3'?", 250, true);
			break;
		case 6:
			SetNotificationTexts("Buy 'Handsome blade lv.1'?", 40, true);
			break;
		case 7:
			SetNotificationTexts("Buy 'Handsome blade lv.2'?", 100, true);
			break;
		case 8:
			SetNotificationTexts("Buy 'Handsome blade lv.3'?", 250, true);
			break;
		case 9:
			SetNotificationTexts("Buy 'Bright beam lv.1'?", 40, true);
			break;
		case 10:
			SetNotificationTexts("Buy 'Bright beam lv.2'?", 100, true);
			break;
		case 11:
			SetNotificationTexts("Buy 'Bright beam lv.3'?", 250, true);
			break;
		case 12:
			SetNotificationTexts("Buy 'Moon beams'?", 300, true);
			break;
		case 13:
			SetNotificationTexts("Buy 'Hell drill'?", 350, true);
			break;
		case 14:
			SetNotificationTexts("Buy 'Dragonborn'?", 400, true);
			break;
		case 15:
			SetNotificationTexts("Buy 'DoppelGanger'?", 500, true);
			break;
			
			
		case 16:
			SetNotificationTexts("Buy 'Dagger strike'?", 75, false);
			break;
		case 17:
			SetNotificationTexts("Buy 'Flying dagger lv.1'?", 150, false);
			break;
		case 18:
			SetNotificationTexts("Buy 'Flying dagger lv.2'?", 225, false);
			break;
		case 19:
			SetNotificationTexts("Buy 'Nemesis lv.1'?", 100, false);
			break;
		case 20:
			SetNotificationTexts("Buy 'Nemesis lv.2'?", 200, false);
			break;
		case 21:
			SetNotificationTexts("Buy 'Nemesis lv.3'?", 300, false);
			break;
		case 22:
			SetNotificationTexts("Buy 'Yellow swords'?", 250, false);
			break;
		case 23:
			SetNotificationTexts("Buy 'Heavens blade'?", 500, false);
			break;
		case 24:
			SetNotificationTexts("Buy 'Cursed twin'?", 500, false);
			break;
		}
	}
	
	//when CANCEL button clicked or ESC (back) button pressed
	public void CloseNotification()
	{
		windows[4].SetActive(false);
		PlaySound(0);
	}
	
	//Okay function when notification window button clicked
	public void ConfirmNotification()
	{
		// Relies on SetNotificationTexts having disabled the confirm button when funds were short.
		CloseNotification();
		PlaySound(1);
		if(buyWithGold)
		{
			webstorageStats[10] -= currentPrice;
			notificationTexts[2].text = "$" + webstorageStats[10];
		}
		else
		{
			webstorageStats[11] -= currentPrice;
			notificationTexts[3].text = "" + webstorageStats[11];
		}
		if(upgradedStat)
		{
			// Stat path: raises the level and its slider by one, then reprices every stat.
			webstorageStats[currentStat]++;
			statSliders[currentStat].value++;
			SetStatText();
		}
		else
		{
			// Skill path: marks the item owned (0 becomes 1) and saves the ownership array.
			skillLockNumbers[currentStat]++;
			locks[currentStat].SetActive(false);
			ES2.Save(skillLockNumbers, "impSkills");
		}
		
		// Saved on every purchase so that currency and levels persist.
		ES2.Save(webstorageStats,"impStats");
	}
	
	//we can buy skills with Gold or Diamonds, this two functions will check it
	void SetNotificationTexts(string desc, int prc, bool g)
	{
		PlaySound(0);
		// g only picks which currency window (5 or 6) is shown; the affordability check below uses
		// buyWithGold, so callers must set that first.
		windows[5].SetActive(g);
		windows[6].SetActive(!g);
		notificationTexts[0].text = desc;
		currentPrice = prc;
		notiButton.interactable = true;
		if(buyWithGold)
		{
			if(webstorageStats[10]<currentPrice)
			{
				notiButton.interactable = false;
			}
		}
		else
		{
			if(webstorageStats[11]<currentPrice)
			{
				notiButton.interactable = false;
			}
		}
		notificationTexts[1].text = prc + "";
		windows[4].SetActive(true);
	}
	
	
	
	//for upgrading stats next level price texts
	public void SetStatText()
	{
		for(int i=0;i<5;i++)
		{
			// Level 7 is the cap: the price reads MAX and the button is hidden.
			if(webstorageStats[i] == 7)
			{
				statPrices[i].text = "MAX";
				statButtons[i].SetActive(false);
			}
			else
			{
				// For example, damage at level 3 costs 3 × 20 = 60.
				statPrices[i].text = "$" + webstorageStats[i]*statPriceValues[i];
			}
			// Also hides the button while gold is below the next price.
			if(webstorageStats[10] < webstorageStats[i]*statPriceValues[i])
			{
				statButtons[i].SetActive(false);
			}
		}
	}
	
	//upgrading stats with Gold
	public void UpgradeStat(int i)
	{
		currentStat = i;
		buyWithGold = true;
		upgradedStat = true;
		switch (i) 
		{
		case 0:
			SetNotificationTexts("Upgrade Damage", webstorageStats[i]*statPriceValues[i], true);
			break;
		case 1:
			SetNotificationTexts("Upgrade Health", webstorageStats[i]*statPriceValues[i], true);
			break;
		case 2:
			SetNotificationTexts("Upgrade Critical Chance", webstorageStats[i]*statPriceValues[i], true);
			break;
		case 3:
			SetNotificationTexts("Upgrade Dodge Chance", webstorageStats[i]*statPriceValues[i], true);
			break;
		case 4:
			SetNotificationTexts("Upgrade Bonus Drop Chance", webstorageStats[i]*statPriceValues[i], true);
			break;
		}
	}
	
	//open stats or skills win.
	//0 stats, 1 active, 2 passive, 3 mega skills
	public void OpenWindow(int number)
	{
		// Does nothing if the tab is already open, so there is no refresh and no sound.
		if(!windows[number].activeInHierarchy)
		{
			for(int i=0;i<4;i++)
			{
				windows[i].SetActive(false);
			}
			windows[number].SetActive(true);
			
			// Lock ranges per tab are 0-11, 12-15 and 16-24, matching the item indices in
			// UpgradeSkill.
			switch(number)
			{
			case 0:
				SetStatText();
				break;
			case 1:
				SetSkillLocks(0,12);
				break;
			case 2:
				SetSkillLocks(12,16);
				break;
			case 3:
				SetSkillLocks(16,25);
				break;
			}
			PlaySound(0);
		}
	}
	
	//load pages (Main Menu, Shop, Level1 etc...)
	public void LoadLevel(string s)
	{
		// Saves first so that purchases and slot changes from ShopSkills are kept.
		ES2.Save(webstorageStats, "impStats");
		PlaySound(0);
		Application.LoadLevel(s);
	}
	
	//Button click sounds
	public void PlaySound(int i)
	{
		sound.PlayOneShot(sounds[i]);
	}
}
