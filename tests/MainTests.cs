// Issue 4: the hub's jobs in the Main scene, each pressed the way the host's `click` does, through
// the game's classes as the host joins them (the kept objects come from the title scene first).
using System;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using ExampleHost;
using StandIn;
using UnityEngine;
using Xunit;
using static GameTests.TestSupport;

namespace GameTests
{
    public class MainTests
    {
        // A player past the tutorial, with the prefs that set sets, arriving in Main from the title.
        internal static MainControl Hub(Action set = null)
        {
            Fresh();
            ObscuredPrefs.SetInt("Tut", 8);
            set?.Invoke();
            Load("LoadingFirst");
            Load("Main");
            return Host.Get<MainControl>();
        }

        internal static string Stamp(TimeSpan ago) => DateTime.Now.Subtract(ago).ToBinary().ToString();
        internal static DataControl Data => DataControl.Instance;

        [Fact]
        public void HubStartResetsYesterdaysGiftsAndShowsBalancesRedPointsAndPackages()
        {
            var main = Hub(() =>
            {
                ObscuredPrefs.SetInt("Gold", 12345);
                ObscuredPrefs.SetInt("Diamond", 67);
                ObscuredPrefs.SetString("ResetTime", Stamp(TimeSpan.FromDays(1)));
                ObscuredPrefs.SetString("FreeGift", "{\"freeData\":[10,5,5,5,5,5,1,1]}");
                ObscuredPrefs.SetString("Mission", "{\"saveMission\":[3,0,0,0,0,0,0,0,0,0]}");
                ObscuredPrefs.SetString("TurnOff", "{\"turnOff\":[1,0,0,0,0,0,0]}");
            });
            Assert.Empty(Engine.Exceptions);
            Assert.All(Data.GetFreeGift().freeData, n => Assert.Equal(0, n));
            Assert.Equal(0, Data.GetMission(1));   // the daily reset clears mission progress too
            Assert.True(Shown("btnFreeDiamond") && Shown("receiveFreeGoldButton"));
            var screen = Screen();
            Assert.Contains("goldText: 12345", screen);
            Assert.Contains("diamondText: 67", screen);
            Assert.True(Shown("redPointMain[8]") && Shown("effectFree[0]"));   // the first free diamonds are ready
            Assert.False(Shown("packageObject[0]"));                            // the rune package was bought
            Assert.True(Shown("packageObject[1]") && Shown("buttonBuyAllHeroObject"));
        }

        // What the store stand-in logged for purchases since the test began (each ends unpaid).
        internal static string[] Declined() =>
            Engine.Log.Where(l => l.StartsWith("Store: purchase of ")).Select(l => l.Substring(19)).ToArray();

        internal static ItemBagControl BagButton(MainControl main, int position) =>
            main._Spawn.lstItem[position].GetComponent<ItemBagControl>();

