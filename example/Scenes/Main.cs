// The hub scene "Main": MainControl (heroes, bag, runes, skills, free rewards) with the shop, the top
// bar, the left frame (missions, sign-in, VIP, lucky draw), the right frame, the item shop, the bag
// grid, the tutorial, the sounds (AudioManager lives here: FirstAudio destroys one carried into the
// title scene), the dialogs Main loads by path, and the array sizes its fixed indices need.
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using StandIn;
using UnityEngine;
using UnityEngine.UI;

namespace ExampleHost
{
    /// <summary>
    /// Registers the "Main" scene when the module loads and holds the one SelectHero asset handed
    /// to the Main, Map and GamePlay setups.
    /// </summary>
    public static class MainScene
    {
        /// <summary>
        /// Null until SelectHeroAsset is first read. Being static, it lives across scene loads.
        /// </summary>
        static SelectHero selectHero;

        // The one SelectHero prefab asset that Main, Map and GamePlay all reference
        // (MainControl._SelectHero, MapControl._SelectHero, GameManager._SelectHero): the heroes
        // picked on the map reach the fight through it.
        public static SelectHero SelectHeroAsset
        {
            get
            {
                // The first read makes an object named "SelectHero" inside an asset scope and adds
                // a SelectHero to it. Later reads return that same component, so every scene's
                // _SelectHero field shares one instance.
                if (selectHero == null)
                    using (Engine.AssetScope())
                        selectHero = (SelectHero)Engine.AddComponent(Engine.NewObject("SelectHero"), typeof(SelectHero));
                return selectHero;
            }
        }

