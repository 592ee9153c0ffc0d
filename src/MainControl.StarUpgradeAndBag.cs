/*
 * Runs the hero star-upgrade screen and the hero bag panel. ShowStar paints the star rows and then
 * ShowItemInUpgrade, which shows what the next star costs. ButtonUpgrateStar checks gold and both
 * items for that star, spends them and starts DelayHideStar. After the effect's 2.167 s,
 * DelayHideStar redraws the stars, the item rows and the stat panel. The shared heroIndex field is
 * read by all of these, and the bag buttons change it. isUpgratingStar stays true from a
 * successful upgrade until the stat panel is closed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using I2.Loc;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public partial class MainControl : MonoBehaviour
{
	//Change sprite skill
	private void ChangeHeroSkillImage(int _heroIndex)
	{
		// Assumes sprSkill holds three sprites per hero in hero order, so hero n uses slots 3n to
		// 3n+2; for example, hero 2 uses slots 6, 7 and 8. Any other index leaves the previous
		// skill sprites and texts on screen.
		switch (_heroIndex)
		{
			case 0:
				btnHeroSkill[0].GetComponent<Image>().sprite = sprSkill[0];
				btnHeroSkill[1].GetComponent<Image>().sprite = sprSkill[1];
				btnHeroSkill[2].GetComponent<Image>().sprite = sprSkill[2];
				
				nameSkillText[0].text = LocalizationManager.GetTranslation("skill_Nava_1");
				nameSkillText[1].text = LocalizationManager.GetTranslation("skill_Nava_2");
				nameSkillText[2].text = LocalizationManager.GetTranslation("skill_Nava_3");
				heroDescriptionText.text = LocalizationManager.GetTranslation("des_Lava");
				break;
			case 1:
				btnHeroSkill[0].GetComponent<Image>().sprite = sprSkill[3];
				btnHeroSkill[1].GetComponent<Image>().sprite = sprSkill[4];
				btnHeroSkill[2].GetComponent<Image>().sprite = sprSkill[5];
				
				nameSkillText[0].text = LocalizationManager.GetTranslation("skill_Tsunami_1");
				nameSkillText[1].text = LocalizationManager.GetTranslation("skill_Tsunami_2");
				nameSkillText[2].text = LocalizationManager.GetTranslation("skill_Tsunami_3");
				
				heroDescriptionText.text = LocalizationManager.GetTranslation("des_Tsunami");

				break;
			case 2:
				btnHeroSkill[0].GetComponent<Image>().sprite = sprSkill[6];
				btnHeroSkill[1].GetComponent<Image>().sprite = sprSkill[7];
				btnHeroSkill[2].GetComponent<Image>().sprite = sprSkill[8];
				
				nameSkillText[0].text = LocalizationManager.GetTranslation("skill_Tornado_1");
				nameSkillText[1].text = LocalizationManager.GetTranslation("skill_Tornado_2");
				nameSkillText[2].text = LocalizationManager.GetTranslation("skill_Tornado_3");
				
				heroDescriptionText.text = LocalizationManager.GetTranslation("des_Tornado");

				break;
			case 3:
				btnHeroSkill[0].GetComponent<Image>().sprite = sprSkill[9];
				btnHeroSkill[1].GetComponent<Image>().sprite = sprSkill[10];
				btnHeroSkill[2].GetComponent<Image>().sprite = sprSkill[11];
				
				nameSkillText[0].text = LocalizationManager.GetTranslation("skill_Cliff_1");
				nameSkillText[1].text = LocalizationManager.GetTranslation("skill_Cliff_2");
				nameSkillText[2].text = LocalizationManager.GetTranslation("skill_Cliff_3");
				
				heroDescriptionText.text = LocalizationManager.GetTranslation("des_Cliff");

				break;
			case 4:
				btnHeroSkill[0].GetComponent<Image>().sprite = sprSkill[12];
				btnHeroSkill[1].GetComponent<Image>().sprite = sprSkill[13];
				btnHeroSkill[2].GetComponent<Image>().sprite = sprSkill[14];
				
				nameSkillText[0].text = LocalizationManager.GetTranslation("skill_Atlas_1");
				nameSkillText[1].text = LocalizationManager.GetTranslation("skill_Atlas_2");
				nameSkillText[2].text = LocalizationManager.GetTranslation("skill_Atlas_3");
				
				heroDescriptionText.text = LocalizationManager.GetTranslation("des_Atlas");

				break;
			default: break;
		}
	}
	
	//Show star
	private void ShowStar()
	{
		// Every star first goes back to the base sprite and size, so stars from a hero with more
		// stars don't linger. bigStarHero must be at least as long as smallStarHero.
		for (int i = 0; i < smallStarHero.Length; i++)
		{
			smallStarHero[i].sprite = baseStarSprite;
			bigStarHero[i].sprite = baseStarSprite;
			smallStarHero[i].GetComponent<RectTransform>().sizeDelta = new Vector2(40, 40);
			bigStarHero[i].GetComponent<RectTransform>().sizeDelta = new Vector2(55, 55);
		}

		// Only the first star slots are lit; with 3 stars, slots 0 to 2 get starSprite. The star
		// count must not exceed the length of the star arrays.
		int star = _Data.GetStar(heroIndex);
		if (star > 0)
		{
			for (int i = 0; i < star; i++)
			{
				smallStarHero[i].sprite = starSprite;
				bigStarHero[i].sprite = starSprite;
			}
		}

		// The cost panel depends on the current star, so it is redrawn every time the stars are.
		ShowItemInUpgrade();
	}

	public void OpenFanpage()
	{
		Application.OpenURL("fb://page/000000000000000");
	}
	
	//show items in upgrate star
	public void ShowItemInUpgrade()
	{
		// The cost shown is for the next star, so the saved star count is raised by one before the
		// lookup.
		int levelHero = _Data.GetLevel(heroIndex);
		int star = _Data.GetStar(heroIndex);
		star++;

		//look up tanle value star hero upgrate
		int[] numberItemInUpgrateStar = new int[2];
		// The recipe gives two counts: slot 0 is the number of this hero's fragments needed and
		// slot 1 the number of star stones. The array made on the line before is replaced here.
		numberItemInUpgrateStar = HeroRecipe.Instance.getHeroStarLevelUp(heroIndex, levelHero, star);
		
		// Each case from 1 to 5 shows the price as 4000 times the target star. Stones come from
		// starStone[0] for stars 1 to 3 and starStone[1] for stars 4 and 5; ButtonUpgrateStar and
		// ShowItemMissingInHero use the same split. Any other value means the hero is maxed and
		// the panel is hidden.
		switch (star)
		{
			case 1:
				btnUpgrateAndPriceStarObject.gameObject.SetActive(true);
				
				//First item for star
				itemUprateStar1.gameObject.SetActive(true);
				nameAndNumberItemUpgrateStar1[0].gameObject.SetActive(true);
				nameAndNumberItemUpgrateStar1[1].gameObject.SetActive(true);
				// Item ids start at 1 and the sprite array at 0, hence the minus one.
				itemUprateStar1.sprite = SpriteControl.Instance.itemSprites[HeroFragment[heroIndex] - 1];
				nameAndNumberItemUpgrateStar1[0].text = LocalizationManager.GetTranslation("ItemInfo/item_name_" + HeroFragment[heroIndex]);

				int numberItemInBag = _Data.NumberItem(HeroFragment[heroIndex]);
				int numberItemToUpgrateStar = numberItemInUpgrateStar[0];
				// The count is red while the bag holds fewer than needed and green from the exact
				// amount upward. For example, 15 of 20 shows a red 15 followed by "/20".
				if (numberItemInBag < numberItemToUpgrateStar)
				{
					nameAndNumberItemUpgrateStar1[1].text = "<color=red>" + numberItemInBag + "</color>" + "/" + numberItemToUpgrateStar;
				}
				else
				{
					nameAndNumberItemUpgrateStar1[1].text = "<color=green>" + numberItemInBag + "</color>" + "/" + numberItemToUpgrateStar;
				}
				
				//Second item for star
				itemUprateStar2.gameObject.SetActive(false);
				// For the first star the stone row stays hidden, but its text is still filled in.
				// That text uses the resource table's raw name rather than a translated one.
				nameAndNumberItemUpgrateStar2[0].gameObject.SetActive(false);
				nameAndNumberItemUpgrateStar2[1].gameObject.SetActive(false);
				nameAndNumberItemUpgrateStar2[0].text = _Data._dataResource.Res[starStone[0] - 1].Name;
				nameAndNumberItemUpgrateStar2[1].text = _Data.NumberItem(starStone[0]) + " / " + numberItemInUpgrateStar[1];

				// This price string must match priceUpgate in ButtonUpgrateStar, which is what is
				// actually charged.
				priceUpgrateStarText.text = "4000";
				break;

			case 2:
				btnUpgrateAndPriceStarObject.gameObject.SetActive(true);
				
				//First item for star
				itemUprateStar1.gameObject.SetActive(true);
				nameAndNumberItemUpgrateStar1[0].gameObject.SetActive(true);
				nameAndNumberItemUpgrateStar1[1].gameObject.SetActive(true);
				itemUprateStar1.sprite = SpriteControl.Instance.itemSprites[HeroFragment[heroIndex] - 1];
				nameAndNumberItemUpgrateStar1[0].text = LocalizationManager.GetTranslation("ItemInfo/item_name_" + HeroFragment[heroIndex]);
				
				numberItemInBag = _Data.NumberItem(HeroFragment[heroIndex]);
				numberItemToUpgrateStar = numberItemInUpgrateStar[0];
				if (numberItemInBag < numberItemToUpgrateStar)
				{
					nameAndNumberItemUpgrateStar1[1].text = "<color=red>" + numberItemInBag + "</color>" + "/" + numberItemToUpgrateStar;
				}
				else
				{
					nameAndNumberItemUpgrateStar1[1].text = "<color=green>" + numberItemInBag + "</color>" + "/" + numberItemToUpgrateStar;
				}
				
				//Second item for star
				itemUprateStar2.gameObject.SetActive(true);
				nameAndNumberItemUpgrateStar2[0].gameObject.SetActive(true);
				nameAndNumberItemUpgrateStar2[1].gameObject.SetActive(true);
				itemUprateStar2.sprite = SpriteControl.Instance.itemSprites[starStone[0] - 1];
				nameAndNumberItemUpgrateStar2[0].text = LocalizationManager.GetTranslation("ItemInfo/item_name_" + starStone[0]);
				
				numberItemInBag = _Data.NumberItem(starStone[0]);
				numberItemToUpgrateStar = numberItemInUpgrateStar[1];
				if (numberItemInBag < numberItemToUpgrateStar)
				{
					nameAndNumberItemUpgrateStar2[1].text = "<color=red>" + numberItemInBag + "</color>" + "/" + numberItemToUpgrateStar;
				}
				else
				{
					nameAndNumberItemUpgrateStar2[1].text = "<color=green>" + numberItemInBag + "</color>" + "/" + numberItemToUpgrateStar;
				}

				priceUpgrateStarText.text = "8000";
				break;
			
			case 3:
				btnUpgrateAndPriceStarObject.gameObject.SetActive(true);
				
				//First item for star
				itemUprateStar1.gameObject.SetActive(true);
				nameAndNumberItemUpgrateStar1[0].gameObject.SetActive(true);
				nameAndNumberItemUpgrateStar1[1].gameObject.SetActive(true);
				itemUprateStar1.sprite = SpriteControl.Instance.itemSprites[HeroFragment[heroIndex] - 1];
				nameAndNumberItemUpgrateStar1[0].text = LocalizationManager.GetTranslation("ItemInfo/item_name_" + HeroFragment[heroIndex]);
				
				numberItemInBag = _Data.NumberItem(HeroFragment[heroIndex]);
				numberItemToUpgrateStar = numberItemInUpgrateStar[0];
				if (numberItemInBag < numberItemToUpgrateStar)
				{
					nameAndNumberItemUpgrateStar1[1].text = "<color=red>" + numberItemInBag + "</color>" + "/" + numberItemToUpgrateStar;
				}
				else
				{
					nameAndNumberItemUpgrateStar1[1].text = "<color=green>" + numberItemInBag + "</color>" + "/" + numberItemToUpgrateStar;
				}
				
				//Second item for star
				itemUprateStar2.gameObject.SetActive(true);
				nameAndNumberItemUpgrateStar2[0].gameObject.SetActive(true);
				nameAndNumberItemUpgrateStar2[1].gameObject.SetActive(true);
				itemUprateStar2.sprite = SpriteControl.Instance.itemSprites[starStone[0] - 1];
				nameAndNumberItemUpgrateStar2[0].text = LocalizationManager.GetTranslation("ItemInfo/item_name_" + starStone[0]);
				
				numberItemInBag = _Data.NumberItem(starStone[0]);
				numberItemToUpgrateStar = numberItemInUpgrateStar[1];
				if (numberItemInBag < numberItemToUpgrateStar)
				{
					nameAndNumberItemUpgrateStar2[1].text = "<color=red>" + numberItemInBag + "</color>" + "/" + numberItemToUpgrateStar;
				}
				else
				{
					nameAndNumberItemUpgrateStar2[1].text = "<color=green>" + numberItemInBag + "</color>" + "/" + numberItemToUpgrateStar;
				}

				priceUpgrateStarText.text = "12000";
				break;
			
			case 4:
				btnUpgrateAndPriceStarObject.gameObject.SetActive(true);
				
				//First item for star
				itemUprateStar1.gameObject.SetActive(true);
				nameAndNumberItemUpgrateStar1[0].gameObject.SetActive(true);
				nameAndNumberItemUpgrateStar1[1].gameObject.SetActive(true);
				itemUprateStar1.sprite = SpriteControl.Instance.itemSprites[HeroFragment[heroIndex] - 1];
				nameAndNumberItemUpgrateStar1[0].text = LocalizationManager.GetTranslation("ItemInfo/item_name_" + HeroFragment[heroIndex]);
				
				numberItemInBag = _Data.NumberItem(HeroFragment[heroIndex]);
				numberItemToUpgrateStar = numberItemInUpgrateStar[0];
				if (numberItemInBag < numberItemToUpgrateStar)
				{
					nameAndNumberItemUpgrateStar1[1].text = "<color=red>" + numberItemInBag + "</color>" + "/" + numberItemToUpgrateStar;
				}
				else
				{
					nameAndNumberItemUpgrateStar1[1].text = "<color=green>" + numberItemInBag + "</color>" + "/" + numberItemToUpgrateStar;
				}
				
				//Second item for star
				itemUprateStar2.gameObject.SetActive(true);
				nameAndNumberItemUpgrateStar2[0].gameObject.SetActive(true);
				nameAndNumberItemUpgrateStar2[1].gameObject.SetActive(true);
				// From the fourth star on, the second cost item switches to starStone[1].
				itemUprateStar2.sprite = SpriteControl.Instance.itemSprites[starStone[1] - 1];
				nameAndNumberItemUpgrateStar2[0].text = LocalizationManager.GetTranslation("ItemInfo/item_name_" + starStone[1]);
				
				numberItemInBag = _Data.NumberItem(starStone[1]);
				numberItemToUpgrateStar = numberItemInUpgrateStar[1];
				if (numberItemInBag < numberItemToUpgrateStar)
				{
					nameAndNumberItemUpgrateStar2[1].text = "<color=red>" + numberItemInBag + "</color>" + "/" + numberItemToUpgrateStar;
				}
				else
				{
					nameAndNumberItemUpgrateStar2[1].text = "<color=green>" + numberItemInBag + "</color>" + "/" + numberItemToUpgrateStar;
				}

				priceUpgrateStarText.text = "16000";
				break;

			case 5:
				btnUpgrateAndPriceStarObject.gameObject.SetActive(true);
				
				//First item for star
				itemUprateStar1.gameObject.SetActive(true);
				nameAndNumberItemUpgrateStar1[0].gameObject.SetActive(true);
				nameAndNumberItemUpgrateStar1[1].gameObject.SetActive(true);
				itemUprateStar1.sprite = SpriteControl.Instance.itemSprites[HeroFragment[heroIndex] - 1];
				nameAndNumberItemUpgrateStar1[0].text = LocalizationManager.GetTranslation("ItemInfo/item_name_" + HeroFragment[heroIndex]);
				
				numberItemInBag = _Data.NumberItem(HeroFragment[heroIndex]);
				numberItemToUpgrateStar = numberItemInUpgrateStar[0];
				if (numberItemInBag < numberItemToUpgrateStar)
				{
					nameAndNumberItemUpgrateStar1[1].text = "<color=red>" + numberItemInBag + "</color>" + "/" + numberItemToUpgrateStar;
				}
				else
				{
					nameAndNumberItemUpgrateStar1[1].text = "<color=green>" + numberItemInBag + "</color>" + "/" + numberItemToUpgrateStar;
				}
				
				//Second item for star
				itemUprateStar2.gameObject.SetActive(true);
				nameAndNumberItemUpgrateStar2[0].gameObject.SetActive(true);
				nameAndNumberItemUpgrateStar2[1].gameObject.SetActive(true);
				itemUprateStar2.sprite = SpriteControl.Instance.itemSprites[starStone[1] - 1];
				nameAndNumberItemUpgrateStar2[0].text = LocalizationManager.GetTranslation("ItemInfo/item_name_" + starStone[1]);
				
				numberItemInBag = _Data.NumberItem(starStone[1]);
				numberItemToUpgrateStar = numberItemInUpgrateStar[1];
				if (numberItemInBag < numberItemToUpgrateStar)
				{
					nameAndNumberItemUpgrateStar2[1].text = "<color=red>" + numberItemInBag + "</color>" + "/" + numberItemToUpgrateStar;
				}
				else
				{
					nameAndNumberItemUpgrateStar2[1].text = "<color=green>" + numberItemInBag + "</color>" + "/" + numberItemToUpgrateStar;
				}
				
				priceUpgrateStarText.text = "20000";
				break;

			// This is reached once the target star passes 5. The button and both rows are hidden,
			// and the texts are set to "Max" with the starStone[1] sprite, so any code that shows
			// the rows later finds max-level content.
			default: 
				btnUpgrateAndPriceStarObject.gameObject.SetActive(false);

				itemUprateStar1.gameObject.SetActive(false);
				nameAndNumberItemUpgrateStar1[0].gameObject.SetActive(false);
				nameAndNumberItemUpgrateStar1[1].gameObject.SetActive(false);
				itemUprateStar1.sprite = SpriteControl.Instance.itemSprites[HeroFragment[heroIndex] - 1];
				nameAndNumberItemUpgrateStar1[0].text = LocalizationManager.GetTranslation("ItemInfo/item_name_" + HeroFragment[heroIndex]);
				nameAndNumberItemUpgrateStar1[1].text = "Max";
				
				itemUprateStar2.gameObject.SetActive(false);
				nameAndNumberItemUpgrateStar2[0].gameObject.SetActive(false);
				nameAndNumberItemUpgrateStar2[1].gameObject.SetActive(false);
				itemUprateStar2.sprite = SpriteControl.Instance.itemSprites[starStone[1] - 1];
				nameAndNumberItemUpgrateStar2[0].text = LocalizationManager.GetTranslation("ItemInfo/item_name_" + starStone[1]);
				nameAndNumberItemUpgrateStar2[1].text = "Max";
				break;
		}
	}

	//Button upgrate star
	public void ButtonUpgrateStar()
	{
		// Uses the same next-star lookup as ShowItemInUpgrade, so the cost charged matches the
		// cost shown.
		int levelHero = _Data.GetLevel(heroIndex);
		int star = _Data.GetStar(heroIndex);
		star++;
		// At the maximum star there is nothing to buy, so only the fail sound plays.
		if (star <= Constants.MAX_VALUE_STAR_HERO)
		{
			//Look up target star
			int[] numberItemInUpgrateStar = new int[2];
			numberItemInUpgrateStar = HeroRecipe.Instance.getHeroStarLevelUp(heroIndex, levelHero, star);

			//Value
			int numberItem1 = 0, numberItem2 = 0;
			int idItemToUpdate1 = 0, idItemToUpdate2 = 0;
			int gold = _Data.GetGold();
			int priceUpgate = 0;
			// The bag's buttons are shown afresh, so that the scan below finds the items' positions.
			GetItemsShowToBag();
			// Each case sets the price (4000 times the star), reads the bag counts for the
			// fragment and the stone for that star, and scans the bag list for their slot
			// positions. If an id shows up in more than one entry, the last match wins.
			switch (star)
			{
				case 1:
					priceUpgate = 4000;
					numberItem1 = _Data.NumberItem(HeroFragment[heroIndex]);
					numberItem2 = _Data.NumberItem(starStone[0]);
					
					for (int i = 0; i < _Spawn.lstItem.Count; i++)
					{
						if (_Spawn.lstItem[i].GetComponent<ItemBagControl>().idItem == HeroFragment[heroIndex])
						{
							idItemToUpdate1 = _Spawn.lstItem[i].GetComponent<ItemBagControl>().IDPosition;
						}
						if (_Spawn.lstItem[i].GetComponent<ItemBagControl>().idItem == starStone[0])
						{
							idItemToUpdate2 = _Spawn.lstItem[i].GetComponent<ItemBagControl>().IDPosition;
						}
					}
					break;
				case 2:
					priceUpgate = 8000;
					numberItem1 = _Data.NumberItem(HeroFragment[heroIndex]);
					numberItem2 = _Data.NumberItem(starStone[0]);
					
					for (int i = 0; i < _Spawn.lstItem.Count; i++)
					{
						if (_Spawn.lstItem[i].GetComponent<ItemBagControl>().idItem == HeroFragment[heroIndex])
						{
							idItemToUpdate1 = _Spawn.lstItem[i].GetComponent<ItemBagControl>().IDPosition;
						}
						if (_Spawn.lstItem[i].GetComponent<ItemBagControl>().idItem == starStone[0])
						{
							idItemToUpdate2 = _Spawn.lstItem[i].GetComponent<ItemBagControl>().IDPosition;
						}
					}
					break;
				case 3:
					priceUpgate = 12000;
					numberItem1 = _Data.NumberItem(HeroFragment[heroIndex]);
					numberItem2 = _Data.NumberItem(starStone[0]);
					
					for (int i = 0; i < _Spawn.lstItem.Count; i++)
					{
						if (_Spawn.lstItem[i].GetComponent<ItemBagControl>().idItem == HeroFragment[heroIndex])
						{
							idItemToUpdate1 = _Spawn.lstItem[i].GetComponent<ItemBagControl>().IDPosition;
						}
						if (_Spawn.lstItem[i].GetComponent<ItemBagControl>().idItem == starStone[0])
						{
							idItemToUpdate2 = _Spawn.lstItem[i].GetComponent<ItemBagControl>().IDPosition;
						}
					}
					break;
				case 4:
					priceUpgate = 16000;
					numberItem1 = _Data.NumberItem(HeroFragment[heroIndex]);
					numberItem2 = _Data.NumberItem(starStone[1]);
					
					for (int i = 0; i < _Spawn.lstItem.Count; i++)
					{
						if (_Spawn.lstItem[i].GetComponent<ItemBagControl>().idItem == HeroFragment[heroIndex])
						{
							idItemToUpdate1 = _Spawn.lstItem[i].GetComponent<ItemBagControl>().IDPosition;
						}
						if (_Spawn.lstItem[i].GetComponent<ItemBagControl>().idItem == starStone[1])
						{
							idItemToUpdate2 = _Spawn.lstItem[i].GetComponent<ItemBagControl>().IDPosition;
						}
					}
					break;
				case 5:
					priceUpgate = 20000;
					numberItem1 = _Data.NumberItem(HeroFragment[heroIndex]);
					numberItem2 = _Data.NumberItem(starStone[1]);
					
					for (int i = 0; i < _Spawn.lstItem.Count; i++)
					{
						if (_Spawn.lstItem[i].GetComponent<ItemBagControl>().idItem == HeroFragment[heroIndex])
						{
							idItemToUpdate1 = _Spawn.lstItem[i].GetComponent<ItemBagControl>().IDPosition;
						}
						if (_Spawn.lstItem[i].GetComponent<ItemBagControl>().idItem == starStone[1])
						{
							idItemToUpdate2 = _Spawn.lstItem[i].GetComponent<ItemBagControl>().IDPosition;
						}
					}
					break;
			}
			
			//Check condition upgrated star
			if (gold >= priceUpgate)
			{
				if (numberItem1 >= numberItemInUpgrateStar[0])
				{
					if (numberItem2 >= numberItemInUpgrateStar[1])
					{
						// Stays true until ButtonClosePanelIndexUpgrateStar clears it.
						isUpgratingStar = true;
						_Data.SubGold(priceUpgate, goldText);
						
						// Turned off until DelayHideStar finishes, so a second tap can't start an
						// overlapping upgrade.
						btnUpgrateStar.enabled = false;
						
						StartCoroutine(DelayHideStar(star));

						// The effect lives 2.167 s, the same delay DelayHideStar waits before
						// redrawing, so the new stars appear as the effect ends.
						GameObject starFlyObj = Instantiate(starFlyPrefabs, starPoint.position, Quaternion.identity);
						Destroy(starFlyObj, 2.167f);
						starFlyObj.transform.SetParent(starParent);
						starFlyObj.transform.localScale = new Vector3(100, 100, 100);
						
						//Remove item
						_Data.SetStar(heroIndex);
						_Data.SetItem(0, numberItemInUpgrateStar[0], 0, idItemToUpdate1 );
						// The stone's slot position drops by one when the fragment's slot came
						// before it and that slot has just been emptied by the previous line. For
						// example, fragment at slot 2 and stone at slot 5 with every fragment
						// spent means the stone is removed from slot 4.
						_Data.SetItem(0, numberItemInUpgrateStar[1], 0, idItemToUpdate2 - (idItemToUpdate1 < idItemToUpdate2 && _Data.NumberItem(HeroFragment[heroIndex]) == 0 ? 1 : 0));
						AudioManager.Instance.PlayAudioLevelUpMain();
					}
					else
					{
						AudioManager.Instance.PlayAudioFail();
						// Receives the fragment count, but the panel works out on its own which
						// item is short.
						OpenPanelMissingItem(numberItem1);
					}
				}
				else
				{
					AudioManager.Instance.PlayAudioFail();
					OpenPanelMissingItem(numberItem1);
				}
			}
			else
			{
				AudioManager.Instance.PlayAudioFail();
				// Not enough gold opens the shop's gold panel instead of the missing-item panel.
				_Shop.OpenPanelGold();
			}
		}
		else
		{
			AudioManager.Instance.PlayAudioFail();
		}
	}
	
	/// <summary>
	/// The starHero argument isn't read; everything is refreshed from the saved data for heroIndex.
	/// </summary>
	IEnumerator DelayHideStar(int starHero)
	{
		yield return new WaitForSeconds(2.167f);
		// ShowStar already redraws the cost rows, and the call further down redraws them again
		// after ShowBagHeroIndex has run.
		ShowStar();
		// The button comes back only after the new star and costs are on screen.
		btnUpgrateStar.enabled = true;
		ShowBagHeroIndex();
		
		//show items
		ShowItemInUpgrade();
		
		//Show Index
		ShowIndexUpgrateStarHero();
	}

	private void ShowIndexUpgrateStarHero()
	{
		// isUpgratingStar is still true while this panel is open.
		panelIndexUpgrateStar.SetActive(true);
		
		int[] indexUpgrateStar = new int[Constants.HERO_INFO_INDEX_ARRAY_LENGTH];
		// Both arrays come from the recipe; the ones made just before are replaced. The "pre"
		// texts take the upgrade-star sums and the "cur" texts the hero's current sums. Each text
		// array must be no longer than the array it reads from.
		indexUpgrateStar = HeroRecipe.Instance.SumValueIndexHeroUpgrateStar(heroIndex);
		
		int[] indexCurentHero = new int[Constants.HERO_INFO_INDEX_ARRAY_LENGTH];
		indexCurentHero = HeroRecipe.Instance.SumValueIndexHero(heroIndex);

		for (int i = 0; i < preIndexUpgrateStarText.Length; i++)
		{
			preIndexUpgrateStarText[i].text = indexUpgrateStar[i].ToString();
		}

		for (int i = 0; i < curIndexUpgrateStarText.Length; i++)
		{
			curIndexUpgrateStarText[i].text = indexCurentHero[i].ToString();
		}
	}

	public void ButtonClosePanelIndexUpgrateStar()
	{
		panelIndexUpgrateStar.SetActive(false);
		// Ends the upgrade state set by a successful ButtonUpgrateStar.
		isUpgratingStar = false;
		AudioManager.Instance.PlayAudioButton();
	}

	#region####### Missing item show

	//Open panel missing item
	private void OpenPanelMissingItem(int numberItem1)
	{
		panelMissingItem.SetActive(true);
		// This flag stays set until ButtonClosePanelMissingItem clears it.
		isScrollHero = true;
		ShowItemMissingInHero();
	}
	
	public void ButtonClosePanelMissingItem()
	{
		panelMissingItem.SetActive(false);
		isScrollHero = false;
		AudioManager.Instance.PlayAudioButton();
	}

	//Show item missing in hero
	private void ShowItemMissingInHero()
	{
		int levelHero = _Data.GetLevel(heroIndex);
		int star = _Data.GetStar(heroIndex);
		// Repeats the next-star lookup used by the upgrade so that both agree on which items are
		// needed.
		star++;
		int[] numberItemInUpgrateStar = new int[2];
		numberItemInUpgrateStar = HeroRecipe.Instance.getHeroStarLevelUp(heroIndex, levelHero, star);

		int[] numberItemInBag = new int[2];

		// Follows the same stone split as the upgrade: starStone[0] up to the third star and
		// starStone[1] after it.
		if (star <= 3)
		{
			numberItemInBag[0] = _Data.NumberItem(HeroFragment[heroIndex]);
			numberItemInBag[1] = _Data.NumberItem(starStone[0]);

			// Only one shortage is shown. If fragments are short they win, even when stones are
			// short too; otherwise the stone shortage is shown. For example, needing 20 fragments
			// with 15 in the bag shows 5.
			if (numberItemInBag[0] < numberItemInUpgrateStar[0])
			{
				int id = HeroFragment[heroIndex];
				missingItemImage.sprite = SpriteControl.Instance.itemSprites[id - 1];
				nameMissingText.text = LocalizationManager.GetTranslation("ItemInfo/item_name_" + id);
				numberMissingItemText.text = (numberItemInUpgrateStar[0] - numberItemInBag[0]).ToString();
			}
			else
			{
				int id = starStone[0];
				missingItemImage.sprite = SpriteControl.Instance.itemSprites[id - 1];
				nameMissingText.text = LocalizationManager.GetTranslation("ItemInfo/item_name_" + id);
				numberMissingItemText.text = (numberItemInUpgrateStar[1] - numberItemInBag[1]).ToString();
			}
		}
		else
		{
			numberItemInBag[0] = _Data.NumberItem(HeroFragment[heroIndex]);
			numberItemInBag[1] = _Data.NumberItem(starStone[1]);
			if (numberItemInBag[0] < numberItemInUpgrateStar[0])
			{
				int id = HeroFragment[heroIndex];
				missingItemImage.sprite = SpriteControl.Instance.itemSprites[id - 1];
				nameMissingText.text = LocalizationManager.GetTranslation("ItemInfo/item_name_" + id);
				numberMissingItemText.text = (numberItemInUpgrateStar[0] - numberItemInBag[0]).ToString();
			}
			else
			{
				int id = starStone[1];
				missingItemImage.sprite = SpriteControl.Instance.itemSprites[id - 1];
				nameMissingText.text = LocalizationManager.GetTranslation("ItemInfo/item_name_" + id);
				numberMissingItemText.text = (numberItemInUpgrateStar[1] - numberItemInBag[1]).ToString();
			}
		}
	}

	public void ButtonOpenPanelShopInMissingItem()
	{
		// The missing-item panel is closed before the shop opens. isScrollHero stays set here,
		// since only ButtonClosePanelMissingItem clears it.
		panelMissingItem.SetActive(false);
		_Shop.ButtonOpenShop();
		AudioManager.Instance.PlayAudioButton();
	}

	#endregion
	
	//Open and Close panel bag heroes
	public void ButtonOpenPanelBag()
	{
		// Marks the bag as open and turns off the settings button until ButtonClosePanelBag
		// reverses both.
		isInItemBags = true;
		btnSetting.enabled = false;
		panelBag.SetActive(true);
		
		// The bag always opens on the first hero, which sets heroIndex to 0 with no unlock check.
		ButtonBagHero1();
		
		ButtonRefreshItem();

		// During the bag tutorial step, the tutorial moves on and the slot values for the current
		// hero are read again.
		if (TutorialIndex.Instance.TutIndex == Constants.TUT_BAG)
		{
			TutorialIndex.Instance.ShowTut2();

			GetValueSlotBagHero(heroIndex);
		}
		
		// Button images are refreshed on every open, so heroes unlocked since the last visit lose
		// the lock sprite.
		CheckUnlockHeroBag();
		BagEffect();
		AudioManager.Instance.PlayAudioButton();
	}
	
	//Check Unlock hero
	public void CheckUnlockHeroBag()
	{
		UnlockHero unlockHero = _Data.GetUnlockHero();

		for (int i = 0; i < unlockHero.hero.Length; i++)
		{
			// A value of 0 marks a locked hero and gets the lock sprite; any other value shows
			// that hero's head sprite. buttonBagHeroImage must be as long as the unlock array.
			if (unlockHero.hero[i] == 0)
			{
				buttonBagHeroImage[i].GetComponent<Image>().sprite = unlockSprite;
			}
			else
			{
				buttonBagHeroImage[i].GetComponent<Image>().sprite = headHeroButtonSprite[i];
			}
		}
	}

	public void ButtonClosePanelBag()
	{
		isInItemBags = false;
		// Restores what ButtonOpenPanelBag turned off.
		btnSetting.enabled = true;
		panelBag.SetActive(false);
		
		//Check show red point
		ShowRedPointBag();
		ShowRedPointInfoSkill();
		AudioManager.Instance.PlayAudioButton();
		// Closing the bag during its tutorial step also moves the tutorial on.
		if (TutorialIndex.Instance.TutIndex == Constants.TUT_BAG)
		{
			TutorialIndex.Instance.ShowTut2();
		}
	}
	
	public void ButtonBagHero1()
	{
		// Hero 0 is shown without reading the unlock data, unlike the other bag buttons.
		heroIndex = 0;
		
		//Update skeleton hero bag
		bagHeroAnim.skeletonDataAsset = HeroAsset[heroIndex];
		// A new skeleton asset takes effect only after the forced Initialize.
		bagHeroAnim.Initialize(true);

		// Order matters: slot values are read first, then the stats are drawn, then the red points
		// are checked.
		GetValueSlotBagHero(heroIndex);
		
		ShowBagHeroIndex();

		//Check Red Point
		CheckIsRedPoint();
		
		//Scale head hero bag
		for (int i = 0; i < selectBagHeroImage.Length; i++)
		{
			selectBagHeroImage[i].SetActive(false);
		}
		selectBagHeroImage[0].SetActive(true);
		
		nameBagHeroText.text = LocalizationManager.GetTranslation("main_ui_nameLava");
	}

	public void ButtonBagHero2()
	{
		// heroIndex is set before the unlock check, so it keeps the new value even when the hero
		// panel opens instead.
		heroIndex = 1;
		UnlockHero unlockHero = _Data.GetUnlockHero();
		// Only a stored value of 1 counts as unlocked here, while CheckUnlockHeroBag treats any
		// non-zero value as unlocked.
		if (unlockHero.hero[heroIndex] == 1)
		{
			//Update skeleton hero bag
			bagHeroAnim.skeletonDataAsset = HeroAsset[heroIndex];
			bagHeroAnim.Initialize(true);

			GetValueSlotBagHero(heroIndex);
			
			ShowBagHeroIndex();
			
			//Check Red Point
			CheckIsRedPoint();

			//Scale head hero bag
			for (int i = 0; i < selectBagHeroImage.Length; i++)
			{
				selectBagHeroImage[i].SetActive(false);
			}
			selectBagHeroImage[1].SetActive(true);
			
			nameBagHeroText.text = LocalizationManager.GetTranslation("main_ui_nameTsunami");
		}
		else
		{
			// A locked hero's button leads to the hero panel, and the bag keeps showing the
			// previous hero's content.
			ButtonOpenPanelHero();
		}
	}

	public void ButtonBagHero3()
	{
		// Same flow as ButtonBagHero2 for hero 2, including setting heroIndex before the unlock
		// check.
		heroIndex = 2;
		UnlockHero unlockHero = _Data.GetUnlockHero();
		if (unlockHero.hero[heroIndex] == 1)
		{
			//Update skeleton hero bag
			bagHeroAnim.skeletonDataAsset = HeroAsset[heroIndex];
			bagHeroAnim.Initialize(true);

			GetValueSlotBagHero(heroIndex);
			
			ShowBagHeroIndex();
			
			//Check Red Point
			CheckIsRedPoint();

			//Scale head hero bag
			for (int i = 0; i < selectBagHeroImage.Length; i++)
			{
				selectBagHeroImage[i].SetActive(false);
			}
			selectBagHeroImage[2].SetActive(true);
			
			nameBagHeroText.text = LocalizationManager.GetTranslation("main_ui_nameTornado");
		}
		else
		{
			ButtonOpenPanelHero();
		}
	}
	
	public void ButtonBagHero4()
	{
		// Same flow for hero 3. The selection marker index and the name key are written out by
		// hand per button, so each must stay in step with heroIndex.
		heroIndex = 3;
		UnlockHero unlockHero = _Data.GetUnlockHero();
		if (unlockHero.hero[heroIndex] == 1)
		{
			//Update skeleton hero bag
			bagHeroAnim.skeletonDataAsset = HeroAsset[heroIndex];
			bagHeroAnim.Initialize(true);

			GetValueSlotBagHero(heroIndex);
			
			ShowBagHeroIndex();
			
			//Check Red Point
			CheckIsRedPoint();

			//Scale head hero bag
			for (int i = 0; i < selectBagHeroImage.Length; i++)
			{
				selectBagHeroImage[i].SetActive(false);
			}
			selectBagHeroImage[3].SetActive(true);
			
			nameBagHeroText.text = LocalizationManager.GetTranslation("main_ui_nameCliff");
		}
		else
		{
			ButtonOpenPanelHero();
		}
	}
}
