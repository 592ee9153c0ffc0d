/*
 * Each time the object is enabled, it fills its Text with the store's localized price string for
 * product id, and leaves the text unchanged if the store controller, the Text or the product is
 * missing.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Globalization;

public class InappLocalPrice : MonoBehaviour
{
    public string id;
    private void OnEnable()
    {
        if ((PayManager.m_StoreController != null) && (GetComponent<Text>() != null)
            && (PayManager.m_StoreController.products.WithID(id) != null))
        {
            GetComponent<Text>().text = string.Format(CultureInfo.GetCultureInfo("de-DE"), "{0:n0}", PayManager.m_StoreController.products.WithID(id).metadata.localizedPriceString);
        }
    }
}
