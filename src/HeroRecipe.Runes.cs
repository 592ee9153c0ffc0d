/*
 * Rune bonuses are linear in rune level. Level 3 gives 156 attack, 39 defence, 615 HP and 9 crit.
 */
using UnityEngine;

public partial class HeroRecipe : MonoBehaviour {

	public int RuneAttValue(int level){
		return level * 52;
	}

	public int RuneDefValue(int level){
		return level * 13;
	}
	
	public int RuneHPValue(int level){
		return level * 205;
	}
	
	public int RuneCritValue(int level){
		return level * 3;
	}

	public int RuneNeedDebris(int runeType, int level){
		int needDebris = 0;
		
		// Types 0 to 3 share the formula 3 + 3 * level, so level 2 needs 9. Any other type returns
		// 0.
		if(runeType == 0){
			needDebris = 3 + 3*level;
		}else if(runeType == 1){
			needDebris = 3 + 3*level;
		}else if(runeType == 2){
			needDebris = 3 + 3*level;
		}else if(runeType == 3){
			needDebris = 3 + 3*level;
		}
		
		return needDebris;
	}

}
