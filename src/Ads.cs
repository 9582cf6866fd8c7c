/*
 * Keeps one persistent object across scene loads. Once logined is true, it picks background music
 * on each level load, and it shows a full-screen interstitial ad on every second PlusPlayTimes
 * call. show replaces any earlier ad, requests a new one, and restarts a coroutine that waits for
 * the ad to load before showing it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SocialPlatforms;

public class Ads : MonoBehaviour
{
    GoogleMobileAds.Api.InterstitialAd reklamObjesi;
    public string caPub;
    public bool logined;
    AudioSource sound;
    public bool win;
    int playTimes;
    public AudioClip[] sounds;

    public static Ads obje = null;

    void Awake()
    {
        // The first instance becomes the shared obje and survives scene changes. Any later copy
        // destroys itself, so only one AudioSource keeps playing.
        if (obje == null)
        {
            obje = this;
            DontDestroyOnLoad(this);
            sound = GetComponent<AudioSource>();
        }
        else if (this != obje)
            Destroy(gameObject);
    }

    public void PlusPlayTimes()
    {
        playTimes++; 
        // Call 1 leaves playTimes at 1. Call 2 resets it to 0 and shows an ad, so every second
        // call shows one.
        if (playTimes == 2)
        {
            playTimes = 0;
            show();
        }
    }

    void OnLevelWasLoaded(int level)
    {
        if (logined)
        {
            if (level < 4)
            {
                // Levels below 4 share sounds[0]. Skipping the swap when the current clip is named
                // "Menu" stops the track restarting between those levels.
                if(sound.clip.name != "Menu")
                {
                    sound.clip = sounds[0];
                    sound.Play();
                }
            }
            else
            {
                // Integer Random.Range excludes its upper bound, so level 14 picks clip 5 or 6 and
                // every other level from 4 up picks clips 1 to 4.
                if(level == 14)
                    sound.clip = sounds[Random.Range(5, 7)];
                else
                    sound.clip = sounds[Random.Range(1, 5)];

                sound.Play();
            }
        }
    }

    public void show()
    {
        // Each call builds a fresh interstitial and request, and releases the one before.
        if (reklamObjesi != null)
            reklamObjesi.Destroy();
        reklamObjesi = new GoogleMobileAds.Api.InterstitialAd(caPub);
        GoogleMobileAds.Api.AdRequest request = new GoogleMobileAds.Api.AdRequest.Builder().Build();
        reklamObjesi.LoadAd(request);
        // Stopping the coroutine first leaves only one waiter, and it polls the newest ad object.
        StopCoroutine("ReklamiGoster");
        StartCoroutine("ReklamiGoster");
    }

    IEnumerator ReklamiGoster()
    {
        // Checks once per frame and waits for as long as the ad stays unloaded.
        while (!reklamObjesi.IsLoaded())
            yield return null;

        reklamObjesi.Show();
    }
}
