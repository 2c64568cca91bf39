/*
 * Xunit tests that drive MenuScene through Frame and check panels, buttons, saved preferences, the
 * mixer, scaled time and requested scenes. The constructor gives each test a fresh current folder,
 * so PlayerPrefs.txt starts new. It also resets the static time scale, SoundManager instance and
 * requested scene, which an earlier test may have changed. Scene writes the given key=value lines
 * as saved preferences before the scene is built, because the sliders and buttons already reflect
 * them once construction ends.
 */
using Assets.Scripts;
using Assets.Scripts.Models;
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// One class: the engine's state is static, so the tests run one after another.
public class MenuTests
{
    public MenuTests()
    {
        // PlayerPrefs.txt lives in the current folder, so a new temporary folder per test keeps
        // saved values from leaking between tests.
        Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);
        Time.timeScale = 1f;
        // Cleared so a SoundManager left from an earlier test is not taken as the existing
        // instance.
        SoundManager.instance = null;
        SceneManager.requestedScene = null;
    }

    private static MenuScene Scene(params string[] savedPrefs)
    {
        // An empty argument list still writes an empty file, so the scene starts with no saved
        // values.
        File.WriteAllLines("PlayerPrefs.txt", savedPrefs);
        return new MenuScene();
    }

    private static float Mixer(MenuScene scene, string name)
    {
        // Returns 0 when the parameter was never set, since GetFloat then leaves the out value at
        // its default.
        scene.soundManager.mainMixer.GetFloat(name, out var value);
        return value;
    }

    [Fact]
    public void LevelListComesFromTheResourceWithSavedProgress()
    {
        // Four levels are expected, enabled in the pattern below for these saved entries, with
        // locked buttons on lockTexture and open ones on levelImage.
        var scene = Scene("0=1", "2=0");
        var buttons = scene.Buttons();

        Assert.Equal(Orientation.Portrait, ApplicationManager.Levels[1].Orientation);
        Assert.Equal(ApplicationManager.Levels.Count, buttons.Count);
        Assert.Equal("2" + Environment.NewLine + "Level", buttons[1].GetComponentInChildren<Text>().text);
        Assert.Equal(new[] { true, false, true, false }, buttons.Select(button => button.enabled));
        Assert.Same(scene.levelsMenu.lockTexture, buttons[1].image.sprite);
        Assert.Same(scene.levelsMenu.levelImage, buttons[2].image.sprite);
    }

    [Fact]
    public void OpenLevelLoadsMainAfterHalfTheFade()
    {
        var scene = Scene();
        scene.Frame("Menu.StartButtonClicked");
        // With no saved progress, button 2 must be locked: an enabled click would have requested
        // Main within this frame's one second.
        scene.Frame("level 2");
        Assert.Null(SceneManager.requestedScene);

        // Clicked directly rather than through Frame, so time can move in quarter seconds instead
        // of a whole second.
        scene.Buttons()[0].onClick.Invoke();
        Assert.Same(ApplicationManager.Levels[0], ApplicationManager.CurrentLevel);
        Time.Advance(0.25f);
        Assert.True(scene.panels.levelsPanel.activeSelf);
        Assert.Null(SceneManager.requestedScene);

        // At 0.5 s, half of the 1 s fade clip set up by MenuScene, the levels panel hides and Main
        // is requested.
        Time.Advance(0.25f);
        Assert.False(scene.panels.levelsPanel.activeSelf);
        Assert.Equal("Main", SceneManager.requestedScene);
    }

    [Fact]
    public void UpdateButtonUnlocksKnownLevelsOnly()
    {
        var scene = Scene();
        scene.Frame("LevelsMenu.UpdateButton 2");
        // No level has id 99; the frame must not throw, and only button index 2 is expected to
        // open.
        scene.Frame("LevelsMenu.UpdateButton 99");

        Assert.True(scene.Buttons()[2].enabled);
        Assert.Same(scene.levelsMenu.levelImage, scene.Buttons()[2].image.sprite);
    }

    [Fact]
    public void ScrollPositionIsSavedAndRestoredOnStart()
    {
        var scene = Scene();
        scene.Frame("Menu.StartButtonClicked");
        // With nothing saved, the levels list opens at the top, position 1.
        Assert.Equal(1f, scene.scrollRect.verticalNormalizedPosition);
        scene.Frame("scroll 0.25");

        // A second scene reads the position the first one saved to PlayerPrefs.txt and applies it
        // when the levels panel opens.
        var next = new MenuScene();
        next.Frame("Menu.StartButtonClicked");
        Assert.Equal(0.25f, next.scrollRect.verticalNormalizedPosition);
    }

    [Fact]
    public void MainMenuButtonsSwitchPanelsAndFlags()
    {
        var scene = Scene();
        scene.Frame("Menu.StartButtonClicked");
        Assert.Equal(new[] { "levelsPanel" }, scene.Shown());
        Assert.False(scene.panels.inMainMenu);
        Assert.True(scene.panels.inLevelsMenu);

        scene.Frame("LevelsMenu.MenuButtonClick");
        Assert.Equal(new[] { "menuPanel" }, scene.Shown());
        Assert.True(scene.panels.inMainMenu);
        Assert.False(scene.panels.inLevelsMenu);

        scene.Frame("Menu.HowToPlayButtonClicked");
        Assert.Equal(new[] { "howToPlayPanel" }, scene.Shown());
        scene.Frame("Menu.HowToPlayBackToMenuButtonClicked");
        Assert.Equal(new[] { "menuPanel" }, scene.Shown());

        scene.Frame("Menu.HideDelayed");
        Assert.Empty(scene.Shown());
    }

    [Fact]
    public void OptionsShowSavedVolumesAndGoBackToMenu()
    {
        // Saved volumes show on the options sliders as soon as the scene is built, before any
        // frame.
        var scene = Scene("musicVol=-20", "sfxVol=-5");

        Assert.Equal(-20f, scene.options.musicSlider.value);
        Assert.Equal(-5f, scene.options.sfxSlider.value);

        scene.Frame("Menu.OptionsButtonClicked");
        Assert.Equal(new[] { "optionsPanel" }, scene.Shown());
        scene.Frame("Options.BackToMenuButtonClick");
        Assert.Equal(new[] { "menuPanel" }, scene.Shown());
    }

    [Fact]
    public void DeletingProgressKeepsVolumesAndRelocksLevels()
    {
        // Confirming deletion is expected to wipe the level progress and scroll entries while both
        // volumes survive.
        var scene = Scene("1=0", "2=0", "scrollArea=0.5", "musicVol=-20", "sfxVol=-5");
        scene.Frame("Menu.OptionsButtonClicked");
        scene.Frame("Options.DeleteDataButtonClick");
        Assert.Equal(new[] { "confirmationPanel" }, scene.Shown());
        // Cancelling keeps saved progress: key 1 still reads 0 rather than the default 1.
        scene.Frame("Options.CancelDeletionButtonClick");
        Assert.Equal(new[] { "optionsPanel" }, scene.Shown());
        Assert.Equal(0, PlayerPrefs.GetInt("1", 1));

        scene.Frame("Options.DeleteDataButtonClick");
        scene.Frame("Options.ConfirmDeletionButtonClick");
        Assert.Equal(new[] { "optionsPanel" }, scene.Shown());
        Assert.Equal(1, PlayerPrefs.GetInt("1", 1));
        Assert.Equal(-1f, PlayerPrefs.GetFloat("scrollArea", -1f));
        Assert.Equal(-20f, PlayerPrefs.GetFloat("musicVol", 0f));
        Assert.Equal(-5f, PlayerPrefs.GetFloat("sfxVol", 0f));
        // Only the first button stays open, and button 1 is back on lockTexture without a new
        // scene.
        Assert.Equal(new[] { true, false, false, false }, scene.Buttons().Select(button => button.enabled));
        Assert.Same(scene.levelsMenu.lockTexture, scene.Buttons()[1].image.sprite);
    }

    [Fact]
    public void CancelPausesOnlyDuringPlay()
    {
        var scene = Scene();
        // Cancel in the main menu and in the levels menu leaves time running.
        scene.Frame("Cancel");
        scene.Frame("Menu.StartButtonClicked");
        scene.Frame("Cancel");
        Assert.Equal(1f, Time.timeScale);

        // This frame's one second passes the half-fade point, so Main is requested and the levels
        // panel hidden before Cancel is pressed.
        scene.Frame("level 1");
        scene.Frame("Cancel");
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(new[] { "tint", "pausePanel" }, scene.Shown());
        scene.Frame("Cancel");
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(scene.Shown());

        // While the game-over panel shows, Cancel neither stops time nor adds the pause panel.
        scene.Frame("PanelsManager.ShowGameOverPanel");
        scene.Frame("Cancel");
        Assert.Equal(1f, Time.timeScale);
        scene.Frame("Cancel");
        Assert.Equal(new[] { "tint", "gameOverPanel" }, scene.Shown());

        scene.Frame("Pause.BackToMenuButtonClick");
        Assert.Equal("Menu", SceneManager.requestedScene);
        Assert.Equal(1f, Time.timeScale);
        Assert.Contains("menuPanel", scene.Shown());
        Assert.True(scene.panels.inMainMenu);
    }

    [Fact]
    public void GameOverPanelAndTintGoTogether()
    {
        var scene = Scene();
        // Starting from no panels shows that the tint seen next comes from ShowGameOverPanel
        // alone.
        scene.Frame("Menu.HideDelayed");
        scene.Frame("PanelsManager.ShowGameOverPanel");
        Assert.Equal(new[] { "tint", "gameOverPanel" }, scene.Shown());

        scene.Frame("PanelsManager.HideGameOverPanel");
        Assert.Empty(scene.Shown());
    }

    [Fact]
    public void VolumeSlidersSetMixerSaveAndMirror()
    {
        var scene = Scene("musicVol=-20", "sfxVol=-5");
        Assert.Equal(-20f, Mixer(scene, "musicVol"));
        Assert.Equal(-5f, Mixer(scene, "sfxVol"));

        // One slider change reaches the mixer and PlayerPrefs and is mirrored onto the paired
        // slider in the other menu; the pause sliders work the same way in reverse.
        scene.Frame("Options.musicSlider -30");
        Assert.Equal(-30f, Mixer(scene, "musicVol"));
        Assert.Equal(-30f, PlayerPrefs.GetFloat("musicVol", 0f));
        Assert.Equal(-30f, scene.pause.musicSlider.value);

        scene.Frame("Pause.sfxSlider -10");
        Assert.Equal(-10f, Mixer(scene, "sfxVol"));
        Assert.Equal(-10f, PlayerPrefs.GetFloat("sfxVol", 0f));
        Assert.Equal(-10f, scene.options.sfxSlider.value);
    }

    [Fact]
    public void SoundEffectsPlayOnTheSfxSource()
    {
        var scene = Scene();
        var sfx = scene.soundManager.sfxSource;
        // click and pop are the only clip names Frame can resolve.
        scene.Frame("SoundManager.PlaySingle click");
        Assert.Equal("click", sfx.clip.name);
        Assert.True(sfx.isPlaying);

        // A narrow range lets InRange check the random pitch.
        scene.soundManager.lowPitchRange = 2f;
        scene.soundManager.highPitchRange = 3f;
        // Both words fill the params clip array, so pop is chosen whichever entry is picked.
        scene.Frame("SoundManager.RandomizeSfx pop pop");
        Assert.Equal("pop", sfx.clip.name);
        Assert.InRange(sfx.pitch, 2f, 3f);
    }

    [Fact]
    public void SecondSoundManagerDestroysItself()
    {
        var scene = Scene();
        // Clones the sound manager's object and components; sending Awake to the clone makes it
        // wake as a second instance.
        var copy = UnityEngine.Object.Instantiate(scene.soundManager);
        copy.gameObject.SendMessage("Awake");

        Assert.Same(scene.soundManager, SoundManager.instance);
        // The engine's == treats a destroyed object as null, so this checks that the clone
        // destroyed itself.
        Assert.True(copy.gameObject == null);
        Assert.False(scene.soundManager.gameObject == null);
    }
}
