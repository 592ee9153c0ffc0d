/*
 * Fills a hero purchase panel for the hero picked in the shop and forwards the panel's buy and
 * close buttons back to the shop. The shop hands itself over through GetObject, and Start then
 * reads idRole to choose one of four heroes. For that hero it sets three skill icons, localized
 * skill names, description and titles, the price badge and its store price, the large portrait and
 * a looping Spine animation. GetObject has to run before Start, because every branch and both
 * button handlers go through the stored shop reference.
 */
using System.Globalization;
using I2.Loc;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class BuyHero : MonoBehaviour
{
	/// <summary>
	/// Shop that opened this panel, set only by GetObject; Start reads idRole, skillSprite and
	/// heroAsset from it, and both button handlers call back into it.
	/// </summary>
	private ShopControl _Shop;

	public SkeletonAnimation animBuyHero;

	public Image bigImage;

	public Image bigImageEffect;

	/// <summary>
	/// Start fills these slots from one block of the shop's skillSprite array per hero, so each
	/// hero's icons must sit next to each other in that array.
	/// </summary>
	public Image[] skillImage;

	public Text[] nameSkillText;

	/// <summary>
	/// bigSprite, sprPrice and the shop's heroAsset are all indexed by idRole minus one, so hero 1
	/// uses element 0 and hero 4 uses element 3.
	/// </summary>
	public Sprite[] bigSprite;

	public Text nameHeroDesText;

	public Text desText;

	public Text[] titleText;

	public Text nameHeroText;

	public Image priceImage;

	public Sprite[] sprPrice;

	public Text _priceHero;

	/// <summary>
	/// Unity runs this before the panel's first frame, so the panel is filled once; changing idRole
	/// afterwards does not refresh it.
	/// </summary>
	private void Start()
	{
		int idRole = this._Shop.idRole;
		// Each case applies the same steps with a different hero's keys, indexes and store
		// product; an idRole outside 1 to 4 matches no case and leaves every field as it was set
		// in the scene.
		switch (idRole)
		{
		case 1:
			// Hero 1 reads skillSprite from index 0; the later heroes add an offset of 3, 6 or 9.
			for (int i = 0; i < this.skillImage.Length; i++)
			{
				this.skillImage[i].sprite = this._Shop.skillSprite[i];
			}
			// Only three name texts are set, matching the three-sprite blocks the icon loop
			// assumes.
			this.nameSkillText[0].text = LocalizationManager.GetTranslation("skill_Tsunami_1", true, 0, true, false, null, null);
			this.nameSkillText[1].text = LocalizationManager.GetTranslation("skill_Tsunami_2", true, 0, true, false, null, null);
			this.nameSkillText[2].text = LocalizationManager.GetTranslation("skill_Tsunami_3", true, 0, true, false, null, null);
			this.desText.text = LocalizationManager.GetTranslation("des_Tsunami", true, 0, true, false, null, null);
			this.nameHeroText.text = LocalizationManager.GetTranslation("main_ui_nameTsunami", true, 0, true, false, null, null);
			this.nameHeroDesText.text = LocalizationManager.GetTranslation("main_ui_nameTsunami", true, 0, true, false, null, null);
			this.titleText[0].text = LocalizationManager.GetTranslation("NewHero/key_nameTsunami", true, 0, true, false, null, null);
			this.titleText[1].text = LocalizationManager.GetTranslation("NewHero/key_titleTsunami", true, 0, true, false, null, null);
			this.priceImage.sprite = this.sprPrice[0];
			// After a sprite is swapped, SetNativeSize resizes the image to that sprite's pixel
			// size, so badges of different sizes are not stretched.
			this.priceImage.SetNativeSize();
			// If the store controller is null, the price text keeps whatever it held before.
			if (PayManager.m_StoreController != null)
			{
				// The argument is the store's localized price string, and strings ignore the n0
				// numeric format, so the text is shown exactly as the store gives it.
				this._priceHero.text = string.Format(CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", new object[]
				{
					PayManager.m_StoreController.products.WithID("com.starlight.superhero.fight.pay.hero2package").metadata.localizedPriceString
				});
			}
			this.bigImage.sprite = this.bigSprite[0];
			this.bigImageEffect.sprite = this.bigSprite[0];
			this.bigImage.SetNativeSize();
			this.bigImageEffect.SetNativeSize();
			// The new skeleton data only takes effect after Initialize(true) rebuilds the
			// skeleton, and state is used right after that, so this order has to stay.
			this.animBuyHero.skeletonDataAsset = this._Shop.heroAsset[0];
			this.animBuyHero.Initialize(true);
			// Track 0 with loop true keeps the idle animation repeating while the panel is open.
			this.animBuyHero.state.SetAnimation(0, "xuanrendaiji", true);
			break;
		case 2:
			for (int j = 0; j < this.skillImage.Length; j++)
			{
				// Worked example: for hero 2 the slots 0, 1 and 2 receive skillSprite 3, 4 and 5.
				this.skillImage[j].sprite = this._Shop.skillSprite[j + 3];
			}
			this.nameSkillText[0].text = LocalizationManager.GetTranslation("skill_Tornado_1", true, 0, true, false, null, null);
			this.nameSkillText[1].text = LocalizationManager.GetTranslation("skill_Tornado_2", true, 0, true, false, null, null);
			this.nameSkillText[2].text = LocalizationManager.GetTranslation("skill_Tornado_3", true, 0, true, false, null, null);
			this.desText.text = LocalizationManager.GetTranslation("des_Tornado", true, 0, true, false, null, null);
			this.nameHeroText.text = LocalizationManager.GetTranslation("main_ui_nameTornado", true, 0, true, false, null, null);
			this.nameHeroDesText.text = LocalizationManager.GetTranslation("main_ui_nameTornado", true, 0, true, false, null, null);
			this.titleText[0].text = LocalizationManager.GetTranslation("NewHero/key_nameTornado", true, 0, true, false, null, null);
			this.titleText[1].text = LocalizationManager.GetTranslation("NewHero/key_titleTornado", true, 0, true, false, null, null);
			this.priceImage.sprite = this.sprPrice[1];
			this.priceImage.SetNativeSize();
			if (PayManager.m_StoreController != null)
			{
				this._priceHero.text = string.Format(CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", new object[]
				{
					PayManager.m_StoreController.products.WithID("com.starlight.superhero.fight.pay.hero3package").metadata.localizedPriceString
				});
			}
			this.bigImage.sprite = this.bigSprite[1];
			this.bigImageEffect.sprite = this.bigSprite[1];
			this.bigImage.SetNativeSize();
			this.bigImageEffect.SetNativeSize();
			this.animBuyHero.skeletonDataAsset = this._Shop.heroAsset[1];
			this.animBuyHero.Initialize(true);
			this.animBuyHero.state.SetAnimation(0, "xuanrendonghua", true);
			break;
		case 3:
			for (int k = 0; k < this.skillImage.Length; k++)
			{
				// For hero 3 the offset is 6, so slot 2 reads skillSprite 8.
				this.skillImage[k].sprite = this._Shop.skillSprite[k + 6];
			}
			this.nameSkillText[0].text = LocalizationManager.GetTranslation("skill_Cliff_1", true, 0, true, false, null, null);
			this.nameSkillText[1].text = LocalizationManager.GetTranslation("skill_Cliff_2", true, 0, true, false, null, null);
			this.nameSkillText[2].text = LocalizationManager.GetTranslation("skill_Cliff_3", true, 0, true, false, null, null);
			this.desText.text = LocalizationManager.GetTranslation("des_Cliff", true, 0, true, false, null, null);
			this.nameHeroText.text = LocalizationManager.GetTranslation("main_ui_nameCliff", true, 0, true, false, null, null);
			this.nameHeroDesText.text = LocalizationManager.GetTranslation("main_ui_nameCliff", true, 0, true, false, null, null);
			this.titleText[0].text = LocalizationManager.GetTranslation("NewHero/key_nameCliff", true, 0, true, false, null, null);
			this.titleText[1].text = LocalizationManager.GetTranslation("NewHero/key_titleCliff", true, 0, true, false, null, null);
			this.priceImage.sprite = this.sprPrice[2];
			this.priceImage.SetNativeSize();
			if (PayManager.m_StoreController != null)
			{
				this._priceHero.text = string.Format(CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", new object[]
				{
					PayManager.m_StoreController.products.WithID("com.starlight.superhero.fight.pay.hero4package").metadata.localizedPriceString
				});
			}
			this.priceImage.SetNativeSize();
			this.bigImage.sprite = this.bigSprite[2];
			this.bigImageEffect.sprite = this.bigSprite[2];
			this.bigImage.SetNativeSize();
			this.bigImageEffect.SetNativeSize();
			this.animBuyHero.skeletonDataAsset = this._Shop.heroAsset[2];
			this.animBuyHero.Initialize(true);
			this.animBuyHero.state.SetAnimation(0, "xuanrendonghua", true);
			break;
		case 4:
			for (int l = 0; l < this.skillImage.Length; l++)
			{
				// For hero 4 the offset is 9, so skillSprite needs at least 12 entries.
				this.skillImage[l].sprite = this._Shop.skillSprite[l + 9];
			}
			this.nameSkillText[0].text = LocalizationManager.GetTranslation("skill_Atlas_1", true, 0, true, false, null, null);
			this.nameSkillText[1].text = LocalizationManager.GetTranslation("skill_Atlas_2", true, 0, true, false, null, null);
			this.nameSkillText[2].text = LocalizationManager.GetTranslation("skill_Atlas_3", true, 0, true, false, null, null);
			this.desText.text = LocalizationManager.GetTranslation("des_Atlas", true, 0, true, false, null, null);
			this.nameHeroText.text = LocalizationManager.GetTranslation("main_ui_nameAtlas", true, 0, true, false, null, null);
			this.nameHeroDesText.text = LocalizationManager.GetTranslation("main_ui_nameAtlas", true, 0, true, false, null, null);
			this.titleText[0].text = LocalizationManager.GetTranslation("NewHero/key_nameAtlas", true, 0, true, false, null, null);
			this.titleText[1].text = LocalizationManager.GetTranslation("NewHero/key_titleAtlas", true, 0, true, false, null, null);
			this.priceImage.sprite = this.sprPrice[3];
			this.priceImage.SetNativeSize();
			if (PayManager.m_StoreController != null)
			{
				this._priceHero.text = string.Format(CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", new object[]
				{
					PayManager.m_StoreController.products.WithID("com.starlight.superhero.fight.pay.hero5package").metadata.localizedPriceString
				});
			}
			this.bigImage.sprite = this.bigSprite[3];
			this.bigImageEffect.sprite = this.bigSprite[3];
			this.bigImage.SetNativeSize();
			this.bigImageEffect.SetNativeSize();
			this.animBuyHero.skeletonDataAsset = this._Shop.heroAsset[3];
			this.animBuyHero.Initialize(true);
			this.animBuyHero.state.SetAnimation(0, "xuanrendonghua", true);
			break;
		}
	}

	/// <summary>
	/// The shop must call this right after creating the panel, since Start and both buttons read
	/// the reference it stores.
	/// </summary>
	public void GetObject(ShopControl _Shop)
	{
		this._Shop = _Shop;
	}

	/// <summary>
	/// Buying is left entirely to the shop; this panel holds no purchase state of its own.
	/// </summary>
	public void ButtonBuyHero()
	{
		this._Shop.ButtonBuyHero();
	}

	/// <summary>
	/// Closing goes through the shop's own close handler, which makes the shop responsible for
	/// taking the panel down.
	/// </summary>
	public void ButtonClose()
	{
		this._Shop.ButtonClosePanelBuyHero();
	}
}
