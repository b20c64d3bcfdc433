/*
 * Runs the main title's option panel: the sound sliders and the cloud save and load popups. Volume
 * edits reach SoundManager at once but go to PlayerPrefs only in OnClickOKButton; OnClickClose
 * reloads the stored values, so closing discards them. Each cloud popup moves from main to working
 * to success or fail as the methods marked cloud are called. Base input handling runs only while
 * the title state is Option.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class OptionPanel : InputManager {
    public PopupUI m_SavePopup;
    public PopupUI m_LoadPopup;
    public Slider m_SFXSlider;
    public Slider m_BGMSlider;
    public Text m_SoundEffectText;
    public Text m_BGMText;

    private void Start() {
        // The popups' OK buttons hand off to the cloud manager; this panel's own OnClickSave and
        // OnClickLoad only open the confirm popup.
        m_SavePopup.okButton.onClick.AddListener(() => {
            Singleton<GameManager>.instance.m_CloudManager.OnClickSave();
        });
        m_LoadPopup.okButton.onClick.AddListener(() => {
            Singleton<GameManager>.instance.m_CloudManager.OnClickLoad();
        });

        // A Language value of 0 selects the Korean labels; any other value selects English.
        m_SoundEffectText.text = Singleton<GameManager>.instance.Language == 0 ? "효과음" : "Sound Effect";
        m_BGMText.text = Singleton<GameManager>.instance.Language == 0 ? "배경음악" : "BGM";

        // Escape is routed to OnClickClose, so it reverts unsaved volume edits rather than storing
        // them.
        m_EscapeDelegate = OnClickClose;
    }

    /// <summary>
    /// Skips base input handling unless this panel's state is current, so its escape handler does
    /// not fire while another screen is active.
    /// </summary>
    protected override void Update() {
        if(Singleton<MainTitleUIManager>.instance.GetCurrentState() != MainTitleUIManager.CurrentState.Option) {
            return;
        }

        base.Update();
    }

    /// <summary>
    /// Enters the Option state and syncs the sliders and SoundManager with the stored volumes,
    /// using 0.5 when none was saved.
    /// </summary>
    public void InitializeOptionPanel() {
        Singleton<MainTitleUIManager>.instance.SetCurrentState(MainTitleUIManager.CurrentState.Option);

        m_SFXSlider.value = PlayerPrefs.GetFloat("SFX", 0.5f);
        DontDestroySingleton<SoundManager>.Instance.fVolumeSFX = m_SFXSlider.value;
        m_BGMSlider.value = PlayerPrefs.GetFloat("BGM", 0.5f);
        DontDestroySingleton<SoundManager>.Instance.fVolumeBGM = m_BGMSlider.value;
    }

    public void OnClickSave() {
        Utility.Activate(m_SavePopup.mainPopup, true);
    }

    public void OnClickLoad() {
        Utility.Activate(m_LoadPopup.mainPopup, true);
    }

    /// <summary>
    /// isSaving picks the save popup when true and the load popup otherwise; the result methods
    /// below follow the same rule.
    /// </summary>
    public void WorkingCloud(bool isSaving) {// cloud
        if(isSaving == true) {
            Utility.Activate(m_SavePopup.mainPopup, false);
            Utility.Activate(m_SavePopup.workingPopup, true);
        } else {
            Utility.Activate(m_LoadPopup.mainPopup, false);
            Utility.Activate(m_LoadPopup.workingPopup, true);
        }
    }

    public void SuccessCloud(bool isSaving) {// cloud
        if(isSaving == true) {
            Utility.Activate(m_SavePopup.workingPopup, false);
            Utility.Activate(m_SavePopup.successPopup, true);
        } else {
            Utility.Activate(m_LoadPopup.workingPopup, false);
            Utility.Activate(m_LoadPopup.successPopup, true);
        }
    }

    /// <summary>
    /// Shows the same fail popup as FailedSaveOrLoad; only that method also logs.
    /// </summary>
    public void FailedOpenFile(bool isSaving) {// cloud
        if(isSaving == true) {
            Utility.Activate(m_SavePopup.workingPopup, false);
            Utility.Activate(m_SavePopup.failPopup, true);
        } else {
            Utility.Activate(m_LoadPopup.workingPopup, false);
            Utility.Activate(m_LoadPopup.failPopup, true);
        }
    }
    
    public void FailedSaveOrLoad(bool isSaving) {// cloud
        Debug.Log("FailedSaveOrLoad");
        if(isSaving == true) {
            Utility.Activate(m_SavePopup.workingPopup, false);
            Utility.Activate(m_SavePopup.failPopup, true);
        } else {
            Utility.Activate(m_LoadPopup.workingPopup, false);
            Utility.Activate(m_LoadPopup.failPopup, true);
        }
    }

    /// <summary>
    /// Applies the slider value live without storing it; OnClickOKButton stores it, and
    /// OnClickClose restores the stored value.
    /// </summary>
    public void SetSFXVolume(Slider slider) {
        DontDestroySingleton<SoundManager>.Instance.fVolumeSFX = slider.value;
        Debug.Log("SFX : " + DontDestroySingleton<SoundManager>.Instance.fVolumeSFX + "   " + slider.value);
    }

    public void SetBGMVolume(Slider slider) {
        DontDestroySingleton<SoundManager>.Instance.fVolumeBGM = slider.value;
        Debug.Log("BGM : " + DontDestroySingleton<SoundManager>.Instance.fVolumeBGM + "   " + slider.value);
    }

    #region PopupUI
    public void ApplicationQuit() {
        Debug.Log("ApplicationQuit");
        Application.Quit();
    }

    public void ObjectInActive(GameObject obj) {
        Debug.Log("ObjectInActive");
        Utility.Activate(obj, false);
    }
    #endregion

    /// <summary>
    /// Stores the live SoundManager volumes in PlayerPrefs, then returns to MainMenu and hides the
    /// panel.
    /// </summary>
    public void OnClickOKButton() {
        Singleton<MainTitleUIManager>.instance.SetCurrentState(MainTitleUIManager.CurrentState.MainMenu);

        PlayerPrefs.SetFloat("SFX", DontDestroySingleton<SoundManager>.Instance.fVolumeSFX);
        PlayerPrefs.SetFloat("BGM", DontDestroySingleton<SoundManager>.Instance.fVolumeBGM);
        Debug.Log("OkButton SFX : " + DontDestroySingleton<SoundManager>.Instance.fVolumeSFX);
        Debug.Log("OkButton BGM : " + DontDestroySingleton<SoundManager>.Instance.fVolumeBGM);

        Utility.Activate(gameObject, false);
    }

    /// <summary>
    /// Reloads the stored volumes into both sliders and SoundManager, undoing edits since the last
    /// OK, with 0.5 as the default when nothing is stored.
    /// </summary>
    public void OnClickClose() {
        Singleton<MainTitleUIManager>.instance.SetCurrentState(MainTitleUIManager.CurrentState.MainMenu);

        m_SFXSlider.value = PlayerPrefs.GetFloat("SFX", 0.5f);
        DontDestroySingleton<SoundManager>.Instance.fVolumeSFX = m_SFXSlider.value;
        Debug.Log("Close SFX : " + DontDestroySingleton<SoundManager>.Instance.fVolumeSFX + "   " + m_SFXSlider.value);
        m_BGMSlider.value = PlayerPrefs.GetFloat("BGM", 0.5f);
        DontDestroySingleton<SoundManager>.Instance.fVolumeBGM = m_BGMSlider.value;
        Debug.Log("Close BGM : " + DontDestroySingleton<SoundManager>.Instance.fVolumeBGM + "   " + m_BGMSlider.value);

        Utility.Activate(gameObject, false);
    }
}
