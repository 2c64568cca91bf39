/*
 * Builds the level-select grid. On Awake it reads the level list from the "levels" XML resource
 * into ApplicationManager.Levels and creates one button per level. Locked levels get the lock
 * sprite and a disabled button. Buttons are kept in a dictionary keyed by level Id, so
 * UpdateButton and ClearAllButtons can later unlock or relock them. Clicking a level stores it as
 * the current level, starts the fade, and loads the Main scene after half the fade clip's length.
 */
using Assets.Scripts;
using Assets.Scripts.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelsMenu : MonoBehaviour
{
    public Sprite lockTexture;
    public Sprite levelImage;
    public Button prefab;
    public Animator animColorFade;
    public AnimationClip fadeColorAnimationClip;
    public GameObject grid;
    public GameObject scrollPanel;
    private PanelsManager showPanels;

    [HideInInspector]
    public bool inMainMenu = true;

    private Dictionary<int, Button> _buttons;

    private ScrollRect _scrollRectangle;

    private void Awake()
    {
        showPanels = GetComponent<PanelsManager>();
        _buttons = new Dictionary<int, Button>();
        _scrollRectangle = scrollPanel.GetComponent<ScrollRect>();

        // The XML root element is named Levels, and each child element becomes one Level.
        var serializer = new XmlSerializer(typeof(List<Level>), new XmlRootAttribute("Levels"));
        var xmlLoadFile = Resources.Load("levels") as TextAsset;
        using (TextReader reader = new StringReader(xmlLoadFile.text))
        {
            ApplicationManager.Levels = (List<Level>)serializer.Deserialize(reader);
        }

        foreach (var level in ApplicationManager.Levels)
        {
            // Load wether or not level is unlocked.
            level.IsLocked = PlayerPrefs.GetInt(level.Id.ToString(), 1) == 1;
            // A level with no saved key reads as 1, which means locked; level 0 is forced open so
            // the first level is playable.
            if (level.Id == 0) { level.IsLocked = false; }

            var button = Instantiate(prefab);                
            // Ids are zero-based, so Id 2 is labelled "3" above "Level".
            button.GetComponentInChildren<Text>().text = (level.Id + 1).ToString() + Environment.NewLine + "Level";
            button.transform.SetParent(grid.transform, false);

            if (level.IsLocked == true)
            {
                button.image.sprite = lockTexture;
                button.enabled = false;
            }

            AddListener(button, level);
        }
    }

    public void SetScrollArea()
    {            
        // With nothing saved, the list opens at the top, because 1 is the top in normalized
        // vertical position.
        var scrollArea = PlayerPrefs.GetFloat("scrollArea", 1f);
        _scrollRectangle.verticalNormalizedPosition = scrollArea;
    }

    public void OnScrollPositionChanged(Vector2 position)
    {
        
        // The position argument is ignored; the value saved is read back from the ScrollRect
        // instead.
        PlayerPrefs.SetFloat("scrollArea", _scrollRectangle.verticalNormalizedPosition);
    }


    private void AddListener(Button button, Level level)
    {
        button.onClick.AddListener(() => OnLevelButtonClicked(level));

        // Dictionary.Add throws if two levels share an Id.
        _buttons.Add(level.Id, button);
    }

    public void UpdateButton(int levelId)
    {
        if (_buttons.ContainsKey(levelId))
        {
            _buttons[levelId].image.sprite = levelImage;
            _buttons[levelId].enabled = true;
        }
    }

    public void ClearAllButtons()
    {
        foreach (var button in _buttons)
        {
            // Level 0 is skipped so it stays unlocked, matching the rule in Awake.
            if (button.Key == 0) continue;
            
            button.Value.image.sprite = lockTexture;
            button.Value.enabled = false;
        }
    }        

    public void OnLevelButtonClicked(Level level)
    {
        ApplicationManager.CurrentLevel = level;
        //used to delay loading so that the animation can finish
        Invoke("LoadDelayed", fadeColorAnimationClip.length * .5f);
                    
        //Start fade out color animations
        animColorFade.SetTrigger("fade");
    }

    //loads the main scene after the fade out animation has finished
    public void LoadDelayed()
    {

        inMainMenu = false;
        showPanels.HideLevelsPanel();

        // Start playing the level!
        SceneManager.LoadScene("Main");
    }
    
    public void MenuButtonClick()
    {
        showPanels.HideLevelsPanel();
        showPanels.ShowMenuPanel();
    }
}
