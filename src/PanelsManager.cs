/*
 * Holds each UI panel and toggles it with SetActive; other scripts call these Show/Hide pairs
 * rather than touching the panels directly. The menu and levels methods also keep the inMainMenu
 * and inLevelsMenu flags up to date, and Pause reads those flags to decide whether Cancel may
 * pause. The pause and game-over panels share the tint background.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelsManager : MonoBehaviour
{
    public GameObject optionsPanel;
    public GameObject tint;    // tinted background
    public GameObject menuPanel;
    public GameObject pausePanel;
    public GameObject gameOverPanel;
    public GameObject levelsPanel;
    public GameObject confirmationPanel;
    public GameObject howToPlayPanel;

    [HideInInspector]
    public bool inLevelsMenu = false;
    
    [HideInInspector]
    public bool inMainMenu = true;

    public void ShowHowToPlayPanel()
    {
        howToPlayPanel.SetActive(true);           
    }

    public void HideHowToPlayPanel()
    {
        howToPlayPanel.SetActive(false);
    }

    public void ShowOptionsPanel()
    {
        optionsPanel.SetActive(true);
    }

    public void HideOptionsPanel()
    {
        optionsPanel.SetActive(false);
    }
    
    public void ShowMenuPanel()
    {
        inMainMenu = true;
        menuPanel.SetActive(true);
    }

    public void HideMenuPanel()
    {
        inMainMenu = false;
        menuPanel.SetActive(false);
    }

    public void ShowPausePanel()
    {
        // Pausing is refused while the game-over panel is showing, so the pause panel does not
        // open on top of it.
        if (gameOverPanel.activeSelf) { return; }

        pausePanel.SetActive(true);
        tint.SetActive(true);
    }

    public void HidePausePanel()
    {
        // The tint is hidden here even if the game-over panel is still active.
        pausePanel.SetActive(false);
        tint.SetActive(false);
    }

    public void ShowGameOverPanel()
    {
        gameOverPanel.SetActive(true);
        tint.SetActive(true);
    }

    public void HideGameOverPanel()
    {
        gameOverPanel.SetActive(false);
        tint.SetActive(false);
    }

    public void ShowLevelsPanel()
    {
        inLevelsMenu = true;
        levelsPanel.SetActive(true);
    }

    public void HideLevelsPanel()
    {
        inLevelsMenu = false;
        levelsPanel.SetActive(false);
    }

    public void ShowConfirmationPanel()
    {
        confirmationPanel.SetActive(true);
    }

    public void HideConfirmationPanel()
    {
        confirmationPanel.SetActive(false);
    }

}
