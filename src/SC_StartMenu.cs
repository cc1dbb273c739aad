/*
 * Turns on the start menu and the background when the scene starts.
 */
using UnityEngine;

public class SC_StartMenu : MonoBehaviour
{
    [SerializeField]
    private GameObject bg;
    [SerializeField]
    private GameObject startMenu;
    void Start()
    {
        startMenu.SetActive(true);
        bg.SetActive(true);
    }

    void Update()
    {
        
    }
}
