/*
 * Runs one ride level. Start resets the static score and flags and reads the saved level number
 * and sound settings; 2.5 s later fadeinfunx shows one item set, and start_game restarts the ride
 * one second after that. Other scripts reach the level through selfinstance, and tiltControl reads
 * the static flags to gate steering. Update maps Escape to pause and resume, and fails the level
 * once the health bar empties. A clear stores progress, then reloads the scene or returns to the
 * main menu; a fail reloads after two seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class gameController : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start; tiltControl calls through it, so it points at whichever instance started
    /// last.
    /// </summary>
    public static gameController selfinstance = null;

    public Animation anim_;
    AnimationState ani;
    public GameObject rollercoaster;
    public GameObject cartsingle;
    public GameObject audioobj;

    public GameObject pausePanel, gamePlayPanel, levelClearPanel, levelfailPanel, objectPanel;
    bool showad;

    public static int score;
    public Text scoreTex_R;
    public Text scoreTex_L;

    public Text itemsStat_pause, scoreStat_pause;

    public Text itemsStatleft_levelFail, scoreStatleft_levelFail, itemsStatright_levelFail, scoreStatright_levelFail;
    public Text itemsStatleft_levelClear, scoreStatleft_levelClear, itemsStatright_levelClear, scoreStatright_levelClear;

    public Image healthbarfg_L, healthbarfg_R;

    /// <summary>
    /// These are static so tiltControl can read them without a reference; Start clears all four
    /// because static values survive the scene reloads this class triggers.
    /// </summary>
    public static bool islevelClear, islevelFail, isPause, gameStart;

    public GameObject scoreCoin_L, scoreCoin_R;

    int levelno, itemsCollected;
    int levelno1;
    public GameObject[] items;

    public GameObject effect_pickup;

    AudioSource audio_roller;
    AudioSource bg_Audio;
    public GameObject bgmusicObj;

    public GameObject myvrCam;

    public static bool closedialog;

    private float max_Health=10;

    private AdsManager manager = AdsManager.SharedObject();

    // Start is called before the first frame update
    void Start()
    {
        // Pausing leaves timeScale at 0.001 and that value carries across scene loads, so a new
        // level sets it back to normal speed.
        Time.timeScale = 1;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        ani = anim_["RC_Anim_01"];

        // GetInt returns 0 for a missing key; fadeinfunx then matches no level and leaves every
        // item set as the scene has it.
        levelno = PlayerPrefs.GetInt("Mission");
        levelno1 = PlayerPrefs.GetInt("Mission1");

        itemsCollected = 0;

        objectPanel.SetActive(true);

        Invoke("fadeinfunx", 2.5f);

        selfinstance = this;

        showad = false;
        score = 0;
        max_Health = 10;
        isPause = islevelFail = islevelClear = gameStart = false;

        audio_roller = rollercoaster.GetComponent<AudioSource>();
        bg_Audio = bgmusicObj.GetComponent<AudioSource>();

        // Settings are compared with the string "True"; the listener stays on if either sound or
        // music is enabled, and music plays only when MusicOn is.
        if (PlayerPrefs.GetString("SoundOn") == "True" || PlayerPrefs.GetString("MusicOn") == "True")
        {
            AudioListener.volume = 1;
        }
        else
        {
            AudioListener.volume = 0;
        }

        if (PlayerPrefs.GetString("MusicOn") == "True")
        {
            bg_Audio.Play ();
        }

        manager = AdsManager.SharedObject();
        manager.HideBanner();
    }

    void fadeinfunx()
    {
        print("levelno");
        print(levelno);

        objectPanel.GetComponent<Animation>().Play("slideupObj", PlayMode.StopAll);


        // levelSelection is checked first, so it wins if both flags are set; for example, levelno
        // 2 activates items[1] and hides items[0] and items[2].
        if (MainMenuScript.levelSelection)
        {
            if (levelno == 1)
            {
                items[0].SetActive(true);
                items[1].SetActive(false);
                items[2].SetActive(false);
            }
            else if (levelno == 2)
            {
                items[1].SetActive(true);
                items[0].SetActive(false);
                items[2].SetActive(false);
            }
            else if (levelno == 3)
            {
                items[2].SetActive(true);
                items[0].SetActive(false);
                items[1].SetActive(false);
            }
        }
        else if (MainMenuScript.levelSelection1)
        {
            if (levelno1 == 1)
            {
                items[0].SetActive(true);
                items[1].SetActive(false);
                items[2].SetActive(false);
            }
            else if (levelno1 == 2)
            {
                items[1].SetActive(true);
                items[0].SetActive(false);
                items[2].SetActive(false);
            }
            else if (levelno1 == 3)
            {
                items[2].SetActive(true);
                items[0].SetActive(false);
                items[1].SetActive(false);
            }
        }

        StartCoroutine(start_game());
    }

    IEnumerator start_game()
    {
        // The animation is stopped and restarted after one second of scaled time; gameStart
        // enables steering and the Escape key only once the ride is moving.
        anim_.Stop();
        yield return new WaitForSeconds(1f);
        anim_.Play();
        gamePlayPanel.SetActive(true);
        gameStart = true;
        if (PlayerPrefs.GetString("SoundOn") == "True")
        {
            audio_roller.Play();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if(gameStart)
            {
                // isPause flips before the state check, so after a clear or fail, Escape still
                // toggles the flag but neither panel changes.
                isPause = !isPause;

                if (isPause && !islevelFail && !islevelClear)
                {
                    pauseftn();
                }
                else if (!isPause && !islevelFail && !islevelClear)
                {
                    resumeftn();
                }

            }
            
        }

        scoreTex_L.text = score.ToString ();
        scoreTex_R.text = scoreTex_L.text;

        // Each playerHealth call removes 0.1 and Image clamps fillAmount at 0; the islevelFail
        // check keeps levelFailfunx from running again on later frames.
        if (healthbarfg_L.fillAmount <= 0 && !islevelFail)
        {
            print("Level fail");
            levelFailfunx();
        }

    }
    void pauseftn()
    {

        // A scale of 0.001 makes scaled time run a thousand times slower, so Invoke delays and
        // WaitForSeconds barely advance while paused.
        Time.timeScale = 0.001f;
        pausePanel.SetActive(true);
        gamePlayPanel.SetActive(false);
        AudioListener.volume = 0;
        showad = true;
        scoreStat_pause.text = score.ToString();
        itemsStat_pause.text = itemsCollected.ToString();
        if (showad)
        {
            manager.ShowUnityADS();
            manager.ShowBanner();
            showad = false;
        }
    }
    public void resumeftn()
    {
        // Being public, this can be called without Update's toggle, so the flag is cleared here;
        // volume returns only if sound or music is enabled.
        isPause = false;
        pausePanel.SetActive(false);
        gamePlayPanel.SetActive(true);
        Time.timeScale = 1f;
        if (PlayerPrefs.GetString("SoundOn") == "True" || PlayerPrefs.GetString("MusicOn") == "True")
        {
            AudioListener.volume = 1;
        }
        manager.HideBanner();
    }
    public void Restartftn()
    {
        // timeScale is restored first because it persists into the reloaded scene; LoadScene
        // completes after this frame, so HideBanner still runs.
        Time.timeScale = 1;
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        manager.HideBanner();
    }
    public void mainmenuftn()
    {
        closedialog = true;
        Time.timeScale = 1f;
        SceneManager.LoadScene("mainmenu");
        manager.HideBanner();
    }

    public void playerHealth()
    {
        print("healthDec");

        // Only the left bar is reduced; the right bar copies it, and Update watches the left bar
        // for failure.
        healthbarfg_L.fillAmount-= 0.1f;

        healthbarfg_R.fillAmount = healthbarfg_L.fillAmount;

        myvrCam.GetComponent<shakerJS>().enabled = true;
        shakerJS.shake = 1;
    }

    public void Scoring()
    {
        // Each call adds 20 points and one item, so three coins give a score of 60 and
        // itemsCollected of 3.
        score += 20;
        scoreCoin_L.GetComponent<Animation>().Play("coinAnim", PlayMode.StopAll);
        scoreCoin_R.GetComponent<Animation>().Play("coinAnim", PlayMode.StopAll);


        itemsCollected++;
    }

    void seteffectFalse()
    {
        effect_pickup.SetActive(false);

    }

    public void levelClearfunx()
    {
       print("level clear");

        // Setting the flag first stops steering and takes Escape out of pause handling before the
        // panel and progress are updated.
        islevelClear = true;
        anim_.Stop();
        levelClearPanel.SetActive(true);

        scoreStatleft_levelClear.text = score.ToString();
        itemsStatleft_levelClear.text = itemsCollected.ToString();
        scoreStatright_levelClear.text = scoreStatleft_levelClear.text;
        itemsStatright_levelClear.text= itemsStatleft_levelClear.text;

        AudioListener.volume = 0;
        setpreferences();
        manager.ShowUnityADS();
    }

    public void levelFailfunx()
    {
        print("level fail");

        islevelFail=true;
        levelfailPanel.SetActive(true);

        scoreStatleft_levelFail.text = score.ToString();
        itemsStatleft_levelFail.text = itemsCollected.ToString();
        scoreStatright_levelFail.text = scoreStatleft_levelFail.text;
        itemsStatright_levelFail.text = itemsStatleft_levelFail.text;

        AudioListener.volume = 0;

        anim_.Stop();

        // The reload runs two seconds later in scaled time, and the fail panel stays shown until
        // then.
        Invoke("loadlevel", 2f);

        manager.ShowAdmobInterstitial();
    }

    void loadlevel()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void setpreferences()
    {
        // The two blocks are independent ifs, so with both selection flags set both counters
        // advance; each counter goes 1 → 2 → 3 → 1, for example clearing at Mission 3 saves
        // Level3Clear as "true" and sets Mission to 1.
        if (MainMenuScript.levelSelection)
        {
            if (PlayerPrefs.GetInt("Mission") == 1)
            {
                PlayerPrefs.SetString("Level1Clear", "true");
                PlayerPrefs.SetInt("Mission", 2);
                PlayerPrefs.Save();
            }
            else if (PlayerPrefs.GetInt("Mission") == 2)
            {
                PlayerPrefs.SetString("Level2Clear", "true");
                PlayerPrefs.SetInt("Mission", 3);
                PlayerPrefs.Save();
            }
           else if (PlayerPrefs.GetInt("Mission") == 3)
            {
                PlayerPrefs.SetString("Level3Clear", "true");
                PlayerPrefs.SetInt("Mission", 1);
                PlayerPrefs.Save();
            }
        }

        if (MainMenuScript.levelSelection1)
        {
            if (PlayerPrefs.GetInt("Mission1") == 1)
            {
                PlayerPrefs.SetString("Level1Clear1", "true");
                PlayerPrefs.SetInt("Mission1", 2);
                PlayerPrefs.Save();
                print("Level 2 Set");
            }
            else if (PlayerPrefs.GetInt("Mission1") == 2)
            {
                PlayerPrefs.SetString("Level2Clear1", "true");
                PlayerPrefs.SetInt("Mission1", 3);
                PlayerPrefs.Save();
            }
           else if (PlayerPrefs.GetInt("Mission1") == 3)
            {
                PlayerPrefs.SetString("Level3Clear1", "true");
                PlayerPrefs.SetInt("Mission1", 1);
                PlayerPrefs.Save();
            }
        }

        Invoke("virtualAd", 3f);

    }

    void virtualAd()
    {
        // This reads the value setpreferences just saved: 1 means level 3 was cleared and the
        // counter wrapped, so the main menu loads; otherwise the scene reloads and Start reads the
        // next level number.
        if (MainMenuScript.levelSelection)
        {
            if (PlayerPrefs.GetInt("Mission") == 1)
            {
                SceneManager.LoadScene("mainmenu");
            }
            else
            {
                SceneManager.LoadScene(SceneManager.GetActiveScene().name);
            }
        }

        if (MainMenuScript.levelSelection1)
        {
            if (PlayerPrefs.GetInt("Mission1") == 1)
            {
                SceneManager.LoadScene("mainmenu");
            }
            else
            {
                SceneManager.LoadScene(SceneManager.GetActiveScene().name);
            }
        }

    }


}
