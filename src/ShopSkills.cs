/*
 * Lets the player equip skills in the shop by dragging icons onto five slots. Start places each
 * equipped skill's icon on its slot, using the skill number from indices 5-9 of the shared stats
 * array minus one as the icon index. DragStart frees the skill from any slot and shows its specs,
 * Dragging follows the pointer, and Drop either snaps the icon onto the nearest empty slot,
 * writing the skill number into the stats, or sends it back to where it started. The edits go into
 * shopScript.webstorageStats, which Shop saves when the scene is left.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopSkills : MonoBehaviour
{
	public Shop shopScript;
	/// <summary>
	/// Five slot markers; marker i matches stats index i+5.
	/// </summary>
	public RectTransform[] skillImages;
	public Transform activeSkills;
	public Text specsText;
	/// <summary>
	/// Draggable icons, indexed by skill number minus one.
	/// </summary>
	public RectTransform[] allDrags;
	
	void Start () 
	{
		// Empty slots (0) are skipped and their icons stay where they are.
		for(int i=5;i<10;i++)
		{
			if(shopScript.webstorageStats[i] != 0)
			{
				allDrags[shopScript.webstorageStats[i]-1].SetParent(activeSkills);
				allDrags[shopScript.webstorageStats[i]-1].anchoredPosition = skillImages[i-5].anchoredPosition;
			}
		}
	}
	
	//When drag active skill 
	//Change position say for sibling and check skill number for specs text
	public void DragStart(RectTransform t)
	{
		int skillNumber = t.GetComponent<DragObject>().skillNumber;
		SetSkillSpecs(skillNumber);
		// Clearing the slot first means a skill dragged off its slot and dropped elsewhere leaves
		// that slot empty.
		CheckSkillEmpty(skillNumber);
		t.SetParent(activeSkills);
		// As the last sibling, the icon draws on top of the other icons while dragged.
		t.SetAsLastSibling();
		// The specs text stays hidden while the stats tab (windows[0]) is open.
		if(shopScript.windows[0].activeInHierarchy)
			return;
		
		specsText.gameObject.SetActive(true);
	}
	
	//When drag change position of skill icon with mouse
	public void Dragging(Transform t)
	{
		// Follows the screen-space pointer position.
		t.position = Input.mousePosition;
	}
	
	//Drop and set active skill position or if mouse position not correct, 
	//make return to first position
	public void Drop(RectTransform t)
	{
		specsText.gameObject.SetActive(false);
		//Im used different pivot, so skill position always have extra height -175f
		//And we can put the skill only for two area, so we can check its position
		//for the area and find closest skill icon
		if(t.anchoredPosition.y < -175f)
		{
			if(t.anchoredPosition.x > -330f)
			{
				if(t.anchoredPosition.x < 330f)
				{
					// Returns null when every slot is taken, and the icon then falls through to
					// the return path below.
					RectTransform rect = FindClosest(t);
					if(rect!=null)
					{
						t.anchoredPosition = rect.anchoredPosition;
						return;
					}
				}
			}
		} 
		//Return to the first position;
		DragObject dObject = t.GetComponent<DragObject>();
		// firstParent and firstPosition are read from the icon's DragObject.
		t.SetParent(dObject.firstParent);
		t.anchoredPosition = dObject.firstPosition;
	}
	
	//Check for empty skill area to set active skill
	RectTransform FindClosest(RectTransform t)
	{
		// 10 marks "no empty slot found", and 1000 caps the search so that slots farther away are
		// ignored.
		int empty = 10;
		float distance = 1000;
		
		for(int i=0; i<5; i++)
		{
			// Only empty slots (0) are candidates, so a drop never replaces an equipped skill.
			if(shopScript.webstorageStats[i+5] == 0)
			{
				float a = Vector2.Distance(t.anchoredPosition, skillImages[i].anchoredPosition);
				if(a<distance)
				{
					distance = a;
					empty = i;
				}
			}
		}
		if(empty == 10)
		{
			return null;
		}
		int skillNumber = t.GetComponent<DragObject>().skillNumber;
		// Clears any slot still holding this skill so that it is never equipped twice.
		CheckSkillEmpty(skillNumber);
		// For example, slot 2 writes to stats index 7.
		shopScript.webstorageStats[empty+5] = skillNumber;
		return skillImages[empty];
	}
	
	//Remove skill from active if i put again
	//Because always has only one skill (all skills different number)
	void CheckSkillEmpty(int number)
	{
		for(int i=5;i<10;i++)
		{
			if(shopScript.webstorageStats[i] == number)
			{
				shopScript.webstorageStats[i] = 0; 
				return;
			}
		}
	}
	
	//Set text about skill damage etc...
	void SetSkillSpecs(int i)
	{
		// Text for skill numbers 1-30, with cooldowns matching HudManager.GetCooldownTime; other
		// numbers leave the text unchanged.
		switch (i) 
		{
		case 1:
			specsText.text = "<color=#93FE3A>'Katana lv.1'</color>  damage <color=#FE2143>26-49</color>  cooldown <color=#93FE3A>3.5sec</color>";
			break;
		case 2: 
			specsText.text = "<color=#93FE3A>'Katana lv.2'</color>  damage <color=#FE2143>48-89</color>  cooldown <color=#93FE3A>9.4sec</color>";
			break;
		case 3:
			specsText.text = "<color=#93FE3A>'Katana lv.3'</color>  damage <color=#FE2143>104-193</color>  cooldown <color=#93FE3A>10.9sec</color>";
			break;
		case 4:
			specsText.text = "<color=#93FE3A>'Katana lv.4'</color>  damage <color=#FE2143>249-463</color>  cooldown <color=#93FE3A>20.3sec</color>";
			break;
		case 5:
			specsText.text = "<color=#93FE3A>'Bruce Lee'</color>  damage <color=#FE2143>20-36</color>  cooldown <color=#93FE3A>8.5sec</color>";
			break;
		case 6:
			specsText.text = "<color=#93FE3A>'Grenades lv.1'</color>  damage <color=#FE2143>34-64</color>  cooldown <color=#93FE3A>14.3sec</color>";
			break;
		case 7:
			specsText.text = "<color=#93FE3A>'Grenades lv.2'</color>  damage <color=#FE2143>77-143</color>  cooldown <color=#93FE3A>18sec</color>";
			break;
		case 8:
			specsText.text = "<color=#93FE3A>'Grenades lv.3'</color>  damage <color=#FE2143>163-303</color>  cooldown <color=#93FE3A>18.7sec</color>";
			break;
		case 9:
			specsText.text = "<color=#93FE3A>'Kickass lightning'</color>  damage <color=#FE2143>18-33</color>  cooldown <color=#93FE3A>4.4sec</color>";
			break;
		case 10:
			specsText.text = "<color=#93FE3A>'Handsome blade lv.1'</color>  damage <color=#FE2143>34-64</color>  cooldown <color=#93FE3A>14.1sec</color>";
			break;
		case 11:
			specsText.text = "<color=#93FE3A>'Handsome blade lv.2'</color>  damage <color=#FE2143>71-132</color>  cooldown <color=#93FE3A>12.5sec</color>";
			break;
		case 12:
			specsText.text = "<color=#93FE3A>'Handsome blade lv.3'</color>  damage <color=#FE2143>175-325</color>  cooldown <color=#93FE3A>24.7sec</color>";
			break;
		case 13:
			specsText.text = "<color=#93FE3A>'Fist of light'</color>  damage <color=#FE2143>20-37</color>  cooldown <color=#93FE3A>9.1sec</color>";
			break;
		case 14:
			specsText.text = "<color=#93FE3A>'Bright beam lv.1'</color>  damage <color=#FE2143>64-120</color>  cooldown <color=#93FE3A>33.6sec</color>";
			break;
		case 15:
			specsText.text = "<color=#93FE3A>'Bright beam lv.2'</color>  damage <color=#FE2143>151-281</color>  cooldown <color=#93FE3A>45.6sec</color>";
			break;
		case 16:
			specsText.text = "<color=#93FE3A>'Bright beam lv.3'</color>  damage <color=#FE2143>295-547</color>  cooldown <color=#93FE3A>36.5sec</color>";
			break;
		case 17:
			specsText.text = "<color=#93FE3A>'Dagger strike lv.1'</color>  damage <color=#FE2143>34-63</color>  cooldown <color=#93FE3A>8.8sec</color>";
			break;
		case 18:
			specsText.text = "<color=#93FE3A>'Flying dagger lv.1'</color>  damage <color=#FE2143>66-122</color>  cooldown <color=#93FE3A>17.2sec</color>";
			break;
		case 19:
			specsText.text = "<color=#93FE3A>'Flying dagger lv.2'</color>  damage <color=#FE2143>118-218</color>  cooldown <color=#93FE3A>30.7sec</color>";
			break;
		case 20:
			specsText.text = "<color=#93FE3A>'Nemesis lv.1'</color>  damage <color=#FE2143>132-245</color>  cooldown <color=#93FE3A>29.9sec</color>";
			break;
		case 21:
			specsText.text = "<color=#93FE3A>'Nemesis lv.2'</color>  damage <color=#FE2143>194-361</color>  cooldown <color=#93FE3A>27.1sec</color>";
			break;
		case 22:
			specsText.text = "<color=#93FE3A>'Nemesis lv.3'</color>  damage <color=#FE2143>314-582</color>  cooldown <color=#93FE3A>27.1sec</color>";
			break;
		case 23:
			specsText.text = "<color=#93FE3A>'Yellow swords'</color>  damage <color=#FE2143>111-172</color>  cooldown <color=#93FE3A>8sec</color>";
			break;
		case 24:
			specsText.text = "<color=#93FE3A>'Heavens blade'</color>  damage <color=#FE2143>537-997</color>  cooldown <color=#93FE3A>80sec</color>";
			break;
		case 25:
			specsText.text = "<color=#93FE3A>'Cursed twin'</color>  damage <color=#FE2143>537-997</color>  cooldown <color=#93FE3A>80sec</color>";
			break;
		case 26:
			specsText.text = "<color=#93FE3A>'Mystery bounce'</color>  damage <color=#FE2143>68-143</color>  cooldown <color=#93FE3A>50sec</color>";
			break;
		case 27:
			specsText.text = "<color=#93FE3A>'Moon beams'</color>  damage <color=#FE2143>525-975</color>  cooldown <color=#93FE3A>60sec</color>";
			break;
		case 28:
			specsText.text = "<color=#93FE3A>'Dragonborn'</color>  damage <color=#FE2143>457-852</color>  cooldown <color=#93FE3A>50sec</color>";
			break;
		case 29:
			specsText.text = "<color=#93FE3A>'Hell Drill'</color>  damage <color=#FE2143>492-917</color>  cooldown <color=#93FE3A>40sec</color>";
			break;
		case 30:
			specsText.text = "<color=#93FE3A>'Doppelganger'</color>  damage <color=#FE2143>897-1410</color>  cooldown <color=#93FE3A>40sec</color>";
			break;
		}
	}
}
