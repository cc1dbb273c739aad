/*
 * Runs the game-over menu. The spawner calls Initialize on each loss, and Initialize updates the
 * stored best score and the score labels, decides whether the rewarded-video button can be
 * pressed, and sometimes shows an interstitial. The buttons lead to restart, exit, video or the
 * start menu. The Chartboost callbacks registered in Start finish the flow: a completed rewarded
 * video resumes the spawner, and a dismissed home-screen interstitial quits the app only when
 * OnExit has set aboutToExit.
 */
using UnityEngine;
using UnityEngine.UI;
using ChartboostSDK;
public class SC_InGameMenu : MonoBehaviour
{
    private int deathCount;
    private bool aboutToExit;

    [SerializeField]
    private Button video;
    [SerializeField]
    private Text scoreT;
    [SerializeField]
    private Text bScoreT;
    [SerializeField]
    private SC_SpriteSpawner spawner;
    [SerializeField]
    private GameObject bg;
    [SerializeField]
    private GameObject startMenu;
    [SerializeField]
    private GameObject selfMenu;

    [SerializeField]
    private GameObject bScore;

    void Start()
    {
        Chartboost.didDismissInterstitial += didDismissInterstitial;
        Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
    }
    public void Initialize() {
        // The count goes up before the modulo test below, so the interstitial shows on the 2nd,
        // 5th, 8th loss and so on.
        deathCount++;
        aboutToExit = false;
        if (spawner.score > PlayerPrefs.GetInt("BestScore"))
        {
            PlayerPrefs.SetInt("BestScore", spawner.score);
        }
        if (PlayerPrefs.GetInt("BestScore") > 0)
        {
            bScore.SetActive(true);
        }
        else {
            bScore.SetActive(false);
        }
        bScoreT.text = "BEST: "+PlayerPrefs.GetInt("BestScore");
        scoreT.text = "Score:\n"+spawner.score;
        // The video continue is offered once per run, because the spawner's Resume sets usedVideo
        // and only its Reset clears it.
        if (Chartboost.hasRewardedVideo(CBLocation.GameScreen) == true && !spawner.usedVideo)
        {
            video.interactable = true;
        }
        else {
            video.interactable = false;
        }
        if (Chartboost.hasInterstitial(CBLocation.HomeScreen) == true && deathCount % 3 == 2)
        {
            Chartboost.showInterstitial(CBLocation.HomeScreen);
        }
    }
    public void OnRestart()
    {
        spawner.Reset();
    }
    public void OnExit() {
        if (Chartboost.hasInterstitial(CBLocation.HomeScreen) == true)
        {
            // Quitting waits for didDismissInterstitial, which checks this flag once the ad is
            // closed.
            aboutToExit = true;
            Chartboost.showInterstitial(CBLocation.HomeScreen);
        }
        else
        {
            Application.Quit();
        }
    }
    public void OnStartVideo() {
        Chartboost.showRewardedVideo(CBLocation.GameScreen);
    }
    public void OnMenu() {
        spawner.Clear();
        selfMenu.SetActive(false);
        startMenu.SetActive(true);
        bg.SetActive(true);
    }
	void didDismissInterstitial(CBLocation location){
		if (location==CBLocation.HomeScreen && aboutToExit == true) {
			Application.Quit();
		}
	}
	void didCompleteRewardedVideo(CBLocation location,int reward){
		spawner.Resume ();
	}
}