        [Fact]
        public void HeroesBrowseShowSkillsAndUnlockForGoldOrDiamondsElseThePurchaseEndsUnpaid()
        {
            var main = Hub(() => ObscuredPrefs.SetInt("Gold", 150000));
            Click("MainControl.ButtonOpenPanelHero");
            Assert.True(Shown("panelHero"));
            Assert.Contains("nameHeroFrameUnlockedText: main_ui_nameLava", Screen());
            Assert.Contains("nameSkillText[0]: skill_Nava_1", Screen());
            Click("MainControl.ButtonHeroRightArrow");
            Run(1);
            var screen = Screen();
            Assert.Contains("nameHeroFrameNotUnlockText: main_ui_nameTsunami", screen);
            Click("MainControl.ButtonCheckHeroSkill2");
            Assert.True(Shown("panelCheckHeroSkill"));
            Click("MainControl.ButtonCloseCheckHeroSkill");

            // Tsunami for 150000 gold.
            Click("MainControl.ButtonUnlockHero");
            Assert.Equal(1, Data.GetUnlockHero().hero[1]);
            Assert.Contains("goldText: 0", Screen());
            Assert.True(Shown("panelDialogUnlockHero"));
            Assert.Contains("nameDialogUnlockHeroText: main_ui_nameTsunami", Screen());
            Click("ShopControl.ButtonClosePanelDialogUnlockHero");

            // Tornado costs 400 diamonds: with none the buy panel opens, and buying there goes to the
            // store, which answers unpaid; the hero stays locked.
            Click("MainControl.ButtonHeroRightArrow");
            Run(1);
            Click("MainControl.ButtonUnlockHero");
            Run(0.1f);
            Assert.Contains("titleText[0]: NewHero/key_nameTornado", Screen());
            Click("BuyHero.ButtonBuyHero");
            Assert.Equal(new[] { "com.starlight.superhero.fight.pay.hero3package declined" }, Declined());
            Assert.Equal(0, Data.GetUnlockHero().hero[2]);
            // What the paid pack does, behind the receipt check.
            PayManager.BuySuccess("com.starlight.superhero.fight.pay.hero3package");
            Assert.Equal(1, Data.GetUnlockHero().hero[2]);
            Assert.Contains("nameDialogUnlockHeroText: main_ui_nameTornado", Screen());
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void StarUpgradeSpendsFragmentsStonesAndGoldThenShowsTheNewStats()
        {
            var main = Hub(() => ObscuredPrefs.SetInt("Gold", 32000));
            Data.SetItem(109, 30, 0, 0);
            Data.SetItem(114, 10, 0, 0);
            Click("MainControl.ButtonOpenPanelBag");
            Click("MainControl.ButtonOpenPanelHeroStar");
            Assert.Contains("nameAndNumberItemUpgrateStar1[1]: <color=green>30</color>/5", Screen());
            Assert.Contains("priceUpgrateStarText: 4000", Screen());

            Click("MainControl.ButtonUpgrateStar");
            Assert.Equal(1, Data.GetStar(0));
            Assert.Contains("goldText: 28000", Screen());
            Run(2.3f);
            Assert.True(Shown("panelIndexUpgrateStar"));
            Click("MainControl.ButtonClosePanelIndexUpgrateStar");

            Click("MainControl.ButtonUpgrateStar");   // star 2: 20 fragments, 5 stones, 8000 gold
            Run(2.3f);
            Assert.Equal((2, 5, 5, 20000), (Data.GetStar(0), Data.NumberItem(109), Data.NumberItem(114), Data.GetGold()));
            Click("MainControl.ButtonClosePanelIndexUpgrateStar");
            Click("MainControl.ButtonUpgrateStar");   // star 3 needs 40 fragments
            Assert.True(Shown("panelMissingItem"));
            Assert.Equal(2, Data.GetStar(0));
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void BagEquipCompareUpgradeUnequipAndSellOne()
        {
            var main = Hub(() => ObscuredPrefs.SetInt("Gold", 1000000));
            Data.SetItem(32, 1, 0, 0);   // Storm Helm (Life 120 + 12 a level)
            Data.SetItem(32, 1, 3, 0);
            Data.SetItem(33, 1, 0, 0);   // Storm Sword
            Click("MainControl.ButtonOpenPanelBag");
            Assert.Equal(3, main._Spawn.lstItem.Count);

            BagButton(main, 0).ButtonClickItem();
            Assert.True(Shown("panelInfoItem"));
            Assert.Contains("itemBagInfoText[0]: main_ui_bag_health 120", Screen());
            Assert.Contains("itemBagCompareText[0]: 120", Screen());   // against the empty Life slot
            Click("MainControl.ButtonAddItemToSlot");
            Assert.Equal(32, Data.GetHeroSlotObject().lstItemSlots[0].lstSlot[0].idItem);
            Assert.Equal(new[] { 32, 33 }, Data.GetItemBag().lstItems.Select(i => i.idItem));
            Assert.Equal(2, main._Spawn.lstItem.Count);   // the equipped helm left the grid

            BagButton(main, 0).ButtonClickItem();   // the +3 helm against the equipped one
            Assert.Contains("itemBagCompareText[0]: 36", Screen());
            Click("MainControl.ButtonOpenPanelUpgrateItem");
            int gold = Data.GetGold(), price = BagButton(main, 0).priceUpgrateItem;
            Click("MainControl.ButtonUpgrateItem");
            Assert.Equal(4, Data.GetItemBag().lstItems[0].levelItem);
            Assert.Equal(gold - price, Data.GetGold());
            Click("MainControl.ButtonClosePanelUpgrateItem");

            main.slotBagObject[0].GetComponent<ItemSlotControl>().ButtonClickItem();
            Assert.True(Shown("panelInfoSlotItem"));
            Click("MainControl.ButtonOpenPanelUpgrateSlotItem");
            Click("MainControl.ButtonUpgrateSlotItem");
            Assert.Equal(1, Data.GetHeroSlotObject().lstItemSlots[0].lstSlot[0].levelItem);
            Click("MainControl.ButtonClosePanelUpgrateSlotItem");
            Click("MainControl.ButtonRemoveSlotItem");
            Assert.Equal(0, Data.GetHeroSlotObject().lstItemSlots[0].lstSlot[0].idItem);
            Assert.Equal(new[] { 32, 33, 32 }, Data.GetItemBag().lstItems.Select(i => i.idItem));

            // Sell the sword from its panel: gold for it, and the helm after it moves up.
            BagButton(main, 1).ButtonClickItem();
            gold = Data.GetGold();
            Click("MainControl.ButtonSellItem");
            Assert.Equal(gold + 200, Data.GetGold());
            Assert.Equal(new[] { (32, 0), (32, 1) }, Data.GetItemBag().lstItems.Select(i => (i.idItem, i.IDPosition)));
            Assert.Equal(new[] { 0, 1 }, main._Spawn.lstItem.Select(b => b.GetComponent<ItemBagControl>().IDPosition));
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void BagUsesRuneAndStarItemsSellsByFilterAndForgesTwentyFragments()
        {
            var main = Hub();
            Data.SetItem(92, 2, 0, 0);   // Novice Helm, max level 5
            Data.SetItem(33, 1, 0, 0);   // Storm Sword, max level 10
            Data.SetItem(92, 1, 0, 0);
            Data.SetItem(8, 25, 0, 0);   // Storm Helm fragments
            Data.SetItem(6, 3, 0, 0);    // Life rune fragments
            Data.SetItem(111, 1, 0, 0);  // Tornado fragment (a star item)
            Click("MainControl.ButtonOpenPanelBag");

            BagButton(main, 5).ButtonClickItem();   // the rune fragment opens the rune panel
            Click("MainControl.ButtonUseItem1");
            Assert.True(Shown("panelRune"));
            Click("MainControl.ButtonClosePanelRune");
            BagButton(main, 6).ButtonClickItem();   // the Tornado fragment opens the hero panel on Tornado
            Click("MainControl.ButtonUseItem1");
            Assert.True(Shown("panelHero"));
            Assert.Contains("nameHeroFrameNotUnlockText: main_ui_nameTornado", Screen());
            Click("MainControl.ButtonClosePanelHero");

            Click("MainControl.ButtonOpenPanelSellItem");
            main.toggleItemColor[0].isOn = true;   // the grey ones (max level 5)
            Click("MainControl.OnChageValueToggleSellItem");
            Assert.Contains("priceSellItemSelectedText: 300", Screen());
            Click("MainControl.ButtonSellItemBagHero");
            Assert.Equal(new[] { 33, 8, 6, 111 }, Data.GetItemBag().lstItems.Select(i => i.idItem));
            Assert.Equal(300, Data.GetGold());

            BagButton(main, 1).ButtonClickItem();
            Assert.Contains("itemBagNumberText3: <color=#00FF00>25</color> / 20", Screen());
            Click("MainControl.ButtonForge");
            Assert.Equal((5, 1), (Data.NumberItem(8), Data.NumberItem(32)));
            Assert.True(Shown("panelDialogFree"));
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void SkillUpgradeChargesTheHerosOwnSkillRowUpToTheHeroLevel()
        {
            var main = Hub(() =>
            {
                ObscuredPrefs.SetInt("Gold", 1000);
                ObscuredPrefs.SetString("UnlockHero", "{\"hero\":[1,1,0,0,0]}");
                ObscuredPrefs.SetString("HeroInfos", "{\"lstInfo\":[{\"level\":1,\"star\":0,\"exp\":0,\"levelSkill1\":1,\"levelSkill2\":1,\"levelSkill3\":1},"
                    + "{\"level\":2,\"star\":0,\"exp\":0,\"levelSkill1\":1,\"levelSkill2\":1,\"levelSkill3\":1}]}");
            });
            Click("MainControl.ButtonOpenPanelInfoSkill");
            Click("MainControl.ButtonInfoSkillHero2");
            // Tsunami's second skill is row 6 of the skill table (cost coefficient 1.8).
            Assert.Contains("infoSkill2text[3]: 178", Screen());
            Click("MainControl.UpgrateSkill2");
            Assert.Equal((2, 822), (Data.GetLevelSkill(1, 2), Data.GetGold()));
            Assert.Contains("infoSkill2text[0]: main_ui_skill_level: 2", Screen());
            Assert.Equal(1, Data.GetMission(3));
            Click("MainControl.UpgrateSkill2");   // not above the hero's level
            Assert.True(Shown("panelDialogMaxLevelSkill"));
            Assert.Equal((2, 822), (Data.GetLevelSkill(1, 2), Data.GetGold()));
            Run(1.1f);
            Assert.False(Shown("panelDialogMaxLevelSkill"));
        }

        [Fact]
        public void RuneUpgradeSpendsItsFragmentsUpToTheCap()
        {
            var main = Hub(() => ObscuredPrefs.SetString("Runes", "{\"level\":[0,49,0,0]}"));
            Data.SetItem(4, 160, 0, 0);   // Attack rune fragments
            Click("MainControl.ButtonOpenPanelRune");
            main.runeObject[1].GetComponent<RuneControl>().ButtonClick();
            Assert.Contains("curRuneNumber:  / 150", Screen());   // 3 + 3 x 49
            Click("MainControl.ButtonUpgrateRune");
            Assert.Equal((50, 10), (Data.GetRune().level[1], Data.NumberItem(4)));
            Assert.Contains("runeIndexText[1]: 2600", Screen());
            Assert.True(Shown("panelRunePower"));
            Run(1.1f);
            Click("MainControl.ButtonUpgrateRune");   // at the cap nothing is spent
            Assert.Equal((50, 10), (Data.GetRune().level[1], Data.NumberItem(4)));

            main.runeObject[0].GetComponent<RuneControl>().ButtonClick();   // too few Life fragments: the rune offer opens
            Click("MainControl.ButtonUpgrateRune");
            Assert.Equal(0, Data.GetRune().level[0]);
            Assert.NotNull(Host.Named("PanelPromotionalRune(Clone)"));
            Assert.Empty(Engine.Exceptions);
        }
    }
}
