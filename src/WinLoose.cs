using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Result screen. It gives coins on both outcomes and blood only on a win, then saves once.
/// </summary>
public class WinLoose : MonoBehaviour
{
	
	private int[] webstorageStats;				//хранилище значений плеера

	public Button iconButton;					//кнопка для рекламы
	public Sprite[] icons;						//иконки для рекламы
	private string iconString = "market://details?id=com.elrerex.cityrunhd";		// путь рекламных игр

	private AudioSource sound;					// местный плеер

	public GameObject[] objects;				//объекты для отключения
	public Text[] texts;						//текст вывода добавленых монет


	void Start ()
	{
		webstorageStats = ES2.LoadArray<int>("impStats");		//загружаем значения плеера

		Ads ads = GameObject.Find("Ads").GetComponent<Ads>();	//находим рекламу

		sound = GetComponent<AudioSource>();		//связываем плеер со звуком

		ads.PlusPlayTimes();						// добавляем плюс при игре

		// Level index 0 gives 0.6, which the int cast turns into 0 coins on a loss. A win triples
		// it to 1.8, giving 1.
		float money = (webstorageStats[13] + 1) * 0.6f;		// выдаваемое количество монет


		if(ads.win)											// если выйграл показываем это
		{
			objects[0].SetActive(true);
			objects[1].SetActive(true);
			objects[2].SetActive(true);
			objects[3].SetActive(true);

			// Index 12 above 8 means all nine opponents are passed, so objects 8 takes the place
			// of objects 7.
			if(webstorageStats[12] > 8)
			{
				objects[7].SetActive(false);
				objects[8].SetActive(true);

				if(webstorageStats[13] == 8)					// если прошел всех убийц, показываем что у него все
					objects[9].SetActive(true);
			}
			else
				objects[7].SetActive(true);

			texts[2].text = "+" + (webstorageStats[13] + 1);				// вывод добавленых монет

			// Blood equals the level number, so index 2 adds 3.
			webstorageStats[11] += webstorageStats[13] + 1;					// добавляем плеру выйграш кровищи

			money *= 3;																// утраиваем количество монет
		}
		else								// если проиграл
		{
			objects[4].SetActive(true);
			objects[5].SetActive(true);
			objects[6].SetActive(true);
			objects[8].SetActive(true);
		}


		// The int overload excludes 4, so the pick is 0..3. A 3 matches no case and keeps the
		// initial link and the current icon.
		switch(Random.Range(0, 4))						// выбираем рекламную игру
		{
		case 0: SetRandomGame(0, "market://details?id=com.elrerex.braveboyhd"); break;
		case 1: SetRandomGame(1, "market://details?id=com.elrerex.nightmare"); break;
		case 2: SetRandomGame(2, "market://details?id=com.elrerex.zombieslayer"); break;
		}

		webstorageStats[10] += (int)money;						// добавляем монет игроку (всегда добавляем, даже если проиграл)

		texts[1].text = webstorageStats[10].ToString();			// выводим их состояние
		texts[0].text = ((int)money).ToString();				// выводим добавленное количество

		// Saved here, so leaving by Escape or GoShop keeps the award without another save.
		ES2.Save(webstorageStats, "impStats");					// сохраняем значения плеера
	}


	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
			Application.LoadLevel("3Shop");						// из эеркана проигрыша или победы выходит в магазин
	}


	private void SetRandomGame(int i, string path)				// устанавливаем случайную рекламу
	{
		iconButton.image.sprite = icons[i];	
		iconString = path;
	}


	public void OpenRandomGame()								// переходим по ссылке на эту случайную рекламу
	{
		Application.OpenURL(iconString);
	}


	public void MoreGames()										// переходим по ссылке на все мои приложения
	{
		Application.OpenURL("market://search?q=elrerex");
	}


	public void GoShop()										// переходим в магазин с проигрыша или выйгрыша
	{
		sound.Play();
		Application.LoadLevel("3Shop");
	}


	public void GoLevel(int i)									// начать игру или начать следующую как при проигрыше, так и при выйгрыше
	{
		sound.Play();
		// An i of 0 replays the level and 1 moves on. It is saved first so the next scene reads
		// the new index.
		webstorageStats[13] += i;
		ES2.Save(webstorageStats, "impStats");
		Application.LoadLevel("Level" + webstorageStats[13]);
	}
}
