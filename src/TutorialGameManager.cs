using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Level controller for the tutorial fights 1, 4 and 7: UIGamePlayController enables it in place of
/// GameManager (which stays in the scene, disabled), and calls its spawn methods from the tutorial
/// talk. It loads the first map, spawns the tutorial hero and one wave in room 0, and moves the talk
/// on once the wave is cleared.
/// </summary>
public class TutorialGameManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, which runs while the component is still disabled, so Gold and DiamondControl
    /// find it during a tutorial.
    /// </summary>
    public static TutorialGameManager Instance { get; set; }

    /// <summary>
    /// Tutorial level 1, 2 or 3, set by UIGamePlayController after TutorialSpawnMap.
    /// </summary>
    [HideInInspector]
    public int LevelIndex;

    [HideInInspector]
    public int countExp, countGold, countDiamond;

    public UIGamePlayController _UIGame;
    public CameraControl _Camera;
    /// <summary>
    /// The disabled GameManager of the scene: its hero, map and enemy prefabs are used here.
    /// </summary>
    public GameManager _Game;

    [Header("Enemy")]
    /// <summary>
    /// Enemy ids of each tutorial's wave, 1-based as in stage data (Resources "Enemy/Enemy_" + id).
    /// </summary>
    public int[] enemyTut1 = { 1, 1 };
    public int[] enemyTut4 = { 1, 2, 1 };
    public int[] enemyTut7 = { 2, 3, 2, 3 };

    /// <summary>
    /// The tutorial (1, 4 or 7) whose wave is on the field; 0 while none is.
    /// </summary>
    int tutWave;
    bool isSpawn;

    float maxPosRoom, minPosRoom, midPosRoom;
    GameObject _player;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Once the wave has spawned and every enemy of it is gone, the talk of that tutorial goes on.
    /// </summary>
    void Update()
    {
        if (tutWave != 0 && !isSpawn && _UIGame.lstEnemy.Count == 0)
        {
            int tut = tutWave;
            tutWave = 0;
            if (tut == 1)
            {
                _UIGame.countTut1 = 10;
                _UIGame.Tut1_4();
            }
            else if (tut == 4)
            {
                _UIGame.countTut4 = 5;
                _UIGame.ShowChatTut4();
            }
            else if (tut == 7)
            {
                _UIGame.countTut7 = 6;
                _UIGame.ShowChatTut7();
            }
        }
    }

    /// <summary>
    /// The tutorials all play on the first map, in room 0; it does not read LevelIndex, which
    /// tutorial 1 sets afterwards.
    /// </summary>
    public void TutorialSpawnMap()
    {
        Instantiate(_Game.mapPrefabs[0], new Vector2(0, 0), Quaternion.identity);

        countExp = 0;
        countGold = 0;
        countDiamond = 0;
        _UIGame.lstItemRecived.Clear();

        _Camera.SetRoom(0);
        midPosRoom = _Camera.GetPosRoom(0);
        float roomWidth = _Camera.GetWidthRoom(0);
        minPosRoom = midPosRoom - (roomWidth / 2 - 0.5f);
        maxPosRoom = midPosRoom + (roomWidth / 2 - 0.5f);
    }

    /// <summary>
    /// Tutorial 1: Lava (hero id 1).
    /// </summary>
    public void SpawnHero()
    {
        SpawnTutHero(_Game._hero[0]);
    }

    public void TutorialSpawnEnemy1()
    {
        SpawnWave(enemyTut1, 1);
    }

    /// <summary>
    /// Tutorial 4: Tornado (hero id 3). The fight starts at talk step 4, which taps skip, once the
    /// hero stands.
    /// </summary>
    public void SpawnHero3Tut4()
    {
        SpawnTutHero(_Game._hero[2]);
        StartCoroutine(DelayStartFight(4));
    }

    public void SpawnEnemyTut4Wave1()
    {
        SpawnWave(enemyTut4, 4);
    }

    /// <summary>
    /// Tutorial 7: Atlas (hero id 5). The wave comes at talk step 5 once the hero stands.
    /// </summary>
    public void SpawnHero5Tut7()
    {
        SpawnTutHero(_Game._hero[4]);
        StartCoroutine(DelayStartFight(7));
    }

    public void SpawnEnemyTut7Wave1()
    {
        SpawnWave(enemyTut7, 7);
    }

    /// <summary>
    /// The talk sets its own step after the spawn call returns, so the fight starts a second later.
    /// </summary>
    IEnumerator DelayStartFight(int tut)
    {
        yield return new WaitForSeconds(1f);
        if (tut == 4)
        {
            _UIGame.ShowChatTut4();
        }
        else
        {
            _UIGame.countTut7 = 5;
            _UIGame.ShowChatTut7();
        }
    }

    /// <summary>
    /// Placed and wired as GameManager.SpawnHero does, and held in room 0.
    /// </summary>
    void SpawnTutHero(GameObject heroPrefab)
    {
        GameObject _player_Spawn = Instantiate(heroPrefab, new Vector2(-4, -1), Quaternion.identity);
        _player_Spawn.GetComponent<PlayerControl>().isPlayer = true;
        _player_Spawn.GetComponent<PlayerControl>().minclampX = minPosRoom;
        _player_Spawn.GetComponent<PlayerControl>().maxClampX = maxPosRoom;
        _UIGame._Player = _player_Spawn.GetComponent<PlayerControl>();
        _UIGame.btnAttackObject.GetComponent<ButtonAttack>()._Player = _player_Spawn.GetComponent<PlayerControl>();

        _UIGame.ChangeImageSkillAndHeadImagePlayer(_player_Spawn);
        _Camera.ChangeCameraMoveTarget(_UIGame._Player.gameObject);
        _player = _player_Spawn;
    }

    /// <summary>
    /// One wave at a time: a second call while a wave is on the field (a tap at talk step 5 of
    /// tutorial 7) spawns nothing.
    /// </summary>
    void SpawnWave(int[] enemyIds, int tut)
    {
        if (tutWave != 0)
        {
            return;
        }
        tutWave = tut;
        isSpawn = true;
        StartCoroutine(DelaySpawnEnemy(enemyIds));
    }

    /// <summary>
    /// Enemies appear as in GameManager.DelaySpawnEnemy: up to 5 units either side of the hero at
    /// ground height -1, 0.1 to 0.3 seconds apart, each added to the game's enemy list.
    /// </summary>
    IEnumerator DelaySpawnEnemy(int[] enemyIds)
    {
        for (int i = 0; i < enemyIds.Length; i++)
        {
            GameObject prefab = Resources.Load("Enemy/Enemy_" + enemyIds[i]) as GameObject;
            GameObject _enemy_Spawn = Instantiate(prefab,
                new Vector2(_player.transform.position.x + Random.Range(-5f, 5f),
                -1),
                Quaternion.identity);

            _UIGame.lstEnemy.Add(_enemy_Spawn);
            _enemy_Spawn.GetComponent<EnemyControl>().minclampX = minPosRoom;
            _enemy_Spawn.GetComponent<EnemyControl>().maxClampX = maxPosRoom;

            yield return new WaitForSeconds(Random.Range(0.1f, 0.3f));
        }
        isSpawn = false;
    }
}
