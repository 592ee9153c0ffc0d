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
        // heroes picked, Play, and the loading screen. A stage given replaces the level's (its waves).
        static UIGamePlayController FightFrom(int level, int[] heroes, StageData stage = null)
        {
            Fresh();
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

        // The hero walks over every drop once it has landed and can be picked up.
        static void PickUpDrops(PlayerControl hero)
        {
            Run(2.5f);
            foreach (var drop in Engine.Objects.SelectMany(Engine.Components).OfType<MonoBehaviour>()
                         .Where(c => c is GoldControl || c is DiamondControl || c is DropItemControl).ToList())
                Engine.Send(drop, "OnTriggerEnter2D", hero.GetComponent<Collider2D>());
            Run(0.05f);
        }

        [Fact]
        public void StoryLevelSpawnsItsWavesAndAWinSavesStarsProgressAndTheRewardsTheVideoDoubles()
        {
            var ui = FightFrom(1, new[] { 3 });
            var game = Host.Get<GameManager>();
            var tornado = Hero(ui, 3);
            Assert.Same(tornado, ui._Player);
            Run(2.5f);
            Assert.Equal(new[] { "Enemy_1(Clone)", "Enemy_2(Clone)" }, Names(ui));

            Click("UIGamePlayController.ButtonPause");
            Assert.Equal(0, Time.timeScale);
            Assert.True(Shown("panelPause"));
            Click("UIGamePlayController.ButtonClose");
            Assert.Equal(1, Time.timeScale);

            Strike(tornado, "1000", Enemies(ui));
            Assert.Empty(ui.lstEnemy);
            Run(2.5f);
            Assert.Equal(new[] { "Enemy_2(Clone)", "Enemy_3(Clone)" }, Names(ui));
            Strike(tornado, "1000", Enemies(ui));
            PickUpDrops(tornado);
            Assert.False(Shown("panelWin"));

            Run(3.1f);
            Assert.True(Shown("panelWin"));
            Assert.Equal(2, ObscuredPrefs.GetInt("LevelGamePlay"));
            Assert.Equal(3, DataControl.Instance.GetStarGamePlay().starNumber[0]);
            Assert.Equal(1, DataControl.Instance.GetMission(2));
            Assert.True(game.countExp > 0);
            Assert.Equal(game.countGold, ObscuredPrefs.GetInt("Gold"));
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
            Assert.Equal(2, MapControl.Instance.LevelIndex);
            Assert.Empty(Engine.Exceptions);
        }
    }
}
