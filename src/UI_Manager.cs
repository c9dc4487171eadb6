/*
 * Settings and navigation for a puzzle scene. Awake publishes the instance and sends the player to
 * scene 0 when no GameManager exists. Start loads the saved slider values and the vibration flag,
 * which the piece scripts read before vibrating. Volume and vibration changes are saved to
 * PlayerPrefs straight away.
 */
using JigsawPuzzle;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UI_Manager : PuzzleUtiliy
{
    public static UI_Manager Instance;

    public Slider MusicSlider;
    public Slider SFXSlider;
    public GameObject Setting_Panel;
    public GameObject Victory;
    public Image vibration_btn;
    public TextMeshProUGUI button_txt;
    public bool vibration;
    UI_Manager() { }
    private void Awake()
    {
        Instance = this;
        if (GameManager.Instance == null)
        {
            SceneManager.LoadScene(0);
        }

    }
    private void Start()
    {
        MusicSlider.value = PlayerPrefs.GetFloat(MUSIC, 1);
        SFXSlider.value = PlayerPrefs.GetFloat(SFX, 1);
        // Vibration is stored as 1 or 0 and defaults to on; the two checks cover both values.
        if (Convert.ToBoolean(PlayerPrefs.GetInt(VIBRATION, 1)))
        {
            vibration_btn.color = Color.green;
            button_txt.text = "On";
            vibration = true;
        }
        if (!Convert.ToBoolean(PlayerPrefs.GetInt(VIBRATION, 1)))
        {
            vibration_btn.color = Color.gray;
            button_txt.text = "Off";
            vibration = false;
        }
    }
    public void SetMusicVolume()
    {
        PlayerPrefs.SetFloat(MUSIC, MusicSlider.value);
        PlayerPrefs.SetFloat(SFX, SFXSlider.value);
        // Slider values map to mixer decibels as 20·log10(v): 1 gives 0 dB and 0.5 about -6 dB,
        // and the clamp stops 0 from becoming minus infinity, bottoming out at -80 dB.
        GameManager.Instance.audioMixer.SetFloat("musicParam", Mathf.Log10(Mathf.Clamp(MusicSlider.value, 0.0001f, 1f)) * 20);
        GameManager.Instance.audioMixer.SetFloat("sfxParam", Mathf.Log10(Mathf.Clamp(SFXSlider.value, 0.0001f, 1f)) * 20);
    }
    public void vibrationSwitch()
    {
        vibration = !vibration;
        if (vibration)
        {
            vibration_btn.color = Color.green;
            button_txt.text = "On";
            // A single buzz confirms that vibration was switched on.
            Handheld.Vibrate();
        }
        else
        {
            vibration_btn.color = Color.gray;
            button_txt.text = "Off";
        }
        PlayerPrefs.SetInt(VIBRATION, Convert.ToInt32(vibration));
    }

    public void GotoMainMenu()
    {
        Destroy(FindObjectOfType<GameManager>().gameObject);
        GameManager.Instance.LoadScene(0);
    }
    public void Retry()
    {
        // Unlike JigsawManager.Retry, this sets no GameManager flag before reloading.
        GameManager.Instance.ReloadScene();
    }

}
