/*
 * Shows a timed loading overlay: ShowLoad turns on the background, hides the score text and plays
 * the sound, then Close undoes this after upTime (1.25 s) through Invoke.
 */
using UnityEngine;
using UnityEngine.UI;

public class SC_LoadingPage : MonoBehaviour
{
    [SerializeField]
    private AudioSource scream;
    [SerializeField]
    private GameObject bg;
    [SerializeField]
    private Text scoreT;

    private float upTime = 1.25f;
    
    void Start()
    {
        ShowLoad();
    }
    void Update()
    {
    }
    public void ShowLoad() {
        bg.SetActive(true);
        scoreT.gameObject.SetActive(false);
        scream.Play();
        gameObject.SetActive(true);
        Invoke("Close",upTime);
    }
    void Close() {
        bg.SetActive(false);
        scoreT.gameObject.SetActive(true);
        gameObject.SetActive(false);
    }
}
