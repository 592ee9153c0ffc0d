/*
 * Sets up a PvP battle scene: it places one of three maps at random, reads the local user's hero
 * picks and the opponent's picks from JSON held by DataControl, spawns both sides, and connects
 * the controlled hero to the gameplay UI, the attack button and the camera. Mode 1 spawns one hero
 * per side and mode 2 spawns two per side. After that, Update watches the enemy list on the UI
 * controller and shows the win buttons once it is empty.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class PvPGameManager : MonoBehaviour
{
    public UIGamePlayController _UIGame;
    public ButtonAttack _BtnAttack;
    public CameraControl _Camera;
    public GameObject[] buttonWinObject;
    public GameObject[] buttonLoseObject;
    public GameObject[] map;
    public GameObject[] heroPrefabs;
    public GameObject[] enemyPrefabs;
    /// <summary>
    /// Index into heroPrefabs; SpawnHero_Mode_1 reads it without a parameter, so Start must set it
    /// before that call.
    /// </summary>
    private int idHeroSelected;
    public bool isWin;
    /// <summary>
    /// Set by both enemy spawn methods; Update needs it true before an empty enemy list can count
    /// as a win.
    /// </summary>
    private bool addEnemy;
    public PvPData pvpData;

    void Start()
    {
        RandomMap();
        // This local parse of the user's stored PvP JSON supplies the hero picks for both modes
        // below.
        PvPData pvpData = JsonUtility.FromJson<PvPData>(DataControl.Instance.getUserPvP.pvpData);       
        if (_UIGame.isPvP == 1) // Mode 1
        {

            idHeroSelected = pvpData.heroIDPickMode1;
            SpawnHero_Mode_1();        
            SpawnEnemy_Mode_1();

        }
        else if (_UIGame.isPvP == 2) // Mode 2
        {
            // Mode 2 heroes stand at x = -4 and then x = -2.5, while every enemy in both modes
            // spawns at (10, -1).
            float posX = -4;
            for (int i = 0; i < 2; i++)
            {
                idHeroSelected = pvpData.heroIDPickMode2[i];
                SpawnHero_Mode_2(idHeroSelected,i,posX);
                // Index i picks the matching opponent hero, so both the user's and the opponent's
                // heroIDPickMode2 arrays need at least two entries.
                SpawnEnemy_Mode_2(i);
                posX += 1.5f;
            }
        }

    }

    void Update()
    {
        // isWin is set right after ShowWin, so the win buttons are switched only once even though
        // Update runs every frame.
        if (!isWin && _UIGame.lstEnemy.Count <= 0 && addEnemy)
        {
            ShowWin();
            isWin = true;
        }
    }

    void RandomMap()
    {
        // The integer overload of Range excludes its upper bound, giving 0, 1 or 2, so map needs
        // at least three entries and any further entries are never picked.
        int rd = UnityEngine.Random.Range(0, 3);
        Instantiate(map[rd], new Vector3(0f, 0f, 0f), Quaternion.identity);
    }

    void SpawnHero_Mode_1()
    {

        GameObject hero = Instantiate(heroPrefabs[idHeroSelected], new Vector2(-4, -1), Quaternion.identity);
        hero.GetComponent<PlayerControl>().isPlayer = true;
        _UIGame._Player = hero.GetComponent<PlayerControl>();
        _BtnAttack._Player = hero.GetComponent<PlayerControl>();
        _UIGame.ChangeImageSkillAndHeadImagePlayer(hero);
        _Camera.ChangeCameraMoveTarget(_UIGame._Player.gameObject);     
        hero.GetComponent<PlayerControl>().maxClampX = 12;
        hero.GetComponent<PlayerControl>().isPvP = true;

    }

    void SpawnEnemy_Mode_1()
    {
        // The opponent is the competitor at index lstPvP[0]. The same index is stored on the enemy
        // as posInList.
        PvPData pvpData = JsonUtility.FromJson<PvPData>(DataControl.Instance._getEnemy_PvP_Mode.listCompetitor[DataControl.Instance.lstPvP[0]].pvpData);      
        int heroID = pvpData.heroIDPickMode1;
        var enemy = Instantiate(enemyPrefabs[heroID], new Vector2(10, -1), Quaternion.identity);
        enemy.GetComponent<PvPPlayerControl>().posInList = DataControl.Instance.lstPvP[0];
        addEnemy = true;
    }

    void SpawnHero_Mode_2(int idHero,int count,float posX)
    {

        GameObject hero = Instantiate(heroPrefabs[idHero], new Vector2(posX, -1), Quaternion.identity);
        hero.GetComponent<PlayerControl>().maxClampX = 12;
        hero.GetComponent<PlayerControl>().isPvP = true;

        // Only the first hero (count 0) becomes the controlled player and receives the UI images,
        // the camera and the attack button. The second hero keeps isPlayer false.
        if(count == 0)
        {
            _UIGame.ChangeImageSkillAndHeadImagePlayer(hero);
            _UIGame._Player = hero.GetComponent<PlayerControl>();
            _Camera.ChangeCameraMoveTarget(_UIGame._Player.gameObject);
            _BtnAttack._Player = hero.GetComponent<PlayerControl>();
            hero.GetComponent<PlayerControl>().isPlayer = true;
        }
        else
        {
            hero.GetComponent<PlayerControl>().isPlayer = false;
        }

    }

    void SpawnEnemy_Mode_2(int count)
    {
        PvPData pvpData = JsonUtility.FromJson<PvPData>(DataControl.Instance._getEnemy_PvP_Mode.listCompetitor[DataControl.Instance.lstPvP[0]].pvpData);
        int heroID = pvpData.heroIDPickMode2[count];
        var enemy = Instantiate(enemyPrefabs[heroID], new Vector2(10, -1), Quaternion.identity);
        enemy.GetComponent<PvPPlayerControl>().posInList = DataControl.Instance.lstPvP[0];
        addEnemy = true;
    }

    void ShowWin()
    {
        // The coroutine is started on the UI controller, so it runs on that component rather than
        // on this one.
        _UIGame.StartCoroutine(_UIGame.DelayShowWin());

        // Hides entries 0 to 2 and shows entry 3, so buttonWinObject needs at least four entries.
        for (int i = 0; i <3; i++)
        {
            buttonWinObject[i].SetActive(false);
        }

        buttonWinObject[3].SetActive(true);
    }

    /// <summary>
    /// Public, unlike ShowWin. It hides buttonLoseObject entries 0 and 1 and shows entry 2, so the
    /// array needs at least three entries.
    /// </summary>
    public void ShowLose()
    {
        for(int i = 0; i < 2; i++)
        {
            buttonLoseObject[i].SetActive(false);
        }
        buttonLoseObject[2].SetActive(true);
    }
}
