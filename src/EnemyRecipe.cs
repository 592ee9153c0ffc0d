/*
 * Computes enemy stats and kill rewards from the per-enemy rows in
 * DataControl.Instance._dataEnemy.Npc, indexed directly by id. A single instance is published
 * through Instance in Awake. The reward methods branch on the row's Strong value: 2 and 3 raise
 * the gold range, the drop chance and the experience, and only 3 can drop diamonds. Gold and
 * diamond methods call Random, so each call makes a fresh roll.
 */
using UnityEngine;

public class EnemyRecipe : MonoBehaviour {

	public static EnemyRecipe Instance { get; set; }

	/// <summary>
	/// The first instance to wake becomes Instance; any later copy destroys its own GameObject, so
	/// Instance keeps pointing at the first.
	/// </summary>
	void Awake(){
		if (Instance == null) {
			Instance = this;
		} else {
			Destroy(gameObject);
		}
	}


	public float getNakedHP(int id, int level){
		// HP grows by HPIndex times 8 per level: HP 100, HPIndex 2, level 5 gives 100 + 80 = 180.
		return DataControl.Instance._dataEnemy.Npc[id].HP + DataControl.Instance._dataEnemy.Npc[id].HPIndex*level*8;
	}

	public float getNakedAtt(int id, int level){
		// Base attack is cut to 20% and AttIndex counts three times per level: Att 50, AttIndex 2,
		// level 5 gives 10 + 30 = 40.
		return DataControl.Instance._dataEnemy.Npc[id].Att*0.2f + DataControl.Instance._dataEnemy.Npc[id].AttIndex*level*3;
	}

	public float getNakedDef(int id, int level){
		return DataControl.Instance._dataEnemy.Npc[id].Def + DataControl.Instance._dataEnemy.Npc[id].DefIndex*level;
	}

	public float getNakedCrit(int id, int level){
		return 1;
	}

	public float getAttackWaiTime(int id, int level){
		return DataControl.Instance._dataEnemy.Npc[id].AttackWaiTime;
	}

	public int getNpcDropGoldNum(int id, int level){
		// This calls getNpcDropGold again, so it uses a new roll and can return 0. Level must be
		// nonzero because it is a divisor. Level 5, multiplier 4 gives 80 / 60 = 1 after integer
		// division.
		return getNpcDropGold(id, level) / (12*level);
	}

	public int getNpcDropGold(int id, int level){
		int gold = 0;

		int minMultiplier, maxMultiplier;
		// The roll is 0 to 99 and gold drops when roll < dropChance, so 30 means a 30% chance and
		// 100 means every kill.
		int roll = Random.Range(0, 100);
		int dropChance = 30;
		minMultiplier = 3;
		maxMultiplier = 5;
		if(DataControl.Instance._dataEnemy.Npc[id].Strong == 2){
			maxMultiplier = 6;
			minMultiplier = 4;
			dropChance = 50;
		}else if(DataControl.Instance._dataEnemy.Npc[id].Strong == 3){
			maxMultiplier = 8;
			minMultiplier = 6;
			dropChance = 100;
		}

		// The integer Random.Range excludes its upper bound, so maxMultiplier is one past the largest
		// multiplier.
		int multiplier = Random.Range(minMultiplier, maxMultiplier); 
		if(roll < dropChance){
			// Level 5 with multiplier 4 gives (10 + 10) * 4 = 80 gold.
			gold = (10+2*level)*multiplier;
		}

		return gold;
	}

	public int getNpcDropDiamond(int id, int level){
		int dimond = 0;
		
		if(DataControl.Instance._dataEnemy.Npc[id].Strong == 3){
			// The integer Random.Range excludes 2, so a Strong 3 enemy gives 0 or 1 diamond.
			dimond = Random.Range(0, 2);
		}
		
		return dimond;
	}

	public float getNpcDropExp(int id, int level){

		int exp = 1;
		if(DataControl.Instance._dataEnemy.Npc[id].Strong == 2){
			exp = 2;
		}else if (DataControl.Instance._dataEnemy.Npc[id].Strong == 3){
			exp = 4;
		}

		// Level 5 and Strong 3 give (10 + 10) * 4 = 80 experience.
		return (10+2*level) * exp;
	}

	public float getSpineScale(int id){
		return DataControl.Instance._dataEnemy.Npc[id].Scale;
	}
}
