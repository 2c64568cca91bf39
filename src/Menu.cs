/*
 * Main-menu button handlers that swap panels through the PanelsManager on the same GameObject.
 * Start opens the level list and restores its saved scroll position through LevelsMenu. The other
 * buttons hide the menu and show the options or how-to-play panel, or quit the application.
 */
using UnityEngine;
using UnityEngine.UI;

public class Menu : MonoBehaviour
{
    private PanelsManager showPanels;
    private LevelsMenu levelsMenu;
    
    private void Awake()
    {
        showPanels = GetComponent<PanelsManager>();

        levelsMenu = GetComponent<LevelsMenu>();
    }

    public void StartButtonClicked()
    {
        showPanels.HideMenuPanel();
        showPanels.ShowLevelsPanel();
        levelsMenu.SetScrollArea();
    }
                                           
    public void OptionsButtonClicked()
    {
        showPanels.HideMenuPanel();
        showPanels.ShowOptionsPanel();
    }

    public void HowToPlayButtonClicked()
    {
        showPanels.HideMenuPanel();
        showPanels.ShowHowToPlayPanel();
    }

    public void HowToPlayBackToMenuButtonClicked()
    {
        showPanels.HideHowToPlayPanel();
        showPanels.ShowMenuPanel();
    }

    public void HideDelayed()
    {
        showPanels.HideMenuPanel();
    }

    public void Quit()
    {
        Application.Quit();            
    }
}
