/*
 * Plays the game's music and sound effects through one shared AudioSource, audi, and keeps a
 * single instance alive across scene loads. Effect methods call PlayOneShot and do nothing unless
 * isAudio is true. Music methods set audi.clip, play it and loop it, and do nothing unless isMusic
 * is true. PlayPlayerAudio finds a clip path in one of five string tables and plays the clip at
 * the same position in the matching clip array. SetAudio and SetMusic flip the two flags, and
 * SetMusic also stops or restarts the music.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class AudioManager : MonoBehaviour
{

    /// <summary>
    /// Set by the first AudioManager whose Awake runs and never cleared here, so callers that run
    /// before any Awake get null.
    /// </summary>
    public static AudioManager Instance { get; set; }

    private void Awake()
    {
        // A later AudioManager, such as one in a scene that is loaded again, destroys its whole
        // GameObject, so the first copy keeps playing and Instance stays the same.
        if (Instance == null)
        {
            Instance = this;
            // Without this the manager would be torn down on each scene change, cutting the music
            // off.
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    [Header("Main")]
    public AudioClip musicMain;
    public AudioClip musicMain2;
    /// <summary>
    /// Indexed directly by heroIndex in PlayAudioPlayer; an index outside the array throws
    /// IndexOutOfRangeException.
    /// </summary>
    public AudioClip[] heroAudioClip;
    public AudioClip buttonAudioClip;
    public AudioClip failAudioClip;
    public AudioClip sellAudioClip;
    public AudioClip upgrateAudioClip;
    public AudioClip useAudioClip;
    public AudioClip runeBreak;
    public AudioClip levelUpMain;
    public AudioClip wow;

    /// <summary>
    /// isAudio gates every effect method and isMusic gates both music methods; both start from
    /// their inspector values and are flipped by SetAudio and SetMusic.
    /// </summary>
    [Header("GamePlay")]
    public bool isAudio;
    public bool isMusic;

    /// <summary>
    /// Music and effects share this source: assigning clip and calling Play replaces the music,
    /// while PlayOneShot layers an effect on top without touching clip or loop.
    /// </summary>
    public AudioSource audi;
    public AudioClip musicGamePlay;
    /// <summary>
    /// Each of these five arrays is indexed by the position of a path in the matching string table
    /// further down, so the order must match; for example "Lava/s1" is at position 5, so
    /// lavaAudioClip[5] plays.
    /// </summary>
    public AudioClip[] lavaAudioClip;
    public AudioClip[] tsunamiAudioClip;
    public AudioClip[] tornadoAudioClip;
    public AudioClip[] cliffAudioClip;
    public AudioClip[] atilsAudioClip;
    public AudioClip[] enemyDie;
    public AudioClip coinAudioClip;
    public AudioClip diamondAudioClip;
    public AudioClip itemAudioClip;
    public AudioClip levelUp;
    public AudioClip enemyOut;
    public AudioClip hitAudioClip;
    public AudioClip win, lose;
    /// <summary>
    /// PlayAudioStar1, 2 and 3 read elements 0, 1 and 2, so at least three clips are needed.
    /// </summary>
    public AudioClip[] star;

    public AudioClip worng;
    /// <summary>
    /// beHit and otherAudioClip are indexed by the caller's id; an id outside the array throws.
    /// </summary>
    public AudioClip[] beHit;
    public AudioClip[] otherAudioClip;

    public void PlayMusicMain()
    {
        if (isMusic)
        {
            // The first call picks one of the two main themes and stores the pick, so later calls
            // and sessions play the same one; the int overload of Random.Range excludes its upper
            // bound, giving 0 or 1.
            if (!ObscuredPrefs.HasKey("musicLanguage"))
            {
                ObscuredPrefs.SetInt("musicLanguage", Random.Range(0, 2));
            }
            // 0 selects musicMain; any other stored value selects musicMain2.
            if (ObscuredPrefs.GetInt("musicLanguage") == 0)
            {
                audi.clip = musicMain;

            }
            else
            {
                audi.clip = musicMain2;
            }
            audi.Play();
            audi.loop = true;
        }

    }

    public void PlayAudioPlayer(int heroIndex)
    {
        if (isAudio)
        {
            audi.PlayOneShot(heroAudioClip[heroIndex]);
        }
    }
    public void PlayAudioButton()
    {
        if (isAudio)
            audi.PlayOneShot(buttonAudioClip);
    }
    public void PlayAudioFail()
    {
        if (isAudio)
            audi.PlayOneShot(failAudioClip);
    }
    public void PlayAudioSell()
    {
        if (isAudio)
            audi.PlayOneShot(sellAudioClip);
    }
    public void PlayAudioUpgrateItem()
    {
        if (isAudio)
            audi.PlayOneShot(upgrateAudioClip);
    }
    public void PlayAudioUse()
    {
        if (isAudio)
            audi.PlayOneShot(useAudioClip);
    }
    public void PlayAudioRuneBreak()
    {
        if (isAudio)
            audi.PlayOneShot(runeBreak);
    }
    public void PlayAudioLevelUpMain()
    {
        if (isAudio)
            audi.PlayOneShot(levelUpMain);
    }
    public void PlayAudioWow()
    {
        if (isAudio)
            audi.PlayOneShot(wow);
    }
    public void PlayMusicGamePlay()
    {
        if (isMusic)
        {
            audi.clip = musicGamePlay;
            audi.Play();
            audi.loop = true;
        }
    }
    /// <summary>
    /// Index picks the table (1 lava, 2 tsunami, 3 tornado, 4 cliff, 5 atils), and name must equal
    /// one of its paths exactly; that position is the clip index. Example: (2, "Tsunami/s2")
    /// matches position 5 and plays tsunamiAudioClip[5]. An unknown Index or a name not in the
    /// table plays nothing, and isAudio is checked inside the helpers.
    /// </summary>
    public void PlayPlayerAudio(int Index, string name)
    {

        switch (Index)
        {
            case 1:
                // The scan does not stop at a match, but the paths in each table are distinct, so
                // at most one clip plays.
                for (int i = 0; i < lavaSound.Length; i++)
                {
                    if (name == lavaSound[i])
                    {
                        PlayLavaAudio(i);
                    }

                }
                break;
            case 2:
                for (int i = 0; i < tsunamiSound.Length; i++)
                {
                    if (name == tsunamiSound[i])
                    {
                        PlayTsunamiAudio(i);
                    }

                }
                break;
            case 3:
                for (int i = 0; i < tornadoSound.Length; i++)
                {
                    if (name == tornadoSound[i])
                    {
                        PlayTornadoAudio(i);
                    }

                }
                break;
            case 4:
                for (int i = 0; i < cliffSound.Length; i++)
                {
                    if (name == cliffSound[i])
                    {
                        PlayCliffAudio(i);
                    }

                }
                break;
            case 5:
                for (int i = 0; i < atilsSound.Length; i++)
                {
                    if (name == atilsSound[i])
                    {
                        PlayAtilsAudio(i);
                    }

                }
                break;



        }
    }
    /// <summary>
    /// The lava and atils tables have eight paths (p1 to p5, s1 to s3) and the others seven (p1 to
    /// p4, s1 to s3); each clip array needs at least as many elements.
    /// </summary>
    string[] lavaSound = { "Lava/p1", "Lava/p2", "Lava/p3", "Lava/p4", "Lava/p5", "Lava/s1", "Lava/s2", "Lava/s3" };
    string[] tsunamiSound = { "Tsunami/p1", "Tsunami/p2", "Tsunami/p3", "Tsunami/p4", "Tsunami/s1", "Tsunami/s2", "Tsunami/s3" };
    string[] tornadoSound = { "Tornado/p1", "Tornado/p2", "Tornado/p3", "Tornado/p4", "Tornado/s1", "Tornado/s2", "Tornado/s3" };
    string[] cliffSound = { "Cliff/p1", "Cliff/p2", "Cliff/p3", "Cliff/p4", "Cliff/s1", "Cliff/s2", "Cliff/s3" };
    string[] atilsSound = { "Atils/p1", "Atils/p2", "Atils/p3", "Atils/p4", "Atils/p5", "Atils/s1", "Atils/s2", "Atils/s3" };
    private void PlayLavaAudio(int idAudio)
    {
        if (isAudio)
            audi.PlayOneShot(lavaAudioClip[idAudio]);
    }
    private void PlayTsunamiAudio(int idAudio)
    {
        if (isAudio)
            audi.PlayOneShot(tsunamiAudioClip[idAudio]);
    }
    private void PlayTornadoAudio(int idAudio)
    {
        if (isAudio)
            audi.PlayOneShot(tornadoAudioClip[idAudio]);
    }
    private void PlayCliffAudio(int idAudio)
    {
        if (isAudio)
            audi.PlayOneShot(cliffAudioClip[idAudio]);
    }
    private void PlayAtilsAudio(int idAudio)
    {
        if (isAudio)
            audi.PlayOneShot(atilsAudioClip[idAudio]);
    }
    public void PlayAudioLevelUp()
    {
        if (isAudio)
            audi.PlayOneShot(levelUp);
    }
    public void PlayAudioEnemyOut()
    {
        if (isAudio)
            audi.PlayOneShot(enemyOut);
    }
    public void PlayEnemyAudioDie(int idAudio)
    {
        if (isAudio)
            audi.PlayOneShot(enemyDie[idAudio]);
    }
    public void PlayAudioCoin()
    {
        if (isAudio)
            audi.PlayOneShot(coinAudioClip);
    }
    public void PlayAudioDiamond()
    {
        if (isAudio)
            audi.PlayOneShot(diamondAudioClip);
    }
    public void PlayAudioItem()
    {
        if (isAudio)
            audi.PlayOneShot(itemAudioClip);
    }
    public void PlayAudioHit()
    {
        if (isAudio)
            audi.PlayOneShot(hitAudioClip);
    }
    public void PlayAudioStar1()
    {
        if (isAudio)
            audi.PlayOneShot(star[0]);
    }
    public void PlayAudioStar2()
    {
        if (isAudio)
            audi.PlayOneShot(star[1]);
    }
    public void PlayAudioStar3()
    {
        if (isAudio)
            audi.PlayOneShot(star[2]);
    }
    public void PlayAudioWin()
    {
        if (isAudio)
        {
            audi.PlayOneShot(win);

        }
    }
    public void PlayAudioLose()
    {
        if (isAudio)
        {
            audi.PlayOneShot(lose);

        }
    }
    public void PlayAudioWorng()
    {
        if (isAudio)
        {
            audi.PlayOneShot(worng);

        }
    }
    public void PlayAudioBeHit(int id)
    {
        if (isAudio)
        {
            audi.PlayOneShot(beHit[id]);

        }
    }
    public void PlayAudioOther(int id)
    {
        if (isAudio)
        {
            audi.PlayOneShot(otherAudioClip[id]);

        }
    }
    /// <summary>
    /// Affects only later calls; an effect that is already playing runs to its end.
    /// </summary>
    public void SetAudio()
    {
        isAudio = !isAudio;
    }
    /// <summary>
    /// 1 : main
    /// 2 : gameplay
    /// </summary>
    public void SetMusic(int index)
    {
        // Turning music off stops audi and clears isMusic. Turning it on sets isMusic first,
        // because both music methods return early while it is false, and then starts the track
        // chosen by index. Any index other than 1 or 2 turns the flag on but starts no track.
        if (isMusic)
        {
            audi.Stop();
            isMusic = !isMusic;
        }
        else
        {
            isMusic = !isMusic;
            switch (index)
            {
                case 1:
                    PlayMusicMain();
                    break;
                case 2:
                    PlayMusicGamePlay();
                    break;
            }
        }
    }
}
