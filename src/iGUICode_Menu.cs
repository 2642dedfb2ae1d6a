/*
 * Runs the main menu scene. Start picks the storage folder for the platform, copies saved settings
 * from PlayerPrefs into the iGUI controls, and runs two coroutines at once: a logo fade that ends
 * by enabling the menu, and a delayed pass that applies the stored language to every label. Each
 * option handler writes its control's value back under the same PlayerPrefs key that
 * GetPlayerPrefs reads. The panel buttons open their own panel and close the others. Play and the
 * save list load a scene or a saved game and keep LoadModels alive across that load.
 */
using System;
using UnityEngine;
using System.Collections;

using System.IO;
using System.Collections.Generic;

using iGUI;
using System.Linq;

using Object = UnityEngine.Object;

public class iGUICode_Menu : MonoBehaviour {

    /// <summary>
    /// Set in Awake, so getInstance returns null before this component's Awake has run, and a
    /// second instance replaces the first.
    /// </summary>
    private static iGUICode_Menu instance;
    /// <summary>
    /// Base folder for saves. Start swaps in pathAndroid on Android, and both Load_Click and
    /// LoadGame append "Saves/" to it.
    /// </summary>
    public string pathEditor = "C:/TibersBox2/";
    public string pathAndroid = "//mnt/sdcard/TibersBox2/";

    void Awake()
    {
        instance = this;
    }

    public static iGUICode_Menu getInstance()
    {
        return instance;
    }

