/*
 * Drives the main menu through scripted clicks, Escape presses and frame steps, then checks which
 * panels are active, what PlayerPrefs holds and what the garage shows. Steps passed to Run happen
 * in the order given, so each assertion depends on every click before it. Every test starts from
 * Menu, and the garage tests also depend on the car order and prices that the clicks reveal.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class MenuTests
{
    [Fact]
    public void EnableMenuShowsOnePanelAndBackWalksOutToTheExitPanel()
    {
        Menu(0);
        // Opening GameModesPanel must hide MainMenuPanel and PlayBtn while showing BackBtn,
        // ShopBtn and CoinsBar, so only one menu panel is active at a time.
        Run("click MenuHandlerMainMenu.EnableMenu GameModesPanel");
        Assert.True(Obj("GameModesPanel").activeSelf);
        Assert.False(Obj("MainMenuPanel").activeSelf);
        Assert.True(Obj("BackBtn").activeSelf);
        Assert.True(Obj("ShopBtn").activeSelf && Obj("CoinsBar").activeSelf);
        Assert.False(Obj("PlayBtn").activeSelf);
        // These four steps go from the stage panel to the scene pick, the vehicle menu and then
        // the showroom. The stage panel and Bar are hidden afterwards, and each Escape below must
        // undo one step in reverse order.
        Run("click MenuHandlerMainMenu.EnableMenu HighwayStagesPanel", "click MenuHandlerMainMenu.SelectScene Desert_Highway",
            "click MenuHandlerMainMenu.EnableMenu selectVehicleMenu", "click MenuHandlerMainMenu.ShowroomMenu");
        Assert.False(Obj("HighwayStagesPanel").activeSelf);
        Assert.False(Obj("Bar").activeSelf);

        // The first Escape leaves the showroom and goes straight back to HighwayStagesPanel, where
        // the highway scene was picked, with Bar shown again.
        Run("key Escape");
        Assert.True(Obj("HighwayStagesPanel").activeSelf);
        Assert.False(Obj("showroom").activeSelf);
        Assert.True(Obj("Bar").activeSelf);
        Run("key Escape");
        Assert.True(Obj("GameModesPanel").activeSelf);
        // The third Escape reaches the main menu. ExitPanel stays hidden until a fourth Escape is
        // pressed there, and Exit then sets Engine.quitted.
        Run("key Escape");
        Assert.True(Obj("MainMenuPanel").activeSelf);
        Assert.True(Obj("PlayBtn").activeSelf);
        Assert.False(Obj("ExitPanel").activeSelf);
        Run("key Escape");
        Assert.True(Obj("ExitPanel").activeSelf);
        Run("click MenuHandlerMainMenu.Exit");
        Assert.True(Engine.quitted);
    }

    /// <summary>
    /// Back from the garage must land on the panel the scene is chosen from: Arena is picked on
    /// GameModesPanel and Village_FreeRide on FreeRideStagesPanel.
    /// </summary>
    [Theory]
    [InlineData("Arena", "GameModesPanel")]
    [InlineData("Village_FreeRide", "FreeRideStagesPanel")]
    public void BackFromTheGarageGoesWhereTheChosenSceneWasPicked(string scene, string panel)
    {
        Menu();
        Run("click MenuHandlerMainMenu.SelectScene " + scene, "click MenuHandlerMainMenu.EnableMenu selectVehicleMenu", "click MenuHandlerMainMenu.ShowroomMenu", "click MenuHandlerMainMenu.Back");
        Assert.True(Obj(panel).activeSelf);
        Assert.False(Obj("selectVehicleMenu").activeSelf);
        Assert.False(Obj("showroom").activeSelf);
    }

    [Fact]
    public void OptionsAndGraphicsPanelsToggleAndCloseEachOther()
    {
        Menu();
        // Options and graphics act as toggles that close each other. Opening graphics closes
        // options, and a second click on the same button closes its own panel.
        Run("click MenuHandlerMainMenu.OptionsMenu");
        Assert.True(Obj("optionsMenu").activeSelf);
        Run("click MenuHandlerMainMenu.GraphicsMenu");
        Assert.True(Obj("graphicsMenu").activeSelf);
        Assert.False(Obj("optionsMenu").activeSelf);
        Run("click MenuHandlerMainMenu.GraphicsMenu");
        Assert.False(Obj("graphicsMenu").activeSelf);
        Run("click MenuHandlerMainMenu.OptionsMenu", "click MenuHandlerMainMenu.OptionsMenu");
        Assert.False(Obj("optionsMenu").activeSelf);
    }

    /// <summary>
    /// Each quality button maps to level 0, 1 or 2, and only the high setting turns on the showroom
    /// camera's FlareLayer.
    /// </summary>
    [Theory]
    [InlineData("LowGraphics", 0, false)]
    [InlineData("MedGraphics", 1, false)]
    [InlineData("HighGraphics", 2, true)]
    public void GraphicsQualitySetsTheLevelAndTheGarageCameraFlares(string button, int level, bool flares)
    {
        Menu();
        // HighGraphics is clicked first so the low and medium cases prove the flare layer is
        // switched off again. ShowroomMenu comes last so the camera is checked after the level
        // change.
        Run("click MenuHandlerMainMenu.HighGraphics", "click MenuHandlerMainMenu." + button, "click MenuHandlerMainMenu.ShowroomMenu");
        Assert.Equal(level, QualitySettings.GetQualityLevel());
        Assert.Equal(flares, Get<FlareLayer>("showroomCamera").enabled);
    }

    [Fact]
    public void SoundTogglesAndTheSavedChoiceAppliesAtStart()
    {
        Menu();
        // One click from the starting state mutes: PlayerVolume is saved as 0, the listener volume
        // drops to 0 and the off sprite is shown.
        Run("click MenuHandlerMainMenu.EnableSound");
        Assert.Equal(0, PlayerPrefs.GetInt("PlayerVolume"));
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal("soundsOFFSprite", Get<Image>("soundSprite").sprite.name);

        // Re-running start-up for one frame must read the saved 0 back as soundsOn false with the
        // off sprite. The next click then restores volume 1 and the on sprite.
        Host.Start();
        Run("frames 1");
        Assert.False(Get<MenuHandlerMainMenu>("MenuHandler").soundsOn);
        Assert.Equal("soundsOFFSprite", Get<Image>("soundSprite").sprite.name);
        Run("click MenuHandlerMainMenu.EnableSound");
        Assert.Equal(1f, AudioListener.volume);
        Assert.Equal("soundsONSprite", Get<Image>("soundSprite").sprite.name);
    }

    [Fact]
    public void CoinLabelsAndBestScoresShowWhatIsSaved()
    {
        Menu();
        // The key names are used exactly as the game reads them.
        PlayerPrefs.SetInt("DesertHighScoe", 700);
        // One true and one false EarnVirtualItem add up to 1500 coins, and both the main menu and
        // garage coin labels must show that. HighWaysHiscore fills the labels from the saved keys,
        // and an unsaved key shows "0".
        Run("click MenuHandlerMainMenu.EarnVirtualItem true", "click MenuHandlerMainMenu.EarnVirtualItem false", "click MenuHandlerMainMenu.HighWaysHiscore");
        Assert.Equal(1500, PlayerPrefs.GetInt("PlayerCoins"));
        Assert.Equal("1500", Get<Text>("coinsLabel").text);
        Assert.Equal("1500", Get<Text>("CoinsLabeGarage").text);
        Assert.Equal("700", Get<Text>("DesertHiscore").text);
        Assert.Equal("0", Get<Text>("TownHiscoe").text);
    }

    [Fact]
    public void GarageSpawnsTheShownCarCyclesAndOrbitsIt()
    {
        Menu();
        Obj("showroomCamera").transform.rotation = Quaternion.Euler(-10, 0, 0);
        Run("click MenuHandlerMainMenu.ShowroomMenu");
        // The first car shown is Sahin, and it cannot be driven inside the garage.
        Assert.Equal("Sahin", Car.name);
        Assert.False(Car.GetComponent<RCCCarControllerV2>().canControl);

        // Going back from the first car wraps to the last one, Helicopter. A forward click right
        // away changes nothing. After 25 frames the same click wraps to Sahin, so switching is
        // ignored for a short time after each change.
        Run("click Showroom.negativeCarIndex");
        Assert.Equal("Helicopter", Car.name);
        Run("click Showroom.positiveCarIndex");
        Assert.Equal("Helicopter", Car.name);
        Run("frames 25", "click Showroom.positiveCarIndex");
        Assert.Equal("Sahin", Car.name);
        // Only one car controller exists after switching, so the previous car is removed when the
        // next one spawns.
        Assert.Single(GameObject.FindObjectsOfType<RCCCarControllerV2>());

        Transform camera = Obj("showroomCamera").transform;
        Vector3 before = camera.position;
        // After the car turns and 10 frames pass, the camera stays 10 units from the car, looks
        // upward and has moved sideways around it. The shadow projector points straight down, with
        // its up axis following the car's forward.
        Car.transform.rotation = Quaternion.Euler(0, 70, 0);
        Run("frames 10");
        Assert.Equal(10f, (camera.position - Car.transform.position).magnitude, 3);
        Assert.True(camera.forward.y > 0f);
        Assert.NotEqual(before.x, camera.position.x);
        Transform projector = Obj("Shadow projector").transform;
        Assert.Equal(-1f, projector.forward.y, 3);
        Assert.Equal(Car.transform.forward.x, projector.up.x, 3);

        // A second ShowroomMenu click closes the showroom.
        Run("click MenuHandlerMainMenu.ShowroomMenu");
        Assert.False(Obj("showroom").activeSelf);
    }

    [Fact]
    public void GarageOffersSelectOrBuyPerSceneRulesAndShowsSpecs()
    {
        Menu();
        // With Helicopter as the scene, Sahin shows cantSelectThisVehicle and no select button.
        // Going back to the Helicopter shows the buy prompt, the 17000 price and a speed bar taken
        // from Spec[17].
        Run("click MenuHandlerMainMenu.SelectScene Helicopter", "click MenuHandlerMainMenu.ShowroomMenu", "frames 1");
        Assert.True(Obj("cantSelectThisVehicle").activeSelf);
        Assert.False(Obj("selectButton").activeSelf);

        Run("click Showroom.negativeCarIndex", "frames 1");
        Assert.False(Obj("cantSelectThisVehicle").activeSelf);
        Assert.True(Obj("buyThisVehicle").activeSelf);
        Assert.Equal("17000", Get<Text>("priceLabel").text);
        Assert.Equal(Get<ShowroomHandler>("showroom").Spec[17].speed, Get<Image>("Speed").fillAmount);

        // Setting UNLOCKALL to "true" turns buy into select within one frame. Arena and
        // Town_Highway still refuse this car, so the scene rule is checked apart from ownership.
        PlayerPrefs.SetString("UNLOCKALL", "true");
        Run("frames 1");
        Assert.False(Obj("buyThisVehicle").activeSelf);
        Assert.True(Obj("selectButton").activeSelf);

        foreach (string scene in new[] { "Arena", "Town_Highway" })
        {
            Run("click MenuHandlerMainMenu.SelectScene " + scene, "frames 1");
            Assert.True(Obj("cantSelectThisVehicle").activeSelf);
            Assert.False(Obj("selectButton").activeSelf);
        }
    }

    [Fact]
    public void BuyingPaysWhenCoinsAreEnoughAndTellsTheShortfallOtherwise()
    {
        Menu();
        // Starting with 1500 coins, buying the second car leaves 500, so it costs 1000, and it is
        // stored as OwnedCarIndex1. The 25 frames let the next switch through. The third car's
        // message asks for 1500 more, so its price is 500 + 1500 = 2000, and no coins are taken.
        Run("click MenuHandlerMainMenu.EarnVirtualItem true", "click MenuHandlerMainMenu.EnableMenu selectVehicleMenu", "click MenuHandlerMainMenu.ShowroomMenu", "click Showroom.positiveCarIndex", "click ShowroomHandler.BuyVehicle", "frames 1");
        Assert.Equal(500, PlayerPrefs.GetInt("PlayerCoins"));
        Assert.True(PlayerPrefs.HasKey("OwnedCarIndex1"));
        Assert.True(Obj("selectButton").activeSelf);

        Run("frames 25", "click Showroom.positiveCarIndex", "click ShowroomHandler.BuyVehicle");
        Assert.Equal(500, PlayerPrefs.GetInt("PlayerCoins"));
        Assert.False(PlayerPrefs.HasKey("OwnedCarIndex2"));
        Assert.Equal("You have to earn 1500 tokens too. Or you can buy tokens from here!", Get<Text>("message").text);
    }

    [Fact]
    public void StartingALevelPlaysTheTransitionThenLoadsWithTheShownCar()
    {
        Menu();
        // After 80 frames the transition flag is set, but the scene is still MainMenu and no
        // full-screen ad has been shown. Five more frames load Arena, show the start ad and spawn
        // the chosen Helicopter.
        Run("click MenuHandlerMainMenu.ShowroomMenu", "click Showroom.negativeCarIndex", "click MenuHandlerMainMenu.SelectCar",
            "click MenuHandlerMainMenu.SelectScene Arena", "click MenuHandlerMainMenu.StartScene", "frames 80");
        Assert.True(Get<Animator>("screenTransition").GetBool("transition"));
        Assert.Equal("MainMenu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Null(AdsManager.Instance.fullScreenAd);

        Run("frames 5");
        Assert.Equal("Arena", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Equal("start ad", AdsManager.Instance.fullScreenAd);
        Assert.Equal("Helicopter", Car.name);
    }
}
