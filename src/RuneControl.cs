/*
 * A rune button. Start turns runeID 0, 1, 2 and 3 into item ids 6, 4, 5 and 7 and caches that
 * item's position from DataControl. A click fetches the rune's localized name and passes this
 * object, the rune, the item and the name to MainControl.
 */
using UnityEngine;
using UnityEngine.UI;

public class RuneControl : MonoBehaviour
{
    public MainControl _Main;
    public int runeID;
    public int itemID;
    public string runeName;
    public int IDPosition;

    void Start()
    {
        // A runeID outside 0 to 3 keeps the serialized itemID.
        switch (runeID)
        {
            case 0:
                itemID = 6;
                break;
            case 1:
                itemID = 4;
                break;
            case 2:
                itemID = 5;
                break;
            case 3:
                itemID = 7;
                break;
        }

        IDPosition = DataControl.Instance.IDPosition(itemID);
    }

    public void ButtonClick()
    {
        // Localization keys count from 1, so rune 0 uses rune_name_1.
        runeName = I2.Loc.LocalizationManager.GetTranslation("Rune/rune_name_" + (runeID + 1));
        _Main.runeIndexObject = gameObject;
        _Main.RuneClick(runeID, itemID, runeName);

        // Advances the tutorial only for rune 0 at step 7.
        if (runeID == 0 && TutorialIndex.Instance.TutIndex == 7)
            TutorialIndex.Instance.ShowTut8();
    }
}
