// Issue 7: the fight scene (GamePlay): a story level won and lost, hero combat, enemies and their
// drops, and the tutorial fights 1, 4 and 7, each through the game's classes as the host joins them.
// Hits come the way Unity's would: a raised Spine event, or the trigger message a collider sends.
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using ExampleHost;
using Spine.Unity;
using StandIn;
using UnityEngine;
using Xunit;
using static GameTests.TestSupport;

namespace GameTests
{
    public class GamePlayTests
    {
        // A story fight as the player reaches it: past the tutorial, Main, the Map's level button, the
        // heroes picked, Play, and the loading screen. A stage given replaces the level's (its waves);
        // saved sets the player's progress first.
        static UIGamePlayController FightFrom(int level, int[] heroes, StageData stage = null, System.Action saved = null)
        {
            Fresh();
            saved?.Invoke();
            ObscuredPrefs.SetInt("Tut", 8);
            ObscuredPrefs.SetInt("LevelGamePlay", level);
            Load("LoadingFirst");
            Load("Main");
            Click("MainControl.ButtonOpenMap");
            Run(0.1f);
            MainScene.SelectHeroAsset.lstSelectHero = heroes.ToList();
            Click("MapControl.ButtonLevel" + ((level - 1) % 5 + 1));
            if (stage != null) DataControl.Instance._dataStage = stage;
            Click("MapControl.ButtonOpenGamePlay");
            Run(2.1f);
            Assert.Equal("GamePlay", Scene);
            return Host.Get<UIGamePlayController>();
        }

        static PlayerControl Hero(UIGamePlayController ui, int index) =>
            ui.lstTrooper.Select(h => h.GetComponent<PlayerControl>()).Single(h => h.Index == index);

        static EnemyControl[] Enemies(UIGamePlayController ui) => ui.lstEnemy.Select(e => e.GetComponent<EnemyControl>()).ToArray();

        static string[] Names(UIGamePlayController ui) => ui.lstEnemy.Select(e => e.name).OrderBy(n => n).ToArray();

        // A hero's blow as its skeleton plays it: the attack box touches the enemies, then the
        // timeline raises "DamageScale" with the blow's multiplier.
        static void Strike(PlayerControl hero, string scale, params EnemyControl[] enemies)
        {
            foreach (var enemy in enemies) Engine.Send(hero.redBox.GetComponent<PlayerRedBox>(), "OnTriggerEnter2D", enemy.GetComponent<Collider2D>());
            SpineClock.RaiseEvent(hero.GetComponent<SkeletonAnimation>().state, "DamageScale", 0, scale);
            Run(0.15f);
        }

        // The hero walks over every drop once it has landed; the gold and diamonds they carried.
        static (int gold, int diamonds) PickUpDrops(PlayerControl hero)
        {
            Run(2.5f);
            var drops = Engine.Objects.SelectMany(Engine.Components).OfType<MonoBehaviour>()
                .Where(c => c is GoldControl || c is DiamondControl || c is DropItemControl).ToList();
            var carried = (drops.OfType<GoldControl>().Sum(g => g.enemyDropGold), drops.OfType<DiamondControl>().Sum(d => d.enemyDropDiamond));
            foreach (var drop in drops) Engine.Send(drop, "OnTriggerEnter2D", hero.GetComponent<Collider2D>());
            Run(0.05f);
            return carried;
        }

        static StageData OneWave(int enemyLevel, params int[] enemies) =>
            new StageData { Map = 1, EnemyLevel = enemyLevel, Stage = new[] { new Stage { EnemyCollection = enemies } } };

        // The joystick held to the right until the hero reaches its room's edge.
        static void WalkRight(UIGamePlayController ui)
        {
            float edge = ui._Player.maxClampX;
            while (ui._Player.transform.position.x < edge)
            {
                ui.OnMove(new Vector2(1, 0));
                Run(0.02f);
            }
            ui.End();
        }

