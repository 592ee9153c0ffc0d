/*
 * A purchase dialog that stores the object that opened it and an offer id. Buy passes the id to
 * that object's TopControl, Close destroys the dialog, and for id 7 the package object shows only
 * while turnOff[6] is 0.
 */
using UnityEngine;

public class Dialogs : MonoBehaviour
{
    private GameObject topObject;
    private int id;
    public GameObject packageObject;
    /// <summary>
    /// This must be called before Start runs, that is, right after the dialog is created, or the id
    /// 7 check sees 0.
    /// </summary>
    public void GetObject(GameObject topObject, int id)
    {
        this.topObject = topObject;
        this.id = id;
    }
    void Start()
    {
        if(id == 7)
        {
            TurnOffPackage();
        }
    }
    public void ButtonBuy()
    {
        topObject.GetComponent<TopControl>().ButtonBuy(id);
    }
    public void ButtonClose()
    {
        Destroy(gameObject);
    }
    public void TurnOffPackage()
    {
        if (DataControl.Instance.GetTurnOffPackage().turnOff[6] == 0)
        {
            packageObject.SetActive(true);
            return;
        }
        packageObject.SetActive(false);
    }
}
