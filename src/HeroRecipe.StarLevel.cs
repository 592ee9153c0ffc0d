/*
 * Rates a finished level from 0 to 3 stars by the ratio of remaining to max HP. The thresholds
 * come from DataControl.Instance._starData.Star, read at the one-based idLevel.
 */
using UnityEngine;


public partial class HeroRecipe : MonoBehaviour {

	public int getStarLevel(int idLevel, float maxHp, float curHp){
		float star3 = DataControl.Instance._starData.Star[idLevel-1].star3;
		float star2 = DataControl.Instance._starData.Star[idLevel-1].star2;
		float star1 = DataControl.Instance._starData.Star[idLevel-1].star1;

		int starLv = 0;
		// Tiers are checked from 3 down with a strict greater-than, so a ratio equal to a
		// threshold falls to the lower tier. With thresholds 0.7, 0.4 and 0.1, a ratio of 0.5
		// gives 2 stars.
		if(curHp/maxHp > star3){
			starLv = 3;
		}else if(curHp/maxHp > star2){
			starLv = 2;
		}else if(curHp/maxHp > star1){
			starLv = 1;
		}

		return starLv;
	}
}
