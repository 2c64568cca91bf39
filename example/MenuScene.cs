/*
 * Builds the menu's objects in memory and drives them with text commands. The constructor creates
 * a UI object that carries the menu scripts. Under it go one child per GameObject field of
 * PanelsManager (only menuPanel starts active), the level-button prefab and the scroll area. It
 * also creates a sound object whose four sliders call SoundManager's level setters, then sends
 * Awake to the sound object before the UI. Frame sends one command to a level button, the scroll
 * rect, a slider field or a public method found by reflection, then sends Update and advances
 * scaled time by one second.
 */
using Assets.Scripts;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part for the menu scene: builds and wires what the scene holds, wakes the
/// scripts, and runs one frame for each typed line.
/// </summary>
public class MenuScene
{
    public readonly PanelsManager panels;
    public readonly LevelsMenu levelsMenu;
    public readonly Options options;
    public readonly Pause pause;
    public readonly SoundManager soundManager;
    public readonly ScrollRect scrollRect;
    /// <summary>
    /// Frame picks from these the first script whose type name equals the text before the dot; all
    /// six type names differ.
    /// </summary>
    private readonly MonoBehaviour[] scripts;
    /// <summary>
    /// The only clips a command can name; Clip matches the exact name and throws on any other.
    /// </summary>
    private readonly AudioClip[] clips = { new AudioClip { name = "click" }, new AudioClip { name = "pop" } };

    public MenuScene()
    {
        var ui = new GameObject("UI");
        panels = ui.AddComponent<PanelsManager>();
        levelsMenu = ui.AddComponent<LevelsMenu>();
        var menu = ui.AddComponent<Menu>();
        options = ui.AddComponent<Options>();
        pause = ui.AddComponent<Pause>();
        // Each public GameObject field of PanelsManager gets a child of ui with the field's own
        // name, so the names Shown returns are field names.
        foreach (var field in typeof(PanelsManager).GetFields().Where(field => field.FieldType == typeof(GameObject)))
        {
            var panel = Child(ui, field.Name);
            panel.SetActive(panel.name == "menuPanel");
            field.SetValue(panels, panel);
        }

        // These fields are set before the Awake messages at the end of the constructor, so they
        // are in place when any Awake runs.
        levelsMenu.prefab = new GameObject("Level").AddComponent<Button>();
        levelsMenu.prefab.gameObject.AddComponent<Image>().sprite = levelsMenu.levelImage = new Sprite { name = "level" };
        // The Label child holds the button's Text, which State and the tests reach through
        // GetComponentInChildren.
        Child(levelsMenu.prefab.gameObject, "Label").AddComponent<Text>();
        levelsMenu.lockTexture = new Sprite { name = "lock" };
        levelsMenu.scrollPanel = Child(panels.levelsPanel, "Scroll");
        scrollRect = levelsMenu.scrollPanel.AddComponent<ScrollRect>();
        // The ScrollRect raises this event only when the position really changes, so setting the
        // same value twice calls OnScrollPositionChanged once.
        scrollRect.onValueChanged.AddListener(levelsMenu.OnScrollPositionChanged);
        levelsMenu.grid = Child(levelsMenu.scrollPanel, "Grid");
        levelsMenu.animColorFade = new GameObject("Fade").AddComponent<Animator>();
        levelsMenu.fadeColorAnimationClip = new AnimationClip { length = 1f };

        var sound = new GameObject("SoundManager");
        soundManager = sound.AddComponent<SoundManager>();
        soundManager.musicSource = sound.AddComponent<AudioSource>();
        soundManager.sfxSource = sound.AddComponent<AudioSource>();
        soundManager.mainMixer = new AudioMixer();
        // Each slider is shared by an Options or Pause field and a SoundManager field, and its
        // change event calls the matching SoundManager setter.
        options.musicSlider = soundManager.musicSliderOptions = Slider(soundManager.SetMusicLevel);
        options.sfxSlider = soundManager.sfxSliderOptions = Slider(soundManager.SetSfxLevel);
        pause.musicSlider = soundManager.musicSliderPause = Slider(soundManager.SetMusicLevelFromPause);
        pause.sfxSlider = soundManager.sfxSliderPause = Slider(soundManager.SetSfxLevelFromPause);

        scripts = new MonoBehaviour[] { panels, levelsMenu, menu, options, pause, soundManager };
        // SendMessage reaches every component on the object, so SoundManager wakes before the
        // scripts on ui; components without a parameterless Awake are passed over.
        sound.SendMessage("Awake");
        ui.SendMessage("Awake");
    }

