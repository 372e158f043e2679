/*
 * Every frame, shows the options buttons that fit the platform and branding while in the menu
 * scene. It also updates the sprite names of the SFX, quality, full-screen and pause image buttons
 * to match the current settings. Start caches the UIImageButton components that Update then
 * changes, so each assigned button needs that component.
 */
using UnityEngine;

public class OptionsPanel : MonoBehaviour
{
    public GameObject fullScreenButton;
    public GameObject facebookButton;
    public GameObject gameCenterButton;
    public GameObject howToPlayButton;
    public GameObject pauseButton;
    public GameObject qualityToggleButton;
    public GameObject sfxToggleButton;
    public GameObject toLeaderboardsButton;
    public GameObject toStartButton;
    public GameObject twitterButton;

    /// <summary>
    /// These are looked up once in Start and written every frame. A button without UIImageButton
    /// leaves its field null.
    /// </summary>
    private UIImageButton pFullScreenImageButton;
    private UIImageButton pPauseImageButton;
    private UIImageButton pSFXToggleImageButton;
    private UIImageButton pQualityToggleImageButton;

    // Use this for initialization
    void Start()
    {
        pFullScreenImageButton = fullScreenButton.GetComponent<UIImageButton>();
        pSFXToggleImageButton = sfxToggleButton.GetComponent<UIImageButton>();
        pPauseImageButton = pauseButton.GetComponent<UIImageButton>();
        pQualityToggleImageButton = qualityToggleButton.GetComponent<UIImageButton>();
    }

    // Update is called once per frame
    void Update()
    {
        // Visibility is decided first, then each toggle's sprites are refreshed, all on every
        // frame.
        DisplayOptionsButtons();
        MusicSet();
        SFXSet();
        QualitySet();
        FullScreenSet();
        PauseSet();
    }

    void DisplayOptionsButtons()
    {
        // Visibility changes only when menuScene is "Menu". In other scenes the buttons keep
        // whatever state they last had.
        if (Data.menuScene == "Menu")
        {
            // The leaderboards button needs both the PC platform and the "Norronor" branding. Full
            // screen and quality are PC only, Game Center is iOS only, and the social buttons
            // appear on any platform except PC.
            this.toLeaderboardsButton.SetActive(Data.platform == "PC" && GameData.branding == "Norronor");
            this.fullScreenButton.SetActive(Data.platform == "PC");
            this.gameCenterButton.SetActive(Data.platform == "iOS");
            this.facebookButton.SetActive(Data.platform != "PC");
            this.twitterButton.SetActive(Data.platform != "PC");
            this.howToPlayButton.SetActive(true);
            this.qualityToggleButton.SetActive(Data.platform == "PC");
            this.sfxToggleButton.SetActive(true);

            // The to-start button appears only while the main menu panel is inactive.
            if (Scripts.interfaceScript.menuPanel.activeSelf)
            {
                this.toStartButton.SetActive(false);
            }
            else
            {
                this.toStartButton.SetActive(true);
            }
        }
    }

    void MusicSet()
    {
    }

    void SFXSet()
    {
        // Normal and hover show the current state, and pressed shows the state a click leads to.
        // For example, with sfx on and no global mute, the normal sprite is "BtnSfx" and the
        // pressed sprite is "BtnSfxMuted".
        if (!Data.sfx || Data.muteAllSound)
        {
            pSFXToggleImageButton.normalSprite = "BtnSfxMuted";
            pSFXToggleImageButton.hoverSprite = "BtnSfxMuted";
            pSFXToggleImageButton.pressedSprite = "BtnSfx";
        }
        else
        {
            pSFXToggleImageButton.normalSprite = "BtnSfx";
            pSFXToggleImageButton.hoverSprite = "BtnSfx";
            pSFXToggleImageButton.pressedSprite = "BtnSfxMuted";
        }
        // Disabling and re-enabling the component runs its enable handling again, so it can apply
        // the newly assigned sprite names right away.
        this.pSFXToggleImageButton.enabled = false;
        this.pSFXToggleImageButton.enabled = true;
    }

    void QualitySet()
    {
        // Follows the same pattern as the SFX toggle. With low detail it shows "BtnNormalQuality"
        // and offers "BtnHighQuality" when pressed.
        if (!Data.highDetails)
        {
            pQualityToggleImageButton.normalSprite = "BtnNormalQuality";
            pQualityToggleImageButton.hoverSprite = "BtnNormalQuality";
            pQualityToggleImageButton.pressedSprite = "BtnHighQuality";
        }
        else
        {
            pQualityToggleImageButton.normalSprite = "BtnHighQuality";
            pQualityToggleImageButton.hoverSprite = "BtnHighQuality";
            pQualityToggleImageButton.pressedSprite = "BtnNormalQuality";
        }
        this.pQualityToggleImageButton.enabled = false;
        this.pQualityToggleImageButton.enabled = true;
    }

    // This method belongs to the "Full Screen" toggle button category.
    void FullScreenSet()
    {
        // While full screen, the button shows the windowed icon, since pressing it leads to
        // windowed mode. In a window it shows the full-screen icon instead.
        if (Screen.fullScreen)
        {
            pFullScreenImageButton.normalSprite = "BtnWindowed";
            pFullScreenImageButton.hoverSprite = "BtnWindowed";
            pFullScreenImageButton.pressedSprite = "BtnFullScreen";
        }
        else
        {
            pFullScreenImageButton.normalSprite = "BtnFullScreen";
            pFullScreenImageButton.hoverSprite = "BtnFullScreen";
            pFullScreenImageButton.pressedSprite = "BtnWindowed";
        }
        this.pFullScreenImageButton.enabled = false;
        this.pFullScreenImageButton.enabled = true;
    }

    void PauseSet()
    {
        if (Data.pause)
        {
            pPauseImageButton.normalSprite = "BtnPause";
            pPauseImageButton.hoverSprite = "BtnPause";
            pPauseImageButton.pressedSprite = "BtnPause";
        }
        else
        {
            pPauseImageButton.normalSprite = "BtnPause";
            pPauseImageButton.hoverSprite = "BtnPause";
            pPauseImageButton.pressedSprite = "BtnPause";
        }
        this.pPauseImageButton.enabled = false;
        this.pPauseImageButton.enabled = true;
    }
}
