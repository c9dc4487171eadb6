/*
 * Checks the menu and pause flows through the player's text commands. Each test class starts a
 * fresh Session in one scene, drives it with send, key, set and wait commands, and then inspects
 * singletons, the active scene index, Time.timeScale, PlayerPrefs and printed lines. MenuTests
 * starts in scene 0, the menu, and PauseTests starts in scene 1.
 */
using JigsawPuzzle;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests : Session
{
    public MenuTests() : base(0)
    {
    }

    [Fact]
    public void ChoosingAModeShowsTheLoaderAndLoadsItWithTheSameGameManager()
    {
        // Kept from before the load, so the assertions after it show that the same manager lives
        // on into scene 1 and that no second manager is found.
        GameManager manager = GameManager.Instance;
        Run("send GameManager CacheMainMenuScene 1", "send Menu MainMenuExit");
        Assert.True(Find("LoaderBar").activeSelf);
        Run("send Menu DelayLoadScene");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Same(manager, Object.FindObjectOfType<GameManager>());
        Assert.Same(PauseManager.Instance.gameObject, manager.PauseMenu);
    }

    [Fact]
    public void QuitAndLeavingTheMenuEndTheProgram()
    {
        Run("send GameManager QuitApp");
        Assert.True(Engine.quitCalled);
        // Cleared so that the next check proves the pause menu's leave also quits when it is
        // opened in the menu scene.
        Engine.quitCalled = false;
        Run("key Escape", "send PauseMenu leave");
        Assert.True(Engine.quitCalled);
    }

    [Fact]
    public void SettingsGoToTheMixerAndAreReadBackOnTheNextLoad()
    {
        Run("set MusicSlider 0.1", "set SFXSlider 0", "send UI SetMusicVolume");
        GameManager.Instance.audioMixer.GetFloat("musicParam", out float music);
        GameManager.Instance.audioMixer.GetFloat("sfxParam", out float sfx);
        // The mixer is expected to hold decibels, not slider values: 0.1 is read back as -20 and 0
        // as -80.
        Assert.Equal(-20, music, 3);
        Assert.Equal(-80, sfx, 3);

        // Empties the captured output, so the check below sees only what the first switch printed.
        Printed();
        Run("send UI vibrationSwitch");
        Assert.Equal("Off", Find("Label").GetComponent<TMPro.TextMeshProUGUI>().text);
        Assert.Equal(0, PlayerPrefs.GetInt(PuzzleUtiliy.VIBRATION, 1));
        Assert.DoesNotContain("[vibrate]", Printed());
        Run("send UI vibrationSwitch");
        Assert.Contains("[vibrate]", Printed());
        Assert.Equal(Color.green, UI_Manager.Instance.vibration_btn.color);
        // A third switch leaves vibration off, which the reload below expects to read back.
        Run("send UI vibrationSwitch");

        // Loading scene 2 rebuilds the UI, so its sliders, label and colour can only come from the
        // saved settings.
        Run("send GameManager CacheMainMenuScene 2", "send Menu DelayLoadScene", "wait 0.1");
        Assert.Equal(0.1f, UI_Manager.Instance.MusicSlider.value);
        Assert.Equal(0, UI_Manager.Instance.SFXSlider.value);
        Assert.Equal("Off", UI_Manager.Instance.button_txt.text);
        Assert.Equal(Color.gray, UI_Manager.Instance.vibration_btn.color);
        Assert.False(UI_Manager.Instance.vibration);
    }
}

public class PauseTests : Session
{
    public PauseTests() : base(1)
    {
    }

    [Fact]
    public void BackKeyOpensThePauseMenuAndSlowsTime()
    {
        Run("key Escape");
        Assert.True(PauseManager.Instance.gameObject.activeSelf);
        Assert.Equal(0.2f, Time.timeScale);
        Run("send PauseMenu SetActive false");
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void LeavingGoesToTheMenuWithANewGameManagerAndRetryReloads()
    {
        GameManager old = GameManager.Instance;
        Run("key Escape", "send PauseMenu leave");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.NotSame(old, GameManager.Instance);
        Assert.Single(Object.FindObjectsOfType<GameManager>());
        // Leaving from the pause menu, which had slowed time to 0.2, brings time back to 1.
        Assert.Equal(1, Time.timeScale);

        Run("send GameManager CacheMainMenuScene 1", "send Menu DelayLoadScene", "send UI GotoMainMenu");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.Single(Object.FindObjectsOfType<GameManager>());

        Run("send GameManager CacheMainMenuScene 3", "send Menu DelayLoadScene");
        Spawner spawner = Object.FindObjectOfType<Spawner>();
        Run("send UI Retry");
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
        Assert.NotSame(spawner, Object.FindObjectOfType<Spawner>());
    }
}
