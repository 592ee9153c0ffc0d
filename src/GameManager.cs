/*
 * Runs one stage of the fight. Start builds the map, spawns the chosen hero and optional trooper,
 * and loads each enemy prefab the stage's waves name; Update then polls wave progress every frame.
 * CheckNextWave picks a CheckAndSpawn routine by the stage's wave count. That routine sets the
 * camera room, clamps the heroes to the room's x range and, when no enemy is alive, schedules
 * NextWave. NextWave caches the wave's data in CheckIsBoss, and a spawn coroutine then creates the
 * enemies, advances currentIndexWave, clears isSpawn and hands out drop items. Once the final wave
 * is cleared, the UI controller's win coroutine is started.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake to the first GameManager that wakes.
    /// </summary>
    public static GameManager Instance { get; set; }

    [HideInInspector]
    public int LevelIndex, EnemyLevel;

    public UIGamePlayController _UIGame;
    public CameraControl _Camera;
    /// <summary>
    /// Controlled hero, taken from the UI controller's lstTrooper inside ClamXAll rather than by
    /// SpawnHero; the wave checks read its x position.
    /// </summary>
    public GameObject _player;
    /// <summary>
    /// Companion hero, taken from lstTrooper in ClamXAll when two heroes are listed.
    /// </summary>
    public GameObject _trooper;
    /// <summary>
    /// Latches once the player first gets within 4 units left of the room middle; until then the
    /// opening wave is not scheduled.
    /// </summary>
    bool isFirtMid;
    /// <summary>
    /// True from the moment NextWave is scheduled until the spawn coroutine finishes, so later
    /// frames cannot schedule a second wave in the meantime.
    /// </summary>
    bool isSpawn;

    /// <summary>
    /// Whether min, mid and maxPosRoom hold the current room's bounds; the room-change branches
    /// clear it to force a recompute.
    /// </summary>
    bool isGetPosRoom;

    /// <summary>
    /// Banner shown while the player has to walk to the next room; HideImageNextWave hides it.
    /// </summary>
    public GameObject nextWaveObj;
    public GameObject bossWaringObject;

    [Header("Hero")]
    public ButtonAttack _BtnAttack;
    public SelectHero _SelectHero;
    /// <summary>
    /// Hero prefabs indexed by selection id minus one, so ids 1 to 5 use slots 0 to 4.
    /// </summary>
    public GameObject[] _hero;
    public GameObject[] beHitEffect;

    [Header("Enemy")]
    public GameObject[] _enemy;



    [Header("GoldAndDiamond")]
    public GameObject goldPrefabs;
    public GameObject diamondPrefabs;
    public GameObject itemPrefabs;
    public bool isChangeIdItem;
    public Sprite[] itemSprite;



    /// <summary>
    /// maxWave is the stage's wave count; currentIndexWave is the index of the next wave to spawn
    /// and equals maxWave once every wave has spawned.
    /// </summary>
    public int maxWave, currentIndexWave;
    /// <summary>
    /// Wave data cached by CheckIsBoss and read by both spawn coroutines.
    /// </summary>
    Stage _currentStageWave;

    /// <summary>
    /// Current room's x bounds: the middle comes from the camera and each edge sits half a unit
    /// inside half the room width, e.g. middle 10 and width 20 give 0.5 to 19.5.
    /// </summary>
    float maxPosRoom, minPosRoom, midPosRoom;

    public float maxHpPlayer, curHpPlayer;
    public int sumLevelPlayer;
    public float maxHpEnemy;
    public float curHpEnemy;

    [HideInInspector]
    public int countExp, countGold, countDiamond;
    /// <summary>
    /// Indexed by the stage's 1-based Map value minus one.
    /// </summary>
    public GameObject[] mapPrefabs;
    /// <summary>
    /// Keeps the first instance as Instance; any later GameManager destroys its own GameObject.
    /// </summary>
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
    void Start()
    {
        // Map numbers are 1-based, so map 1 uses mapPrefabs[0].
        Instantiate(mapPrefabs[DataControl.Instance._dataStage.Map - 1], new Vector2(0, 0), Quaternion.identity);

        countExp = 0;
        countGold = 0;
        countDiamond = 0;

        _UIGame.lstItemRecived.Clear();

        // GetDataSelectHero also hands the spawned hero to the UI, the attack button and the
        // camera.
        GetDataSelectHero();

        // A count above 6 matches no CheckAndSpawn routine, so no waves would run.
        maxWave = DataControl.Instance._dataStage.Stage.Length;

        LevelIndex = MapControl.Instance.LevelIndex;
        EnemyLevel = DataControl.Instance._dataStage.EnemyLevel;


        /////Load Enemy
        for (int i = 0; i < maxWave; i++)
        {
            // Enemy ids are 1-based: id 7 loads Resources path Enemy/Enemy_7 into _enemy[6]; a
            // slot already filled is kept, so an id used in several waves loads once.
            for (int j = 0; j < DataControl.Instance._dataStage.Stage[i].EnemyCollection.Length; j++)
            {
                int currentIndexEnemy = DataControl.Instance._dataStage.Stage[i].EnemyCollection[j];

                if (_enemy[currentIndexEnemy - 1] == null)
                {
                    _enemy[currentIndexEnemy - 1] = Resources.Load("Enemy/Enemy_" + currentIndexEnemy) as GameObject;
                }

            }
        }

        // Levels 61, 66 or 67, and 68 each report a different counterpart index and mission to
        // DataControl when the stage starts; other levels report nothing.
        if (LevelIndex == 61)
        {
            DataControl.Instance.SetCounterPart(0);
            DataControl.Instance.SetMission(8, 1);
        }
        else if (LevelIndex == 66 || LevelIndex == 67)
        {
            DataControl.Instance.SetCounterPart(1);
            DataControl.Instance.SetMission(6, 1);
        }
        else if(LevelIndex == 68)
        {
            DataControl.Instance.SetCounterPart(2);
            DataControl.Instance.SetMission(7, 1);
        }
    }

    // Update is called once per frame
    void Update()
    {
        CheckNextWave();
    }

    /// <summary>
    /// Selection ids 1 to 5 map to _hero[id - 1], and an id outside that range spawns nothing. With
    /// one selected id only the controlled hero appears; otherwise the first id is the controlled
    /// hero and the second the trooper.
    /// </summary>
    void GetDataSelectHero()
    {
        if (_SelectHero.lstSelectHero.Count == 1)
        {

            switch (_SelectHero.lstSelectHero[0])
            {
                case 1:
                    {
                        SpawnHero(_hero[0]);
                        break;
                    }
                case 2:
                    {
                        SpawnHero(_hero[1]);
                        break;
                    }
                case 3:
                    {
                        SpawnHero(_hero[2]);
                        break;
                    }
                case 4:
                    {
                        SpawnHero(_hero[3]);
                        break;
                    }
                case 5:
                    {
                        SpawnHero(_hero[4]);
                        break;
                    }
            }
        }
        else
        {
            switch (_SelectHero.lstSelectHero[0])
            {
                case 1:
                    {
                        SpawnHero(_hero[0]);
                        break;
                    }
                case 2:
                    {
                        SpawnHero(_hero[1]);
                        break;
                    }
                case 3:
                    {
                        SpawnHero(_hero[2]);
                        break;
                    }
                case 4:
                    {
                        SpawnHero(_hero[3]);
                        break;
                    }
                case 5:
                    {
                        SpawnHero(_hero[4]);
                        break;
                    }
            }

            // Second selection is spawned as the trooper.
            switch (_SelectHero.lstSelectHero[1])
            {
                case 1:
                    {
                        SpawnTrooper(_hero[0]);
                        break;
                    }
                case 2:
                    {
                        SpawnTrooper(_hero[1]);
                        break;
                    }
                case 3:
                    {
                        SpawnTrooper(_hero[2]);
                        break;
                    }
                case 4:
                    {
                        SpawnTrooper(_hero[3]);
                        break;
                    }
                case 5:
                    {
                        SpawnTrooper(_hero[4]);
                        break;
                    }
            }
        }


    }

    void SpawnHero(GameObject heroPrefab)
    {

        // Placed one unit right of the trooper's spawn point at (-5, -1).
        GameObject _player_Spawn = Instantiate(heroPrefab, new Vector2(-4, -1), Quaternion.identity);
        _player_Spawn.GetComponent<PlayerControl>().isPlayer = true;
        // The same PlayerControl goes to the UI controller and the attack button, so both act on
        // this hero.
        _UIGame._Player = _player_Spawn.GetComponent<PlayerControl>();
        _BtnAttack._Player = _player_Spawn.GetComponent<PlayerControl>();


        _UIGame.ChangeImageSkillAndHeadImagePlayer(_player_Spawn);
        // Reads the UI reference assigned just above, so that assignment must come first.
        _Camera.ChangeCameraMoveTarget(_UIGame._Player.gameObject);
    }

    void SpawnTrooper(GameObject heroPrefab)
    {

        GameObject _trooper_Spawn = Instantiate(heroPrefab, new Vector2(-5, -1), Quaternion.identity);
        // isPlayer false is what separates the trooper from the controlled hero on the shared
        // PlayerControl script.
        _trooper_Spawn.GetComponent<PlayerControl>().isPlayer = false;
        _UIGame.ChangeHeadImageTrooper(_trooper_Spawn);

    }

    /// <summary>
    /// Each wave count has its own room layout: 1 to 3 waves stay in room 0, 4 and 5 use rooms 0
    /// and 1, and 6 uses rooms 0, 1 and 2. The range check lets the final routine keep running at
    /// currentIndexWave equal to maxWave, which is where the win is detected.
    /// </summary>
    void CheckNextWave()
    {
        if (currentIndexWave <= maxWave)
        {
            switch (maxWave)
            {
                case 0: break;
                case 1:
                    {
                        CheckAndSpawn1();
                        break;
                    }
                case 2:
                    {
                        CheckAndSpawn2();
                        break;
                    }
                case 3:
                    {
                        CheckAndSpawn3();
                        break;
                    }
                case 4:
                    {
                        CheckAndSpawn4();
                        break;
                    }
                case 5:
                    {
                        CheckAndSpawn5();
                        break;
                    }
                case 6:
                    {
                        CheckAndSpawn6();
                        break;
                    }

            }
        }
    }

    /// <summary>
    /// Single-wave stage. Before the wave spawns, it holds the camera in room 0, clamps the heroes
    /// and, once the player has reached the middle area and no enemy is alive, schedules NextWave
    /// after 2 seconds. After the coroutine raises currentIndexWave to 1, an empty enemy list
    /// starts the win coroutine.
    /// </summary>
    void CheckAndSpawn1()
    {
        if (currentIndexWave < 1)
        {
            _Camera.SetRoom(0);
            // isGetPosRoom limits this to one camera query per room.
            if (!isGetPosRoom)
            {
                midPosRoom = _Camera.GetPosRoom(0);
                float roomWidth = _Camera.GetWidthRoom(0);
                minPosRoom = midPosRoom - (roomWidth / 2 - 0.5f);
                maxPosRoom = midPosRoom + (roomWidth / 2 - 0.5f);
                isGetPosRoom = true;
            }

            ClamXAll(minPosRoom, maxPosRoom);

            if (_player != null)
            {
                if (!isFirtMid)
                {
                    // The first wave waits for the player to come within 4 units left of the
                    // middle, e.g. middle 10 needs x of at least 6.
                    if (_player.transform.position.x >= midPosRoom - 4)
                    {
                        isFirtMid = true;
                    }
                }
            }

            if (isFirtMid)
            {
                if (!isSpawn)
                {
                    // An empty list means the previous wave is gone, or that nothing has spawned
                    // yet. isSpawn is set at once so the frames inside the 2-second delay do not
                    // schedule again.
                    if (_UIGame.lstEnemy.Count == 0)
                    {
                        Invoke("NextWave", 2f);
                        isSpawn = true;
                    }
                }
            }
        }
        else
        {
            if (_player != null)
            {
                if (currentIndexWave == 1)
                {
                    if (_UIGame.lstEnemy.Count == 0)
                    {
                        _UIGame.StartCoroutine(_UIGame.DelayShowWin());

                    }
                }
            }
        }
    }

    /// <summary>
    /// Same flow as CheckAndSpawn1 with two waves in room 0; isFirtMid stays set, so the second
    /// wave is scheduled as soon as the first is cleared. The win starts at currentIndexWave 2.
    /// </summary>
    void CheckAndSpawn2()
    {
        if (currentIndexWave < 2)
        {
            _Camera.SetRoom(0);
            if (!isGetPosRoom)
            {
                midPosRoom = _Camera.GetPosRoom(0);
                float roomWidth = _Camera.GetWidthRoom(0);
                minPosRoom = midPosRoom - (roomWidth / 2 - 0.5f);
                maxPosRoom = midPosRoom + (roomWidth / 2 - 0.5f);
                isGetPosRoom = true;
            }

            ClamXAll(minPosRoom, maxPosRoom);

            if (_player != null)
            {
                if (!isFirtMid)
                {
                    if (_player.transform.position.x >= midPosRoom - 4)
                    {
                        isFirtMid = true;
                    }
                }
            }

            if (isFirtMid)
            {
                if (!isSpawn)
                {
                    if (_UIGame.lstEnemy.Count == 0)
                    {
                        Invoke("NextWave", 2f);
                        isSpawn = true;
                    }
                }
            }
        }
        else
        {
            if (_player != null)
            {
                if (currentIndexWave == 2)
                {
                    if (_UIGame.lstEnemy.Count == 0)
                    {
                        _UIGame.StartCoroutine(_UIGame.DelayShowWin());
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same flow with three waves in room 0; the win starts at currentIndexWave 3.
    /// </summary>
    void CheckAndSpawn3()
    {
        if (currentIndexWave < 3)
        {
            _Camera.SetRoom(0);
            if (!isGetPosRoom)
            {
                midPosRoom = _Camera.GetPosRoom(0);
                float roomWidth = _Camera.GetWidthRoom(0);
                minPosRoom = midPosRoom - (roomWidth / 2 - 0.5f);
                maxPosRoom = midPosRoom + (roomWidth / 2 - 0.5f);
                isGetPosRoom = true;
            }

            ClamXAll(minPosRoom, maxPosRoom);

            if (_player != null)
            {
                if (!isFirtMid)
                {
                    if (_player.transform.position.x >= midPosRoom - 4)
                    {
                        isFirtMid = true;
                    }
                }
            }

            if (isFirtMid)
            {
                if (!isSpawn)
                {
                    if (_UIGame.lstEnemy.Count == 0)
                    {
                        Invoke("NextWave", 2f);
                        isSpawn = true;
                    }
                }
            }
        }
        else
        {
            if (_player != null)
            {
                if (currentIndexWave == 3)
                {
                    if (_UIGame.lstEnemy.Count == 0)
                    {
                        _UIGame.StartCoroutine(_UIGame.DelayShowWin());
                    }
                }
            }
        }
    }

    /// <summary>
    /// Four waves over two rooms. Waves 0 to 2 run in room 0 as in the shorter stages. Once wave 2
    /// is cleared, the player must reach room 0's right bound before room 1 is set up and wave 3 is
    /// scheduled; the win follows when wave 3 is cleared.
    /// </summary>
    void CheckAndSpawn4()
    {
        if (currentIndexWave < 3)
        {
            _Camera.SetRoom(0);
            if (!isGetPosRoom)
            {
                midPosRoom = _Camera.GetPosRoom(0);
                float roomWidth = _Camera.GetWidthRoom(0);
                minPosRoom = midPosRoom - (roomWidth / 2 - 0.5f);
                maxPosRoom = midPosRoom + (roomWidth / 2 - 0.5f);
                isGetPosRoom = true;
            }

            ClamXAll(minPosRoom, maxPosRoom);

            if (_player != null)
            {
                if (!isFirtMid)
                {
                    if (_player.transform.position.x >= midPosRoom - 4)
                    {
                        isFirtMid = true;
                    }
                }
            }

            if (isFirtMid)
            {
                if (!isSpawn)
                {
                    if (_UIGame.lstEnemy.Count == 0)
                    {
                        Invoke("NextWave", 2f);
                        isSpawn = true;
                    }
                }
            }
        }
        else
        {
            if (_player != null)
            {
                if (currentIndexWave == 3)
                {
                    if (_UIGame.lstEnemy.Count == 0)
                    {

                        // The hero clamp stops at maxPosRoom, so meeting it means standing at room
                        // 0's right edge.
                        if (_player.transform.position.x >= maxPosRoom)
                        {
                            _Camera.SetRoom(1);

                            // Cleared so the block below recomputes the bounds for room 1; from
                            // then on maxPosRoom is room 1's right edge, so the test above
                            // measures against room 1.
                            isGetPosRoom = false;
                            if (!isGetPosRoom)
                            {
                                midPosRoom = _Camera.GetPosRoom(1);
                                float roomWidth = _Camera.GetWidthRoom(1);
                                minPosRoom = midPosRoom - (roomWidth / 2 - 0.5f);
                                maxPosRoom = midPosRoom + (roomWidth / 2 - 0.5f);
                                isGetPosRoom = true;
                            }

                            // Heroes are clamped to room 1 at once, and enemies spawned by the
                            // coming NextWave receive these bounds.
                            ClamXAll(minPosRoom, maxPosRoom);

                            if (!isSpawn)
                            {
                                if (_UIGame.lstEnemy.Count == 0)
                                {
                                    Invoke("NextWave", 2f);
                                    isSpawn = true;
                                }
                            }
                        }
                        else if (!isSpawn)
                        {
                            {
                                // On each frame that the player has not reached the edge, the
                                // banner is shown again and a hide is queued 0.5 seconds later.
                                nextWaveObj.SetActive(true);
                                Invoke("HideImageNextWave", 0.5f);
                            }
                        }

                    }
                }
            }

            // Reached once wave 3 has finished spawning; an empty list then starts the win
            // coroutine.
            if (currentIndexWave == 4)
            {
                if (_UIGame.lstEnemy.Count == 0)
                {
                    _UIGame.StartCoroutine(_UIGame.DelayShowWin());
                }
            }
        }
    }

    /// <summary>
    /// Five waves: like CheckAndSpawn4 through wave 3 in room 1. Wave 4 then follows in the same
    /// room as soon as wave 3 is cleared, and the win starts at currentIndexWave 5.
    /// </summary>
    void CheckAndSpawn5()
    {
        if (currentIndexWave < 3)
        {
            _Camera.SetRoom(0);
            if (!isGetPosRoom)
            {
                midPosRoom = _Camera.GetPosRoom(0);
                float roomWidth = _Camera.GetWidthRoom(0);
                minPosRoom = midPosRoom - (roomWidth / 2 - 0.5f);
                maxPosRoom = midPosRoom + (roomWidth / 2 - 0.5f);
                isGetPosRoom = true;
            }

            ClamXAll(minPosRoom, maxPosRoom);

            if (_player != null)
            {
                if (!isFirtMid)
                {
                    if (_player.transform.position.x >= midPosRoom - 4)
                    {
                        isFirtMid = true;
                    }
                }
            }

            if (isFirtMid)
            {
                if (!isSpawn)
                {
                    if (_UIGame.lstEnemy.Count == 0)
                    {
                        Invoke("NextWave", 2f);
                        isSpawn = true;
                    }
                }
            }
        }
        else
        {
            if (_player != null)
            {
                if (currentIndexWave == 3)
                {
                    if (_UIGame.lstEnemy.Count == 0)
                    {

                        if (_player.transform.position.x >= maxPosRoom)
                        {
                            _Camera.SetRoom(1);

                            isGetPosRoom = false;
                            if (!isGetPosRoom)
                            {
                                midPosRoom = _Camera.GetPosRoom(1);
                                float roomWidth = _Camera.GetWidthRoom(1);
                                minPosRoom = midPosRoom - (roomWidth / 2 - 0.5f);
                                maxPosRoom = midPosRoom + (roomWidth / 2 - 0.5f);
                                isGetPosRoom = true;
                            }

                            ClamXAll(minPosRoom, maxPosRoom);

                            if (!isSpawn)
                            {
                                if (_UIGame.lstEnemy.Count == 0)
                                {
                                    Invoke("NextWave", 2f);
                                    isSpawn = true;
                                }
                            }
                        }
                        else if (!isSpawn)
                        {
                            {
                                nextWaveObj.SetActive(true);
                                Invoke("HideImageNextWave", 0.5f);
                            }
                        }

                    }
                }
            }

            if (currentIndexWave == 4)
            {
                if (_UIGame.lstEnemy.Count == 0)
                {
                    if (!isSpawn)
                    {
                        if (_UIGame.lstEnemy.Count == 0)
                        {
                            Invoke("NextWave", 2f);
                            isSpawn = true;
                        }
                    }
                }
            }
            else if (currentIndexWave == 5)
            {
                if (_UIGame.lstEnemy.Count == 0)
                {
                    _UIGame.StartCoroutine(_UIGame.DelayShowWin());
                }
            }
        }
    }

    /// <summary>
    /// Six waves over three rooms. Waves 0 to 2 run in room 0 and waves 3 and 4 in room 1, entered
    /// as in CheckAndSpawn4. Wave 5 runs in room 2 and needs the player to reach room 1's right
    /// bound after wave 4 is cleared. The win starts at currentIndexWave 6.
    /// </summary>
    void CheckAndSpawn6()
    {
        if (currentIndexWave < 3)
        {
            _Camera.SetRoom(0);
            if (!isGetPosRoom)
            {
                midPosRoom = _Camera.GetPosRoom(0);
                float roomWidth = _Camera.GetWidthRoom(0);
                minPosRoom = midPosRoom - (roomWidth / 2 - 0.5f);
                maxPosRoom = midPosRoom + (roomWidth / 2 - 0.5f);
                isGetPosRoom = true;
            }

            ClamXAll(minPosRoom, maxPosRoom);

            if (_player != null)
            {
                if (!isFirtMid)
                {
                    if (_player.transform.position.x >= midPosRoom - 4)
                    {
                        isFirtMid = true;
                    }
                }
            }

            if (isFirtMid)
            {
                if (!isSpawn)
                {
                    if (_UIGame.lstEnemy.Count == 0)
                    {
                        Invoke("NextWave", 2f);
                        isSpawn = true;
                    }
                }
            }
        }
        else
        {
            if (_player != null)
            {
                if (currentIndexWave == 3)
                {
                    if (_UIGame.lstEnemy.Count == 0)
                    {

                        if (_player.transform.position.x >= maxPosRoom)
                        {
                            _Camera.SetRoom(1);

                            isGetPosRoom = false;
                            if (!isGetPosRoom)
                            {
                                midPosRoom = _Camera.GetPosRoom(1);
                                float roomWidth = _Camera.GetWidthRoom(1);
                                minPosRoom = midPosRoom - (roomWidth / 2 - 0.5f);
                                maxPosRoom = midPosRoom + (roomWidth / 2 - 0.5f);
                                isGetPosRoom = true;
                            }

                            ClamXAll(minPosRoom, maxPosRoom);

                            if (!isSpawn)
                            {
                                if (_UIGame.lstEnemy.Count == 0)
                                {
                                    Invoke("NextWave", 2f);
                                    isSpawn = true;
                                }
                            }
                        }
                        else if (!isSpawn)
                        {
                            {
                                nextWaveObj.SetActive(true);
                                Invoke("HideImageNextWave", 0.5f);
                            }
                        }

                    }
                }
                else if (currentIndexWave == 4)
                {
                    // Wave 4 follows wave 3 in the same room with no walk.
                    if (_UIGame.lstEnemy.Count == 0)
                    {
                        if (!isSpawn)
                        {
                            if (_UIGame.lstEnemy.Count == 0)
                            {
                                Invoke("NextWave", 2f);
                                isSpawn = true;
                            }
                        }
                    }
                }
            }

            if (currentIndexWave == 5)
            {
                if (_UIGame.lstEnemy.Count == 0 && _player != null)
                {
                    // maxPosRoom still holds room 1's right bound here, set when room 1 was
                    // entered.
                    if (_player.transform.position.x >= maxPosRoom)
                    {
                        _Camera.SetRoom(2);

                        // Forces the recompute below for room 2.
                        isGetPosRoom = false;
                        if (!isGetPosRoom)
                        {
                            midPosRoom = _Camera.GetPosRoom(2);
                            float roomWidth = _Camera.GetWidthRoom(2);
                            minPosRoom = midPosRoom - (roomWidth / 2 - 0.5f);
                            maxPosRoom = midPosRoom + (roomWidth / 2 - 0.5f);
                            isGetPosRoom = true;
                        }

                        ClamXAll(minPosRoom, maxPosRoom);

                        if (!isSpawn)
                        {
                            if (_UIGame.lstEnemy.Count == 0)
                            {
                                Invoke("NextWave", 2f);
                                isSpawn = true;
                            }
                        }
                    }
                    else if (!isSpawn)
                    {
                        {
                            nextWaveObj.SetActive(true);
                            Invoke("HideImageNextWave", 0.5f);
                        }
                    }
                }
            }
            else if (currentIndexWave == 6)
            {
                if (_UIGame.lstEnemy.Count == 0)
                {
                    _UIGame.StartCoroutine(_UIGame.DelayShowWin());
                }
            }
        }
    }



    /// <summary>
    /// Invoked by name after a 2-second delay, so the string in those Invoke calls must match this
    /// method's name. CheckIsBoss has to run first because it caches the wave data both coroutines
    /// read.
    /// </summary>
    void NextWave()
    {
        if (CheckIsBoss())
        {
            StartCoroutine(DelaySpawnBoss());
        }
        else
        {
            StartCoroutine(DelaySpawnEnemy());
        }
    }

    /// <summary>
    /// Hides both banners and caches Stage[currentIndexWave], which requires currentIndexWave to be
    /// below the wave count. Then reports whether any enemy id in the wave lies in 25 to 34
    /// inclusive; e.g. ids {3, 27} give true and {3, 24} give false.
    /// </summary>
    bool CheckIsBoss()
    {
        nextWaveObj.SetActive(false);
        bossWaringObject.SetActive(false);

        _currentStageWave = DataControl.Instance._dataStage.Stage[currentIndexWave];

        for (int i = 0; i < _currentStageWave.EnemyCollection.Length; i++)
        {
            if (_currentStageWave.EnemyCollection[i] >= 25 && _currentStageWave.EnemyCollection[i] <= 34)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Creates the wave's enemies one at a time, 0.1 to 0.3 seconds apart, each within 5 units of
    /// the player's x at y -1. The index is advanced and isSpawn cleared only after the last one,
    /// so the next-wave and win checks cannot fire while enemies are still being created.
    /// </summary>
    IEnumerator DelaySpawnEnemy()
    {
        for (int i = 0; i < _currentStageWave.EnemyCollection.Length; i++)
        {
            GameObject _enemy_Spawn = Instantiate(_enemy[_currentStageWave.EnemyCollection[i] - 1],
                new Vector2(_player.transform.position.x + Random.Range(-5f, 5f),
                -1),
                Quaternion.identity);

            // Adding to lstEnemy is what the wave checks count as live enemies.
            _UIGame.lstEnemy.Add(_enemy_Spawn);
            // Enemies get the current room's bounds, so room changes must happen before NextWave
            // is scheduled.
            _enemy_Spawn.GetComponent<EnemyControl>().minclampX = minPosRoom;
            _enemy_Spawn.GetComponent<EnemyControl>().maxClampX = maxPosRoom;


            yield return new WaitForSeconds(Random.Range(0.1f, 0.3f));

        }
        // SetEnemyDropItem receives the advanced index, so the first wave's enemies are handled as
        // wave 1.
        currentIndexWave++;
        isSpawn = false;

        //set Item in spawn Enemy
        SetEnemyDropItem(currentIndexWave);
    }

    /// <summary>
    /// Same as DelaySpawnEnemy, but first shows the boss warning and plays its sound for 3 seconds;
    /// isSpawn stays true throughout, so no other wave is scheduled meanwhile.
    /// </summary>
    IEnumerator DelaySpawnBoss()
    {
        bossWaringObject.SetActive(true);

        AudioManager.Instance.PlayAudioWorng();

        yield return new WaitForSeconds(3);

        bossWaringObject.SetActive(false);

        for (int i = 0; i < _currentStageWave.EnemyCollection.Length; i++)
        {
            GameObject _enemy_Spawn = Instantiate(_enemy[_currentStageWave.EnemyCollection[i] - 1],
                new Vector2(_player.transform.position.x + Random.Range(-5f, 5f),
                -1),
                Quaternion.identity);

            _UIGame.lstEnemy.Add(_enemy_Spawn);
            _enemy_Spawn.GetComponent<EnemyControl>().minclampX = minPosRoom;
            _enemy_Spawn.GetComponent<EnemyControl>().maxClampX = maxPosRoom;


            yield return new WaitForSeconds(Random.Range(0.1f, 0.3f));

        }
        currentIndexWave++;
        isSpawn = false;

        //set Item in spawn Enemy
        SetEnemyDropItem(currentIndexWave);
    }

    /// <summary>
    /// Refreshes _player and _trooper from lstTrooper, then writes the bounds into each one's
    /// PlayerControl. One listed hero becomes _player while _trooper keeps its old value; with two,
    /// the one tagged Player is _player. The parameters share the fields' names, so the arguments
    /// are what gets written.
    /// </summary>
    void ClamXAll(float minPosRoom, float maxPosRoom)
    {
        if (_UIGame.lstTrooper.Count == 1)
        {
            _player = _UIGame.lstTrooper[0];
        }
        else if (_UIGame.lstTrooper.Count == 2)
        {
            if (_UIGame.lstTrooper[0].tag == "Player")
            {
                _player = _UIGame.lstTrooper[0];
                _trooper = _UIGame.lstTrooper[1];
            }
            else
            {
                _player = _UIGame.lstTrooper[1];
                _trooper = _UIGame.lstTrooper[0];
            }
        }

        if (_player != null)
        {
            _player.GetComponent<PlayerControl>().minclampX = minPosRoom;
            _player.GetComponent<PlayerControl>().maxClampX = maxPosRoom;
        }

        if (_trooper != null)
        {
            _trooper.GetComponent<PlayerControl>().minclampX = minPosRoom;
            _trooper.GetComponent<PlayerControl>().maxClampX = maxPosRoom;
        }
    }

    /// <summary>
    /// Read, add, write on the Gold key in ObscuredPrefs; e.g. stored 120 plus 30 stores 150.
    /// </summary>
    public void SaveGold(int goldNumber)
    {
        int temp_gold = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("Gold");
        temp_gold += goldNumber;
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("Gold", temp_gold);
    }

    /// <summary>
    /// Same read, add, write on the Diamond key.
    /// </summary>
    public void SaveDiamond(int diamondNumber)
    {
        int temp_diamond = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("Diamond");
        temp_diamond += diamondNumber;
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("Diamond", temp_diamond);
    }

    /// <summary>
    /// Target of the 0.5-second Invoke queued after the next-wave banner is shown.
    /// </summary>
    void HideImageNextWave()
    {
        nextWaveObj.SetActive(false);
    }

    /// <summary>
    /// Gives item ids from the front of lstItem to the live enemies, removing each id once given.
    /// For waves 1 and 2, each enemy with idItem 0 gets one at a 1 in 2 chance, since
    /// Random.Range(0, 2) yields 0 or 1. For wave 3, each enemy takes the next id, replacing any it
    /// had, until the list runs out; other waves get nothing.
    /// </summary>
    void SetEnemyDropItem(int wave)
    {
        if (_UIGame.lstEnemy.Count > 0)
        {
            for (int i = 0; i < _UIGame.lstEnemy.Count; i++)
            {
                if (wave == 1)
                {
                    if (ListItem.Instance.lstItem.Count > 0)
                        if (_UIGame.lstEnemy[i].GetComponent<EnemyControl>().idItem == 0)
                            if (Random.Range(0, 2) == 0)
                            {
                                _UIGame.lstEnemy[i].GetComponent<EnemyControl>().idItem = ListItem.Instance.lstItem[0];
                                ListItem.Instance.lstItem.RemoveAt(0);
                            }
                }
                else if (wave == 2)
                {
                    if (_UIGame.lstEnemy[i].GetComponent<EnemyControl>().idItem == 0)
                        if (ListItem.Instance.lstItem.Count > 0)
                            if (Random.Range(0, 2) == 0)
                            {
                                _UIGame.lstEnemy[i].GetComponent<EnemyControl>().idItem = ListItem.Instance.lstItem[0];
                                ListItem.Instance.lstItem.RemoveAt(0);
                            }
                }
                else if (wave == 3)
                {
                    if (ListItem.Instance.lstItem.Count > 0)
                    {
                        _UIGame.lstEnemy[i].GetComponent<EnemyControl>().idItem = ListItem.Instance.lstItem[0];
                        ListItem.Instance.lstItem.RemoveAt(0);
                    }
                }
            }
        }
    }
}
