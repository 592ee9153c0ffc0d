/*
 * Serializable hero rows. HeroData wraps the array that HeroRecipe indexes by hero id, and each
 * row holds base stats plus the per-level Index growth for each stat.
 */
using UnityEngine;

[System.Serializable]
public class HeroData{
	public hero[] Hero;
}

[System.Serializable]
public  class hero{
	public int ID;
	public string Name;
	public int HP;
	public int HPIndex;
	public int Att;
	public int AttIndex;
	public int Def;
	public int DefIndex;
	public int Crit;
	public int CritIndex;
	public int[] AttackCollection;
	public int[] SpinefileID;
	public float Scale;
	public int initState;
	public int HeadState;
}
