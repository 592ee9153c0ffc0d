/*
 * Derives item stats and prices from DataControl.Instance._dataResource.Res. Item ids are
 * one-based, so each method reads the row at _idItem-1.
 */
using UnityEngine;

public partial class HeroRecipe : MonoBehaviour {

	public int RecipeProperty1(int _idItem, int _levelItem){
		int basePro = DataControl.Instance._dataResource.Res[_idItem-1].Property1;
		float index = DataControl.Instance._dataResource.Res[_idItem-1].PropertyIndex1;
		// The float index is multiplied by the level and truncated before it is added: index 1.5
		// at level 3 adds 4, not 4.5.
		return (basePro + (int)(index*_levelItem));
	}

	public int RecipeProperty2(int _idItem, int _levelItem){
		int basePro = DataControl.Instance._dataResource.Res[_idItem-1].Property2;
		float index = DataControl.Instance._dataResource.Res[_idItem-1].PropertyIndex2;
		return (basePro + (int)(index*_levelItem));
	}

	public int PriceSell(int _idItem, int _levelItem){
		int coffEff = DataControl.Instance._dataResource.Res[_idItem-1].CostCoefficient;
		// The level polynomial is scaled by 0.7 and truncated before the coefficient applies. At
		// level 1 it gives 3.5 + 7 + 3.5 + 185 = 199, then 139.3, which truncates to 139 times
		// CostCoefficient, plus Sell.
		return DataControl.Instance._dataResource.Res[_idItem-1].Sell
			+ coffEff * (int)(((3.5f*_levelItem*_levelItem*_levelItem*_levelItem)
			                   + (7*_levelItem*_levelItem*_levelItem)
			                   + (3.5f*_levelItem*_levelItem)
			                   + 185*_levelItem)*0.7f);
	}

	public int PriceUpgrate(int _idItem, int _levelItem){
		int coffEff = DataControl.Instance._dataResource.Res[_idItem-1].CostCoefficient;
		// The cube uses level + 1, so this is the cost of reaching the next level: level 1 gives
		// 14 * 8 + 185 = 297 times CostCoefficient.
		return 
			coffEff * ( 14* ((_levelItem + 1)*(_levelItem + 1)*(_levelItem + 1)) + 185 ); //14x^3+185
	}
}
