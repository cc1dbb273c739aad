/*
 * Drives the tile run. DelayedStart and DelayedResume lay out seven tiles in a column below the
 * screen, each SC_Tile then moves itself upward at runtimeSpeed, and IncreaseSpeed raises that
 * speed step by step. A loss calls Pause, which freezes time and opens the in-game menu after a
 * short real-time delay. From the menu, Reset starts a new run with the loading page and a zero
 * score, Resume continues the same run after a rewarded video, and Clear only removes tiles; all
 * three destroy every SC_Tile found in the scene.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using ChartboostSDK;
public class SC_SpriteSpawner : MonoBehaviour
{
    public float speed = 4;
    public float runtimeSpeed;
    private const float offset = 0.5f;
    private float tileLength = 2;
    private float screenSize = 5;
    private IEnumerator increaser;




    [SerializeField]
    private Transform tilePrefab;
    [SerializeField]
    private SC_LoadingPage loadingPage;
    [SerializeField]
    private Text scoreText;
    [SerializeField]
    private GameObject inGameMenu;
    [SerializeField]
    private GameObject bg;
    [SerializeField]
    public Transform[] picks;
    [SerializeField]
    private AudioSource failSound;
    [SerializeField]
    private AudioSource spring;
    [SerializeField]
    private SC_InGameMenu menuSc;
	public SC_Tile lastTile;
    private Transform lastTransform;
    public int score;
    public bool isPaused = true;
    public bool usedVideo;

    void Start()
    {
        increaser = IncreaseSpeed();

    }
    public void Pause() {
        // Initialize runs first so the menu reads this run's score and usedVideo.
        menuSc.Initialize();
        failSound.Play();
        isPaused = true;
        Time.timeScale = 0;
        // The wait is real-time because timeScale is now 0, and a scaled wait would not finish.
        StartCoroutine("DelayOpenInMenu");

    }
    IEnumerator DelayOpenInMenu() {
        yield return new WaitForSecondsRealtime(0.1f);
        inGameMenu.SetActive(true);
    }
    public void Resume() {
        usedVideo = true;
        Chartboost.cacheInterstitial(CBLocation.HomeScreen);
        Chartboost.cacheRewardedVideo(CBLocation.GameScreen);
        SC_Tile[] tiles = FindObjectsOfType<SC_Tile>();
        foreach (SC_Tile t in tiles)
        {
            t.Kill();
        }
        inGameMenu.SetActive(false);
        StopAllCoroutines();
        Time.timeScale = 1;
        // timeScale goes back to 1 before this Invoke because Invoke counts scaled time; score and
        // runtimeSpeed are kept, so play goes on at the speed already reached.
        Invoke("DelayedResume",0.8f);
    }
    public void Reset() {
        Chartboost.cacheInterstitial(CBLocation.HomeScreen);
        Chartboost.cacheRewardedVideo(CBLocation.GameScreen);
        isPaused = true;
        inGameMenu.SetActive(false);
        StopAllCoroutines();
        score = 0;
        scoreText.text = score.ToString();
        runtimeSpeed = 0;
        SC_Tile[] tiles = FindObjectsOfType<SC_Tile>();
        foreach (SC_Tile t in tiles)
        {
            t.Kill();
        }
        Time.timeScale = 1;
        loadingPage.ShowLoad();
        usedVideo = false;
        // DelayedStart at 1.5 s runs after the loading page closes at 1.25 s.
        Invoke("DelayedStart", 1.5f);
    }
    public void Clear() {
        SC_Tile[] tiles = FindObjectsOfType<SC_Tile>();
        foreach (SC_Tile t in tiles)
        {
            t.Kill();
        }
        scoreText.text = string.Empty;
    }
    public void AddPoint() {
        spring.Play();
        score += 1;
        scoreText.text = score.ToString();
    }
    void DelayedStart() {
        isPaused = false;
        runtimeSpeed = speed;
        // Integer Random.Range excludes 2, so it gives -2 to 1; adding offset and scaling by
        // screenSize/4 (1.25) gives four columns at x = -1.875, -0.625, 0.625 and 1.875. The first
        // tile sits at y = -7.
        lastTransform = Instantiate(GetRandomTile(), new Vector3((UnityEngine.Random.Range(-2,2)+offset) * (screenSize/4), -5 - tileLength, 0), Quaternion.identity);
		lastTile = lastTransform.GetComponent<SC_Tile>();
        lastTile.Initialize(this);
        for (int i = 0; i < 6; i++)
        {
            // Each further tile goes tileLength + offset (2.5) below the previous one, so these
            // six land at y = -9.5 down to -22.
            lastTransform = Instantiate(GetRandomTile(), new Vector3((UnityEngine.Random.Range(-2, 2) + offset) * (screenSize / 4), lastTransform.position.y - tileLength - offset, 0), Quaternion.identity);
			lastTile = lastTransform.GetComponent<SC_Tile>();
            lastTile.Initialize(this);
        }
        StartCoroutine(IncreaseSpeed());
    }
    void DelayedResume()
    {
        isPaused = false;
        lastTransform = Instantiate(GetRandomTile(), new Vector3((UnityEngine.Random.Range(-2, 2) + offset) * (screenSize / 4), -5 - tileLength, 0), Quaternion.identity);
        lastTile = lastTransform.GetComponent<SC_Tile>();
        lastTile.Initialize(this);
        for (int i = 0; i < 6; i++)
        {
            lastTransform = Instantiate(GetRandomTile(), new Vector3((UnityEngine.Random.Range(-2, 2) + offset) * (screenSize / 4), lastTransform.position.y - tileLength - offset, 0), Quaternion.identity);
            lastTile = lastTransform.GetComponent<SC_Tile>();
            lastTile.Initialize(this);
        }
        StartCoroutine(IncreaseSpeed());
    }
    IEnumerator IncreaseSpeed() {
        Debug.Log("Running");
        yield return new WaitForSeconds(1.5f);
        runtimeSpeed += 0.2f;
        // Each copy waits 1.5 s of scaled time, adds 0.2, and starts a new copy while the speed is
        // under 20 and the game is not paused; starting from a speed of 4 this takes 80 steps,
        // about 120 s.
        if (runtimeSpeed < 20 && !isPaused)
        {
            Debug.Log("true");
            StartCoroutine(IncreaseSpeed());
        }

    }

    public void SpawnTile() {
        // Places the next tile 2.5 below lastTransform in a random column, matching the spacing of
        // the first column.
        lastTransform = Instantiate(GetRandomTile(), new Vector3((UnityEngine.Random.Range(-2,2)+offset) * (screenSize / 4), lastTransform.position.y - tileLength - offset, 0), Quaternion.identity);
        lastTile = lastTransform.GetComponent<SC_Tile>();
        lastTile.Initialize(this);
    }
    Transform GetRandomTile()
    {
		// Integer Range excludes the upper bound, so any index of picks can be chosen and none
		// past the end.
		return picks[UnityEngine.Random.Range(0,picks.Length)];
    }

}
