/*
 * Runs a round. A click starts play and spawns the first weight, and a once-a-second timer counts
 * survival time. Each time Globals.CanDrag drops to 0, the next random weight spawns after a short
 * pause. When Globals.GameOver becomes 1, it saves a best time, shows the game-over objects and
 * loads an interstitial ad on every third game over.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
[Serializable]
public class GameManager : MonoBehaviour
{
    private int GameStarted;
    public GameObject RemoveOnStart;
    public GameObject AppearOnStart;
    public GameObject GameOverObjects;
    public Text ScoreText;
    public int Timer;
    public int Open;
    public GameObject[] Weights;
    public int ended;
    public int round;
    public Text FinalScoreText;
    public Text BestScoreText;
    public int Wnumber;
    public GameManager ()
    {
    }
    public virtual void Start ()
    {
        RemoveOnStart.SetActive(true);
        AppearOnStart.SetActive(false);
        GameOverObjects.SetActive(false);
        Main();
    }
    public virtual void RecordTime ()
    {
        if (GameStarted == 1 && Globals.GameOver == 0)
        {
            Timer++;
            round++;
            // Timer uses minutes:seconds in base 100: at the 60th tick 60 becomes 100, and the
            // 00:00 format shows 01:00.
            if (round >= 60)
            {
                Timer += 40;
                round = 0;
            }
        }
    }
    public virtual void Update ()
    {
        ScoreText.text = Timer.ToString("00:00");
        FinalScoreText.text = Timer.ToString("00:00");
        if (Input.GetMouseButton(0) && GameStarted == 0)
        {
            GameStarted = 1;
            RemoveOnStart.SetActive(false);
            AppearOnStart.SetActive(true);
            Globals.CanDrag = 1;
            Instantiate(Weights[0]);
        }
        // Open stays set during NextWeight's wait, so only one spawn coroutine runs while CanDrag
        // stays 0.
        if (Globals.CanDrag == 0 && Open == 0)
        {
            StartCoroutine(NextWeight());
        }
        if (Globals.GameOver == 1 && ended == 0)
        {
            ended = 1;
            // GetInt returns 0 when no best is saved yet, so the first finished game records.
            if (Timer >= PlayerPrefs.GetInt("BestScore"))
            {
                PlayerPrefs.SetInt("BestScore", Timer);
            }
            BestScoreText.text = PlayerPrefs.GetInt("BestScore").ToString("00:00");
            GetComponent<AudioSource>().Play();
            GameOverObjects.SetActive(true);
            AppearOnStart.SetActive(false);
            Globals.AdCounter++;
            if (Globals.AdCounter == 3)
            {
                AdmobAd.Instance().LoadInterstitialAd();
                Globals.AdCounter = 0;
            }
        }
    }
    public virtual IEnumerator NextWeight ()
    {
        if (Globals.GameOver == 0)
        {
            Open = 1;
            yield return new WaitForSeconds(0.4f);
            Globals.CanDrag = 1;
            // The integer Range excludes its upper bound, so the index runs from 0 to 3 and
            // Weights needs at least four entries.
            Wnumber = UnityEngine.Random.Range(0, 4);
            Instantiate(Weights[Wnumber]);
            Open = 0;
        }
    }
    public virtual void RestartLevel ()
    {
        Globals.Score = 0;
        Globals.CountDestroyed = 0;
        Globals.CanDrag = 1;
        Globals.GameOver = 0;
        Application.LoadLevel(Application.loadedLevel);
    }
    public virtual void Main ()
    {
        // Main is not a Unity message: Start calls it, so the timer runs from the scene's first frame.
        InvokeRepeating("RecordTime", 0, 1);
    }
}
