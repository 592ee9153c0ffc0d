using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The heroes a player fights with in PvP (0-based hero ids), with their level and power: one for
/// mode 1 and two for mode 2. Travels to the server as JSON.
/// </summary>
[System.Serializable]
public class PvPData{
	public int heroIDPickMode1;
	public int levelHeroPickMode1;
	public int powerHeroPickMode1;
	public int[] heroIDPickMode2;
	public int[] levelHeroPickMode2;
	public int[] powerHeroPickMode2;
}

/// <summary>
/// The server's record of the player (PVPMode.php?GetUser). pvpData holds PvPData as JSON.
/// </summary>
[System.Serializable]
public class GetUserPvP{
	public int isBlock;
	public string pvpData;
	public int rankMode1;
	public int rankMode2;
	public int energy;
	public int rankRewardMode1;
	public int rankRewardMode2;
	public int isRewardMode1;
	public int isRewardMode2;
	public string country;
}

/// <summary>
/// The opponents the server offers (PVPMode.php?GetCompetitor).
/// </summary>
[System.Serializable]
public class GetEnemy_PvP{
	public Competitor[] listCompetitor;
}

/// <summary>
/// One opponent; itemData, runeData, skillData and pvpData hold HeroSlots, RuneData, HeroInfo and
/// PvPData as JSON.
/// </summary>
[System.Serializable]
public class Competitor{
	public string userName;
	public string country;
	public int rankMode1;
	public int rankMode2;
	public string itemData;
	public string runeData;
	public string skillData;
	public string pvpData;
}

/// <summary>
/// The leaderboard of either mode.
/// </summary>
[System.Serializable]
public class TopRank_Mode1{
	public TopRankEntry[] topRank;
}

[System.Serializable]
public class TopRankEntry{
	public string userName;
	public string country;
	public string pvpData;
}

/// <summary>
/// The battle history of either mode.
/// </summary>
[System.Serializable]
public class History_Mode_1{
	public List<H_Mode_1> history;

	public History_Mode_1(List<H_Mode_1> history){
		this.history = history;
	}
}

[System.Serializable]
public class H_Mode_1{
	public int idBattle;
	public string idComperit;
	public string nameComperit;
	public int rankComperit;
	public int userRank;
	public string skillData;
	public string pvpData;
	public string comSkillData;
	public string comPvpData;
	public string countryComperit;
	public int victory;
	public int isAttack;

	public H_Mode_1(int idBattle, string idComperit, string nameComperit, int rankComperit, int userRank,
	                string skillData, string pvpData, string comSkillData, string comPvpData,
	                string countryComperit, int victory, int isAttack){
		this.idBattle = idBattle;
		this.idComperit = idComperit;
		this.nameComperit = nameComperit;
		this.rankComperit = rankComperit;
		this.userRank = userRank;
		this.skillData = skillData;
		this.pvpData = pvpData;
		this.comSkillData = comSkillData;
		this.comPvpData = comPvpData;
		this.countryComperit = countryComperit;
		this.victory = victory;
		this.isAttack = isAttack;
	}
}

/// <summary>
/// The geo look-up's reply: the player's country, its flag image and time zone.
/// </summary>
[System.Serializable]
public class TimeServer{
	public string country_code;
	public TimeServerLocation location;
	public TimeServerTimeZone time_zone;
}

[System.Serializable]
public class TimeServerLocation{
	public string country_flag;
}

[System.Serializable]
public class TimeServerTimeZone{
	public string id;
}
