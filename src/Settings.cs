/*
 * Binds the settings screen's toggles, slider and language button to SoundManager and the saved
 * steering options. OnEnable loads the current values into the controls, then attaches handlers
 * that write changes back. Control and position toggles act as one-of-many choices whose index is
 * stored, and GameController is told to refresh when an instance exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class Settings : MonoBehaviour {
    public Toggle musicToggle;
    public Toggle soundToggle;

    public Toggle[] controlToggles;
    public Toggle[] positionToggles;

    public Slider sensitivityControl;

    public SimpleContainerButton languageButton;

    /// <summary>
    /// Listeners added on an earlier enable are removed first, so each change calls each once.
    /// </summary>
    void OnEnable()
    {
        // Listeners are removed before isOn is set, so loading the stored value doesn't call the
        // handler and write it straight back.
        musicToggle.onValueChanged.RemoveAllListeners();
        musicToggle.isOn = SoundManager.Instance.musicEnabled;
        musicToggle.onValueChanged.AddListener(updateMusic);
        soundToggle.onValueChanged.RemoveAllListeners();
        soundToggle.isOn = SoundManager.Instance.soundEnabled;
        soundToggle.onValueChanged.AddListener(updateSound);

        for (int i = 0; i < controlToggles.Length; i++)
        {
            controlToggles[i].onValueChanged.RemoveAllListeners();
            controlToggles[i].isOn = i == DataManager.Instance.persistentObject.steerType;

            // Copying i gives each lambda its own index; capturing i itself would leave every
            // lambda with the loop's final value.
            int index = i;

            controlToggles[i].onValueChanged.AddListener((a) => { updateControlToggles(index); });
        }

        for (int i = 0; i < positionToggles.Length; i++)
        {
            positionToggles[i].onValueChanged.RemoveAllListeners();
            positionToggles[i].isOn = i == DataManager.Instance.persistentObject.steerPosition;

            int index = i;

            positionToggles[i].onValueChanged.AddListener((a) => { updatePositionToggles(index); });
        }

        // The slider is optional; without it sensitivity is neither shown nor changed here.
        if (sensitivityControl != null)
        {
            sensitivityControl.onValueChanged.RemoveAllListeners();
            sensitivityControl.value = DataManager.Instance.persistentObject.steerSensitivity;
            sensitivityControl.onValueChanged.AddListener(updateSensitivity);
        }

        // The language button is updated only when localization data is loaded and contains the
        // saved language; otherwise it keeps what it showed.
        if (LocalDataManager.Instance.isDataLoaded && LocalDataManager.Instance.localData.localizationStrings.ContainsKey(DataManager.Instance.persistentObject.currentLanguage))
        {
            languageButton.icon.sprite = UserInterface.Instance.flagSprites[DataManager.Instance.persistentObject.currentLanguage];
            languageButton.title.text = LocalDataManager.Instance.localData.localizationStrings[DataManager.Instance.persistentObject.currentLanguage]["LanguageName"];
        }
    }

    public void updateMusic(bool newValue)
    {
        SoundManager.Instance.musicEnabled = musicToggle.isOn;
    }

    public void updateSound(bool newValue)
    {
        SoundManager.Instance.soundEnabled = soundToggle.isOn;
    }

    public void resetProgress()
    {
        DataManager.Instance.resetProgress();
    }

    public void resetTransactions()
    {

    }

    public void updateControlToggles(int index)
    {
        // Only the toggle being switched on writes; the event from the toggle being switched off
        // is ignored, so the stored index is the new choice.
        if (controlToggles[index].isOn)
        {
            DataManager.Instance.persistentObject.steerType = index;
            if (GameController.hasInstance)
                GameController.Instance.mUpdate();
        }
    }

    public void updatePositionToggles(int index)
    {
        if (positionToggles[index].isOn)
        {
            DataManager.Instance.persistentObject.steerPosition = index;
            if (GameController.hasInstance)
                GameController.Instance.mUpdate();
        }
    }

    public void updateSensitivity(float value)
    {
        DataManager.Instance.persistentObject.steerSensitivity = value;
    }
}
