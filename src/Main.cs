/*
 * Drives the main menu: Start creates default saves on first run, restores the sound setting and
 * gates survival mode and ads on level progress, and the buttons route to the shop, survival mode
 * or external links.
 */
using UnityEngine;
using UnityEngine.UI;

public class Main : MonoBehaviour
{
	private int[] webstorageStats;
	public GameObject[] objects;
	public Button survivalButton;
	private bool exitOpen;
	private Ads adsScript;

	void Start ()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		if(!ES2.Exists("impStats"))
		{
			// First-run defaults: every upgrade level at 1, skills 1, 5, 9, 13 and 26 in the five
			// slots, 10 of the first currency, and sound on.
			ES2.Save(new int[]{1,1,1,1,1,1,5,9,13,26,10,0,0,0,1}, "impStats");
			// 25 zeros mean that no shop skill has been bought.
			ES2.Save(new int[25], "impSkills");
		}
		
		webstorageStats = ES2.LoadArray<int>("impStats");
		AudioListener.volume = webstorageStats[14];
		SetSoundIcon();
		
		// Survival stays locked until index 12 reaches 9.
		if(webstorageStats[12]<9)
		{
			survivalButton.interactable = false;
		}
		adsScript = GameObject.Find("Ads").GetComponent<Ads>();
		if(webstorageStats[12]>0)
		{
			adsScript.show();
		}
	}
	
	//For android, press escape == back, so here i used escape for exif window
	void Update () 
	{	
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(exitOpen)
			{
				objects[1].SetActive(false);
			}
			else
			{
				objects[1].SetActive(true);
			}
			exitOpen = !exitOpen;
		}	
	}

	public void LoadShop()
	{
		if(adsScript.logined)
		{
			Application.LoadLevel("3Shop");
		}
		else
		{
			// The first visit goes through 2Intro; setting the flag sends later visits straight to
			// the shop.
			Application.LoadLevel("2Intro");
			adsScript.logined = true;
		}
	}
	
	//After all levels (9) finished to unlock this mode
	public void LoadSurvival()
	{
		adsScript.logined = true;
		// Index 13 is set to 9 so that a win in Level9 is compared against progress as level 9.
		webstorageStats[13] = 9;
		ES2.Save(webstorageStats,"impStats");
		Application.LoadLevel("Level9");
	}

	public void OpenUrl(string s)
	{
		Application.OpenURL(s);
	}
	
	public void ExitGame()
	{
		Application.Quit();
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
		webstorageStats[14] = (int)AudioListener.volume;
		ES2.Save(webstorageStats,"impStats");
		SetSoundIcon();
	}
	void SetSoundIcon()
	{
		if(AudioListener.volume == 0)
		{
			objects[0].SetActive(true);
		}
		else
		{
			objects[0].SetActive(false);
		}
	}
}
