using UnityEngine;

/// <summary>
/// One level as stored in Resources/Data/Stages/&lt;level&gt;: the map prefab (1-based), the
/// enemies' level, the drop row for levels above 60 (1-based) and the waves.
/// </summary>
[System.Serializable]
public class StageData{
	public int Map;
	public int EnemyLevel;
	public int EnemyDrop;
	public Stage[] Stage;
}

/// <summary>
/// One wave: 1-based enemy ids, 25 to 34 being bosses.
/// </summary>
[System.Serializable]
public class Stage{
	public int[] EnemyCollection;
}

/// <summary>
/// Skills, four rows a hero: the basic attack, then skills 1 to 3.
/// </summary>
[System.Serializable]
public class SkillTable{
	public SkillRow[] Skill;
}

[System.Serializable]
public class SkillRow{
	public float CD;
	public float Coefficient;
	public float Damage;
	public float DamageIndex;
	/// <summary>
	/// Hundredths of a unit.
	/// </summary>
	public float Distance;
	public float CostCoefficient;
}

/// <summary>
/// Enemies, row = enemy id - 1.
/// </summary>
[System.Serializable]
public class EnemyTable{
	public EnemyRow[] Npc;
}

[System.Serializable]
public class EnemyRow{
	public int HP;
	public int HPIndex;
	public int Att;
	public int AttIndex;
	public int Def;
	public int DefIndex;
	/// <summary>
	/// 1, 2 or 3: drop chance and experience tier.
	/// </summary>
	public int Strong;
	public float AttackWaiTime;
	public float Scale;
}

/// <summary>
/// Items, row = item id - 1.
/// </summary>
[System.Serializable]
public class ResourceTable{
	public ResourceRow[] Res;
}

[System.Serializable]
public class ResourceRow{
	public string Name;
	/// <summary>
	/// Max level of gear, or the experience an EXP item grants.
	/// </summary>
	public int Number;
	public int Property1;
	public int Property2;
	public float PropertyIndex1;
	public float PropertyIndex2;
	/// <summary>
	/// "Life", "Attack", "Armor", "Crit" or "" for none; the first one picks the gear's slot.
	/// </summary>
	public string PropertyType1;
	public string PropertyType2;
	public int Sell;
	public int CostCoefficient;
	/// <summary>
	/// Constants.ITEM_TYPE: 1 stacks, 2 gear with one stat, 3 gear with two.
	/// </summary>
	public int Type;
	/// <summary>
	/// Constants.ITEM_TYPE2 for items that can be used from the bag, else 0.
	/// </summary>
	public int Type2;
	/// <summary>
	/// Random properties rolled on new gear.
	/// </summary>
	public int RandomNum;
}

/// <summary>
/// Daily missions, row = mission id - 1. RewardItem 96 is gold, 97 diamonds, else an item id.
/// </summary>
[System.Serializable]
public class TaskTable{
	public TaskRow[] TaskData;
}

[System.Serializable]
public class TaskRow{
	public int ID;
	public int TaskValue;
	public int RewardItem;
	public int RewardNumber;
}

/// <summary>
/// Sign-in rewards, row = day - 1. In Res 99 is gold, 97 diamonds, else an item id; ResNum runs
/// beside it.
/// </summary>
[System.Serializable]
public class SignRewardTable{
	public SignRewardRow[] SignReward;
}

[System.Serializable]
public class SignRewardRow{
	public int ShowID;
	public int[] Res;
	public int[] ResNum;
}

/// <summary>
/// Share of HP to keep for one, two and three stars, row = level - 1.
/// </summary>
[System.Serializable]
public class StarTable{
	public StarRow[] Star;
}

[System.Serializable]
public class StarRow{
	public float star1;
	public float star2;
	public float star3;
}

/// <summary>
/// Drops per level: the ids shown on the map and the entries rolled before a fight.
/// </summary>
[System.Serializable]
public class StageDropTable{
	public StageDropRow[] Drop;
}

[System.Serializable]
public class StageDropRow{
	public int[] UIShow;
	public DropLibraryRow[] Library;
}

[System.Serializable]
public class DropLibraryRow{
	public int ID;
	public int Min;
	public int Max;
	/// <summary>
	/// Percent for each of the Max tries.
	/// </summary>
	public int Chance;
}
