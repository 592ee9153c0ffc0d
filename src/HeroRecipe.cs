/*
 * A singleton that combines hero data into stats, with other parts of the partial class adding
 * item, rune and star rules. SumValueIndexHero adds equipped item stats, the base stats scaled by
 * level and star, and rune bonuses into [HP, Att, Def, Crit]. The rest covers fight value, skill
 * damage, a randomized damage roll with critical hits, skill range, star-upgrade costs, and skill
 * data reached through GetIdSkill's mapping from a hero's skill 1 to 3 onto a skill table row.
 */
using UnityEngine;

public partial class HeroRecipe : MonoBehaviour {

	public static HeroRecipe Instance { get; set; }

	void Awake(){
		if (Instance == null) {
			Instance = this;
		} else {
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Every array uses the order [HP, Att, Def, Crit], and rune levels 0 to 3 are read in that
	/// same order. The rune bonus comes from GetRune with no hero id, so it does not vary with
	/// idHero.
	/// </summary>
	public int[] SumValueIndexHero(int idHero){
		HeroInfo myInfo = DataControl.Instance.GetObjectHeroInfo();
		int[] sumValue = new int[4];

		int[] valueIndexItem = new int[4];
		valueIndexItem = GetValueIndexItem(idHero);

		int level = myInfo.lstInfo[idHero].level;
		int star = myInfo.lstInfo[idHero].star;
		int[] valueNakedHero = new int[4];
		// The cast truncates each float stat toward zero.
		valueNakedHero[0] = (int)getNakedHP(idHero, level, star);
		valueNakedHero[1] = (int)getNakedAtt(idHero, level, star);
		valueNakedHero[2] = (int)getNakedDef(idHero, level, star);
		valueNakedHero[3] = (int)getNakedCrit(idHero, level, star);

		int[] valueRune = new int[4];
		RuneData myRuneData = DataControl.Instance.GetRune();
		valueRune[0] = RuneHPValue(myRuneData.level[0]);
		valueRune[1] = RuneAttValue(myRuneData.level[1]);
		valueRune[2] = RuneDefValue(myRuneData.level[2]);
		valueRune[3] = RuneCritValue(myRuneData.level[3]);

		for(int i=0; i<sumValue.Length; i++){
			sumValue[i] = valueIndexItem[i] + valueNakedHero[i] + valueRune[i];
		}

		return sumValue;
	}

	/// <summary>
	/// Uses star - 1 and leaves out runes. A hero at star 2 is scaled by 1 + 0.6 * 1 = 1.6.
	/// </summary>
	public int[] SumValueIndexHeroUpgrateStar(int idHero){
		HeroInfo myInfo = DataControl.Instance.GetObjectHeroInfo();
		int[] sumValue = new int[4];
		int[] valueIndexItem = new int[4];
		valueIndexItem = GetValueIndexItem(idHero);
		int level = myInfo.lstInfo[idHero].level;
		int star = myInfo.lstInfo[idHero].star;
		star--;
		int[] valueNakedHero = new int[4];
		valueNakedHero[0] = (int)getNakedHP(idHero, level, star);
		valueNakedHero[1] = (int)getNakedAtt(idHero, level, star);
		valueNakedHero[2] = (int)getNakedDef(idHero, level, star);
		valueNakedHero[3] = (int)getNakedCrit(idHero, level, star);


		sumValue[0] = valueIndexItem[0] + valueNakedHero[0];
		sumValue[1] = valueIndexItem[1] + valueNakedHero[1];
		sumValue[2] = valueIndexItem[2] + valueNakedHero[2];
		sumValue[3] = valueIndexItem[3] + valueNakedHero[3];
		
		return sumValue;
	}


	/// <summary>
	/// Sums the four flat stats over every slot the hero has.
	/// </summary>
	private int[] GetValueIndexItem(int idHero){
		//Get Slot of Hero
		HeroSlots myHeroSlot = DataControl.Instance.GetHeroSlotObject();
		
		int[] valueIndexItem = new int[4];

		for(int i=0; i<myHeroSlot.lstItemSlots[idHero].lstSlot.Length; i++){
			valueIndexItem[0] += myHeroSlot.lstItemSlots[idHero].lstSlot[i].healthItem;
			valueIndexItem[1] += myHeroSlot.lstItemSlots[idHero].lstSlot[i].damageItem;
			valueIndexItem[2] += myHeroSlot.lstItemSlots[idHero].lstSlot[i].armorItem;
			valueIndexItem[3] += myHeroSlot.lstItemSlots[idHero].lstSlot[i].critItem;
		}
		return valueIndexItem;
	}
	
	//Recipe for Hero
	public float getFightValue(int atk, int def, int hp, int crit, int skillLevel){
		// Atk 100, def 50, hp 1000, crit 20 and skill level 3 give 1000 + 400 + 1000 + 200 + 300 =
		// 2900.
		return atk*10 + def*8 + hp + crit*10 + skillLevel*100;
	}
	
	public float getNakedHP(int id, int level, int star){
		// HP 500, HPIndex 20, level 10 and star 2 give 700 * 2.2 = 1540. The other naked stats
		// follow the same pattern.
		return (DataControl.Instance._dataHero.Hero[id].HP + DataControl.Instance._dataHero.Hero[id].HPIndex*level) * (1+0.6f*star);
	}
	public float getNakedAtt(int id, int level, int star){
		return (DataControl.Instance._dataHero.Hero[id].Att + DataControl.Instance._dataHero.Hero[id].AttIndex*level) * (1+0.6f*star);
	}
	public float getNakedDef(int id, int level, int star){
		return (DataControl.Instance._dataHero.Hero[id].Def + DataControl.Instance._dataHero.Hero[id].DefIndex*level) * (1+0.6f*star);
	}
	public float getNakedCrit(int id, int level, int star){
		return (DataControl.Instance._dataHero.Hero[id].Crit + DataControl.Instance._dataHero.Hero[id].CritIndex*level) * (1+0.6f*star);
	}
	public float getMaxExpValue(int id, int level){
		// id does not enter the formula. Level 2 gives 8 + 40 + 200 + 200 = 448.
		return level*level*level + level*level*10 + 100*level + 200;
	}

	public float getSkillDamage(int id, float atk, int skillLevel){
		//Id skill
		float coefficient = DataControl.Instance._dataSkill.Skill[id].Coefficient;
		float damage = DataControl.Instance._dataSkill.Skill[id].Damage;
		float damageIndex = DataControl.Instance._dataSkill.Skill[id].DamageIndex;

		return atk*coefficient + damage + skillLevel*damageIndex;
	}

	//Cong thuc tinh dame
	public float[] GameDamageCalculationFormula(float skillDamage, float atk, float crit, float def, float damagescale){
		float[] sent = new float[2];
		int attCrit = getAttackCrit(crit);
		// The integer Random.Range yields 900 to 1099, a factor of 0.9 to 1.099. Skill damage 200
		// with atk and def both 100 gives about 90 to 110 before crit and scale.
		float damaged = skillDamage*atk/(atk+def) * damagescale * attCrit * Random.Range(900, 1100) * 0.001f;

		sent[0] = damaged;
		// Index 1 holds the crit multiplier, 1 or 2, so a caller can tell whether the hit was
		// critical.
		sent[1] = attCrit;
		return sent;
	}

	private int getAttackCrit(float crit){
		// The roll is 0 to 99 and is compared with <= against crit / 10. Crit 100 succeeds on 11
		// of 100 rolls, and crit 0 still succeeds on a roll of 0.
		if(Random.Range(0, 100) <= crit / 10.0f){
			return 2;
		}else{
			return 1;
		}
	}

	/// <summary>
	/// Ids up to 60 get 1, ids 61 to 100 get 0.84, and ids above 100 get 0.70.
	/// </summary>
	private float GetTrueScale(int id){
		float scale = 0.0f;
		if(id <= 60){
			scale = 1;
		}else if(id > 100){
			scale = 0.70f;
		}else {
			scale = 0.84f;
		}
		return scale;
	}

	public float getSkillDistance(int id){
		// Distance 500 for id 70 gives 500 * 0.84 / 100 = 4.2.
		return DataControl.Instance._dataSkill.Skill[id].Distance * GetTrueScale(id)/100.0f;
	}

	public int[] getHeroStarLevelUp(int idHero, int levelHero, int levelStar){
		int[] sent = new int[2];
		// Index 0 for stars 1 to 5 is 5, 20, 40, 65 and 95. Index 1 is set only for stars 1 to 5
		// and stays 0 otherwise. idHero and levelHero are not used.
		sent[0] = 5 + (levelStar-1)*15 + ((levelStar-1)*(levelStar-2)*5/2);
		if(levelStar == 1){
			sent[1] = 0;
		}else if(levelStar == 2){
			sent[1] = 5;
		}else if(levelStar == 3){
			sent[1] = 20;
		}else if(levelStar == 4){
			sent[1] = 30;
		}else if(levelStar == 5){
			sent[1] = 55;
		}

		
		return sent;
	}

	public int getPercentSkill(int idHero, int idSkill){
		int skillTableId = GetIdSkill(idHero, idSkill);
		// The coefficient is shown as a truncated percentage, so 1.25 becomes 125.
		return (int)(DataControl.Instance._dataSkill.Skill[skillTableId].Coefficient * 100.0f);
	}

	public int getDameSkill(int idHero, int idSkill){
		int levelSkill = DataControl.Instance.GetLevelSkill(idHero, idSkill);
		int skillTableId = GetIdSkill(idHero, idSkill);
		return (int)(DataControl.Instance._dataSkill.Skill[skillTableId].Damage + DataControl.Instance._dataSkill.Skill[skillTableId].DamageIndex*levelSkill);
	}

	public int getSkillCost(int idHero, int idSkill){
		int levelSkill = DataControl.Instance.GetLevelSkill(idHero, idSkill);
		idSkill = GetIdSkill(idHero, idSkill);
		// Level 3 with CostCoefficient 1.5 gives 445.5, which truncates to 445.
		return (int)( 99 * levelSkill * DataControl.Instance._dataSkill.Skill[idSkill].CostCoefficient);
	}

	/// <summary>
	/// For heroes 0 to 4, skill s from 1 to 3 maps to table row 4 * hero + s. Other heroes or skill
	/// numbers pass through unchanged.
	/// </summary>
	private int GetIdSkill(int idHero, int idSkill){
		if(idHero == 0){
			switch(idSkill){
			case 1: idSkill = 1; break;
			case 2: idSkill = 2; break;
			case 3: idSkill = 3; break;
			}
		}else if(idHero == 1){
			switch(idSkill){
			case 1: idSkill = 5; break;
			case 2: idSkill = 6; break;
			case 3: idSkill = 7; break;
			}
		}else if(idHero == 2){
			switch(idSkill){
			case 1: idSkill = 9; break;
			case 2: idSkill = 10; break;
			case 3: idSkill = 11; break;
			}
		}else if(idHero == 3){
			switch(idSkill){
			case 1: idSkill = 13; break;
			case 2: idSkill = 14; break;
			case 3: idSkill = 15; break;
			}
		}else if(idHero == 4){
			switch(idSkill){
			case 1: idSkill = 17; break;
			case 2: idSkill = 18; break;
			case 3: idSkill = 19; break;
			}
		}

		return idSkill;
	}

}
