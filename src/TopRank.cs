/*
 * One leaderboard row. GetObject must run before Start, because Start copies the stored name and
 * power into the labels. Start then downloads a flag image named by the upper-cased country code.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TopRank : MonoBehaviour
{
    private int id;

    public Text nameText;
    public Image flagImage;
    public Text powerText;

    private string name;
    private string flag;
    private int power;

    public void GetObject(int id, string name, string flag, int power)
    {
        this.name = name;
        this.power = power;
        this.flag = flag;
        // Ranks up to 3, including any id below 1, get a yellow name. The id itself is not stored.
        if (id <= 3) this.nameText.color = Color.yellow;
    }

    void Start()
    {
        // A null name or flag from GetObject would throw here or in SetFlag.
        nameText.text = name.ToString();
        powerText.text = power.ToString();
        StartCoroutine(SetFlag(flag, flagImage));
    }

    IEnumerator SetFlag(string countryCode, Image flagImage)
    {
        string url = "http://game-server.example/Flags/" + countryCode.ToUpper() + ".png";
        WWW www = new WWW(url);
        yield return www;
        // A failed download, or a code with no image, leaves the flag hidden.
        if (www.error != null)
        {
            www.Dispose();
            yield break;
        }
        Texture2D texture = www.texture;
        www.Dispose();
        // The sprite covers the whole texture with its pivot at the bottom-left corner.
        flagImage.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));
        // The flag becomes visible only after a successful download.
        flagImage.gameObject.SetActive(true);
    }
}
