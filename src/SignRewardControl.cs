/*
 * Drives one day cell of the daily sign-in reward grid. ShowInfoItem fills the cell from the
 * current sign-in day and the saved claims, marking it claimed, locked or claimable. ButtonClick
 * grants the rewards, or on day 2 unlocks a hero instead, then records the claim and its time and
 * locks the cell.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class SignRewardControl : MonoBehaviour
{
	public LeftFrameControl _Left;

	public MainControl _Main;

	public ShopControl _Shop;

	public int idDay;

	/// <summary>
	/// Parallel arrays: idResource[i] is paired with numberResource[i]. ShowInfoItem replaces both
	/// with the caller's arrays.
	/// </summary>
	private int[] idResource = new int[3];

	private int[] numberResource = new int[3];

	private int idItem;

	public Text dayText;

	public Text numberText;

	public Image itemImage;

	public GameObject tickObject;

	private void Start()
	{
		dayText.text = LocalizationManager.GetTranslation("main_ui_Day", true, 0, true, false, null, null) + " " + idDay;
	}

	public void ButtonClick()
	{
		if (idDay != 2)
		{
			for (int i = 0; i < numberResource.Length; i++)
			{
				// Code 99 goes to gold, 97 goes to diamonds, and any other ID is passed to SetItem
				// as an item ID.
				if (idResource[i] == 99)
				{
					DataControl.Instance.AddGold(numberResource[i], _Main.goldText);
				}
				else if (idResource[i] == 97)
				{
					DataControl.Instance.AddDiamond(numberResource[i], _Main.diamondText);
				}
				else
				{
					DataControl.Instance.SetItem(idResource[i], numberResource[i], 0, 0);
				}
			}
			_Left.ShowDialogSignReward(numberResource, idResource);
		}
		else
		{
			DataControl.Instance.SetUnlockHero(1);
			_Shop.idRole = 1;
			_Shop.OpenPanelDialockUnlogHero();
			_Shop.ShowButtonBuyHeroInMain();
			DataControl.Instance.SetTurnOffPackage(3);
		}
		// idDay is 1-based and the saved slots are 0-based, so day 1 writes slot 0.
		DataControl.Instance.SetSignReward(idDay - 1);
		// The claim time is saved as the string form of DateTime.ToBinary.
		ObscuredPrefs.SetString("SaveSign", System.DateTime.Now.ToBinary().ToString());
		GetComponent<Image>().color = Color.blue;
		GetComponent<Button>().enabled = false;
		tickObject.SetActive(true);
		_Left.ShowGift30Day();
		_Main.redPointMain[1].SetActive(false);
		AudioManager.Instance.PlayAudioButton();
		if (idDay == 1 && TutorialIndex.Instance.TutIndex == 4)
		{
			TutorialIndex.Instance.ShowTut5();
		}
	}

	public void ShowInfoItem(int _idItem, int[] _numberResource, int[] _idResource, int _countDay, SaveSignReward _saveSignReward)
	{
		idItem = _idItem;
		numberResource = _numberResource;
		idResource = _idResource;
		if (idItem != 0)
		{
			// idItem is 1-based into itemSprites; 0 leaves the sprite and count unchanged.
			itemImage.sprite = SpriteControl.Instance.itemSprites[idItem - 1];
			numberText.text = _numberResource[0].ToString();
		}
		// For example, with _countDay 3, days 1 and 2 show as claimed, days 4 and later are
		// locked, and day 3 is claimable only if saved slot 2 is still 0.
		if (_countDay > idDay)
		{
			GetComponent<Image>().color = Color.blue;
			GetComponent<Button>().enabled = false;
			tickObject.SetActive(true);
		}
		else if (_countDay < idDay)
		{
			GetComponent<Image>().color = Color.black;
			GetComponent<Button>().enabled = false;
			tickObject.SetActive(false);
		}
		else if (_countDay == idDay)
		{
			if (_saveSignReward.signReward[idDay - 1] == 0)
			{
				GetComponent<Image>().color = Color.white;
				GetComponent<Button>().enabled = true;
				tickObject.SetActive(false);
				_Main.redPointMain[1].SetActive(true);
			}
			else
			{
				GetComponent<Image>().color = Color.blue;
				GetComponent<Button>().enabled = false;
				tickObject.SetActive(true);
			}
		}
	}
}
