// The PvP part of the Main scene: the panels that TopControl and the PvP files load by Resources path
// (Dialogs/PvP/...), their rows, and the array sizes their fixed indices need; and the PvP part of
// the GamePlay scene: the heroes and opponents that PvPGameManager instantiates by hero id.
using System.Runtime.CompilerServices;

namespace ExampleHost
{
    static class PvPScene
    {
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
        }
    }
}
