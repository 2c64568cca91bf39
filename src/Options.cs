/*
 * Options panel logic. On Awake the music and effects sliders take the volumes stored in
 * PlayerPrefs, defaulting to 0. Deleting data goes through a confirmation panel. Confirming wipes
 * PlayerPrefs, which also clears level unlock state, keeps the two volume values, and relocks the
 * level buttons through LevelsMenu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Options : MonoBehaviour
{    
    private PanelsManager showPanels;
    private LevelsMenu levelsMenuScript;

    public Slider musicSlider;
    public Slider sfxSlider;

    private void Awake()
    {      
        showPanels = GetComponent<PanelsManager>();
        levelsMenuScript = GetComponent<LevelsMenu>();
                        
        var musicVol = PlayerPrefs.GetFloat("musicVol", 0f);
        var sfxVol = PlayerPrefs.GetFloat("sfxVol", 0f);            

        musicSlider.value = musicVol;
        sfxSlider.value = sfxVol;
    }
    
    public void BackToMenuButtonClick()
    {
          showPanels.HideOptionsPanel();
          showPanels.ShowMenuPanel();            
    }
    public void DeleteDataButtonClick()
    {
        showPanels.HideOptionsPanel();
        showPanels.ShowConfirmationPanel();
    }

    public void ConfirmDeletionButtonClick()
    {
        // The volumes are read before DeleteAll and written back after it, so wiping progress
        // leaves the audio settings as they were.
        var musicVol = PlayerPrefs.GetFloat("musicVol", 0f);
        var sfxVol = PlayerPrefs.GetFloat("sfxVol", 0f);

        PlayerPrefs.DeleteAll();
                    
        PlayerPrefs.SetFloat("musicVol", musicVol);
        PlayerPrefs.SetFloat("sfxVol", sfxVol);            

        levelsMenuScript.ClearAllButtons();
        showPanels.HideConfirmationPanel();
        showPanels.ShowOptionsPanel();            
    }

    public void CancelDeletionButtonClick()
    {
        showPanels.HideConfirmationPanel();
        showPanels.ShowOptionsPanel();
    }
}
