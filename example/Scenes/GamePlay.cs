// The fight scene "GamePlay": the level (GameManager, or TutorialGameManager in the tutorials, or
// PvPGameManager; the two last start disabled), the HUD with its win, lose, pause and tutorial panels
// (UIGamePlayController), the camera with three rooms (CameraControl), the attack button, the recipes
// and the item sprites; and the prefabs the fight makes: the five heroes, the 34 enemies of
// Resources "Enemy/Enemy_<id>", their bullets and hit boxes, drops, hit effects and map backgrounds.
using System;
using System.Runtime.CompilerServices;
using Com.LuisPedroFonseca.ProCamera2D;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace ExampleHost
{
    static class GamePlayScene
    {
        // Hero ids 1..5 (GameManager._hero[id-1]).
        static readonly Type[] heroes = { typeof(Lava), typeof(Tsunami), typeof(Tornado), typeof(Cliff), typeof(Atils) };

        // No file ties an enemy id to its kind, and a plain EnemyControl never plays an attack: ids 1..24
        // take the ten kinds in turn, and the ten bosses 25..34 one each, each with the number of attacks its
        // EnemyAttack plays.
        static readonly (Type kind, int attacks)[] kinds =
        {
            (typeof(Archer), 2), (typeof(Cannon), 2), (typeof(Clown), 3), (typeof(Crab), 2), (typeof(Devil), 3),
            (typeof(Long), 3), (typeof(Samurai), 3), (typeof(Succubus), 3), (typeof(TangLang), 3), (typeof(XiNiu), 3),
        };

        [ModuleInitializer]
        internal static void Register()
        {
            var scene = Host.Scene("GamePlay")
                .Object("GameManager", typeof(GameManager))
                .Object("TutorialGameManager", typeof(TutorialGameManager))
                .Object("PvPGameManager", typeof(PvPGameManager))
                .Object("HeroRecipe", typeof(HeroRecipe))
                .Object("EnemyRecipe", typeof(EnemyRecipe))
                .Object("SpriteControl", typeof(SpriteControl))
                .Object("CameraControl", typeof(CameraControl))
                .Object("UIGamePlayController", typeof(UIGamePlayController))
                .Object("ButtonAttack", typeof(ButtonAttack))
                .Wire("UIGamePlayController.btnAttackObject", "ButtonAttack")
                .InactiveObject("panelWin")
                .Object("panelWin/expText", typeof(Text)).Object("panelWin/goldText", typeof(Text)).Object("panelWin/diamondText", typeof(Text))
                .Wire("UIGamePlayController.panelWin", "panelWin").Wire("UIGamePlayController.expText", "expText")
                .Wire("UIGamePlayController.goldText", "goldText").Wire("UIGamePlayController.diamondText", "diamondText")
                .InactiveObject("panelGameOver")
                .Object("panelGameOver/expGameOverText", typeof(Text)).Object("panelGameOver/goldGameOverText", typeof(Text))
                .Object("panelGameOver/diamondGameOverText", typeof(Text))
                .Wire("UIGamePlayController.panelGameOver", "panelGameOver").Wire("UIGamePlayController.expGameOverText", "expGameOverText")
                .Wire("UIGamePlayController.goldGameOverText", "goldGameOverText").Wire("UIGamePlayController.diamondGameOverText", "diamondGameOverText")
                .InactiveObject("panelTut1", typeof(Image), typeof(Button))
                .Object("panelTut1/bgChat").Object("panelTut1/bgChat/chatText", typeof(Text))
                .Object("panelTut1/bgTut").Object("panelTut1/bgTut/tutText", typeof(Text))
                .Wire("UIGamePlayController.panelTut1", "panelTut1").Wire("UIGamePlayController.bgChat", "bgChat")
                .Wire("UIGamePlayController.chatText", "chatText").Wire("UIGamePlayController.bgTut", "bgTut")
                .Wire("UIGamePlayController.tutText", "tutText")
                .Setup(Setup);
            // What shows when asked; the marks and buttons among them show their names.
            foreach (var hidden in new[] { "recivedParent", "loadingTemp", "panelRedLose", "arrowTut", "timeChangeText", "coolDownChangeImage",
                "healthHeroObject[1]", "coolDownImage[0]", "coolDownImage[1]", "coolDownImage[2]", "timeText[0]", "timeText[1]", "timeText[2]" })
                scene.Hidden("UIGamePlayController." + hidden);
            foreach (var shown in new[] { "UIGamePlayController.panelPause", "UIGamePlayController.btnWatchVideo", "UIGamePlayController.btnChange",
                "UIGamePlayController.btnRestartWinObject", "UIGamePlayController.starWin[0]", "UIGamePlayController.starWin[1]",
                "UIGamePlayController.starWin[2]", "UIGamePlayController.btnOkAndNextLevelObject[0]", "UIGamePlayController.btnOkAndNextLevelObject[1]",
                "UIGamePlayController.btnOkAndRestartLoseObject[0]", "UIGamePlayController.btnOkAndRestartLoseObject[1]",
                "GameManager.nextWaveObj", "GameManager.bossWaringObject", "CameraControl.redScreen", "CameraControl.blackScreen", "CameraControl.whiteScreen" })
                scene.Hidden(shown).Label(shown);
            for (int i = 0; i < 5; i++)
                scene.Hidden("UIGamePlayController.x2VipObject[" + i + "]").Hidden("UIGamePlayController.loseX2VipObject[" + i + "]");

            // What the HUD's code takes from its objects.
            Host.Parts["UIGamePlayController.btnSkillObject"] = new[] { typeof(Button) };
            Host.Parts["UIGamePlayController.btnChange"] = new[] { typeof(Button) };
            Host.Parts["UIGamePlayController.headImage"] = new[] { typeof(Image) };
            Host.Parts["UIGamePlayController.skillImage"] = new[] { typeof(Image) };
            Host.Parts["UIGamePlayController.closeWinTut"] = new[] { typeof(Canvas) };
            Host.Sizes["UIGamePlayController.spawnEnemyEffect"] = 2;
            foreach (var three in new[] { "btnSkillObject", "coolDownImage", "timeText", "skillImage", "starWin" })
                Host.Sizes["UIGamePlayController." + three] = 3;
            foreach (var two in new[] { "btnMove", "healthHeroObject", "headImage", "nameHeroText", "heroImageTut1", "bgNameImageTut1",
                "nameTextTut1", "btnOkAndNextLevelObject", "btnOkAndRestartLoseObject", "audioSprite", "musicSprite" })
                Host.Sizes["UIGamePlayController." + two] = 2;
            Host.Sizes["UIGamePlayController.skillSprite"] = 15;
            Host.Sizes["UIGamePlayController.itemRecivedImage"] = 12;
            Host.Sizes["UIGamePlayController.itemReceivedImageLose"] = 12;
            Host.Sizes["SpriteControl.itemSprites"] = 120;
            Host.Sizes["GameManager.mapPrefabs"] = 3;
            Host.Sizes["PvPGameManager.map"] = 3;
            Host.Sizes["AudioManager.enemyDie"] = 34;
            Host.Sizes["AudioManager.lavaAudioClip"] = Host.Sizes["AudioManager.atilsAudioClip"] = 8;
            Host.Sizes["AudioManager.tsunamiAudioClip"] = Host.Sizes["AudioManager.tornadoAudioClip"] = Host.Sizes["AudioManager.cliffAudioClip"] = 7;

            foreach (var text in new[] { "UIGamePlayController.flyHealth", "UIGamePlayController.flyHealthCrit", "UIGamePlayController.healingPrefab",
                "PlayerControl.flyHealth", "GoldControl.flyDropGold", "DiamondControl.flyDropDiamond", "DropItemControl.flyDropItem" })
                Host.PrefabField(text, typeof(TextMesh), typeof(MeshRenderer));
            for (int i = 0; i < 3; i++) Host.PrefabField("GameManager.mapPrefabs[" + i + "]", typeof(SpriteRenderer));
            Host.PrefabField("GameManager.goldPrefabs", typeof(GoldControl), typeof(CircleCollider2D));
            Host.PrefabField("GameManager.diamondPrefabs", typeof(DiamondControl), typeof(BoxCollider2D));
            Host.PrefabField("GameManager.itemPrefabs", typeof(DropItemControl), typeof(BoxCollider2D), typeof(SpriteRenderer));

            // Heroes: the skeleton and the body a hit box touches on the root; the attack box and the
            // knock box are parts of the hero.
            for (int i = 0; i < heroes.Length; i++)
            {
                int index = i + 1;
                Host.PrefabField("GameManager._hero[" + i + "]", heroes[i], typeof(SkeletonAnimation), typeof(BoxCollider2D));
                Host.PrefabSetups["GameManager._hero[" + i + "]"] = go =>
                {
                    go.name = go.GetComponent<PlayerControl>().GetType().Name;
                    go.GetComponent<PlayerControl>().Index = index;
                };
            }
            Host.Parts["PlayerControl.redBox"] = new[] { typeof(BoxCollider2D), typeof(PlayerRedBox) };
            Host.Parts["PlayerControl.beHitBox"] = new[] { typeof(BoxCollider2D), typeof(PlayerHitTypeBox) };

            // Enemies by id: ID is the table row, Index the kind's sound and effects; kinds 4 and 6 have an
            // edge collider.
            for (int id = 1; id <= 34; id++)
            {
                var (kind, attacks) = kinds[(id >= 25 ? id - 25 : id - 1) % kinds.Length];
                int enemyId = id;
                Host.Prefab("Enemy/Enemy_" + id, kind, id == 4 || id == 6 ? typeof(EdgeCollider2D) : typeof(BoxCollider2D));
                Host.PrefabSetups["Enemy/Enemy_" + id] = go =>
                {
                    go.tag = "Enemy";
                    var enemy = go.GetComponent<EnemyControl>();
                    enemy.ID = enemy.Index = enemyId;
                    enemy.CurrentIndex = attacks;
                    if (enemy is Archer archer) archer.posX = new[] { 1.5f, 2f };
                    if (enemy is Cannon cannon) cannon.posX = new[] { 1.5f, 2f };
                };
            }
            foreach (var (kind, _) in kinds)
            {
                Host.Parts[kind.Name + ".redBox"] = new[] { typeof(BoxCollider2D), typeof(EnemyRedBox) };
                Host.Parts[kind.Name + ".hitTypeBox"] = new[] { typeof(BoxCollider2D), typeof(EnemyHitTypeBox) };
                Host.PrefabField(kind.Name + ".bullet", typeof(BulletControl), typeof(BoxCollider2D));
                Host.Sizes[kind.Name + ".bullet"] = Host.Sizes[kind.Name + ".bulletPoint"] = 2;
                for (int i = 0; i < 2; i++) Host.PrefabField(kind.Name + ".bullet[" + i + "]", typeof(BulletControl), typeof(BoxCollider2D));
            }
        }

        // As the scene is saved: the level managers other than GameManager wait disabled; GameManager's
        // hero and enemy slots are empty until it fills them, its heroes are those picked on the Map;
        // the camera holds three rooms of 20 units.
        static void Setup()
        {
            Host.Get<TutorialGameManager>().enabled = false;
            Host.Get<PvPGameManager>().enabled = false;
            var game = Host.Get<GameManager>();
            game._player = game._trooper = null;
            game._SelectHero = MainScene.SelectHeroAsset;
            game._enemy = new GameObject[34];
            var rooms = Host.Get<CameraControl>()._room.Rooms;
            rooms.Clear();
            for (int i = 0; i < 3; i++) rooms.Add(new Room { Dimensions = new Rect(20 * i, 0, 20, 10) });
        }
    }
}