        /// <summary>
        /// A module initializer runs when the module loads, before Program.Main, so the scene is
        /// defined before Host.Start.
        /// </summary>
        [ModuleInitializer]
        internal static void Register()
        {
            // One object per listed class, named after the class; Host.Get in the setup below
            // finds these.
            var main = Host.Scene("Main")
                .Object("AudioManager", typeof(AudioManager))
                .Object("MainControl", typeof(MainControl))
                .Object("ShopControl", typeof(ShopControl))
                .Object("TopControl", typeof(TopControl))
                .Object("LeftFrameControl", typeof(LeftFrameControl))
                .Object("RightFrameControl", typeof(RightFrameControl))
                .Object("ItemShopControl", typeof(ItemShopControl))
                .Object("SpawnItemControl", typeof(SpawnItemControl))
                .Object("HeroRecipe", typeof(HeroRecipe))
                .Object("SpriteControl", typeof(SpriteControl))
                .Object("TutorialIndex", typeof(TutorialIndex));

            // Objects that carry more than the field's own class (a button with its image, a scroll
            // picture with its canvas and animator, a slot with its control ...).
            for (int i = 0; i < 5; i++)
                main.With("MainControl.lstImageScroll[" + i + "]", typeof(Image), typeof(Canvas), typeof(Animator));
            // Each field gets an object named after the part after the first dot, for example
            // "btnFreeDiamond", carrying a Button and an Image.
            foreach (var field in new[] { "MainControl.btnFreeDiamond", "MainControl.btnFreeRune", "MainControl.btnFreeHeroFragment",
                                          "ShopControl.receiveFreeGoldButton", "ItemShopControl.btnFreeFragment" })
                main.With(field, typeof(Button), typeof(Image));
            // Three skills per hero.
            for (int i = 0; i < 3; i++)
            {
                // The same index i names both the object and the array slot the field points at,
                // for example "btnSkill[1]".
                main.With("MainControl.btnHeroSkill[" + i + "]", typeof(Image));
                main.With("MainControl.btnSkill[" + i + "]", typeof(Image));
                main.With("ItemShopControl.lstImage[" + i + "]", typeof(Canvas));
            }
            // Four bag slots and four runes. The setup below calls GetComponent<ItemSlotControl>
            // and GetComponent<RuneControl> on these objects, so it depends on the classes added
            // here.
            for (int i = 0; i < 4; i++)
            {
                main.With("MainControl.slotBagObject[" + i + "]", typeof(ItemSlotControl));
                main.With("MainControl.slotInfoSkillImage[" + i + "]", typeof(Image), typeof(ItemSlotControl));
                main.With("MainControl.runeObject[" + i + "]", typeof(RuneControl));
            }
            // Ten mission buttons, matching the size of 10 set for LeftFrameControl.missionButton
            // below.
            for (int i = 0; i < 10; i++)
                main.With("LeftFrameControl.missionButton[" + i + "]", typeof(Button), typeof(Image));
            // One object that several classes point at: the buy-all-heroes button and the dialogs' parent.
            main.Object("buttonBuyAllHeroObject").Wire("MainControl.buttonBuyAllHeroObject", "buttonBuyAllHeroObject")
                .Wire("TopControl.buttonBuyAllHeroObject", "buttonBuyAllHeroObject");
            // One "parentTop" object is wired into three classes' fields, so all of them point at
            // the same object.
            main.Object("parentTop").Wire("ShopControl.parentTop", "parentTop").Wire("TopControl.parentTop", "parentTop")
                .Wire("LeftFrameControl.parentTop", "parentTop");
            // The shop's price labels, each showing its product's store price.
            var products = new[] { "60diamond", "300diamond", "800diamond", "20000coin", "66666coin", "150000coin" };
            // Each label object is named "price" plus the product, for example "price60diamond".
            // The setup finds it by that name to set its id.
            foreach (var product in products) main.Object("price" + product, typeof(Text), typeof(InappLocalPrice));
            // The thirty sign-in days stand in their panel.
            main.InactiveObject("panelLoginMission").Wire("LeftFrameControl.panelLoginMission", "panelLoginMission");
            // Each day object sits under panelLoginMission (the path
            // "panelLoginMission/loginMissionDay[i]") but is wired by its own name,
            // "loginMissionDay[i]".
            for (int i = 0; i < 30; i++)
                main.Object("panelLoginMission/loginMissionDay[" + i + "]", typeof(SignRewardControl), typeof(Image), typeof(Button))
                    .Wire("LeftFrameControl.loginMissionDay[" + i + "]", "loginMissionDay[" + i + "]");
            // With false, the dialog object starts inactive. runeIndexObject is pointed at
            // "runeObject[0]", the object made for the first rune above, so both fields reach one
            // object.
            main.With("MainControl._dialogGoldFree", typeof(WatchVideoDialog), false)
                .Wire("MainControl.runeIndexObject", "runeObject[0]");
            // Indexed fields keep their index in the object name, for example "showObjectTut5[6]".
            foreach (var field in new[] { "TutorialIndex.showObjectTut5[6]", "TutorialIndex.showObjectTut8[2]", "TutorialIndex.showObjectTut8[4]" })
                main.With(field, typeof(Canvas));

            // Panels and dialogs start hidden, as the scene holds them.
            foreach (var field in new[] {
                "MainControl.ArrowPlayGame", "MainControl.panelHero", "MainControl.panelCheckHeroSkill", "MainControl.panelIndexUpgrateStar",
                "MainControl.panelMissingItem", "MainControl.panelBag", "MainControl.panelDialogSell", "MainControl.panelInfoItem",
                "MainControl.panelItem2", "MainControl.panelItem3", "MainControl.panelDialogMissingFragment", "MainControl.panelInfoSlotItem",
                "MainControl.panelUpgrateItem", "MainControl.panelUpgrateSlotItem", "MainControl.panelShowPowerUpgrateSlot",
                "MainControl.panelSellItem", "MainControl.panelInfoSkill", "MainControl.panelDialogMaxLevelSkill", "MainControl.panelCheckSkill",
                "MainControl.panelRune", "MainControl.panelRunePower", "MainControl.runeUpgrateEffect", "MainControl.panelDialogFree",
                "ShopControl.panelShop", "ShopControl.dialogObject", "ShopControl.panelDialogUnlockHero",
                "TopControl.panelBuyed", "TopControl.panelSetting", "TopControl.panelDialogAllHero",
                "LeftFrameControl.panelMission", "LeftFrameControl.panelReceived",
                "LeftFrameControl.panelDialogSignReward", "LeftFrameControl.panelGiftCode", "LeftFrameControl.panelBuyItem",
                "LeftFrameControl.panelShowBuyedItem", "ItemShopControl.panelItemShop", "ItemShopControl.panelSuccess",
                "TutorialIndex.panelTut2", "TutorialIndex.bgTut", "TutorialIndex.diamlogReceiveRune", "TutorialIndex.arrowTut" })
                main.Hidden(field);
            // Red points and reward glows are lit by the code.
            for (int i = 0; i < 13; i++) main.Hidden("MainControl.redPointMain[" + i + "]");
            // These 13 red points and 5 glows match the sizes given to redPointMain and effectFree
            // below.
            for (int i = 0; i < 5; i++) main.Hidden("MainControl.effectFree[" + i + "]");

            // The action reads the objects and components declared above, so each name and class
            // it uses must be among them.
            main.Setup(() =>
            {
                // Sound and music on, on this scene's AudioManager (a kept one keeps the player's choice).
                var audio = Engine.Objects.SelectMany(g => Engine.Components(g)).OfType<AudioManager>().Last();
                audio.isAudio = audio.isMusic = true;
                var main = Host.Get<MainControl>();
                main._SelectHero = SelectHeroAsset;
                // Tags run from ScrollHero1 to ScrollHero5 for indices 0 to 4.
                for (int i = 0; i < 5; i++) main.lstImageScroll[i].gameObject.tag = "ScrollHero" + (i + 1);
                for (int i = 0; i < 4; i++)
                {
                    // runeID and IDSlot equal the array index, 0 to 3.
                    main.runeObject[i].GetComponent<RuneControl>().runeID = i;
                    main.slotBagObject[i].GetComponent<ItemSlotControl>().IDSlot = i;
                    main.slotInfoSkillImage[i].GetComponent<ItemSlotControl>().IDSlot = i;
                }
                // Each id is a fixed prefix followed by the product name, for example
                // "...pay.60diamond".
                foreach (var product in products)
                    Host.Named("price" + product).GetComponent<InappLocalPrice>().id = "com.starlight.superhero.fight.pay." + product;
                var left = Host.Get<LeftFrameControl>();
                // Days are numbered from 1, so loginMissionDay[0] gets idDay 1 and
                // loginMissionDay[29] gets idDay 30.
                for (int i = 0; i < 30; i++) left.loginMissionDay[i].GetComponent<SignRewardControl>().idDay = i + 1;
            });

            // The dialogs Main loads by path, and the bag button SpawnItemControl makes for each bag entry.
            foreach (var path in new[] { "Dialogs/PanelPromotionalRune", "Dialogs/PanelPromotionalItem", "Dialogs/PanelPromotionalGoldDiamond",
                                         "Dialogs/PanelBuyAllHero", "Dialogs/PanelShopDiamond", "Dialogs/PanelShopGold", "Dialogs/PanelVip" })
                Host.Prefab(path, typeof(Dialogs));
            // Registered under the path exactly as written, "Dialogs/PaneBuyHero".
            Host.Prefab("Dialogs/PaneBuyHero", typeof(BuyHero));
            Host.Prefab("Dialogs/PanelContest", typeof(ContestControl));
            // The prefab behind SpawnItemControl.bagItemPrefabs carries an ItemBagControl with a
            // Canvas, Button and Image.
            Host.PrefabField("SpawnItemControl.bagItemPrefabs", typeof(ItemBagControl), typeof(Canvas), typeof(Button), typeof(Image));

            // Array lengths for Main's fixed indices (5 heroes, 4 slots and runes, 3 skills ...).
            foreach (var (field, size) in new[] {
                ("SpriteControl.itemSprites", 120), ("MainControl.redPointMain", 13), ("MainControl.effectFree", 5),
                ("MainControl.priceHeroObject", 4), ("MainControl.sprSkill", 15), ("MainControl.btnHeroSkill", 3), ("MainControl.btnSkill", 3),
                ("MainControl.nameSkillText", 3), ("MainControl.nameSkillNotUnlockText", 3), ("MainControl.frameSkillNotUnlock", 3),
                ("MainControl.nameSkillInfoText", 3), ("MainControl.infoSkill1text", 4), ("MainControl.infoSkill2text", 4),
                ("MainControl.infoSkill3text", 4), ("MainControl.frameHeroUnlocked", 2), ("MainControl.frameHeroNotUnlock", 2),
                ("MainControl.infoIndexBagText", 4), ("MainControl.infoInfoSkillText", 4), ("MainControl.itemBagInfoText", 4),
                ("MainControl.itemSlotInfoText", 4), ("MainControl.compareObject", 4), ("MainControl.itemBagCompareImage", 4),
                ("MainControl.itemBagCompareText", 4), ("MainControl.slotBagObject", 4), ("MainControl.redPoint", 4),
                ("MainControl.effectSlotItem", 4), ("MainControl.slotInfoSkillImage", 4), ("MainControl.runeIndexText", 4),
                ("MainControl.effectRune", 4), ("MainControl.runeSprite", 4), ("MainControl.runeObject", 4),
                ("MainControl.itemRDPropertyText", 6), ("MainControl.itemRdPropertySlotText", 6), ("MainControl.property1Text", 2),
                ("MainControl.property2Text", 2), ("MainControl.property1SlotText", 2), ("MainControl.property2SlotText", 2),
                ("MainControl.nameAndNumberItemUpgrateStar1", 2), ("MainControl.nameAndNumberItemUpgrateStar2", 2),
                ("MainControl.preIndexUpgrateStarText", 4), ("MainControl.curIndexUpgrateStarText", 4), ("MainControl.toggleItemColor", 4),
                ("MainControl.toggleItemLevel", 4), ("MainControl.itemFreeImage", 2), ("MainControl.nameFreeText", 2),
                ("MainControl.numberFreeText", 2), ("MainControl.packageObject", 7),
                ("ShopControl.heroAsset", 4), ("ShopControl.btnOpenPanelBuyHerObject", 4), ("ShopControl.skillSprite", 12),
                ("TopControl.musicSprite", 2), ("TopControl.audioSprite", 2), ("TopControl.itemBuyedObject", 6), ("TopControl.itemImageBuyed", 6),
                ("TopControl.itemNumberText", 6), ("TopControl.itemUnlockAllHero", 4), ("TopControl.nameUnlockAllHeroText", 4),
                ("TopControl.numberUnlockAllHeroText", 4),
                ("LeftFrameControl.itemImage", 10), ("LeftFrameControl.nameMission", 10), ("LeftFrameControl.infomationMission", 10),
                ("LeftFrameControl.taskValueNumber", 10), ("LeftFrameControl.missionButton", 10), ("LeftFrameControl.missionBaseImage", 10),
                ("LeftFrameControl.textButtonMissionText", 10), ("LeftFrameControl.loginMissionDay", 30), ("LeftFrameControl.itemBuyedObject", 10),
                ("LeftFrameControl.itemBuyedImage", 10), ("LeftFrameControl.itemNameBuyedText", 10),
                ("ItemShopControl.lstImage", 3), ("ItemShopControl.itemIdexText1", 3), ("ItemShopControl.itemIdexText2", 3),
                ("ItemShopControl.itemIdexText3", 3), ("ItemShopControl.itemIdexText4", 3), ("ItemShopControl.starSprite", 3),
                ("ItemShopControl.successItemImage", 4), ("ItemShopControl.successItemNameText", 4),
                ("TutorialIndex.posTut2", 4), ("TutorialIndex.posTut5", 6), ("TutorialIndex.posTut8", 4), ("TutorialIndex.showObject", 5),
                ("TutorialIndex.parentObject", 4), ("TutorialIndex.showObjectTut5", 9), ("TutorialIndex.parentObjectTut5", 7),
                ("TutorialIndex.showObjectTut8", 5), ("TutorialIndex.parentObjectTut8", 5),
                ("BuyHero.sprPrice", 4), ("BuyHero.bigSprite", 4), ("BuyHero.nameSkillText", 3), ("BuyHero.skillImage", 3), ("BuyHero.titleText", 2),
                ("ContestControl.heroAnim", 2), ("ContestControl.powerHeroText", 2), ("ContestControl.levelHeroText", 2),
                ("ContestControl.expBarHeroImage", 2), ("ContestControl.borderChooseContest", 3), ("ContestControl.unlockContest", 3),
                ("ContestControl.unlockContestText", 3), ("ContestControl.waiting", 3), ("ContestControl.turnNumberText", 3),
                ("AudioManager.lavaAudioClip", 8), ("AudioManager.tsunamiAudioClip", 7), ("AudioManager.tornadoAudioClip", 7),
                ("AudioManager.cliffAudioClip", 7), ("AudioManager.atilsAudioClip", 8), ("AudioManager.star", 3),
                ("AudioManager.enemyDie", 34), ("AudioManager.beHit", 2), ("AudioManager.otherAudioClip", 2) })
                Host.Sizes[field] = size;
        }

        // Puts an object on the scene, named after the field ("missionButton[3]"), carrying the
        // classes, and points the field at it.
        static SceneDef With(this SceneDef scene, string classField, Type type, bool active) =>
            (active ? scene.Object(Name(classField), type) : scene.InactiveObject(Name(classField), type)).Wire(classField, Name(classField));

        /// <summary>
        /// This overload always makes an active object, carrying every given class, and wires the
        /// field to it.
        /// </summary>
        static SceneDef With(this SceneDef scene, string classField, params Type[] types) =>
            scene.Object(Name(classField), types).Wire(classField, Name(classField));

        /// <summary>
        /// Keeps the text after the first dot: "MainControl.lstImageScroll[2]" becomes
        /// "lstImageScroll[2]". With no dot, IndexOf gives -1 and the whole string is kept.
        /// </summary>
        static string Name(string classField) => classField.Substring(classField.IndexOf('.') + 1);
    }
}