    private static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    private static Slider Slider(Action<float> onValueChanged)
    {
        var slider = new GameObject("Slider").AddComponent<Slider>();
        slider.onValueChanged.AddListener(onValueChanged);
        return slider;
    }

    /// <summary>
    /// Index i is the grid's (i+1)th child, so "level 2" maps to Buttons()[1].
    /// </summary>
    public List<Button> Buttons() => Children(levelsMenu.grid).Select(button => button.GetComponent<Button>()).ToList();

    // The names of the panels shown.
    public List<string> Shown() => Children(panels.gameObject).Where(panel => panel.activeSelf).Select(panel => panel.name).ToList();

    private static IEnumerable<GameObject> Children(GameObject parent) =>
        Enumerable.Range(0, parent.transform.childCount).Select(i => parent.transform.GetChild(i).gameObject);

    /// <summary>
    /// One frame: the typed action, the scripts' Update, then one second more of scaled time.
    /// </summary>
    public void Frame(string line)
    {
        // The appended empty word makes words[1] exist for one-word lines; an empty line matches
        // no branch and only runs Update and the clock.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Append("").ToArray();
        var target = words[0].Split('.');
        var script = scripts.FirstOrDefault(script => script.GetType().Name == target[0]);
        // Every line other than Cancel clears the button, so GetButtonDown("Cancel") holds for
        // that one frame only.
        Input.pressedButton = words[0] == "Cancel" ? "Cancel" : null;
        // A disabled button falls through, and since no script is named "level" nothing happens;
        // an index past the last button throws.
        if (words[0] == "level" && Buttons()[int.Parse(words[1]) - 1] is { enabled: true } button)
        {
            button.onClick.Invoke();
        }
        else if (words[0] == "scroll")
        {
            scrollRect.verticalNormalizedPosition = (float)Argument(typeof(float), words[1]);
        }
        else if (script?.GetType().GetField(target[1])?.GetValue(script) is Slider slider)
        {
            // For example, "Options.musicSlider -30" sets that field's slider, which fires its
            // listener only if the value changes.
            slider.value = (float)Argument(typeof(float), words[1]);
        }
        else if (script != null)
        {
            var method = script.GetType().GetMethod(target[1]);
            // Parameter i takes word i+1; a params AudioClip[] takes every word after the command,
            // so "SoundManager.RandomizeSfx pop pop" passes two clips.
            method.Invoke(script, method.GetParameters().Select((parameter, i) => Argument(parameter.ParameterType, words[i + 1])).ToArray());
        }
        // Only components on ui get Update; the sound object gets none.
        panels.gameObject.SendMessage("Update");
        // Invoke calls due within this second run now; at timeScale 0 the clock does not move, so
        // none fall due.
        Time.Advance(1f);

        // A clip is named by its placeholder's name; a params array of clips takes the rest of the words.
        object Argument(Type type, string word) =>
            type == typeof(AudioClip[]) ? words.Skip(1).SkipLast(1).Select(Clip).ToArray()
            : type == typeof(AudioClip) ? Clip(word)
            : Convert.ChangeType(word, type, CultureInfo.InvariantCulture);
    }

    private AudioClip Clip(string name) => clips.First(clip => clip.name == name);

    public string State()
    {
        // A parameter never set leaves its out value at 0.
        soundManager.mainMixer.GetFloat("musicVol", out var musicVol);
        soundManager.mainMixer.GetFloat("sfxVol", out var sfxVol);
        var level = ApplicationManager.CurrentLevel;
        // Line breaks in labels become spaces so each button stays on one output line.
        var buttons = Buttons().Select(b => b.GetComponentInChildren<Text>().text.Replace(Environment.NewLine, " ") + (b.enabled ? " open" : " locked"));
        return $"panels: {string.Join(", ", Shown())}\n"
            + $"inMainMenu: {panels.inMainMenu}  inLevelsMenu: {panels.inLevelsMenu}  timeScale: {Time.timeScale}  scene: {SceneManager.requestedScene ?? "-"}\n"
            + $"levels: {string.Join(" | ", buttons)}\n"
            + $"current level: {(level == null ? "-" : level.Id + " " + level.Orientation)}  scroll: {scrollRect.verticalNormalizedPosition}\n"
            + $"musicVol: {musicVol}  sfxVol: {sfxVol}  sfx: {soundManager.sfxSource.clip?.name ?? "-"} at pitch {soundManager.sfxSource.pitch}";
    }
}
