/*
 * Rewards grow with hero level and the fraction of maxHP lost. At full health they are 10000 gold
 * and 10 diamonds; level 4 at half health gives 15000 gold.
 */
using UnityEngine;

public partial class HeroRecipe : MonoBehaviour {

	public int getGoldDrop(int levelHero, float maxHP, float curHP){
		return (int)(10000 + levelHero*2500*((maxHP-curHP)/maxHP));
	}

	public int getDiamondDrop(int levelHero, float maxHP, float curHP){
		return (int)(10 + levelHero*2*((maxHP-curHP)/maxHP));
	}
}
