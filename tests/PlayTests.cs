/*
 * Loads levels through Level, drives the car with held keys and stepped frames, then checks
 * spawning, scoring, energy, pooling, game over, pausing and the play camera against fixed
 * numbers. Many assertions depend on frame counts and positions such as z 790 or 76, which are
 * chosen so the car reaches pickups, oil, traffic or the magic box at known times. A change to car
 * speed, time scale or level layout moves these points, and the counts must be rechecked.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class PlayTests
{
    [Fact]
    public void FreeRideSpawnPointsTheCameraCountsThePlayAndSetsDaylight()
    {
        // The second argument picks the car by its garage index, so 8 spawns Monster here and 17
        // spawns Helicopter further down. The camera takes its target and distance from the car's
        // VehicleCameraConfig. Free ride hides Platforms, counts FreeRoamPlays and sets daylight:
        // trail off, head light at 0, no sun flare and no camera flare layer.
        Level("Town_FreeRide", 8);
        VehicleCamera camera = Get<VehicleCamera>("Main Camera");
        Assert.Equal("Monster", Car.name);
        Assert.Same(Car.transform, camera.playerCar);
        Assert.Equal(Car.GetComponent<VehicleCameraConfig>().distance, camera.distance);
        Assert.False(Obj("Platforms").activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("FreeRoamPlays"));
        Assert.False(Car.GetComponentInChildren<TrailRenderer>().enabled);
        Assert.Equal(0f, Get<Light>("Head light").intensity);
        Assert.Null(Get<Light>("Sun").flare);
        Assert.False(Get<FlareLayer>("Main Camera").enabled);
    }

    [Fact]
    public void HighwaySpawnStartsThePoolsPushesTheCarAndLightsTheNight()
    {
        // HighGraphics is clicked in the menu before loading. The highway hands the car to
        // TrafficPooling, pools 6 coins, pushes the car to 5 along z, sets highwayMode and a
        // camera height of 7, and counts TotalHighwayPlays. Night lighting turns on the trail and
        // head light, puts LightShaft under the head light and sets a sun flare.
        Level("Jungle_Highway", 0, "click MenuHandlerMainMenu.HighGraphics");
        Assert.Same(Car.transform, Get<TrafficPooling>("TrafficPooling").player);
        Assert.Equal(6, Get<CoinsPooling>("CoinsPooling").pooledObjects.Count);
        Assert.Equal(5f, Car.GetComponent<Rigidbody>().velocity.z, 3);
        Assert.True(Car.GetComponent<RCCCarControllerV2>().highwayMode);
        Assert.Equal(7f, Get<VehicleCamera>("Main Camera").height);
        Assert.Equal(1, PlayerPrefs.GetInt("TotalHighwayPlays"));
        Assert.True(Car.GetComponentInChildren<TrailRenderer>().enabled);
        Assert.Equal(1f, Get<Light>("Head light").intensity);
        Assert.Same(Obj("Head light").transform, Obj("LightShaft").transform.parent);
        Assert.NotNull(Get<Light>("Sun").flare);
    }

    [Fact]
    public void ArenaWinStartsOnceWhenEveryAICarIsGone()
    {
        Level("Arena");
        Assert.Same(Car, Get<ArenaHandler>("ArenaHandler").playerCar);
        Assert.Equal(1, PlayerPrefs.GetInt("TotalArenaPlays"));
        // With one of two AI cars left, the win sequence must not start.
        Run("destroy AI car 1", "frames 5");
        Assert.False(Get<Animator>("Intro Camera").enabled);

        // The last AI car gone starts the win within one frame: the win camera animation plays,
        // MagicBox opens and the car is held kinematic. After 150 frames the car is released and
        // the intro camera turned off. It stays off 150 frames later, so the win runs only once.
        Run("destroy AI car 2", "frames 1");
        Assert.Equal("Anim_Camera_Arena_Win", Get<Animator>("Intro Camera").state);
        Assert.Equal("Open", Get<Animator>("MagicBox").state);
        Assert.True(Car.GetComponent<Rigidbody>().isKinematic);
        Run("frames 150");
        Assert.False(Car.GetComponent<Rigidbody>().isKinematic);
        Assert.False(Obj("Intro Camera").activeSelf);
        Run("frames 150");
        Assert.False(Obj("Intro Camera").activeSelf);
    }

    [Fact]
    public void HighwayPoolsMovePassedObjectsAheadAndBringCollectedOnesBack()
    {
        Level("Town_Highway");
        GameObject coin = Get<CoinsPooling>("CoinsPooling").pooledObjects[0];
        // The first coin is collected and hidden within 120 frames. Forty frames later it is
        // active again, moved ahead to z 280, while the first traffic car sits at 200 and Road 0
        // at 241.4.
        Run("hold UpArrow", "frames 120");
        Assert.False(coin.activeSelf);
        Run("frames 40");
        Assert.True(coin.activeSelf);
        Assert.Equal(280f, coin.transform.position.z, 3);
        Assert.Equal(200f, Get<TrafficPooling>("TrafficPooling").pooledObjects[0].transform.position.z, 3);
        Assert.Equal(241.4f, Obj("Road 0").transform.position.z, 3);
    }

    [Fact]
    public void EnergyDrainsIsToppedUpByBatteriesWarnsOnceAndEndsTheRun()
    {
        Level("Town_FreeRide");
        // Energy stays between 98 and 100 early on. Passing z 790 and running 20 frames adds 33 to
        // 35, which is the battery top-up.
        Run("hold UpArrow", "frames 170");
        Assert.InRange(Player.totalEnergy, 98f, 100f);
        while (Car.transform.position.z < 790f)
            Run("frames 1");
        float drained = Player.totalEnergy;
        Run("frames 20");
        Assert.InRange(Player.totalEnergy, drained + 33f, drained + 35f);
        // Once energy is below 5, only one lowBatterySFX may exist even though energy stays low.
        // The run then ends, and the car loses control.
        while (Player.totalEnergy >= 5f)
            Run("frames 10");
        Run("frames 10");
        Assert.Single(Engine.Objects, g => g.name == "lowBatterySFX");
        while (!Player.gameover)
            Run("frames 50");
        Assert.False(Car.GetComponent<RCCCarControllerV2>().canControl);
    }

    [Fact]
    public void CoinsArePickedUpAndSpeedingEarnsCoinsBankedWhenSlowing()
    {
        Level("Town_FreeRide");
        // In 150 frames the car collects 25 + 50 + 100 + 500 = 675 coins, with popup labels in
        // that order. Over-speed coins build up separately and must be above zero.
        Run("hold UpArrow", "frames 150");
        Assert.Equal(675, Player.totalCoins);
        Assert.Equal(new[] { "25", "50", "100", "500" }, Engine.Objects.Where(g => g.name == "Taken Points").Select(g => g.GetComponentInChildren<Text>().text));
        float speeding = Player.overSpeedCoins;
        Assert.True(speeding > 0f);

        // Braking banks the over-speed coins: the total lands between 675 plus the truncated
        // amount and 20 above that, and overSpeedCoins resets to 0. The HUD label shows the total,
        // and the energy slider shows energy / 100 to one decimal place.
        Run("release UpArrow", "hold DownArrow", "frames 100");
        Assert.InRange(Player.totalCoins, 675 + (int)speeding, 675 + (int)speeding + 20);
        Assert.Equal(0f, Player.overSpeedCoins);
        Assert.Equal(Player.totalCoins.ToString(), Get<Text>("totalPointsLabel").text);
        Assert.Equal(Player.totalEnergy / 100f, Get<Slider>("totalEnergyBar").value, 1);
    }

    [Fact]
    public void MagicBoxPaysARolledPrizeAndEndsTheRunAsAWin()
    {
        Level("Town_FreeRide");
        // Steering right reaches the magic box, so the prize is the total minus the same 675 in
        // pickups and must be one of six values. The Prize label shows the whole total, not just
        // the prize.
        Run("hold UpArrow", "frames 150", "hold RightArrow", "frames 30", "release RightArrow", "frames 150");
        int prize = Player.totalCoins - 675;
        Assert.Contains(prize, new[] { 1000, 2500, 5000, 7500, 10000, 20000 });
        Assert.Equal(Player.totalCoins.ToString(), Get<Text>("Prize").text);
        Assert.False(Obj("MagicBox").activeSelf);
        Assert.True(Player.gameover);
        // A win keeps gameoverCanvas hidden even after 150 frames. PlayerCoins receives the total
        // plus over-speed coins, truncated to an int.
        Run("frames 150");
        Assert.False(Obj("gameoverCanvas").activeSelf);
        Assert.Equal((int)(Player.totalCoins + Player.overSpeedCoins), PlayerPrefs.GetInt("PlayerCoins"));
    }

    [Fact]
    public void DeadZoneEndsTheRunWithTheGameOverCanvas()
    {
        // The Helicopter gets no camera target. Flying into the dead zone ends the run, shows
        // gameoverCanvas after 150 frames and saves totalCoins as HeliHighScoe.
        Level("Helicopter", 17);
        Assert.Null(Get<VehicleCamera>("Main Camera").playerCar);
        Run("hold UpArrow", "frames 150", "hold LeftArrow", "frames 80");
        Assert.True(Player.gameover);
        Run("frames 150");
        Assert.True(Obj("gameoverCanvas").activeSelf);
        Assert.Equal(Player.totalCoins, PlayerPrefs.GetInt("HeliHighScoe"));
    }

    [Fact]
    public void NearMissesScoreAboveFiftyAndHittingTrafficEndsTheRun()
    {
        Level("Town_Highway");
        // In 200 frames there are at least two near misses, and the combo equals that count. Coins
        // are 25 + 50 from pickups plus 100 per miss, so two misses give 275.
        Run("hold UpArrow", "frames 200");
        Assert.True(Player.nearMisses >= 2);
        Assert.Equal(Player.nearMisses, Player.combo);
        Assert.Equal(25 + 50 + 100 * Player.nearMisses, Player.totalCoins);
        Assert.Contains(Engine.Objects, g => g.name == "NearMissSound");

        // Steering right into traffic ends the run and takes control away.
        Run("hold RightArrow", "frames 10", "release RightArrow", "frames 100");
        Assert.True(Player.gameover);
        Assert.False(Car.GetComponent<RCCCarControllerV2>().canControl);
    }

    [Fact]
    public void PassingTrafficAtFiftyOrLessScoresNothing()
    {
        Level("Town_Highway");
        // With no input the car still rolls past z 45 from its starting push. Passing traffic this
        // slowly gives no near miss and leaves currentTrafficCarNameLeft null.
        Run("frames 400");
        Assert.True(Car.transform.position.z > 45f);
        Assert.Equal(0, Player.nearMisses);
        Assert.Null(Player.currentTrafficCarNameLeft);
    }

    [Fact]
    public void GameOverPaysTheCoinsSavesTheBestAndShowsTheTotal()
    {
        Level("Town_Highway");
        Run("hold UpArrow", "frames 150", "hold LeftArrow", "frames 10", "release LeftArrow");
        while (!Player.gameover)
            Run("frames 5");
        Run("frames 15");
        // Within 15 frames of game over, PlayerCoins holds totalCoins plus over-speed coins,
        // truncated. TownHighScoe stores only totalCoins, and both canvases are briefly hidden.
        int total = (int)(Player.totalCoins + Player.overSpeedCoins);
        Assert.Equal(total, PlayerPrefs.GetInt("PlayerCoins"));
        Assert.Equal(Player.totalCoins, PlayerPrefs.GetInt("TownHighScoe"));
        Assert.False(Obj("gameplayCanvas").activeSelf);
        Assert.False(Obj("gameoverCanvas").activeSelf);

        // About 130 frames later the game over canvas shows the same total and the best score
        // image, with the video ad and banner requested. Car audio is off, but the music keeps
        // playing.
        Run("frames 130");
        Assert.True(Obj("gameoverCanvas").activeSelf);
        Assert.Equal(total.ToString(), Get<Text>("Total").text);
        Assert.True(Get<Image>("BestScoreImg").enabled);
        Assert.Equal("video ad", AdsManager.Instance.fullScreenAd);
        Assert.Equal("rectangle banner, middle right", AdsManager.Instance.banner);
        Assert.False(Car.GetComponent<AudioSource>().enabled);
        Assert.True(Get<AudioSource>("Music").isPlaying);
    }

    [Fact]
    public void OilSlickMakesTheCarSkidForTwoSeconds()
    {
        Level("Village_FreeRide");
        // After 190 frames the car is on oil: the front-left sideways stiffness is 0.25 and oil
        // marks are drawn. Ninety frames later grip is back to 1 and the marks stop.
        Run("hold UpArrow", "frames 190");
        WheelCollider wheel = Get<WheelCollider>("Wheel FL");
        Assert.Equal(0.25f, wheel.sidewaysFriction.stiffness);
        Assert.True(wheel.GetComponent<RCCWheelSkidmarks>().oilMarks);
        Run("frames 90");
        Assert.Equal(1f, wheel.sidewaysFriction.stiffness);
        Assert.False(wheel.GetComponent<RCCWheelSkidmarks>().oilMarks);

        // The car is put back at z 76 for a second slick. After a second placement and 120 frames,
        // grip is still restored to 1.
        Car.transform.position = new Vector3(0, 0, 76);
        Run("frames 10");
        Assert.True(wheel.GetComponent<RCCWheelSkidmarks>().oilMarks);
        Car.transform.position = new Vector3(0, 0, 76);
        Run("frames 120");
        Assert.Equal(1f, wheel.sidewaysFriction.stiffness);
    }

    [Fact]
    public void PausingStopsTimeAndEffectsButNotMusicAndSoundTogglesInPlay()
    {
        Level("Desert_Highway");
        // Pausing sets the time scale to 0, freezes the car and turns off its audio, while the
        // music stays enabled and the banner moves. Resuming restores 1.2 rather than 1.
        Run("click MenuHandlerGameplay.OptionsMenu");
        Vector3 paused = Car.transform.position;
        Run("frames 10");
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(paused.z, Car.transform.position.z);
        Assert.False(Car.GetComponent<AudioSource>().enabled);
        Assert.True(Get<AudioSource>("Music").enabled);
        Assert.Equal("rectangle banner, middle right", AdsManager.Instance.banner);

        Run("click MenuHandlerGameplay.OptionsMenu");
        Assert.Equal(1.2f, Time.timeScale);
        Assert.True(Car.GetComponent<AudioSource>().enabled);
        Assert.Equal("top-right banner", AdsManager.Instance.banner);

        // Muting during play must survive RestartScene, which takes 85 frames to reload.
        Run("click MenuHandlerGameplay.EnableSound");
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal("soundsOFFSprite", Get<Image>("soundSprite").sprite.name);
        Run("click MenuHandlerGameplay.RestartScene", "frames 85");
        Assert.False(Get<MenuHandlerGameplay>("MenuHandler").soundsOn);
        Assert.Equal("soundsOFFSprite", Get<Image>("soundSprite").sprite.name);
    }

    [Fact]
    public void ResetRestartAndMainMenuPayTheCoinsFirst()
    {
        Level("Village_Highway");
        // ResetCar puts the car back between z 0 and 1.
        Run("hold UpArrow", "frames 100", "click MenuHandlerGameplay.ResetCar");
        Assert.InRange(Car.transform.position.z, 0f, 1f);
        int coins = Player.totalCoins + (int)Player.overSpeedCoins;
        // RestartScene pays the coins before the transition starts. After 84 frames the new run
        // has 0 coins and the transition flag is cleared.
        Run("release UpArrow", "click MenuHandlerGameplay.RestartScene");
        Assert.Equal(coins, PlayerPrefs.GetInt("PlayerCoins"));
        Assert.True(Get<Animator>("LoadingTransition").GetBool("transition"));
        Run("frames 84");
        Assert.Equal(0, Player.totalCoins);
        Assert.False(Get<Animator>("LoadingTransition").GetBool("transition"));

        // MainMenu also pays first. The new run earned nothing, so PlayerCoins is unchanged when
        // the menu loads.
        Run("click MenuHandlerGameplay.MainMenu", "frames 84");
        Assert.Equal("MainMenu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Equal(coins, PlayerPrefs.GetInt("PlayerCoins"));
    }

    [Fact]
    public void LeaderboardAndStorePagesOpen()
    {
        Level("Arena");
        // Run returns its output, and each button must report the screen or page it opens.
        Assert.Contains("Leaderboard screen (sign-in service stand-in)", Run("click MenuHandlerGameplay.ShowLeaderBoardUI"));
        Assert.Contains("Open URL: https://play.google.com/store/apps/details?id=com.play.dino", Run("click MenuHandlerGameplay.DinoGame"));
        Assert.Contains("Open URL: https://play.google.com/store/apps/details?id=com.zalvatro", Run("click MenuHandlerGameplay.BusGame"));
    }

    [Fact]
    public void PlayCameraFollowsBehindAndAboveTheCar()
    {
        Level("Town_FreeRide");
        // After 50 frames the camera sits 2 above and 6 behind the car, and its forward direction
        // points at the car in y and z.
        Run("hold UpArrow", "frames 50");
        Transform camera = Obj("Main Camera").transform;
        Vector3 expected = Car.transform.position + new Vector3(0, 2, -6);
        Assert.Equal(expected.z, camera.position.z, 3);
        Assert.Equal(expected.y, camera.position.y, 3);
        Vector3 toCar = (Car.transform.position - camera.position).normalized;
        Assert.Equal(toCar.y, camera.forward.y, 3);
        Assert.Equal(toCar.z, camera.forward.z, 3);
    }
}