        [Fact]
        public void StoryLevelSpawnsItsWavesRoomByRoomAndAWinSavesStarsProgressAndRewardsTheVideoDoubles()
        {
            var ui = FightFrom(5, new[] { 3 });
            var game = Host.Get<GameManager>();
            var tornado = Hero(ui, 3);
            Assert.Same(tornado, ui._Player);
            Click("UIGamePlayController.ButtonPause");
            Assert.Equal(0, Time.timeScale);
            Assert.True(Shown("panelPause"));
            Click("UIGamePlayController.ButtonMusic");
            Assert.False(AudioManager.Instance.isMusic);
            Click("UIGamePlayController.ButtonClose");
            Assert.Equal(1, Time.timeScale);

            // Level 5: three waves in the first room, two in the next, the boss in the last.
            var waves = new[] { new[] { 1, 2 }, new[] { 2, 3 }, new[] { 1, 3, 4 }, new[] { 1, 2, 4 }, new[] { 1, 2, 3, 4 }, new[] { 1, 25 } };
            for (int wave = 0; wave < 6; wave++)
            {
                if (wave == 3 || wave == 5)
                {
                    Run(2.5f);
                    Assert.Empty(ui.lstEnemy);
                    WalkRight(ui);
                }
                Run(3.3f);
                if (wave == 5)
                {
                    Assert.True(Shown("bossWaringObject"));
                    Run(3.5f);
                }
                Assert.Equal(waves[wave].Select(id => "Enemy_" + id + "(Clone)").OrderBy(n => n), Names(ui));
                Assert.All(Enemies(ui), e => Assert.InRange(e.transform.position.x, 20 * (wave / 3 + wave / 5) - 9.5f, 20 * (wave / 3 + wave / 5) + 9.5f));
                Strike(tornado, "1000", Enemies(ui));
                Assert.Empty(ui.lstEnemy);
            }
            var (gold, _) = PickUpDrops(tornado);
            Assert.False(Shown("panelWin"));

            Run(3.1f);
            Assert.True(Shown("panelWin"));
            Assert.Equal(6, ObscuredPrefs.GetInt("LevelGamePlay"));
            Assert.Equal(3, DataControl.Instance.GetStarGamePlay().starNumber[4]);
            Assert.Equal(1, DataControl.Instance.GetMission(2));
            Assert.True(game.countExp > 0 && gold > 0);
            Assert.Equal(gold, game.countGold);
            Assert.Equal(gold, ObscuredPrefs.GetInt("Gold"));
            var screen = Screen();
            Assert.Contains("expText: " + game.countExp, screen);
            Assert.Contains("goldText: " + game.countGold, screen);

            Assert.True(Shown("btnWatchVideo"));
            Click("UIGamePlayController.WatchVideoDouble");
            Run(1.1f);
            Assert.Equal(2 * game.countGold, ObscuredPrefs.GetInt("Gold"));
            Assert.Contains("goldText: " + 2 * game.countGold, Screen());

            Click("UIGamePlayController.ButtonNextLevel");
            Run(0.1f);
            Assert.Equal("Map", Scene);
            Assert.Equal(6, MapControl.Instance.LevelIndex);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void HeroesHitThroughTheirAnimationEventsTheCompanionFightsAndADeadHeroHandsOverUntilTheLevelIsLost()
        {
            // One wave: the Devil (id 29, a melee boss) at enemy level 60.
            var ui = FightFrom(1, new[] { 3, 5 }, OneWave(60, 29));
            var tornado = Hero(ui, 3);
            var atlas = Hero(ui, 5);
            Assert.Equal(("Player", "Trooper"), (tornado.tag, atlas.tag));
            RunUntil(() => ui.lstEnemy.Count == 1);
            Run(0.02f);
            var devil = (Devil)Enemies(ui).Single();
            var skeleton = tornado.GetComponent<SkeletonAnimation>();

            // Skill 1: the button plays it and starts its cool-down; its knock event launches the Devil.
            Click("UIGamePlayController.ButtonSkill1");
            Assert.Equal("jineng1", skeleton.AnimationName);
            Assert.False(ui.btnSkillObject[0].GetComponent<UnityEngine.UI.Button>().enabled);
            Assert.True(Shown("timeText[0]"));
            Engine.Send(tornado.beHitBox.GetComponent<PlayerHitTypeBox>(), "OnTriggerEnter2D", devil.GetComponent<Collider2D>());
            SpineClock.RaiseEvent(skeleton.state, "EnemyBeHitType", 2);
            Run(0.1f);
            Assert.Equal("fukong", devil.anim.AnimationName);

            // The attack button starts the combo; the swing's "DamageScale" event deals the basic blow
            // through the Devil's armour.
            Run(1f);
            Touch.Down(ui.btnAttackObject);
            Run(0.05f);
            Assert.Equal("pugong_01", skeleton.AnimationName);
            Assert.True(tornado.redBox.GetComponent<BoxCollider2D>().enabled);
            float hp = devil.healthNow;
            Strike(tornado, "1", devil);
            float blow = tornado.DamageBasic * tornado.DamageBasic / (tornado.DamageBasic + devil.armorEnemy);
            Assert.InRange(hp - devil.healthNow, (int)(0.9f * blow), 2.2f * blow + 1);
            Assert.Contains(": " + (hp - devil.healthNow), Screen());
            // Armour piercing is a per-mille chance from the stat: at 1000 every blow ignores the armour.
            tornado.xuyenGiap = 1000;
            hp = devil.healthNow;
            Strike(tornado, "1", devil);
            Assert.InRange(hp - devil.healthNow, (int)(0.9f * tornado.DamageBasic), 2.2f * tornado.DamageBasic + 1);
            RunUntil(() => ui.btnSkillObject[0].GetComponent<UnityEngine.UI.Button>().enabled, 20);
            Assert.False(Shown("timeText[0]"));

            // The companion walks up and attacks or casts by itself.
            RunUntil(() => atlas.GetComponent<SkeletonAnimation>().AnimationName is string a && (a.StartsWith("pugong") || a.StartsWith("jineng")));

            // The switch button hands control to the companion and waits 30 s.
            Assert.True(Shown("btnChange"));
            Click("UIGamePlayController.ChangeHero");
            Assert.Equal(("Trooper", "Player"), (tornado.tag, atlas.tag));
            Assert.Same(atlas, ui._Player);
            Assert.Same(atlas, ui.btnAttackObject.GetComponent<ButtonAttack>()._Player);
            Assert.False(ui.btnChange.GetComponent<UnityEngine.UI.Button>().enabled);
            Assert.Contains("timeChangeText: 30", Screen());

            // Each blow of the Devil's box kills a hero: Atlas first, then Tornado, who takes over.
            RunUntil(() => devil.redBox.enabled);
            Engine.Send(devil.redBox.GetComponent<EnemyRedBox>(), "OnTriggerEnter2D", atlas.GetComponent<Collider2D>());
            Assert.Equal("siwang_01", atlas.GetComponent<SkeletonAnimation>().AnimationName);
            Assert.Same(tornado, ui._Player);
            Assert.Equal("Player", tornado.tag);
            Assert.False(Shown("btnChange"));
            Assert.False(Shown("panelGameOver"));
            RunUntil(() => devil.redBox.enabled);
            Engine.Send(devil.redBox.GetComponent<EnemyRedBox>(), "OnTriggerEnter2D", tornado.GetComponent<Collider2D>());
            Run(2.1f);
            Assert.True(Shown("panelGameOver"));
            Assert.True(Shown("btnOkAndRestartLoseObject[1]"));
            Assert.Contains("goldGameOverText: 0", Screen());

            Click("UIGamePlayController.ButtonRestart");
            Run(2.2f);
            Assert.Equal("GamePlay", Scene);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void EnemiesTakeTheirRecipeStatsShootAndDieIntoGoldDiamondsAndItemsThatArePickedUp()
        {
            // One wave: the Archer (id 25, a boss that shoots) at enemy level 3.
            var ui = FightFrom(1, new[] { 3 }, OneWave(3, 25));
            var game = Host.Get<GameManager>();
            var tornado = Hero(ui, 3);
            RunUntil(() => Shown("bossWaringObject"), 3);
            RunUntil(() => ui.lstEnemy.Count == 1, 4);
            Run(0.02f);
            var archer = (Archer)Enemies(ui).Single();
            Assert.Equal((EnemyRecipe.Instance.getNakedHP(24, 3), EnemyRecipe.Instance.getNakedAtt(24, 3), EnemyRecipe.Instance.getNakedDef(24, 3)),
                (archer.healthNow, archer.damageEnemy, archer.armorEnemy));

            // At its attack the timeline's "EnemyBullet" event shoots; the bullet flies and hurts the hero
            // it touches.
            RunUntil(() => archer.isAttacking);
            SpineClock.RaiseEvent(archer.anim.state, "EnemyBullet");
            var bullet = Engine.Objects.SelectMany(Engine.Components).OfType<BulletControl>().Single();
            float x = bullet.transform.position.x;
            Run(0.1f);
            Assert.NotEqual(x, bullet.transform.position.x);
            float hp = tornado.healthNow;
            Engine.Send(bullet, "OnTriggerEnter2D", tornado.GetComponent<Collider2D>());
            Assert.True(tornado.healthNow < hp);
            Run(0.02f);
            Assert.True(bullet == null);

            // A bullet still flying when its shooter is gone hurts no one.
            SpineClock.RaiseEvent(archer.anim.state, "EnemyBullet");
            var late = Engine.Objects.SelectMany(Engine.Components).OfType<BulletControl>().Single();

            // Killed, it leaves the enemy list, drops its gold, diamonds and the item it was given, and
            // is gone when its death animation ends.
            archer.idItem = 5;
            Strike(tornado, "1000", archer);
            Assert.Empty(ui.lstEnemy);
            Run(1.1f);
            Assert.True(archer == null);
            hp = tornado.healthNow;
            Engine.Send(late, "OnTriggerEnter2D", tornado.GetComponent<Collider2D>());
            Assert.Equal(hp, tornado.healthNow);

            var (gold, diamonds) = PickUpDrops(tornado);
            Assert.True(gold > 0);
            Assert.Equal((gold, diamonds), (game.countGold, game.countDiamond));
            Assert.Equal((gold, diamonds), (ObscuredPrefs.GetInt("Gold"), ObscuredPrefs.GetInt("Diamond")));
            Assert.Equal(1, DataControl.Instance.NumberItem(5));
            Assert.Equal(new[] { 5 }, ui.lstItemRecived);
            Assert.Equal(1, DataControl.Instance.GetMission(5));
            Assert.Empty(Engine.Exceptions);
        }

        [Theory]
        [InlineData(0, 1, "Lava")]
        [InlineData(3, 3, "main_ui_nameTornado")]
        [InlineData(6, 5, "Atlas")]
        public void TutorialFightGoesFromItsTalkThroughItsWaveToTheWinAndBackToMain(int tut, int heroIndex, string heroName)
        {
            Fresh();
            ObscuredPrefs.SetInt("Tut", tut);
            Load("LoadingFirst");
            Load("Main");
            Run(2.2f);
            Assert.Equal("GamePlay", Scene);
            var ui = Host.Get<UIGamePlayController>();
            var tutGame = Host.Get<TutorialGameManager>();
            Assert.True(tutGame.enabled && !Host.Get<GameManager>().enabled);

            // The talk, tapped through; tutorial 1 then teaches the controls: left, right, attack, skill 1.
            for (int i = 0; i < (tut == 0 ? 4 : 3); i++)
            {
                Run(0.5f);
                Click("UIGamePlayController.ButtonTutClickOnScreen");
            }
            if (tut == 0)
            {
                ui.OnMove(new Vector2(-1, 0));
                ui.OnMove(new Vector2(1, 0));
                ui.End();
                Click("ButtonAttack.ButtonUp");
                Click("UIGamePlayController.ButtonSkill1");
                Assert.Equal(9, ui.countTut1);
            }
            RunUntil(() => ui.lstEnemy.Count > 0);
            Run(1.5f);
            var hero = Hero(ui, heroIndex);
            Assert.Contains("nameHeroText[0]: " + heroName, Screen());

            // The hero clears the wave; two coins and two diamonds dropped beside the enemies' own.
            Strike(hero, "1000", Enemies(ui));
            var game = Host.Get<GameManager>();
            foreach (var (prefab, amount) in new[] { (game.goldPrefabs, 30), (game.goldPrefabs, 12), (game.diamondPrefabs, 1), (game.diamondPrefabs, 1) })
            {
                var drop = Object.Instantiate(prefab, hero.transform.position, Quaternion.identity);
                if (drop.GetComponent<GoldControl>() is GoldControl coin) coin.enemyDropGold = amount;
                else drop.GetComponent<DiamondControl>().enemyDropDiamond = amount;
            }
            var (gold, diamonds) = PickUpDrops(hero);

            // The closing talk, then the win screen with the tutorial's counts.
            for (int i = 0; i < 3; i++) Click("UIGamePlayController.ButtonTutClickOnScreen");
            Assert.True(Shown("panelWin"));
            var screen = Screen();
            Assert.Contains("goldText: " + gold, screen);
            Assert.Contains("diamondText: " + diamonds, screen);
            Assert.Contains("expText: " + game.countExp, screen);   // every kill's, as the game's own count
            Assert.Equal(tutGame.LevelIndex + 1, ObscuredPrefs.GetInt("LevelGamePlay"));

            Click("UIGamePlayController.ButtonHome");
            Run(2.2f);
            Assert.Equal("Main", Scene);
            Assert.Equal(tut + 1, ObscuredPrefs.GetInt("Tut"));
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void ADodgedBlowMissesAndReflectHurtsTheAttackerThroughItsArmour()
        {
            var ui = FightFrom(1, new[] { 3 }, OneWave(1, 29));
            var tornado = Hero(ui, 3);
            RunUntil(() => ui.lstEnemy.Count == 1);
            Run(0.02f);
            var devil = (Devil)Enemies(ui).Single();
            var box = devil.redBox.GetComponent<EnemyRedBox>();

            tornado.neTranh = 1000000000;
            float hp = tornado.healthNow;
            RunUntil(() => devil.redBox.enabled);
            Engine.Send(box, "OnTriggerEnter2D", tornado.GetComponent<Collider2D>());
            Assert.Equal(hp, tornado.healthNow);
            Assert.NotNull(Host.Named("missPrefab(Clone)"));

            tornado.neTranh = 0;
            tornado.phanSatThuong = 500;
            float devilHp = devil.healthNow;
            RunUntil(() => devil.redBox.enabled);
            Engine.Send(box, "OnTriggerEnter2D", tornado.GetComponent<Collider2D>());
            Assert.True(tornado.healthNow < hp);
            float reflect = 500f * 500f / (500f + devil.armorEnemy);
            Assert.InRange(devilHp - devil.healthNow, (int)(0.9f * reflect), 2.2f * reflect + 1);
        }

        [Fact]
        public void SecondHitsMidTweenOrASwitchKeepTheHealthBarsTrueAndTheSamuraisBoxEndsWithItsThirdSwing()
        {
            // One wave: a Samurai (id 7) and the Archer (id 25) at enemy level 4.
            var ui = FightFrom(1, new[] { 3, 5 }, OneWave(4, 7, 25));
            var tornado = Hero(ui, 3);
            var atlas = Hero(ui, 5);
            RunUntil(() => ui.lstEnemy.Count == 2, 8);
            Run(0.02f);
            var samurai = Enemies(ui).OfType<Samurai>().Single();
            var archer = Enemies(ui).OfType<Archer>().Single();

            // Two blows of about a sixth of the Samurai's health each, the second mid-tween.
            float samuraiMax = samurai.healthNow;
            string scale = (samuraiMax / 6 * (tornado.DamageBasic + samurai.armorEnemy) / (tornado.DamageBasic * tornado.DamageBasic)).ToString(System.Globalization.CultureInfo.InvariantCulture);
            Strike(tornado, scale, samurai);
            Strike(tornado, scale, samurai);
            Run(1.1f);
            Assert.Equal(samurai.healthNow / samuraiMax, samurai.healthBarImage.fillAmount, 3);

            // The third swing's late box switches come after the swing has ended: the box stays off.
            RunUntil(() => samurai.anim.AnimationName == "gongji3", 90);
            RunUntil(() => !samurai.isAttacking);
            Run(0.2f);
            Assert.False(samurai.redBox.enabled);

            // Two shots land on the hero 0.1 s apart, while the bar still slides from the first.
            RunUntil(() => archer.isAttacking);
            void Shot(PlayerControl hero)
            {
                SpineClock.RaiseEvent(archer.anim.state, "EnemyBullet");
                Engine.Send(Engine.Objects.SelectMany(Engine.Components).OfType<BulletControl>().Last(), "OnTriggerEnter2D", hero.GetComponent<Collider2D>());
            }
            float heroMax = tornado.healthNow, atlasMax = atlas.healthNow;
            Shot(tornado);
            Run(0.1f);
            Shot(tornado);
            Run(0.6f);
            Assert.Equal(tornado.healthNow / heroMax, tornado.healthBarImage.fillAmount, 3);

            // A switch right after a shot: each bar shows its own hero once the tweens would be over.
            Shot(atlas);
            Run(0.6f);
            Shot(tornado);
            Click("UIGamePlayController.ChangeHero");
            Run(0.6f);
            Assert.Equal(atlas.healthNow / atlasMax, ui.healBarPlayer.fillAmount, 3);
            Assert.Equal(tornado.healthNow / heroMax, ui.healthBarTrooper.fillAmount, 3);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void AFullExpBarLevelsTheHeroUpAtItsNextGainThenExpCountsAgain()
        {
            var ui = FightFrom(1, new[] { 3 }, saved: () => DataControl.Instance.SetExp(2, (int)HeroRecipe.Instance.getMaxExpValue(2, 1)));
            var tornado = Hero(ui, 3);
            RunUntil(() => ui.lstEnemy.Count == 2, 8);
            Run(0.02f);
            var enemies = Enemies(ui);
            Strike(tornado, "1000", enemies[0]);
            Assert.Equal((2, 0), (DataControl.Instance.GetLevel(2), DataControl.Instance.GetExp(2)));
            Assert.Contains("lvPlayerText: 2", Screen());
            Strike(tornado, "1000", enemies[1]);
            Assert.Equal(12, DataControl.Instance.GetExp(2));
            Assert.Equal(2, DataControl.Instance.GetLevel(2));
        }
    }
}