	// Use this for initialization
    void Start()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            pathEditor = pathAndroid;
        }
        // When DeleteKey is ticked, every stored key is wiped before any is read, so the defaults
        // below apply and the first-launch branch runs again.
        if (DeleteKey)
        {
            PlayerPrefs.DeleteAll();
        }
        // Booleans are stored as ints where 1 means on. A default of 1 makes the switch on when
        // the key is absent.
        BulletParticle.value = PlayerPrefs.GetInt("BulletParticle", 1) == 1;
        // Only on first launch (FirstStart missing or 0) is the language seeded from the system
        // language: Russian gives 1 and anything else gives 0. These are the indices
        // SelectLanguage and LanguageDropDown use.
        if (PlayerPrefs.GetInt("FirstStart", 0) == 0)
        {
            if (Application.systemLanguage == SystemLanguage.Russian)
            {
                PlayerPrefs.SetInt("Language", 1);
            }
            else
            {
                PlayerPrefs.SetInt("Language", 0);
            }
            PlayerPrefs.SetInt("FirstStart", 1);
        }
        if (Game == VersionGame.Lite)
        {
            Load.passive = true;
            Version.label.text += " Lite";
        }
        // Runs after the seeding above, so on first launch the dropdown already shows the seeded
        // language.
        GetPlayerPrefs();
        // Both coroutines run side by side. PlayLogo enables the menu 5.5 s after Start, and Wait
        // applies the language after WaitSeconds.
        StartCoroutine(PlayLogo());
        StartCoroutine(Wait());
        if (RandomPicture)
        {
            SelectRandomPicture();
        }
    }

    public int MaxPicture = 16;
    /// <summary>
    /// Repeats are allowed because each slide is drawn independently; the int overload of
    /// Random.Range excludes its upper bound, giving 0 to Length-1. Picture must hold at least one
    /// texture, or the index is out of range.
    /// </summary>
    void SelectRandomPicture()
    {
        for (int a = 0; a < MaxPicture; a++)
        {
            PictureShow.addImage(Picture[UnityEngine.Random.Range(0, Picture.Length)], iGUIImageScaleMode.NoBorders);
        }
    }

   void GetPlayerPrefs()
    {
        // Each key and default here must match the key written by the matching _ValueChange
        // handler, or settings will not round-trip.
        LanguageDropDown.selectedIndex = PlayerPrefs.GetInt("Language", 0);
        QualityDropDown.selectedIndex = PlayerPrefs.GetInt("Quality", 0);
        AntiAliasing.value = PlayerPrefs.GetInt("AntiAliasing", 0) == 1;
        SensivityX.value = PlayerPrefs.GetFloat("SensivityX", 0.2f);
        SensivityY.value = PlayerPrefs.GetFloat("SensivityY", 0.2f);
        Sound.value = PlayerPrefs.GetInt("Sound", 1) == 1;
        Shadows.value = PlayerPrefs.GetInt("Shadows", 0) == 1;
        FpsBar.value = PlayerPrefs.GetInt("FPS", 0) == 1;
        ImportTexture.value = PlayerPrefs.GetInt("ImportTexture", 1) == 1;
    }
    #region Menu


    /// <summary>
    /// Timeline: wait 1 s, fade the logo using the component's own from/to, wait 2 s, reverse the
    /// fade by forcing from 1 to 0, wait 1 s, fade in the menu image, wait 1.5 s, then enable Menu.
    /// </summary>
    IEnumerator PlayLogo()
    {
        yield return new WaitForSeconds(1f);
        LogoImage.GetComponent<iGUIOpacityAnimation>().startActRoutine(LogoImage);
        yield return new WaitForSeconds(2f);
        LogoImage.GetComponent<iGUIOpacityAnimation>().from = 1;
        LogoImage.GetComponent<iGUIOpacityAnimation>().to = 0;
        LogoImage.GetComponent<iGUIOpacityAnimation>().startActRoutine(LogoImage);
        yield return new WaitForSeconds(1f);
        MenuImage.GetComponent<iGUIOpacityAnimation>().startActRoutine(MenuImage);
        yield return new WaitForSeconds(1.5f);
        Menu.enabled = true;
    }

    public string LevelLoad;
    public void Play_Click(iGUIButton caller)
    {
        // Marks LoadModels to survive the scene change, so it must be assigned before Play is
        // clicked.
        DontDestroyOnLoad(LoadModels);
        Application.LoadLevel(LevelLoad);
    }
    public void Exit_Click(iGUIButton caller)
    {
        Application.Quit();
    }

    public void LanguageDropDown_ValueChange(iGUIDropDownList caller)
    {
        // Applies the language at once, then persists the index so Wait and the next launch
        // restore it.
        SelectLanguage(LanguageDropDown.selectedIndex);
        PlayerPrefs.SetInt("Language", LanguageDropDown.selectedIndex);
    }

    void SelectLanguage(int languagenumber)
    {
               // Only index 0 loads English; every other value, including an out-of-range one,
               // loads Russian.
               if (languagenumber == 0)
        {
            LanguageManager.LoadLanguageFile(Language.English);
        }
        else
        {
            LanguageManager.LoadLanguageFile(Language.Russian);
        }
        GetText();        
    }
    private void GetText()
    {
        Play.label.text = LanguageManager.GetText("Play");
        Exit.label.text = LanguageManager.GetText("Exit");
        Load.label.text = LanguageManager.GetText("Load");
        Options.label.text = LanguageManager.GetText("Options");
        OptionsPanel.label.text = LanguageManager.GetText("Options");
        LanguageDropDown.label.text = LanguageManager.GetText("Language");
        // Requires QualityDropDown to hold at least three options. Their order is the same one
        // QualityDropDown_ValueChange passes to SetQualityLevel.
        QualityDropDown.options[0].text = LanguageManager.GetText("Bad");
        QualityDropDown.options[1].text = LanguageManager.GetText("Good");
        QualityDropDown.options[2].text = LanguageManager.GetText("Fantastic");
        QualityDropDown.label.text = LanguageManager.GetText("Quality");
        Sound.label.text = LanguageManager.GetText("Sound");
        ImportTexture.label.text = LanguageManager.GetText("ImportTexture");
        SensivityX.label.text = LanguageManager.GetText("Sensivity")+"X";
        SensivityY.label.text = LanguageManager.GetText("Sensivity") + "Y";
        Credits.label.text = LanguageManager.GetText("Credits");
        BulletParticle.label.text = LanguageManager.GetText("BulletParticle");
        More.label.text = LanguageManager.GetText("More");
        FAQLabel1.label.text = LanguageManager.GetText("FAQLabel1");
        FAQLabel2.label.text = LanguageManager.GetText("FAQLabel2");
        FAQLabel3.label.text = LanguageManager.GetText("FAQLabel3");
        FAQLabel4.label.text = LanguageManager.GetText("FAQLabel4");
        AntiAliasing.label.text = LanguageManager.GetText("AntiAliasing");
    }

    IEnumerator Wait()
    {
        // Until this delay ends, the labels keep the text they have in the scene.
        yield return new WaitForSeconds(WaitSeconds);
        SelectLanguage(PlayerPrefs.GetInt("Language", 0));
    }
    public float WaitSeconds = 1;
    #endregion

    #region Options
    public void Options_Click(iGUIButton caller)
    {
        // Each panel button toggles its own panel and closes the other four, so these handlers
        // leave at most one of Options, Credits, More, Load and FAQ open.
        OptionsPanel.enabled = !OptionsPanel.enabled;
        CreditsPanel.enabled = false;
        MoreBox.enabled = false;
        FAQPanel.enabled = false;
        LoadPanel.enabled = false;
       
    }

    public void QualityDropDown_ValueChange(iGUIDropDownList caller)
    {
        PlayerPrefs.SetInt("Quality", QualityDropDown.selectedIndex);
        // The dropdown index is used directly as the quality level, so the options must be listed
        // in the project's quality-level order.
        QualitySettings.SetQualityLevel(QualityDropDown.selectedIndex);
    }

    public void Sound_ValueChange(iGUISwitch caller)
    {
        PlayerPrefs.SetInt("Sound", Sound.value ? 1 : 0);
    }

    public void Shadows_ValueChange(iGUISwitch caller)
    {
        PlayerPrefs.SetInt("Shadows",Shadows.value ? 1 : 0);
    }

    public void FpsBar_ValueChange(iGUISwitch caller)
    {
        PlayerPrefs.SetInt("FPS", FpsBar.value ? 1 : 0);
    }

    public void AntiAliasing_ValueChange(iGUISwitch caller)
    {
        PlayerPrefs.SetInt("AntiAliasing", AntiAliasing.value ? 1 : 0);
    }

    public void ImportTexture_ValueChange(iGUISwitch caller)
    {
        PlayerPrefs.SetInt("ImportTexture", ImportTexture.value ? 1 : 0);
    }

    
    public void Yes_Click(iGUIButton caller)
    {
        // The coroutine is started by name on the Download component, so the string must match a
        // coroutine method there. No_Click re-enables Menu instead of downloading.
        Download.StartCoroutine("DownloadTextures");
        DownloadAdditionalFiles.enabled = false;
        Yes.enabled = false;
        No.enabled = false;
    }

    public void No_Click(iGUIButton caller)
    {
        Menu.enabled = true;
        DownloadAdditionalFiles.enabled = false;
        Yes.enabled = false;
        No.enabled = false;
    }

    public void SensivityX_ValueChange(iGUIFloatHorizontalSlider caller)
    {
        // Stored as a float and read back in GetPlayerPrefs with a default of 0.2.
        PlayerPrefs.SetFloat("SensivityX", SensivityX.value);
    }

    public void SensivityY_ValueChange(iGUIFloatHorizontalSlider caller)
    {
        PlayerPrefs.SetFloat("SensivityY", SensivityY.value);
    }

