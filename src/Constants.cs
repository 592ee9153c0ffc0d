/// <summary>
/// Names and numbers shared by the bag and hero panels.
/// </summary>
public static class Constants{
	public const string LIFE = "Life";
	public const string ATTACK = "Attack";
	public const string ARMOR = "Armor";
	public const string CRIT = "Crit";

	public const string ITEM_NAME = "ItemInfo/item_name_";
	public const string IS_RATE = "Rate";

	/// <summary>
	/// Tutorial step of the bag.
	/// </summary>
	public const int TUT_BAG = 1;

	public const int HERO_NUMBER = 5;
	/// <summary>
	/// Equipment slots of a hero: Life, Attack, Armor, Crit.
	/// </summary>
	public const int SLOT_ARRAY_LENGTH = 4;
	public const int HERO_INFO_INDEX_ARRAY_LENGTH = 4;
	public const int MAX_VALUE_STAR_HERO = 5;
	/// <summary>
	/// Items in one row of the bag grid, and the height of a row.
	/// </summary>
	public const int MAX_ITEM_ROW_BAG = 5;
	public const float HEIGHT_CONTAINER_BAG = 150f;

	/// <summary>
	/// Item id of hero 0's fragment; the other heroes' follow.
	/// </summary>
	public const int STAR = 109;

	public enum HERO{
		BARBARIAN = 0,
		PALADIN = 1,
		MAGE = 2,
		ROGUE = 3,
		GRANPAS = 4
	}

	public enum UNLOCK_HERO{
		LOCKED = 0,
		UNLOCKED = 1
	}

	public enum SKILL{
		ACTIVE_SKILL = 1,
		PASSIVE_SKILL1 = 2,
		PASSIVE_SKILL2 = 3
	}

	/// <summary>
	/// Indices into HeroRecipe.SumValueIndexHero, which holds HP, attack, defence and crit.
	/// </summary>
	public enum HERO_INFO_INDEX{
		HEALTH_INDEX = 0,
		DAMAGE_INDEX = 1,
		ATTACKSPEED_INDEX = 2,
		LEVELRUNE_INDEX = 3
	}

	public enum ITEM_BAG_INFO_INDEX{
		HEALTH_INDEX = 0,
		DAMAGE_INDEX = 1,
		ARMOR_INDEX = 2,
		CRIT_INDEX = 3
	}

	/// <summary>
	/// Also the slot index of each kind of gear.
	/// </summary>
	public enum ITEM_INFO{
		HEALTH_INDEX = 0,
		DAMAGE_INDEX = 1,
		ARMOR_INDEX = 2,
		CRIT_INDEX = 3
	}

	public enum RANDOM_PROPERTY_ITEM{
		RANDOM_PROPERTY1 = 0,
		RANDOM_PROPERTY2 = 1,
		RANDOM_PROPERTY3 = 2,
		RANDOM_PROPERTY4 = 3,
		RANDOM_PROPERTY5 = 4,
		RANDOM_PROPERTY6 = 5
	}

	public enum ITEM_TYPE{
		TYPE1 = 1,
		TYPE2 = 2,
		TYPE3 = 3
	}

	/// <summary>
	/// What a stackable item does when used from the bag (ResourceRow.Type2).
	/// </summary>
	public enum ITEM_TYPE2{
		EXP_ITEM = 1,
		UPGRATE_RUNE = 2,
		UPGRATE_STAR = 3
	}

	public enum IS_RATED{
		NOT_RATED = 0,
		RATED = 1
	}
}
