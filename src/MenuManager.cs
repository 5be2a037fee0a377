/*
 * Drives the main menu from one MonoBehaviour: it shows one screen at a time according to a
 * MenuState, spawns a static preview of the selected car from Resources, and sells cars, cosmetic
 * parts and handling presets against GameData.Money. Screen changes go through LoadMenu, which
 * prepares the target screen and then toggles the screen objects so only the matching one is
 * active. Purchases go through ProcessPurchase, which deducts the cost or shows a two-language
 * message. Multiplayer goes through Photon, with MenuMultiplayerManager calling back into the
 * connection and player-count methods, and starting an event stores a scene name for LoadScene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class MenuManager : MonoBehaviour
{
    /// <summary>
    /// Looked up in Start; LoadEvent and JoinMultiplayer hand it LoadScene as the callback that
    /// changes scene.
    /// </summary>
    AdsManager adsManager;
    /// <summary>
    /// Joined with the active scene's build index to form the Photon version string in
    /// ConnectToServer, so 1 and build index 0 give "1.0".
    /// </summary>
    static byte ServerVersion = 1;
    public enum MenuState
    {
        VehicleSelector,
        Customize,
        Tuning,
        TrackSelector,
        Loading,
        Connection,
        Multiplayer,
    }
    /// <summary>
    /// Current screen; LoadMenu sets it and derives the active state of each screen object from it.
    /// </summary>
    MenuState menuState;

    public GameObject CanvasHolder;
    public Transform SpawnPoint;
    public Text MoneyText, MessageText;
    public GameObject AdFreeButton;

    [Header("Screens")]
    public GameObject IAPScreen;
    public GameObject SettingsScreen, VehicleSelector, Customize, Tuning, MessageWindow, TrackSelector, Loading;

    [Header("Settings")]
    public Image[] GraphicsButtons;
    public Image[] ControlsButtons;
    public Color SelectedGraphicsButton, DeselectedGraphicsButton;
    public Color SelectedControlsButon, DeselectedControlsButton;
    public InputField nameField;

    #region Stats
    [Header("Stats")]
    public Text ClassText;
    public Slider SpeedSlider,HandlingSlider,DriftSlider;
    public Text PresetText;
    #endregion

    #region Vehicle selector
    [Header("Vehicle selector")]
    public GameObject LockIcon;
    public Text CarPriceText;
    public GameObject UnlockCarButton, PlayBar;
    #endregion

    #region Customize
    [Header("Customize")]
    public GameObject[] CustomizeScreens;
    public Image[] BodyColorButtons;
    public Image[] WheelColorButtons,WindowColorButtons;
    /// <summary>
    /// Indexed by SelectedCustomizationCategory and multiplied by the car's PriceMultiplier, so
    /// every item picked within one category costs the same; an entry of 500 with multiplier 2
    /// shows and charges 1000.
    /// </summary>
    public int[] Prices;
    public GameObject BuyBodyPartButton;
    public Text BodyPartPriceText;
    public Image[] CustomizeButtons;
    /// <summary>
    /// Set by OpenCustomizeCategory; it picks the price entry, the highlighted category button and
    /// the visible customize sub-screen.
    /// </summary>
    int SelectedCustomizationCategory;
    #endregion

    #region Tuning
    [Header("Tuning")]
    public GameObject BuyPresetButton;
    /// <summary>
    /// Indexed by the int value of HandlingPreset; SetPreset shows entries 1 to 3, and BuyPreset
    /// charges the entry for SelectedPreset.
    /// </summary>
    public int[] PresetPrices;
    public Image[] PresetButtons;
    public Text PresetPriceText;
    /// <summary>
    /// Preset highlighted on the tuning screen, as the int value of HandlingPreset.
    /// </summary>
    int SelectedPreset;
    #endregion

    #region Track selector
    [Header("Track selector")]
    public Image[] SeasonButtons;
    public GameObject[] SeasonsScreen;
    public Text StarsEarnedText;
    /// <summary>
    /// Chooses which SeasonsScreen entry is shown; LoadTrackSelector seeds it from the car's class
    /// and ChangeSeason from a button.
    /// </summary>
    int SelectedSeason;
    #endregion

    #region Multiplayer
    [Header("Multiplayer")]
    public GameObject ConnectionScreen;
    public GameObject MultiplayerScreen;
    public Text ConnectionStatusText, DriftPlayerCount, RacePlayerCount, FreeroamPlayerCount;
    public Button JoinMP;
    public Image RaceButton, DriftButton, FreeroamButton;
    #endregion

    /// <summary>
    /// The preview car spawned by LoadVehicle. The customize, tuning and event methods read it, so
    /// they rely on LoadVehicle having run, which Start ensures by opening the vehicle selector
    /// first.
    /// </summary>
    VehicleStats LoadedVehicle;
    /// <summary>
    /// Kept in a field because LoadScene is called later, through the ads manager, with no
    /// arguments.
    /// </summary>
    private string sceneToLoad;
    void Start()
    {
        // First launch grants a starting balance of 10000; EverPlayed is set right after so the
        // grant happens once.
        if (!GameData.EverPlayed)
        {
            GameData.Money += 10000;
            UpdateMoney();
        }
        GameData.EverPlayed = true;
        // Opening the vehicle selector spawns LoadedVehicle, which LoadTrackSelector on the next
        // line needs for the car's class.
        LoadMenu(MenuState.VehicleSelector);
        // Only when GameStarted was already set by an earlier Start and the final event was not
        // just finished does the menu jump to the track selector.
        if (GameData.GameStarted && !GameData.finishedLastEvent) LoadTrackSelector();
        // Restores normal time flow on entering the menu.
        Time.timeScale = 1;
        // The completion message is shown once, then the flag is cleared; it comes after LoadMenu
        // because LoadMenu hides the message window.
        if (GameData.finishedLastEvent)
        {
            GameData.finishedLastEvent = false;
            ShowMessage("Congratulations! You've finished all races! Don't worry, we're working hard on new levels. Stay tuned, and thanks for playing!", " Поздравляем! Вы прошли все уровни! Не волнуйтесь, мы работаем над новыми уровнями. Следите за обновлениями, и спасибо за игру!");
        }
        // Ends any Photon session still open on returning to the menu.
        if (PhotonNetwork.connected)
        {
            PhotonNetwork.Disconnect();
        }
        GameData.GameStarted = true;
        adsManager = FindObjectOfType<AdsManager>();
    }
    /// <summary>
    /// True only while the connection screen is shown: LoadMenu clears it on every call and sets it
    /// only for the Connection state, and Update polls Photon's detailed state into the status text
    /// while it holds.
    /// </summary>
    bool Connection=false;
    void Update()
    {
        if (Connection) ConnectionStatusText.text= PhotonNetwork.connectionStateDetailed.ToString();
    }

    /// <summary>
    /// Fixes the width at 640 and keeps the aspect ratio, in full screen: a 1920x1080 screen gives
    /// a ratio of about 1.778, so the height becomes 640 / 1.778 = 360.
    /// </summary>
    public void SetLowRes()
    {
        float widthHeightRatio = (float)Screen.width / Screen.height;
        Screen.SetResolution(640, (int)(640f / widthHeightRatio), true);
    }

    /// <summary>
    /// Prepares the requested screen, then records the state, refreshes the money text, hides the
    /// message window and activates only the screen object matching the state. Because the message
    /// window is hidden here, any ShowMessage meant to stay visible has to come after the LoadMenu
    /// call, as in Start and ConnectionLost.
    /// </summary>
    private void LoadMenu(MenuState state)
    {
        Connection = false;
        switch (state)
        {
            case MenuState.VehicleSelector:
                // Respawns the car whose ID is stored in GameData, which also reloads its data and
                // refreshes the lock, price and stats.
                LoadVehicle(GameData.SelectedCarID);
                break;
            case MenuState.Customize:
                // Reloads the car's data before the colour buttons are built from it, and hides
                // the buy button until a new item is picked.
                LoadedVehicle.LoadVehicleData();
                BuyBodyPartButton.SetActive(false);
                SetupBodyButtons();
                UpdateCustomizeButtons();
                break;
            case MenuState.Tuning:
                // Highlights the car's current preset; the buy button stays hidden until SetPreset
                // picks one.
                SelectedPreset = (int)LoadedVehicle.handlingPreset;
                BuyPresetButton.SetActive(false);
                UpdatePresetButtons();
                break;
            case MenuState.TrackSelector:
                // Stars are shown against a fixed total of 90, and the selected event is reset to
                // 0 each time this screen opens.
                StarsEarnedText.text = GameData.StarsEarned + "/90";
                GameData.SelectedEventID = 0;
                UpdateSeasonButtons();
                // Only the season screen whose index equals SelectedSeason stays active.
                for (int i = 0; i < SeasonsScreen.Length; i++)
                {
                    SeasonsScreen[i].SetActive(i==SelectedSeason);
                }
                break;
            case MenuState.Connection:
                // Turns on the per-frame status text in Update.
                Connection = true;
                break;
            default:
                break;
        }

        menuState = state;
        UpdateMoney();
        MessageWindow.SetActive(false);
        VehicleSelector.SetActive(menuState == MenuState.VehicleSelector);
        Customize.SetActive(menuState == MenuState.Customize);
        Tuning.SetActive(menuState == MenuState.Tuning);
        TrackSelector.SetActive(menuState == MenuState.TrackSelector);
        Loading.SetActive(menuState == MenuState.Loading);
        ConnectionScreen.SetActive(menuState == MenuState.Connection);
        MultiplayerScreen.SetActive(menuState == MenuState.Multiplayer);
    }

    #region Customize
    /// <summary>
    /// Paints each swatch with the car's palette entry of the same index. Body and wheel swatches
    /// keep their own alpha, while window swatches take half the palette alpha, so 0.8 becomes 0.4.
    /// Each palette needs at least as many entries as there are buttons.
    /// </summary>
    private void SetupBodyButtons()
    {
        for (int i = 0; i < BodyColorButtons.Length; i++)
        {
            Color col = LoadedVehicle.BodyColors[i];
            col.a = BodyColorButtons[i].color.a;
            BodyColorButtons[i].color = col;
        }
        for (int i = 0; i < WheelColorButtons.Length; i++)
        {
            Color col = LoadedVehicle.WheelsColors[i];
            col.a = WheelColorButtons[i].color.a;
            WheelColorButtons[i].color = col;
        }
        for (int i = 0; i < WindowColorButtons.Length; i++)
        {
            Color col = LoadedVehicle.WindowsColors[i];
            col.a /= 2;
            WindowColorButtons[i].color = col;
        }
    }

    /// <summary>
    /// Applies the colour to the car at once and shows the buy button with the category price times
    /// the car's multiplier. Nothing is saved until BuyBodyPart succeeds.
    /// </summary>
    public void SetColor(int ID)
    {
        BuyBodyPartButton.SetActive(true);
        LoadedVehicle.BodyColor = ID;
        LoadedVehicle.ApplyChanges();
        BodyPartPriceText.text = (Prices[SelectedCustomizationCategory] * LoadedVehicle.PriceMultiplier).ToString();
    }

    /// <summary>
    /// Charges the same price the setters show and, on success, saves the car's current look so the
    /// previewed item is kept. If the money is short, the preview stays on the car unsaved.
    /// </summary>
    public void BuyBodyPart()
    {
        if (ProcessPurchase(Prices[SelectedCustomizationCategory]* LoadedVehicle.PriceMultiplier))
        {
            LoadedVehicle.SaveVehicleData();
            BuyBodyPartButton.SetActive(false);
        }
    }

    /// <summary>
    /// Highlights the button whose index equals the open category.
    /// </summary>
    void UpdateCustomizeButtons()
    {
        for (int i = 0; i < CustomizeButtons.Length; i++)
        {
            CustomizeButtons[i].color = (SelectedCustomizationCategory == i) ? SelectedGraphicsButton : DeselectedGraphicsButton;
        }
    }

    /// <summary>
    /// Same preview-then-buy pattern as SetColor, for the wheel colour.
    /// </summary>
    public void SetWheelColor(int ID)
    {
        BuyBodyPartButton.SetActive(true);
        LoadedVehicle.WheelsColor = ID;
        LoadedVehicle.ApplyChanges();
        BodyPartPriceText.text = (Prices[SelectedCustomizationCategory] * LoadedVehicle.PriceMultiplier).ToString();
    }

    /// <summary>
    /// Same preview-then-buy pattern as SetColor, for the window colour.
    /// </summary>
    public void SetWindowColor(int ID)
    {
        BuyBodyPartButton.SetActive(true);
        LoadedVehicle.WindowsColor = ID;
        LoadedVehicle.ApplyChanges();
        BodyPartPriceText.text = (Prices[SelectedCustomizationCategory] * LoadedVehicle.PriceMultiplier).ToString();
    }
    /// <summary>
    /// Same preview-then-buy pattern as SetColor, for the wheel model.
    /// </summary>
    public void SetWheels(int ID)
    {
        BuyBodyPartButton.SetActive(true);
        LoadedVehicle.Wheels = ID;
        LoadedVehicle.ApplyChanges();
        BodyPartPriceText.text = (Prices[SelectedCustomizationCategory] * LoadedVehicle.PriceMultiplier).ToString();
    }
    /// <summary>
    /// Same preview-then-buy pattern as SetColor, for the spoiler.
    /// </summary>
    public void SetSpoiler(int ID)
    {
        BuyBodyPartButton.SetActive(true);
        LoadedVehicle.Spoiler = ID;
        LoadedVehicle.ApplyChanges();
        BodyPartPriceText.text = (Prices[SelectedCustomizationCategory] * LoadedVehicle.PriceMultiplier).ToString();
    }
    #endregion

    #region Tuning
    /// <summary>
    /// Applies the preset to the car at once and highlights it. Preset 0 is free and saved straight
    /// away. Presets 1 to 3 are saved only when already owned; otherwise the buy button shows that
    /// preset's price times the multiplier. Any other ID is applied but neither priced nor saved.
    /// </summary>
    public void SetPreset(int ID)
    {
        SelectedPreset = ID;
        UpdatePresetButtons();

        LoadedVehicle.handlingPreset = (HandlingPreset)ID;
        LoadedVehicle.ApplyChanges();
        switch (ID)
        {
            case 0: BuyPresetButton.gameObject.SetActive(false);
                LoadedVehicle.SaveVehicleData();
                return;
            case 1: BuyPresetButton.gameObject.SetActive(LoadedVehicle.RacingPurchased == 0);
                PresetPriceText.text = (PresetPrices[1] * LoadedVehicle.PriceMultiplier).ToString();
                if (LoadedVehicle.RacingPurchased == 1) LoadedVehicle.SaveVehicleData();
                return;
            case 2: BuyPresetButton.gameObject.SetActive(LoadedVehicle.DriftPurchased == 0);
                PresetPriceText.text = (PresetPrices[2] * LoadedVehicle.PriceMultiplier).ToString();
                if (LoadedVehicle.DriftPurchased == 1) LoadedVehicle.SaveVehicleData();
                return;
            case 3: BuyPresetButton.gameObject.SetActive(LoadedVehicle.TimeAttackPurchased == 0);
                PresetPriceText.text = (PresetPrices[3] * LoadedVehicle.PriceMultiplier).ToString();
                if (LoadedVehicle.TimeAttackPurchased == 1) LoadedVehicle.SaveVehicleData();
                break;
            default: break;
        }
    }

    /// <summary>
    /// After payment, marks the selected preset as owned and saves the car data, which already
    /// holds the preset SetPreset applied. For preset 0 the switch sets no ownership flag.
    /// </summary>
    public void BuyPreset()
    {
        if (ProcessPurchase(PresetPrices[SelectedPreset]* LoadedVehicle.PriceMultiplier))
        {
            switch (SelectedPreset)
            {
                case 1: LoadedVehicle.RacingPurchased = 1;
                    break;
                case 2: LoadedVehicle.DriftPurchased = 1;
                    break;
                case 3: LoadedVehicle.TimeAttackPurchased = 1;
                    break;
            }
            LoadedVehicle.SaveVehicleData();
            BuyPresetButton.SetActive(false);
        }
    }

    /// <summary>
    /// Highlights the button whose index equals SelectedPreset.
    /// </summary>
    void UpdatePresetButtons()
    {
        for (int i = 0; i < PresetButtons.Length; i++)
        {
            PresetButtons[i].color = (i == SelectedPreset) ? SelectedGraphicsButton : DeselectedGraphicsButton;
        }
    }
    #endregion

    /// <summary>
    /// Replaces the preview car. The old one is deactivated and destroyed immediately so only one
    /// car exists, then the prefab "Cars/Car" + ID is spawned at SpawnPoint. Its data is loaded and
    /// its audio, input and visual-effects components are disabled so it sits still as a display.
    /// GameData then takes the selected ID from the spawned car's own CarID.
    /// </summary>
    public void LoadVehicle(int ID)
    {
        if (LoadedVehicle != null)
        {
            LoadedVehicle.gameObject.SetActive(false);
            DestroyImmediate(LoadedVehicle.gameObject);
        }
        // ID must name an existing prefab; Resources.Load returns null otherwise, and Instantiate
        // throws on null.
        LoadedVehicle = (Instantiate(Resources.Load("Cars/Car" + ID)) as GameObject).GetComponent<VehicleStats>();
        LoadedVehicle.transform.position = SpawnPoint.position;
        LoadedVehicle.transform.rotation = SpawnPoint.rotation;
        LoadedVehicle.LoadVehicleData();
        LoadedVehicle.GetComponent<EVP.VehicleAudio>().enabled = false;
        LoadedVehicle.GetComponent<EVP.VehicleStandardInput>().enabled = false;
        LoadedVehicle.GetComponent<EVP.VehicleVisualEffects>().enabled = false;
        UpdateVehicleSelector();
        GameData.SelectedCarID = LoadedVehicle.CarID;
        UpdateStats();
    }

    /// <summary>
    /// A car not yet bought shows the lock, the unlock button and its price; a bought one shows the
    /// play bar instead.
    /// </summary>
    void UpdateVehicleSelector()
    {
        LockIcon.SetActive(LoadedVehicle.Purchased == 0);
        UnlockCarButton.SetActive(LoadedVehicle.Purchased == 0);
        CarPriceText.text = LoadedVehicle.Price.ToString();
        PlayBar.SetActive(LoadedVehicle.Purchased == 1);
    }

    /// <summary>
    /// On payment, marks the car as bought, saves it and switches the selector from unlock to play.
    /// </summary>
    public void UnlockVehicle()
    {
        if (ProcessPurchase(LoadedVehicle.Price))
        {
            LoadedVehicle.Purchased = 1;
            LoadedVehicle.SaveVehicleData();
            UpdateVehicleSelector();
        }
    }

    /// <summary>
    /// Fills the sliders and labels from the loaded car. It runs from LoadVehicle, so a preset
    /// changed on the tuning screen appears here once the car is loaded again.
    /// </summary>
    void UpdateStats()
    {
        SpeedSlider.value = LoadedVehicle.Speed;
        HandlingSlider.value = LoadedVehicle.Handling;
        DriftSlider.value = LoadedVehicle.Drift;
        ClassText.text = LoadedVehicle.vehicleClass.ToString();
        PresetText.text = Tools.DividedByUpperCaseString(LoadedVehicle.handlingPreset.ToString());
    }

    /// <summary>
    /// Highlights the season button whose index equals SelectedSeason.
    /// </summary>
    void UpdateSeasonButtons()
    {
        for (int i = 0; i < SeasonButtons.Length; i++)
        {
            SeasonButtons[i].color = (i == SelectedSeason)?SelectedControlsButon: DeselectedGraphicsButton;
        }
    }
    /// <summary>
    /// Re-enters the track selector so the season screens and buttons refresh; this also resets the
    /// selected event to 0.
    /// </summary>
    public void ChangeSeason(int ID)
    {
        SelectedSeason = ID;
        LoadMenu(MenuState.TrackSelector);
    }

    /// <summary>
    /// Deducts Cost only when the balance covers it, and an equal balance is enough: 5000 against a
    /// cost of 5000 leaves 0. Otherwise it shows the shortage message and leaves the balance
    /// unchanged.
    /// </summary>
    bool ProcessPurchase(int Cost)
    {
        if (GameData.Money >= Cost)
        {
            GameData.Money -= Cost;
            UpdateMoney();
            return true;
        }
        else
        {
            ShowMessage("Not enough money! Go win some races or buy some cash in our shop.", "Недостаточно наличных! Выиграй пару гонок или купи наличных в нашем магазине.");
            return false;
        }
    }
    void UpdateMoney()
    {
        MoneyText.text = GameData.Money.ToString();
    }

    /// <summary>
    /// Language ID 0 picks the first string; any other ID picks the second.
    /// </summary>
    public void ShowMessage(string Message0,string Message1)
    {
        MessageWindow.SetActive(true);
        MessageText.text = (GameData.LanguageID == 0) ? Message0 : Message1;
    }

    /// <summary>
    /// Opens the season that matches the car's class, because the int value of the class indexes
    /// SeasonsScreen.
    /// </summary>
    public void LoadTrackSelector()
    {
        Resources.UnloadUnusedAssets();
        SelectedSeason = (int)LoadedVehicle.vehicleClass;
        LoadMenu(MenuState.TrackSelector);
    }

    /// <summary>
    /// Rejects the event if GameData has none for the ID, if the car's class differs, or if the
    /// car's preset does not suit the event type. Drift needs the Drift preset, TimeAttack needs
    /// TimeAttack, and Race accepts Stock or Racing; other types skip the preset check. On
    /// acceptance the loading screen shows, the scene "Map" + MapID is stored, and the ads manager
    /// is given LoadScene as its callback.
    /// </summary>
    public void LoadEvent(int ID)
    {
        // The ID is stored before the lookup and stays set even when the event is rejected.
        GameData.SelectedEventID = ID;
        RaceEvent CurrentEvent = GameData.GetCurrentEvent();
        if (CurrentEvent == null) return;
        if (CurrentEvent.vehicleClass != LoadedVehicle.vehicleClass)
        {
            ShowMessage("You need class " + CurrentEvent.vehicleClass + " to enter this event!", "Твоя тачка должна быть класса " + CurrentEvent.vehicleClass + " чтобы начать это событие!");
            return;
        }
        switch (CurrentEvent.eventType)
        {
            case RaceEventType.Drift:
                if (LoadedVehicle.handlingPreset != HandlingPreset.Drift)
                {
                    ShowMessage("Your vehicle should have Drift setup!", "Твоя тачка должна иметь настройку Дрифт!");
                    return;
                }
                break;
            case RaceEventType.TimeAttack:
                if (LoadedVehicle.handlingPreset != HandlingPreset.TimeAttack)
                {
                    ShowMessage("Your vehicle should have Time Attack setup!", "Твоя тачка должна иметь настройку На Время!");
                    return;
                }
                break;
            case RaceEventType.Race:
                if (LoadedVehicle.handlingPreset != HandlingPreset.Racing&&LoadedVehicle.handlingPreset!=HandlingPreset.Stock)
                {
                    ShowMessage("Your vehicle should have Stock or Racing setup!", "Твоя тачка должна иметь настройку Сток или Гонка!");
                    return;
                }
                break;
        }
        LoadMenu(MenuState.Loading);
        sceneToLoad = "Map" + CurrentEvent.MapID;
        adsManager.ShowInterstitial(LoadScene);
    }

    /// <summary>
    /// Loads the scene stored by LoadEvent or JoinMultiplayer; calling it before either leaves
    /// sceneToLoad unset.
    /// </summary>
    public void LoadScene()
    {
        SceneManager.LoadScene(sceneToLoad);
    }

    /// <summary>
    /// Adds a fixed reward of 2000 and refreshes the balance text.
    /// </summary>
    public void WatchedRewardVideo()
    {
        GameData.Money += 2000;
        UpdateMoney();
    }
    /// <summary>
    /// Settings and the IAP screen never show together; opening settings also refreshes the button
    /// highlights and the name field.
    /// </summary>
    public void ToggleSettings(bool Open)
    {
        SettingsScreen.SetActive(Open);
        IAPScreen.SetActive(false);
        UpdateSettingsButtons();
        nameField.text = GameData.PlayerName;
    }
    /// <summary>
    /// The ad-free offer is hidden once GameData.AdFree is set.
    /// </summary>
    public void ToggleIAPs(bool Open)
    {
        SettingsScreen.SetActive(false);
        IAPScreen.SetActive(Open);
        AdFreeButton.SetActive(!GameData.AdFree);
    }

    /// <summary>
    /// The category is stored before LoadMenu because the customize setup highlights buttons from
    /// it; the sub-screens are toggled afterwards.
    /// </summary>
    public void OpenCustomizeCategory(int catID)
    {
        SelectedCustomizationCategory = catID;
        LoadMenu(MenuState.Customize);
        for (int i = 0; i < CustomizeScreens.Length; i++)
        {
            CustomizeScreens[i].SetActive(i == SelectedCustomizationCategory);
        }
    }
    public void OpenVehicleSelector()
    {
        LoadMenu(MenuState.VehicleSelector);
    }
    public void OpenTuning()
    {
        LoadMenu(MenuState.Tuning);
    }

    /// <summary>
    /// Re-highlights after the change, since the buttons are matched against the current quality
    /// level.
    /// </summary>
    public void SetGraphicsLevel(int ID)
    {
        GraphicsManager.Instance.SetGraphicsLevel(ID);
        UpdateSettingsButtons();
    }
    /// <summary>
    /// Stores the controls choice and re-highlights the matching button.
    /// </summary>
    public void SetControlsType(int ID)
    {
        GameData.ControlsType = ID;
        UpdateSettingsButtons();
    }

    public void ChangePlayerName(string n)
    {
        GameData.PlayerName = n;
    }

    /// <summary>
    /// Graphics buttons are matched by index to the current quality level, and controls buttons to
    /// GameData.ControlsType.
    /// </summary>
    void UpdateSettingsButtons()
    {
        for (int i = 0; i < GraphicsButtons.Length; i++)
        {
            GraphicsButtons[i].color = (i == QualitySettings.GetQualityLevel()) ? SelectedGraphicsButton : DeselectedGraphicsButton;
        }
        for (int i = 0; i < ControlsButtons.Length; i++)
        {
            ControlsButtons[i].color = (i == GameData.ControlsType) ? SelectedControlsButon : DeselectedControlsButton;
        }
    }

    /// <summary>
    /// The true argument includes inactive children, so text on hidden screens is refreshed as
    /// well.
    /// </summary>
    public void ChangeLanguage(int ID)
    {
        GameData.LanguageID = ID;
        TextTranslator[] translators = CanvasHolder.GetComponentsInChildren<TextTranslator>(true);
        for (int i = 0; i < translators.Length; i++)
        {
            translators[i].UpdateString();
        }
    }

    /// <summary>
    /// Car IDs run from 0 to 8 and wrap, so 8 moves on to 0.
    /// </summary>
    public void NextVehicle()
    {
        int ID = GameData.SelectedCarID+1;
        if (ID > 8) ID = 0;
        LoadVehicle(ID);
    }
    /// <summary>
    /// Wraps the other way, so 0 moves back to 8.
    /// </summary>
    public void PrevVehicle()
    {
        int ID = GameData.SelectedCarID - 1;
        if (ID < 0) ID = 8;
        LoadVehicle(ID);
    }

    #region Multiplayer
    /// <summary>
    /// Shows the connection screen and starts connecting; ConnectToServer loads the same state
    /// again.
    /// </summary>
    public void LoadMultiplayerMenu()
    {
        LoadMenu(MenuState.Connection);
        ConnectToServer();
    }

    /// <summary>
    /// With autoJoinLobby set, a successful connection joins the lobby, which
    /// MenuMultiplayerManager turns into ConnectionEstablished.
    /// </summary>
    public void ConnectToServer()
    {
        PhotonNetwork.autoJoinLobby = true;
        PhotonNetwork.ConnectUsingSettings(ServerVersion + "." + SceneManagerHelper.ActiveSceneBuildIndex);
        LoadMenu(MenuState.Connection);
    }
    /// <summary>
    /// The flag is set before disconnecting so the ConnectionLost that follows shows no error
    /// message.
    /// </summary>
    public void CancelConnection()
    {
        GameData.ManualDisconnect = true;
        PhotonNetwork.Disconnect();
        LoadMenu(MenuState.TrackSelector);
    }

    /// <summary>
    /// LoadMenu runs first because it hides the message window. The flag is then cleared, so only
    /// one disconnect is treated as manual.
    /// </summary>
    public void ConnectionLost()
    {
        LoadMenu(MenuState.TrackSelector);
        if (!GameData.ManualDisconnect)
        {
            ShowMessage("Connection lost", "Соединение разорвано");
        }
        GameData.ManualDisconnect = false;
    }
    /// <summary>
    /// Shows the multiplayer screen and fills the player counts and event highlights.
    /// </summary>
    public void ConnectionEstablished()
    {
        LoadMenu(MenuState.Multiplayer);
        UpdatePlayerCount();
        UpdateMPScreen();
    }

    /// <summary>
    /// Stores the chosen multiplayer event and refreshes the join button and highlights.
    /// </summary>
    public void SetSelectedMPEvent(int ID)
    {
        GameData.SelectedEventID = ID;
        UpdateMPScreen();
    }

    /// <summary>
    /// Sums players per multiplayer event type, reading each room's "EventType" custom property as
    /// an int; rooms of any other type are ignored. Two race rooms holding 3 and 2 players show 5.
    /// Every listed room needs that property, or the cast fails.
    /// </summary>
    public void UpdatePlayerCount()
    {
        RoomInfo[] ActiveRooms = PhotonNetwork.GetRoomList();
        int RacePlayerCnt = 0, DriftPlayerCnt = 0, FreeroamPlayerCnt = 0;

        List<RoomInfo> RaceEvents = new List<RoomInfo>();
        List<RoomInfo> DriftEvents = new List<RoomInfo>();
        List<RoomInfo> FreeroamEvents = new List<RoomInfo>();

        foreach (RoomInfo R in ActiveRooms)
        {
            int eventType = (int)R.CustomProperties["EventType"];
            if (eventType == (int)RaceEventType.mpRace) RaceEvents.Add(R);
            if (eventType == (int)RaceEventType.mpDrift) DriftEvents.Add(R);
            if (eventType == (int)RaceEventType.mpFreeRoam) FreeroamEvents.Add(R);
        }

        foreach (RoomInfo R in RaceEvents)
        {
            RacePlayerCnt += R.PlayerCount;
        }
        foreach (RoomInfo R in DriftEvents)
        {
            DriftPlayerCnt += R.PlayerCount;
        }
        foreach (RoomInfo R in FreeroamEvents)
        {
            FreeroamPlayerCnt += R.PlayerCount;
        }

        RacePlayerCount.text = RacePlayerCnt.ToString();
        DriftPlayerCount.text = DriftPlayerCnt.ToString();
        FreeroamPlayerCount.text = FreeroamPlayerCnt.ToString();
    }
    /// <summary>
    /// JoinMP is interactable only when the selected event's type has an enum value greater than
    /// Race. The matching mode button takes the selected colour.
    /// </summary>
    public void UpdateMPScreen()
    {
        RaceEventType selectedEventType = GameData.GetCurrentEvent().eventType;
        JoinMP.interactable = selectedEventType > RaceEventType.Race;

        RaceButton.color = (selectedEventType == RaceEventType.mpRace) ? SelectedControlsButon : DeselectedControlsButton;
        DriftButton.color = (selectedEventType == RaceEventType.mpDrift) ? SelectedControlsButon : DeselectedControlsButton;
        FreeroamButton.color = (selectedEventType == RaceEventType.mpFreeRoam) ? SelectedControlsButon : DeselectedControlsButton;
    }

    /// <summary>
    /// Repeats LoadEvent's preset check for mpDrift and mpRace; mpFreeRoam and other types accept
    /// any preset, and there is no class check. The Photon player name is set before the scene is
    /// queued the same way as in LoadEvent.
    /// </summary>
    public void JoinMultiplayer()
    {
        RaceEvent CurrentEvent = GameData.GetCurrentEvent();
        switch (CurrentEvent.eventType)
        {
            case RaceEventType.mpDrift:
                if (LoadedVehicle.handlingPreset != HandlingPreset.Drift)
                {
                    ShowMessage("Your vehicle should have Drift setup!", "Твоя тачка должна иметь настройку Дрифт!");
                    return;
                }
                break;
            case RaceEventType.mpRace:
                if (LoadedVehicle.handlingPreset != HandlingPreset.Racing&&LoadedVehicle.handlingPreset!=HandlingPreset.Stock)
                {
                    ShowMessage("Your vehicle should have Stock or Racing setup!", "Твоя тачка должна иметь настройку Сток или Гонка!");
                    return;
                }
                break;
        }
        PhotonNetwork.playerName = GameData.PlayerName;
        LoadMenu(MenuState.Loading);
        sceneToLoad = "Map" + CurrentEvent.MapID;
        adsManager.ShowInterstitial(LoadScene);
    }
    #endregion Multiplayer

    #region Eliminate In App Purchasing Plugin
    /// <summary>
    /// Each of these credits a fixed amount straight to the balance, 15000, 40000 or 120000, and
    /// refreshes the money text.
    /// </summary>
    public void GetMoneySmall()
    {
        GameData.Money += 15000;
        UpdateMoney();
    }
    public void GetMoneyMedium()
    {
        GameData.Money += 40000;
        UpdateMoney();
    }
    public void GetMoneyBig()
    {
        GameData.Money += 120000;
        UpdateMoney();
    }
    #endregion
}
