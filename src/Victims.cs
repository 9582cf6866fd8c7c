using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Opponent picker. Stats index 13 is the selected level and index 12 the highest unlocked one.
/// </summary>
public class Victims : MonoBehaviour
{
	
	private int[] webstorageStats;		//хранилище значений плеера

	public Text[] textes;							//текст для вывода названия, жизний и урона

	public GameObject[] victims;			//тушки для пропуска

	public Button[] arrows;						//стрелки пролистывания


	void Start ()
	{
		webstorageStats = ES2.LoadArray<int>("impStats");	// загружаем значения плеера
		SetMiddle(0);					// устанавливаем начальную тушку
	}


	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
			GoGame(false);						// возвращаемся в магазин
	}


	public void SetMiddle(int i)
	{
		// Clamped before indexing, because a stored 9 would otherwise hide victims[9], the lock,
		// instead of an opponent.
		if(webstorageStats[13] > 8)
			webstorageStats[13] = 8;				// фиксируем уровень

		victims[webstorageStats[13]].SetActive(false);		// отключаем тушку уровня

		webstorageStats[13] += i;					// меняем номер уровня

		// Levels up to index 12 are open, and those below it also show the tick as passed.
		if(webstorageStats[12] >= webstorageStats[13])
		{
			victims[9].SetActive(false);						// если пройден уровень убираем замочек и закрыто
			victims[11].SetActive(true);

			victims[webstorageStats[13]].SetActive(true);		// активируем тушку

			if(webstorageStats[12] > webstorageStats[13])
				victims[10].SetActive(true);										// если этот уровень пройден отобразить галочку
			else
				victims[10].SetActive(false);
		}
		else
		{
			victims[9].SetActive(true);
			victims[11].SetActive(false);

			victims[9].SetActive(true);			// если закрыто показываем замочок
		}

		// The arrows keep the index within 0..8 as long as i is -1, 0 or 1.
		if(webstorageStats[13] == 0)
			arrows[0].interactable = false;
		else
			arrows[0].interactable = true;		// скрываем или отображаем стрелку влево

		if(webstorageStats[13] == 8)
			arrows[1].interactable = false;
		else
			arrows[1].interactable = true;		// скрываем или отображаем стрелку вправо

		switch(webstorageStats[13])						// меняем текст о название, жизни и урона в зависимости от уровня
		{
		case 0: SetTexts("IRON MANTIS", "350", "21-29"); break;
		case 1: SetTexts("CROOK BACK", "700", "38-52"); break;
		case 2: SetTexts("CHIMERA", "2500", "43-57"); break;
		case 3: SetTexts("MOLOCH", "5500", "51-69"); break;
		case 4: SetTexts("SATELLITE", "12000", "55-75"); break;
		case 5: SetTexts("OPHIDIAN", "15000", "64-86"); break;
		case 6: SetTexts("BLOOD GUARD", "20000", "72-98"); break;
		case 7: SetTexts("COLOSSUS", "35000", "94-126"); break;
		case 8: SetTexts("AZHTRON", "50000", "108-193"); break;
		}
	}


	private void SetTexts(string name, string health, string attack)				// присваиваем тексту значения о враге
	{
		textes[0].text = name;
		textes[1].text = health;
		textes[2].text = attack;
	}


	public void GoGame(bool game)				// переход на уровень или в магазин
	{
		if(game)
		{
			// Only the start path saves, so browsing and then leaving for the shop keeps the old
			// selection.
			ES2.Save(webstorageStats, "impStats");						// сохраняем значения плеера
			// Scene names follow the index, so index 3 loads "Level3".
			Application.LoadLevel("Level" + webstorageStats[13]);		// переходим на уровень
		}
		else
			Application.LoadLevel("3Shop");										// переходим в магазин
	}
}
