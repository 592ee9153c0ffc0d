// The level map scene "Map": the stage map of 12 stages of 5 levels and the bonus maps (MapControl),
// with the level panel, the hero pick, the sweep, the hero, gold and diamond shops and the free
// diamonds; the drops carried to the fight (ListItem), the hero, enemy and sprite tables, and the
// unused tutorial copy (TutorialMap). ButtonLevelControl stands on no object: nothing sets its level
// (SetLevelIndex has no caller; the map uses MapControl.levelButton and ButtonLevel1..5).
using System.Runtime.CompilerServices;
using StandIn;
using UnityEngine;
using UnityEngine.UI;

namespace ExampleHost
{
    static class MapScene
    {
        [ModuleInitializer]
        internal static void Register()
        {
            var map = Host.Scene("Map")
                .Object("MapControl", typeof(MapControl))
                .Object("ListItem", typeof(ListItem))
                .Object("HeroRecipe", typeof(HeroRecipe))
                .Object("EnemyRecipe", typeof(EnemyRecipe))
                .Object("SpriteControl", typeof(SpriteControl))
                .Object("TutorialMap", typeof(TutorialMap))
                .Setup(Arrange);
            // Panels, dialogs and marks that the map shows when asked.
            foreach (var field in new[] { "panelSelectHero", "panelMap", "panelMapCounterPart", "panelGiftDialog", "panelBuyHero",
                "panelDialogUnlockHero", "dialogNeedLevel", "panelSweep", "panelDialogNotSweep", "panelTut3", "arrowTut",
                "panelShopGold", "panelShopDiamond", "panelDialogFreeDiamond", "effectGiftObject", "redPointFreeDiamond", "effectFree" })
                map.Hidden("MapControl." + field);
            for (int i = 0; i < 5; i++) map.Hidden("MapControl.selectedEffectObject[" + i + "]").Hidden("MapControl.sweepObject[" + i + "]");
            for (int i = 0; i < 3; i++) map.Hidden("MapControl.starShow[" + i + "]");

            // The map's fixed indices: 5 heroes (4 to buy, 3 skills each), 20 layout points (4 layouts of 5),
            // 2 sweep buttons (x1, x5), 3 bonus maps, 2 gift slots, and the sweep rows' item icons.
            foreach (var (field, size) in new[] { ("skillSprite", 12), ("heroAsset", 4), ("bigSprite", 4), ("sprPrice", 4),
                ("skillImage", 3), ("nameSkillText", 3), ("titleText", 2), ("buttonPoint", 20), ("stagePoint", 20), ("starShow", 3),
                ("buttonSweepObject", 2), ("lockSweepObject", 2), ("lockObject", 3), ("numberCounterPartText", 3),
                ("itemGiftDialogImage", 2), ("itemGiftDialogNumberText", 2), ("itemGiftDialogNameText", 2),
                ("showObjectTut3", 2), ("showObjectTut6", 2), ("btnLevelObject", 0) })
                Host.Sizes["MapControl." + field] = size;
            for (int i = 1; i <= 5; i++) Host.Sizes["MapControl.lstImageSweep" + i] = 12;
            // The buttons whose image the map tints, and the sweep buttons it turns on and off.
            foreach (var field in new[] { "levelButton", "btnSelectHero", "btnFreeDiamond" }) Host.Parts["MapControl." + field] = new[] { typeof(Image) };
            Host.Parts["MapControl.buttonSweepObject"] = new[] { typeof(Button) };
            // Item sprites by item id - 1 (ids up to 120).
            Host.Sizes["SpriteControl.itemSprites"] = 120;
        }

        // The star marks under each level button, and each text inside the panel that shows it.
        static void Arrange()
        {
            var m = Host.Get<MapControl>();
            m._SelectHero = MainScene.SelectHeroAsset;
            foreach (var s in m.starLevelObject)
                for (int i = 0; i < 3; i++) Engine.NewObject("star" + i, s, false);
            for (int i = 0; i < 5; i++)
            {
                Under(m.dropItemObj[i], m.dropItemImage[i], m.dropIteNameText[i]);
                Under(m.sweepObject[i], m.expSweepText[i], m.goldSweepText[i], m.diamondSweepText[i]);
            }
            for (int i = 0; i < 2; i++) Under(m.itemGiftDialogImage[i].gameObject, m.itemGiftDialogNumberText[i], m.itemGiftDialogNameText[i]);
            Under(m.dropContent, m.dropItemObj);
            Under(m.panelMap, m.stageText, m.giftNumberText, m.numberLevelText);
            Under(m.panelMapCounterPart, m.timeText, m.numberCounterPartText, m.btnFreeDiamond);
            Under(m.panelSelectHero, m.levelShowText, m.numberTimesText, m.numberHeroText, m.powerHeroText, m.dropContent);
            Under(m.panelSweep, m.sweepObject);
            Under(m.panelGiftDialog, m.itemGiftDialogImage);
            Under(m.panelBuyHero, m.nameHeroText, m.nameHeroDesText, m.desText, m.titleText, m.nameSkillText);
            Under(m.panelDialogUnlockHero, m.nameDialogUnlockHeroText);
            Under(m.dialogNeedLevel, m.levelDialogNeedLevelText);
            Under(m.panelDialogFreeDiamond, m.nameDialogFreeDiamondText, m.numberDialogFreeDiamondText);
        }

        // Puts each part (a component or object, or an array of them) inside the panel.
        static void Under(GameObject panel, params object[] parts)
        {
            foreach (var part in parts)
                foreach (var p in part as object[] ?? new[] { part })
                    (p as GameObject ?? ((Component)p).gameObject).transform.SetParent(panel.transform);
        }
    }
}
