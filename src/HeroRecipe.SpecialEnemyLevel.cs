/*
 * The special enemy level is three times the hero level, so hero level 7 gives 21.
 */
using UnityEngine;

public partial class HeroRecipe : MonoBehaviour {

	public int getSpecialEnemyLevel(int levelHero){
		return levelHero * 3;
	}
}
