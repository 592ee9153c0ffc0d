using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

/// <summary>
/// One leaderboard row. GetObject must run before Start, which copies the stored name and powers
/// into the texts and starts the flag download.
/// </summary>
public class TopRankMode2 : MonoBehaviour
{
    private int id;
    public Text nameText;
    public Image flagImage;
    private string name;
    private string flag;
    private int[] power = new int[2];//0, 1: the power of each of the two heroes
    public Text[] powerText;
    public void GetObject(int id, string name, string flag, int power1, int power2)
    {
        this.name = name;
        this.power[0] = power1;
        this.power[1] = power2;
        this.flag = flag;
        // Ids 3 and below get a yellow name; other rows keep the prefab colour.
        if (id <= 3)
        {
            nameText.color = Color.yellow;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        nameText.text = name.ToString();
        powerText[0].text = power[0].ToString();
        powerText[1].text = power[1].ToString();

        StartCoroutine(SetFlag(flag, flagImage));
    }
    private IEnumerator SetFlag(string countryCode, Image flagImage)
    {
        string url = "http://flags.example/Flags/" + countryCode.ToUpper() + ".png";
        var www = new WWW(url);
        yield return www;
        // A failed download, or a code with no image, leaves the flag hidden.
        if (www.error != null)
        {
            www.Dispose();
            yield break;
        }
        Texture2D texture = www.texture;
        www.Dispose();
        flagImage.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));
        flagImage.gameObject.SetActive(true);
    }
}