#endregion
#region More
    public void Credits_Click(iGUIButton caller)
    {
        CreditsPanel.enabled = !CreditsPanel.enabled;
        OptionsPanel.enabled = false;
        MoreBox.enabled = false;
        LoadPanel.enabled = false;
        FAQPanel.enabled = false;
    }

    public void BulletParticle_ValueChange(iGUISwitch caller)
    {
        PlayerPrefs.SetInt("BulletParticle", BulletParticle.value ? 1 : 0);
    }

    public void More_Click(iGUIButton caller)
    {
        MoreBox.enabled = !MoreBox.enabled;
        OptionsPanel.enabled = false;
        CreditsPanel.enabled = false;
        LoadPanel.enabled = false;
        FAQPanel.enabled = false;
    }
#endregion
#region Save/Load
    /// <summary>
    /// Once set, later Load clicks only toggle the panel, so save files created after the first
    /// click are not listed until the scene is reloaded.
    /// </summary>
    bool UpdateLoadList;
    string[] NameLoadGame;

    public void Load_Click(iGUIButton caller)
    {
        LoadPanel.enabled = !LoadPanel.enabled;
        OptionsPanel.enabled = false;
        CreditsPanel.enabled = false;
        MoreBox.enabled = false;
        FAQPanel.enabled = false;

        if (!UpdateLoadList)
        { 
        // DirectoryInfo.GetFiles throws DirectoryNotFoundException if the Saves folder does not
        // exist under pathEditor.
        DirectoryInfo dir = new DirectoryInfo(pathEditor + "Saves/");
        FileInfo[] info = dir.GetFiles("*.tb2");
        for (int a = 0; a < info.Length; ++a)
        {
            iGUIButton Button = LoadBox.addElement<iGUIButton>();
            // The button's label holds the save file's name, and LoadGame passes that label back
            // as the file to load.
            Button.clickCallback += new iGUIEventCallback(LoadGame);
            Button.label.text = info[a].Name;
            Button.type = iGUIButtonType.Vertical_TextOnly_NoScaling;
            
        }
        }
        UpdateLoadList = true;
    }
    public GameObject LoadModels;
    void LoadGame(iGUIElement caller)
    {
        DontDestroyOnLoad(LoadModels);
        // Time.timeScale is global and persists across scene loads, so it is reset to normal speed
        // before the saved level is loaded.
        Time.timeScale = 1;
        // The file name comes from the clicked button's label and is paired with the same Saves
        // folder the list was built from.
        LevelSerializer.LoadSavedLevelFromFile(caller.label.text, pathEditor + "Saves/");
    }
