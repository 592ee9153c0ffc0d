/*
 * Serializable per-hero progress. HeroInfo holds an Info array that HeroRecipe reads by hero id
 * for level and star. Each Info stores the level, star, experience and three skill levels.
 */
using UnityEngine;

[System.Serializable]
public class HeroInfo{
	public Info[] lstInfo;

	public HeroInfo(){}
	public HeroInfo(Info[] _lstInfo){
		lstInfo = _lstInfo;
	}
}
[System.Serializable]
public class Info{
	public int level;
	public int star;
	public int exp;
	public int levelSkill1;
	public int levelSkill2;
	public int levelSkill3;

	public Info(int _level, int _star, int _exp, int _levelSkill1, int _levelSkill2, int _levelSkill3){
		level = _level;
		star = _star;
		exp = _exp;
		levelSkill1 = _levelSkill1;
		levelSkill2 = _levelSkill2;
		levelSkill3 = _levelSkill3;
	}
}
