/*
 * Handles in-game pausing. The Cancel button toggles pause, but only outside the main and levels
 * menus, as tracked by PanelsManager. Pausing sets Time.timeScale to 0 and shows the pause panel;
 * unpausing restores 1 and hides it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Pause : MonoBehaviour
{
    public Slider musicSlider;
    public Slider sfxSlider;

    private PanelsManager showPanels;
    private bool isPaused;

    private void Awake()
    {
        showPanels = GetComponent<PanelsManager>();

        var musicVol = PlayerPrefs.GetFloat("musicVol", 0f);
        var sfxVol = PlayerPrefs.GetFloat("sfxVol", 0f);

        musicSlider.value = musicVol;
        sfxSlider.value = sfxVol;
    }
    
    private void Update()
    {
        if (Input.GetButtonDown("Cancel") && !isPaused && 
            !showPanels.inMainMenu && !showPanels.inLevelsMenu)
        {
            DoPause();
        }
        else if (Input.GetButtonDown("Cancel") && isPaused &&
            !showPanels.inMainMenu && !showPanels.inLevelsMenu)
        {
            UnPause();
        }
    }

    public void DoPause()
    {
        // During game over, the method returns before isPaused or timeScale change.
        if (showPanels.gameOverPanel.activeSelf) { return; }

        isPaused = true;
        Time.timeScale = 0f;            

        showPanels.ShowPausePanel();
    }

    public void UnPause()
    {
        isPaused = false;
        Time.timeScale = 1f;
        
        showPanels.HidePausePanel();
    }

    public void BackToMenuButtonClick()
    {
        // Load the menu
        SceneManager.LoadScene("Menu");
     
        // Time.timeScale is global and persists across scene loads, so it is reset to 1 to keep
        // the menu from staying frozen.
        UnPause();
        showPanels.ShowMenuPanel();    
    }
}
