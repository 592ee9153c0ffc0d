// The PvP part of the Main scene: the panels that TopControl and the PvP files load by Resources path
// (Dialogs/PvP/...), their rows, and the array sizes their fixed indices need; and the PvP part of
// the GamePlay scene: the heroes and opponents that PvPGameManager instantiates by hero id.
using System;
using System.Runtime.CompilerServices;
using Spine.Unity;
using UnityEngine;

namespace ExampleHost
{
    static class PvPScene
    {
        // By hero id 0..4 (Index 1..5): the player's heroes (as in GameManager._hero) and the opponent's.
        static readonly Type[] heroes = { typeof(Lava), typeof(Tsunami), typeof(Tornado), typeof(Cliff), typeof(Atils) };
        static readonly Type[] rivals = { typeof(Lava_PvP), typeof(Tsunami_PvP), typeof(Tornado_PvP), typeof(Cliff_PvP), typeof(Atlas_PvP) };

        [ModuleInitializer]
        internal static void Register()
        {
            // Entry (1 vs 1 or 2 vs 2, with the register dialog) and each mode's panels.
            Host.Prefab("Dialogs/PvP/PanelSelectPvP", typeof(PvPManager));
            Host.Prefab("Dialogs/PvP/PanelSelectEnemy_PvP_Mode_1", typeof(PvPSelectEnemy_Mode_1));
            Host.Prefab("Dialogs/PvP/PanelSelectEnemy_PvP_Mode_2", typeof(PvPSelectEnemy_Mode_2));
            Host.Prefab("Dialogs/PvP/PanelSelectHero_PvP_Mode_1", typeof(PvPSelectHero_Mode_1));
            Host.Prefab("Dialogs/PvP/PanelSelectHero_PvP_Mode_2", typeof(PvPSelectHero_Mode_2));
            Host.Prefab("Dialogs/PvP/PanelLeaderboard_Mode_1", typeof(PvPLeaderboard_Mode_1));
            Host.Prefab("Dialogs/PvP/PanelLeaderboard_Mode_2", typeof(PvPLeaderbroad_Mode_2));
            Host.Prefab("Dialogs/PvP/PanelHistory_Mode_1", typeof(PvPHistory_Mode_1));
            Host.Prefab("Dialogs/PvP/PanelHistory_Mode_2", typeof(PvPHistory_Mode_2));
            Host.Prefab("Dialogs/PvP/PanelReward_Mode_1", typeof(PvPReward_Mode_1));
            Host.Prefab("Dialogs/PvP/PanelReward_Mode_2", typeof(PvPReward_Mode_2));
            // As the panels are saved: the register form, the loading overlays, the energy dialog, the
            // flags (until downloaded) and the claim button wait hidden.
            Host.PrefabSetups["Dialogs/PvP/PanelSelectPvP"] = go => Hide(go.GetComponent<PvPManager>().panelRegister, go.GetComponent<PvPManager>().loadingObject);
            Host.PrefabSetups["Dialogs/PvP/PanelSelectEnemy_PvP_Mode_1"] = go =>
            {
                var panel = go.GetComponent<PvPSelectEnemy_Mode_1>();
                Hide(panel.loadingTemp, panel.dialogBuyEnergy);
                foreach (var flag in panel.flag) Hide(flag.gameObject);
            };
            Host.PrefabSetups["Dialogs/PvP/PanelSelectEnemy_PvP_Mode_2"] = go =>
            {
                var panel = go.GetComponent<PvPSelectEnemy_Mode_2>();
                Hide(panel.loadingTemp, panel.dialogBuyEnergy);
                foreach (var flag in panel.flagImage) Hide(flag.gameObject);
            };
            Host.PrefabSetups["Dialogs/PvP/PanelReward_Mode_1"] = go => Hide(go.GetComponent<PvPReward_Mode_1>().buttonReceiveReward);
            Host.PrefabSetups["Dialogs/PvP/PanelReward_Mode_2"] = go => Hide(go.GetComponent<PvPReward_Mode_2>().buttonReceiveReward);
            // The rows.
            Host.PrefabField("PvPLeaderboard_Mode_1.topRankPrefabs", typeof(TopRank));
            Host.PrefabField("PvPLeaderbroad_Mode_2.topRankPrefabs", typeof(TopRankMode2));
            Host.PrefabField("PvPHistory_Mode_1.frameHistoryPrefab", typeof(FrameHistory));
            Host.PrefabField("PvPHistory_Mode_2.frameHistoryPrefab", typeof(FrameHistoryMode2));

            // Mode 2 shows 3 opponents of 2 heroes each.
            foreach (var field in new[] { "slectedHeroObject", "anim", "powerUserText" })
                Host.Sizes["PvPSelectEnemy_Mode_2." + field] = 6;
            foreach (var field in new[] { "btnSelectEnemy", "nameUserText", "flagImage", "rankUserText" })
                Host.Sizes["PvPSelectEnemy_Mode_2." + field] = 3;
            Host.Sizes["PvPLeaderbroad_Mode_2.powerText"] = 2;
            Host.Sizes["TopRankMode2.powerText"] = 2;
            // A history row: two sides (mode 2: two heroes a side); result sprites lose / win.
            foreach (var field in new[] { "anim", "flag", "userNameText", "powerText", "rankText", "sprResult" })
                Host.Sizes["FrameHistory." + field] = 2;
            foreach (var field in new[] { "flag", "userNameText", "rankText", "sprResult" })
                Host.Sizes["FrameHistoryMode2." + field] = 2;
            Host.Sizes["FrameHistoryMode2.anim"] = 4;
            Host.Sizes["FrameHistoryMode2.powerText"] = 4;
            // Reward icons: gold, diamond.
            Host.Sizes["PvPReward_Mode_1.sprIcon"] = 2;
            Host.Sizes["PvPReward_Mode_2.sprIcon"] = 2;

            // GamePlay (PvPGameManager stands on the scene, disabled until UIGamePlayController.LoadPvP):
            // each side's heroes by hero id; an opponent is an "Enemy" to the player's hit boxes, and its
            // own hit boxes look for the player's heroes.
            for (int i = 0; i < heroes.Length; i++)
            {
                int index = i + 1;
                Host.PrefabField("PvPGameManager.heroPrefabs[" + i + "]", heroes[i], typeof(SkeletonAnimation), typeof(BoxCollider2D));
                Host.PrefabSetups["PvPGameManager.heroPrefabs[" + i + "]"] = go => go.GetComponent<PlayerControl>().Index = index;
                Host.PrefabField("PvPGameManager.enemyPrefabs[" + i + "]", rivals[i], typeof(SkeletonAnimation), typeof(BoxCollider2D));
                Host.PrefabSetups["PvPGameManager.enemyPrefabs[" + i + "]"] = go =>
                {
                    go.tag = "Enemy";
                    var rival = go.GetComponent<PvPPlayerControl>();
                    rival.Index = index;
                    rival.redBox.GetComponent<PlayerRedBox>().isEnemyPvP = true;
                    rival.beHitBox.GetComponent<PlayerHitTypeBox>().isEnemyPvP = true;
                };
            }
            Host.Parts["PvPPlayerControl.redBox"] = new[] { typeof(BoxCollider2D), typeof(PlayerRedBox) };
            Host.Parts["PvPPlayerControl.beHitBox"] = new[] { typeof(BoxCollider2D), typeof(PlayerHitTypeBox) };
            Host.PrefabField("PvPPlayerControl.flyHealth", typeof(TextMesh), typeof(MeshRenderer));
            // The end buttons: the win screen shows [3], the lose screen [2].
            Host.Sizes["PvPGameManager.buttonWinObject"] = 4;
            Host.Sizes["PvPGameManager.buttonLoseObject"] = 3;
        }

        static void Hide(params GameObject[] objects)
        {
            foreach (var go in objects) go.SetActive(false);
        }
    }
}
