/*
 * Builds the random-property bonuses of a hero's equipment. Each RandomPropertieNValue returns a
 * two-element ArrayList holding stat id N and a value that grows with level, and for some stats
 * with num. GetRandomProperty reads the six random value/name pairs from each of the hero's first
 * four item slots and collects one list per slot. It hands each list to a GetRandomPropertySlotN
 * helper, which sums the values into eight buckets chosen by the name. The four slot totals are
 * then added index by index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class HeroRecipe : MonoBehaviour {

	/// <summary>
	/// The list holds [stat id, value]. Level 2, num 3 gives 24 + 10 + 90 = 124.
	/// </summary>
	public ArrayList RandomPropertie1Value(int level, int num){
		ArrayList sent = new ArrayList();
		int statName = 1; //Name
		sent.Add(statName);
		int value = 24 + level*5 + (level*num*15);
		sent.Add(value); //Value
		return sent;
	}

	/// <summary>
	/// num does not enter this formula, nor those of stats 3 and 4. Level 3 gives 13.
	/// </summary>
	public ArrayList RandomPropertie2Value(int level, int num){
		ArrayList sent = new ArrayList();
		int statName = 2; //Name
		sent.Add(statName);
		int value = 7 + level*2;
		sent.Add(value); //Value
		return sent;
	}

	/// <summary>
	/// Level 3 gives 15 + 12 = 27.
	/// </summary>
	public ArrayList RandomPropertie3Value(int level, int num){
		ArrayList sent = new ArrayList();
		int statName = 3; //Name
		sent.Add(statName);
		int value = 15 + level*4;
		sent.Add(value); //Value
		return sent;
	}

	/// <summary>
	/// Level 3 gives 10 + 6 = 16.
	/// </summary>
	public ArrayList RandomPropertie4Value(int level, int num){
		ArrayList sent = new ArrayList();
		int statName = 4; //Name
		sent.Add(statName);
		int value = 10 + level*2;
		sent.Add(value); //Value
		return sent;
	}

	/// <summary>
	/// Level 2, num 3 gives 80 + 4 + 6 = 90.
	/// </summary>
	public ArrayList RandomPropertie5Value(int level, int num){
		ArrayList sent = new ArrayList();
		int statName = 5; //Name
		sent.Add(statName);
		int value = 80 + level*2 + (level*num);
		sent.Add(value); //Value
		return sent;
	}

	/// <summary>
	/// Level 2, num 3 gives 15 + 2 + 6 = 23.
	/// </summary>
	public ArrayList RandomPropertie6Value(int level, int num){
		ArrayList sent = new ArrayList();
		int statName = 6; //Name
		sent.Add(statName);
		int value = 15 + level + (level*num);
		sent.Add(value); //Value
		return sent;
	}

	/// <summary>
	/// Level 2, num 3 gives 8 + 6 + 30 = 44.
	/// </summary>
	public ArrayList RandomPropertie7Value(int level, int num){
		ArrayList sent = new ArrayList();
		int statName = 7; //Name
		sent.Add(statName);
		int value = 8 + level*3 + (level*num*5);
		sent.Add(value); //Value
		return sent;
	}

	/// <summary>
	/// Level 2, num 3 gives 82 + 8 + 48 = 138.
	/// </summary>
	public ArrayList RandomPropertie8Value(int level, int num){
		ArrayList sent = new ArrayList();
		int statName = 8; //Name
		sent.Add(statName);
		int value = 82 + level*4 + (level*num*8);
		sent.Add(value); //Value
		return sent;
	}

	/// <summary>
	/// Returns eight totals, where index k is the sum of every random property named k+1 across
	/// slots 0 to 3 of the hero.
	/// </summary>
	public int[] GetRandomProperty(int idHero){
		// Starts at zero and is filled in the final loop. The four slot arrays allocated below are
		// replaced by the helpers' results.
		int[] valuePropertyItem = new int[8];
		int[] valueProSlot1 = new int[8];
		int[] valueProSlot2 = new int[8];
		int[] valueProSlot3 = new int[8];
		int[] valueProSlot4 = new int[8];

		//Get my Item -> Then Get property random;
		HeroSlots myHeroSlot = DataControl.Instance.GetSlot(idHero);
		//Pro in this;
		List<ArrayList> lstRandomSlot1 = new List<ArrayList>() {};
		List<ArrayList> lstRandomSlot2 = new List<ArrayList>() {};
		List<ArrayList> lstRandomSlot3 = new List<ArrayList>() {};
		List<ArrayList> lstRandomSlot4 = new List<ArrayList>() {};



		// Pass i reads property pair i+1 from all four slots and appends one entry to each slot
		// list, so every list ends with six entries, properties 1 to 6 in order.
		for(int i=0; i<6; i++){
			switch(i){
			case 0:
					ArrayList slot11 = new ArrayList();
					ArrayList slot12 = new ArrayList();
					ArrayList slot13 = new ArrayList();
					ArrayList slot14 = new ArrayList();

						// Entries are [value, name], the reverse of the [id, value] order returned
						// by RandomPropertieNValue; the helpers read index 0 as the value and
						// index 1 as the name.
						slot11.Add(myHeroSlot.lstItemSlots[idHero].lstSlot[0].randomProperty1);
						slot11.Add(myHeroSlot.lstItemSlots[idHero].lstSlot[0].randomName1);
						
						slot12.Add(myHeroSlot.lstItemSlots[idHero].lstSlot[1].randomProperty1);
						slot12.Add(myHeroSlot.lstItemSlots[idHero].lstSlot[1].randomName1);
						
						slot13.Add(myHeroSlot.lstItemSlots[idHero].lstSlot[2].randomProperty1);
						slot13.Add(myHeroSlot.lstItemSlots[idHero].lstSlot[2].randomName1);
						
						slot14.Add(myHeroSlot.lstItemSlots[idHero].lstSlot[3].randomProperty1);
						slot14.Add(myHeroSlot.lstItemSlots[idHero].lstSlot[3].randomName1);

						lstRandomSlot1.Add(slot11);
						lstRandomSlot2.Add(slot12);
						lstRandomSlot3.Add(slot13);
						lstRandomSlot4.Add(slot14);
				break;
			case 1:
				ArrayList slot21 = new ArrayList();
				ArrayList slot22 = new ArrayList();
				ArrayList slot23 = new ArrayList();
				ArrayList slot24 = new ArrayList();
				
					slot21.Add(myHeroSlot.lstItemSlots[idHero].lstSlot[0].randomProperty2);
					slot21.Add(myHeroSlot.lstItemSlots[idHero].lstSlot[0].randomName2);
					
					slot22.Add(myHeroSlot.lstItemSlots[idHero].lstSlot[1].randomProperty2);
					slot22.Add(myHeroSlot.lstItemSlots[idHero].lstSlot[1].randomName2);
					
					slot23.Add(myHeroSlot.lstItemSlots[idHero].lstSlot[2].randomProperty2);
					slot23.Add(myHeroSlot.lstItemSlots[idHero].lstSlot[2].randomName2);
					
					slot24.Add(myHeroSlot.lstItemSlots[idHero].lstSlot[3].randomProperty2);
					slot24.Add(myHeroSlot.lstItemSlots[idHero].lstSlot[3].randomName2);
					
					lstRandomSlot1.Add(slot21);
					lstRandomSlot2.Add(slot22);
					lstRandomSlot3.Add(slot23);
					lstRandomSlot4.Add(slot24);
				break;
			case 2:
				ArrayList slot31 = new ArrayList();
				ArrayList slot32 = new ArrayList();
				ArrayList slot33 = new ArrayList();
				ArrayList slot34 = new ArrayList();
				
					slot31.Add(myHeroSlot.lstItemSlots[idHero].lstSlot[0].randomProperty3);
					slot31.Add(myHeroSlot.lstItemSlots[idHero].lstSlot[0].randomName3);
					
					slot32.Add(myHeroSlot.lstItemSlots[idHero].lstSlot[1].randomProperty3);
					slot32.Add(myHeroSlot.lstItemSlots[idHero].lstSlot[1].randomName3);
					
					slot33.Add(myHeroSlot.lstItemSlots[idHero].lstSlot[2].randomProperty3);
					slot33.Add(myHeroSlot.lstItemSlots[idHero].lstSlot[2].randomName3);
					
					slot34.Add(myHeroSlot.lstItemSlots[idHero].lstSlot[3].randomProperty3);
					slot34.Add(myHeroSlot.lstItemSlots[idHero].lstSlot[3].randomName3);
					
					lstRandomSlot1.Add(slot31);
					lstRandomSlot2.Add(slot32);
					lstRandomSlot3.Add(slot33);
					lstRandomSlot4.Add(slot34);
				break;
			case 3:
				ArrayList slot41 = new ArrayList();
				ArrayList slot42 = new ArrayList();
				ArrayList slot43 = new ArrayList();
				ArrayList slot44 = new ArrayList();
				
					slot41.Add(myHeroSlot.lstItemSlots[idHero].lstSlot[0].randomProperty4);
					slot41.Add(myHeroSlot.lstItemSlots[idHero].lstSlot[0].randomName4);
					
					slot42.Add(myHeroSlot.lstItemSlots[idHero].lstSlot[1].randomProperty4);
					slot42.Add(myHeroSlot.lstItemSlots[idHero].lstSlot[1].randomName4);
					
					slot43.Add(myHeroSlot.lstItemSlots[idHero].lstSlot[2].randomProperty4);
					slot43.Add(myHeroSlot.lstItemSlots[idHero].lstSlot[2].randomName4);
					
					slot44.Add(myHeroSlot.lstItemSlots[idHero].lstSlot[3].randomProperty4);
					slot44.Add(myHeroSlot.lstItemSlots[idHero].lstSlot[3].randomName4);
					
					lstRandomSlot1.Add(slot41);
					lstRandomSlot2.Add(slot42);
					lstRandomSlot3.Add(slot43);
					lstRandomSlot4.Add(slot44);
				break;
			case 4:
				ArrayList slot51 = new ArrayList();
				ArrayList slot52 = new ArrayList();
				ArrayList slot53 = new ArrayList();
				ArrayList slot54 = new ArrayList();
				
					slot51.Add(myHeroSlot.lstItemSlots[idHero].lstSlot[0].randomProperty5);
					slot51.Add(myHeroSlot.lstItemSlots[idHero].lstSlot[0].randomName5);
					
					slot52.Add(myHeroSlot.lstItemSlots[idHero].lstSlot[1].randomProperty5);
					slot52.Add(myHeroSlot.lstItemSlots[idHero].lstSlot[1].randomName5);
					
					slot53.Add(myHeroSlot.lstItemSlots[idHero].lstSlot[2].randomProperty5);
					slot53.Add(myHeroSlot.lstItemSlots[idHero].lstSlot[2].randomName5);
					
					slot54.Add(myHeroSlot.lstItemSlots[idHero].lstSlot[3].randomProperty5);
					slot54.Add(myHeroSlot.lstItemSlots[idHero].lstSlot[3].randomName5);
					
					lstRandomSlot1.Add(slot51);
					lstRandomSlot2.Add(slot52);
					lstRandomSlot3.Add(slot53);
					lstRandomSlot4.Add(slot54);
				break;
			case 5:
				ArrayList slot61 = new ArrayList();
				ArrayList slot62 = new ArrayList();
				ArrayList slot63 = new ArrayList();
				ArrayList slot64 = new ArrayList();
				
					slot61.Add(myHeroSlot.lstItemSlots[idHero].lstSlot[0].randomProperty6);
					slot61.Add(myHeroSlot.lstItemSlots[idHero].lstSlot[0].randomName6);
					
					slot62.Add(myHeroSlot.lstItemSlots[idHero].lstSlot[1].randomProperty6);
					slot62.Add(myHeroSlot.lstItemSlots[idHero].lstSlot[1].randomName6);
					
					slot63.Add(myHeroSlot.lstItemSlots[idHero].lstSlot[2].randomProperty6);
					slot63.Add(myHeroSlot.lstItemSlots[idHero].lstSlot[2].randomName6);
					
					slot64.Add(myHeroSlot.lstItemSlots[idHero].lstSlot[3].randomProperty6);
					slot64.Add(myHeroSlot.lstItemSlots[idHero].lstSlot[3].randomName6);
					
					lstRandomSlot1.Add(slot61);
					lstRandomSlot2.Add(slot62);
					lstRandomSlot3.Add(slot63);
					lstRandomSlot4.Add(slot64);
				break;

			}
		}

		// The four helpers apply the same logic to their own list, and each returns a new length-8
		// array.
		valueProSlot1 = GetRandomPropertySlot1(lstRandomSlot1);
		valueProSlot2 = GetRandomPropertySlot2(lstRandomSlot2);
		valueProSlot3 = GetRandomPropertySlot3(lstRandomSlot3);
		valueProSlot4 = GetRandomPropertySlot4(lstRandomSlot4);



		// If slot 1 has property value 50 named "2" and slot 3 has value 20 named "2", index 1
		// ends at 70.
		for(int q=0; q<valuePropertyItem.Length; q++){
			valuePropertyItem[q] = valueProSlot1[q] + valueProSlot2[q] + valueProSlot3[q] + valueProSlot4[q];
		}

		return valuePropertyItem;
	}



	/// <summary>
	/// Sums the entries by name: "1" goes to index 0, and so on up to "8" at index 7. Any other
	/// name adds nothing. A null name throws when ToString is called on it.
	/// </summary>
	private int[] GetRandomPropertySlot1(List<ArrayList> lstRandomSlot1){
		int[] valuePro1 = new int[8];


		for(int i=0; i<lstRandomSlot1.Count; i ++){
				// This unboxes the value, which was boxed from the int randomProperty field, so
				// the cast to int matches.
				int value = (int)lstRandomSlot1[i][0];
				switch(lstRandomSlot1[i][1].ToString()){
				case "1" :
					valuePro1[0] += value;
					break;
				case "2" :
					valuePro1[1] += value;
					break;
				case "3" :
					valuePro1[2] += value;
					break;
				case "4" :
					valuePro1[3] += value;
					break;
				case "5" :
					valuePro1[4] += value;
					break;
				case "6" :
					valuePro1[5] += value;
					break;
				case "7" :
					valuePro1[6] += value;
					break;
				case "8" :
					valuePro1[7] += value;
					break;
				}
		}
		return valuePro1;
	}
	
	/// <summary>
	/// Same bucketing as GetRandomPropertySlot1, applied to the second slot's list.
	/// </summary>
	private int[] GetRandomPropertySlot2(List<ArrayList> lstRandomSlot2){
		int[] valuePro2 = new int[8];

		for(int i=0; i<lstRandomSlot2.Count; i ++){
			int value = (int)lstRandomSlot2[i][0];
			switch(lstRandomSlot2[i][1].ToString()){
			case "1" :
				valuePro2[0] += value;
				break;
			case "2" :
				valuePro2[1] += value;
				break;
			case "3" :
				valuePro2[2] += value;
				break;
			case "4" :
				valuePro2[3] += value;
				break;
			case "5" :
				valuePro2[4] += value;
				break;
			case "6" :
				valuePro2[5] += value;
				break;
			case "7" :
				valuePro2[6] += value;
				break;
			case "8" :
				valuePro2[7] += value;
				break;
			}
		}
		return valuePro2;
	}
	
	/// <summary>
	/// Same bucketing, applied to the third slot's list.
	/// </summary>
	private int[] GetRandomPropertySlot3(List<ArrayList> lstRandomSlot3){
		int[] valuePro3 = new int[8];
	
		for(int i=0; i<lstRandomSlot3.Count; i ++){
			int value = (int)lstRandomSlot3[i][0];
			switch(lstRandomSlot3[i][1].ToString()){
			case "1" :
				valuePro3[0] += value;
				break;
			case "2" :
				valuePro3[1] += value;
				break;
			case "3" :
				valuePro3[2] += value;
				break;
			case "4" :
				valuePro3[3] += value;
				break;
			case "5" :
				valuePro3[4] += value;
				break;
			case "6" :
				valuePro3[5] += value;
				break;
			case "7" :
				valuePro3[6] += value;
				break;
			case "8" :
				valuePro3[7] += value;
				break;
			}
		}
		return valuePro3;
	}
	
	/// <summary>
	/// Same bucketing, applied to the fourth slot's list.
	/// </summary>
	private int[] GetRandomPropertySlot4(List<ArrayList> lstRandomSlot4){
		int[] valuePro4 = new int[8];
		for(int i=0; i<lstRandomSlot4.Count; i ++){
			int value = (int)lstRandomSlot4[i][0];
			switch(lstRandomSlot4[i][1].ToString()){
			case "1" :
				valuePro4[0] += value;
				break;
			case "2" :
				valuePro4[1] += value;
				break;
			case "3" :
				valuePro4[2] += value;
				break;
			case "4" :
				valuePro4[3] += value;
				break;
			case "5" :
				valuePro4[4] += value;
				break;
			case "6" :
				valuePro4[5] += value;
				break;
			case "7" :
				valuePro4[6] += value;
				break;
			case "8" :
				valuePro4[7] += value;
				break;
			}
		}
		return valuePro4;
	}
}