#endregion
#region More
    public void FAQ_Click(iGUIButton caller)
    {
        OptionsPanel.enabled = false;
        CreditsPanel.enabled = false;
        LoadPanel.enabled = false;
        MoreBox.enabled = false;
        FAQPanel.enabled = !FAQPanel.enabled; 
    }

    #endregion
    #region Forum & News
    public void Forum_Click(iGUIButton caller)
    {
        // Opens an external link in the system browser.
        Application.OpenURL("http://youtu.be/example-video");
    }
#endregion
    /// <summary>
    /// Selected through the Game field; Start checks only for Lite, which makes the Load button
    /// passive and appends " Lite" to the version label.
    /// </summary>
    public enum VersionGame
    {
        Lite, Full
    }
    public StartCreatingDirectory Download;
    /// <summary>
    /// Inspector flag read once in Start to clear all PlayerPrefs.
    /// </summary>
    public bool DeleteKey;
    public Texture2D[] Picture;
    #region AUTOGENERATED
    /// <summary>
    /// References to the iGUI elements that the handlers above read and write, hidden from the
    /// Inspector. The handlers use them without null checks, so each one they touch must be set
    /// before it is used.
    /// </summary>
    [HideInInspector]
    public iGUISwitch AntiAliasing;
    [HideInInspector]
    public iGUIButton Forum;
    [HideInInspector]
    public iGUILabel FAQLabel1;
    [HideInInspector]
    public iGUILabel FAQLabel2;
    [HideInInspector]
    public iGUILabel FAQLabel3;
    [HideInInspector]
    public iGUILabel FAQLabel4;
    [HideInInspector]
    public iGUIListBox FAQBox;
    [HideInInspector]
    public iGUIPanel FAQPanel;
    [HideInInspector]
    public iGUIPanel LoadPanel;
    [HideInInspector]
    public iGUIListBox LoadBox;
    [HideInInspector]
    public iGUIListBox MoreBox;
    [HideInInspector]
    public iGUIButton More;
    [HideInInspector]
    public iGUISwitch BulletParticle;
    [HideInInspector]
    public iGUIImage LogoImage;
    [HideInInspector]
    public iGUIListBox CreditsBox;
    [HideInInspector]
    public iGUIListBox listBox1;
    [HideInInspector]
    public iGUILabel Programmer;
    [HideInInspector]
    public iGUILabel GUIDesigner;
    [HideInInspector]
    public iGUIPanel panel3;
    [HideInInspector]
    public iGUIPanel panel2;
    [HideInInspector]
    public iGUIPanel CreditsPanel;
    [HideInInspector]
    public iGUIFloatHorizontalSlider SensivityX;
    [HideInInspector]
    public iGUIFloatHorizontalSlider SensivityY;
    [HideInInspector]
    public iGUILabel DownloadAdditionalFiles;
    [HideInInspector]
    public iGUIButton Yes;
    [HideInInspector]
    public iGUIButton No;
    [HideInInspector]
    public iGUILabel Downloading;
    [HideInInspector]
    public iGUISwitch Shadows;
    [HideInInspector]
    public iGUISwitch FpsBar;
    [HideInInspector]
    public iGUISwitch ImportTexture;
    [HideInInspector]
    public iGUIImage MenuImage;
    [HideInInspector]
    public iGUIProgressBar DownloadProgress;
    [HideInInspector]
    public iGUILabel ComingSoon2;
    [HideInInspector]
    public iGUILabel ComingSoon;
    [HideInInspector]
    public iGUISwitch Sound;
    [HideInInspector]
    public iGUIDropDownList QualityDropDown;
    [HideInInspector]
    public iGUIScrollView scrollView1;
    [HideInInspector]
    public iGUIDropDownList LanguageDropDown;
    [HideInInspector]
    public iGUIPanel ManualsPanel;
    [HideInInspector]
    public iGUIPanel OptionsPanel;
    [HideInInspector]
    public iGUIPanel PacksPanel;
    [HideInInspector]
    public iGUIButton button1;
    [HideInInspector]
    public iGUILabel Version;
    [HideInInspector]
    public iGUIButton Play;
    [HideInInspector]
    public iGUIButton Exit;
    [HideInInspector]
    public iGUIButton Credits;
    [HideInInspector]
    public iGUIButton Load;
    [HideInInspector]
    public iGUIButton Options;
    [HideInInspector]
    public iGUISlideShow PictureShow;
    [HideInInspector]
    public iGUIContainer Menu;
    [HideInInspector]
    public iGUIRoot root1;
    public VersionGame Game;
    #endregion
    /// <summary>
    /// When ticked, Start fills PictureShow with MaxPicture randomly chosen textures.
    /// </summary>
    public bool RandomPicture;
    
}
