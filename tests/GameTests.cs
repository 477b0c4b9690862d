/*
 * Plays the game end to end through the console player, with each test starting from the menu. The
 * constructor wipes PlayerPrefs, resets static game state, captures console output and starts the
 * player. Each test then drives it with text commands and asserts on the objects in
 * Engine.objects, on PlayerPrefs and on the captured log. Parallel test runs are turned off
 * because this state is shared and static.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test opens the menu with fresh PlayerPrefs and plays through the console player's commands.
/// </summary>
public class GameTests
{
    readonly StringWriter output = new StringWriter();
    readonly Player player = new Player();

    public GameTests()
    {
        // Coins, unlocks and settings persist in PlayerPrefs, so clearing them makes every test
        // begin as a first start with 1000 coins.
        PlayerPrefs.DeleteAll();
        // GamePlay.check is static and would otherwise carry over from the previous test.
        GamePlay.check = 1;
        // Ad and error messages go to the console, so later asserts look for them in this writer.
        Console.SetOut(output);
        player.Start();
    }

    void Do(params string[] commands)
    {
        foreach (var command in commands) player.Do(command);
    }

    /// <summary>
    /// Prefers the active object of that name but falls back to an inactive one, so hidden panels
    /// and buttons can still be fetched and inspected.
    /// </summary>
    static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy) ?? Engine.objects.FirstOrDefault(o => o.name == name);
    static bool Shown(string name) => Engine.objects.Any(o => o.name == name && o.activeInHierarchy);
    static T Get<T>(string name) => Find(name).GetComponent<T>();
    static string Text(string name) => Get<Text>(name).text;
    static int Coins => PlayerPrefs.GetInt("coins");

    void Ride(int level = 0) => Do("click start", "click snow", "click level" + level);

    [Fact]
    public void MainMenuButtonsSwitchPanels()
    {
        Do("click start");
        Assert.True(Shown("scenepanel") && !Shown("mainpanel"));
        Do("click snow");
        Assert.True(Shown("levelpanel") && !Shown("scenepanel"));
        Do("click levelseback");
        Assert.True(Shown("scenepanel") && !Shown("levelpanel"));
        Do("click sceneseback");
        Assert.True(Shown("mainpanel") && !Shown("scenepanel"));
        Do("click setting");
        Assert.True(Shown("settingpanel"));
        Do("click settingseback", "click quit");
        Assert.False(Shown("settingpanel"));
        Assert.True(Engine.quit);
        // Engine.quit is static; it is cleared so the tests that run after this one don't start in
        // a quit state.
        Engine.quit = false;
    }

    [Fact]
    public void LevelMapOpensOnlyReachedLevels()
    {
        PlayerPrefs.SetInt("level2", 1);
        // The level map reads the unlock flags at start, so the player is restarted after level2
        // is set.
        player.Start();
        Do("click start", "click snow");
        Assert.True(Get<Button>("level0").interactable && Get<Button>("level2").interactable);
        var locked = Get<Button>("level1");
        Assert.False(locked.interactable);
        Assert.Equal("lockimage", locked.image.sprite.name);
    }

    [Fact]
    public void ChoosingALevelRidesTheSelectedBikeThere()
    {
        // Bike 1 costs 800, so a single buy with the starting 1000 coins is enough to unlock it.
        Do("click start", "click l", "click buy", "click buy", "click level0");
        Assert.True(Shown("model1") && !Shown("model0"));
        PlayerPrefs.SetInt("level2", 1);
        Do("click pause", "click home");
        Assert.True(Shown("bike1") && !Shown("bike0"));
        Ride(2);
        Assert.True(Shown("model1") && Shown("level2"));
        Assert.False(Shown("model0") || Shown("level0"));
    }

    [Fact]
    public void GarageArrowsBrowseTheBikes()
    {
        Do("click start");
        Assert.False(Get<Button>("r").interactable);
        Assert.Equal("", Text("price"));
        Assert.True(Shown("goText"));
        Do("click l");
        Assert.True(Shown("bike1") && !Shown("bike0"));
        // These are bike 1's speed, control, acceleration and price as the garage texts show them.
        Assert.Equal(new[] { "250", "120", "278", "800" }, new[] { "speedslide", "ctrlslider", "accslider", "price" }.Select(Text));
        Assert.Equal("c1", Get<Animator>("garagecam").state);
        Do("click l", "click l");
        Assert.False(Get<Button>("l").interactable);
        Assert.Equal("1500", Text("price"));
        Do("click r");
        Assert.True(Shown("bike2") && Get<Button>("l").interactable);
    }

    [Fact]
    public void BuyingNeedsEnoughCoinsThenOpensTheLevels()
    {
        Do("click start", "click l", "click buy");
        // Buying bike 1 takes 800 from the starting 1000, leaving 200.
        Assert.Equal(200, Coins);
        Assert.Equal("200", Text("check1"));
        Assert.True(PlayerPrefs.HasKey("car1") && Shown("goText"));
        Assert.Equal(1, PlayerPrefs.GetInt("selected"));
        // Bike 2 costs 1500 and only 200 coins remain, so the purchase fails and car2 stays unset.
        Do("click l", "click buy");
        Assert.Equal(200, Coins);
        Assert.False(PlayerPrefs.HasKey("car2"));
        Do("click r", "click buy");
        Assert.True(Shown("levelpanel"));
    }

    [Fact]
    public void RewardedVideosCountDownToUnlock()
    {
        Do("click start", "click l", "click vid");
        // The counter shows the rewarded views still needed; one view brings it down to 4.
        Assert.Equal("4", Text("numberofvid"));
        Assert.Contains("ad shown: RewardedAd", output.ToString());
        Do("click vid", "click vid", "click vid", "click vid");
        Assert.True(PlayerPrefs.HasKey("car1") && !Shown("vidpanel"));
        Assert.Equal(1, PlayerPrefs.GetInt("selected"));
        Do("click l");
        // Setting the remaining count to zero means one more view finishes the unlock.
        PlayerPrefs.SetInt("vid2", 0);
        Get<Button>("vid").onClick.Invoke();
        Assert.True(PlayerPrefs.HasKey("car2"));
    }

    [Fact]
    public void FreeCoinsAddAHundred()
    {
        Do("click start", "click reward");
        // 1000 plus the 100 reward gives 1100.
        Assert.Equal(1100, Coins);
        Assert.Equal("1100", Text("check1"));
        PlayerPrefs.DeleteAll();
        // After the wipe there are no coins stored, so the same reward gives 0 + 100 = 100.
        Get<Button>("reward").onClick.Invoke();
        Assert.Equal(100, Coins);
    }

    [Fact]
    public void FirstStartSeedsTheCoinsEveryCounterShows()
    {
        Assert.Equal(1000, Coins);
        Assert.All(new[] { "check", "check1", "check2" }, counter => Assert.Equal("1000", Text(counter)));
    }

    [Fact]
    public void VolumeButtonsSetAndKeepTheLevel()
    {
        Do("click setting", "click voldown");
        // Each step is 0.2, so one step down from 1 gives 0.8 and blackens the fifth bar.
        Assert.Equal(0.8f, AudioListener.volume);
        Assert.Equal("blackImag", Get<Image>("bar4").sprite.name);
        Do("click voldown", "click volup");
        Assert.Equal(0.8f, AudioListener.volume);
        Assert.Equal("whiteImg", Get<Image>("bar3").sprite.name);
        AudioListener.volume = 1;
        // The volume is forced back to 1 before the restart, so the 0.8 read afterwards must come
        // from the saved setting.
        player.Start();
        Assert.Equal(0.8f, AudioListener.volume);
        Assert.Equal("whiteImg", Get<Image>("bar3").sprite.name);
        Do("click setting", "click volup");
        Assert.Equal(1f, AudioListener.volume);
        Assert.Equal("whiteImg", Get<Image>("bar4").sprite.name);
    }

    [Fact]
    public void OnArrowsWhitenTheImages()
    {
        Do("click setting", "click onright", "click onright");
        var images = Enumerable.Range(0, 5).Select(i => Get<Image>("on" + i).sprite.name);
        Assert.Equal(new[] { "onwhite", "onwhite", "onblack", "onblack", "onblack" }, images);
        Do("click onleft");
        Assert.Equal(new[] { "onwhite", "onblack", "onblack", "onblack", "onblack" }, images);
    }

    [Fact]
    public void FourthMenuStartShowsThePortalsBanner()
    {
        // Binding to port 0 makes the OS hand out a free port, which is released at once. With
        // nothing listening on it, the proxy setting makes the banner download fail.
        var free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        int port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
        // A SelfAdNo of 3 before the start means this start counts as the fourth, which is when
        // the banner is fetched.
        PlayerPrefs.SetInt("SelfAdNo", 3);
        player.Start();
        Do("wait 1");
        Assert.Contains("WWW Error", output.ToString());
        Assert.False(Shown("bannerpanel"));

        string root = AppContext.BaseDirectory;
        while (!Directory.Exists(Path.Combine(root, "stubs"))) root = Path.GetDirectoryName(root);
        using var portal = Process.Start("python3", $"{root}/stubs/portal.py {port}");
        try
        {
            // Polls every 100 ms for at most 50 tries, about five seconds, until the script
            // accepts connections on the proxy port.
            for (int tries = 0; !Listening(port) && tries < 50; tries++) System.Threading.Thread.Sleep(100);
            PlayerPrefs.SetInt("SelfAdNo", 3);
            player.Start();
            Do("wait 1", "click banner");
            var picture = Get<Image>("banner").sprite.texture;
            Assert.Equal((320, 50), (picture.width, picture.height));
            Assert.Contains("open http://www.banner-portal.example/store/a/1", output.ToString());
        }
        finally
        {
            // Runs in finally so the script is killed even when an assertion fails.
            portal.Kill();
        }
    }

    /// <summary>
    /// Reports whether anything accepts a TCP connection on the port; a refused connection throws
    /// SocketException and gives false.
    /// </summary>
    static bool Listening(int port)
    {
        try
        {
            new TcpClient("127.0.0.1", port).Dispose();
            return true;
        }
        catch (SocketException)
        {
            return false;
        }
    }

    [Fact]
    public void RidingSpawnsStarsAheadAndFollowsTheBike()
    {
        Ride();
        var car = Find("car");
        // Turning off the controller holds the bike still, so the star and camera positions can be
        // compared exactly.
        Get<RCC_CarControllerV3>("car").enabled = false;
        Do("wait 1");
        var first = Find("stars(Clone)");
        // Stars spawn 70 units ahead of the bike along z.
        Assert.Equal(car.transform.position.z + 70, first.transform.position.z);
        Assert.Equal(car.transform.position + new Vector3(0, 4, -6), Find("maincam").transform.position);
        // The road texture scrolls at -0.5 per second of game time.
        Assert.Equal(Time.time * -0.5f, Get<Renderer>("road").material.mainTextureOffset.x);
        Do("wait 1.5");
        // Unity's equality operator reports a destroyed object as null, so this checks the first
        // star was removed by 2.5 seconds. By then exactly one new star exists.
        Assert.True(first == null);
        Assert.Single(Engine.objects, o => o.name == "stars(Clone)");
    }

    [Fact]
    public void PickupsGiveCoinsSlowTimeSpeedAndTheTrain()
    {
        Ride();
        Do("trigger coins");
        // One coin pickup adds a single coin to the starting 1000.
        Assert.Equal(1001, Coins);
        Assert.DoesNotContain(Engine.objects, o => o.name == "coins");
        Do("trigger time");
        Assert.Equal(0.3f, Time.timeScale);
        Assert.Equal("SLOW TIME", Text("slowtime"));
        Do("wait 6");
        // Slow time still holds after 6 seconds and is over by 7, when the scale returns to 1 and
        // the label clears.
        Assert.Equal(0.3f, Time.timeScale);
        Do("wait 1");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("", Text("slowtime"));
        Do("trigger speed");
        Assert.Equal("HIGH SPEED", Text("highspeed"));
        Assert.Equal(1.7f, Time.timeScale);
        Do("click pause", "wait 1");
        // Pausing sets the scale to 0, and resuming restores the boosted 1.7 instead of 1.
        Assert.Equal(0, Time.timeScale);
        Do("click resume");
        Assert.Equal(1.7f, Time.timeScale);
        Do("wait 3", "trigger train");
        Assert.Equal("", Text("highspeed"));
        Assert.Equal(1, Time.timeScale);
        Assert.True(Shown("trainmove"));
    }

    [Fact]
    public void FinishingPaysUnlocksAndCountsTheTally()
    {
        Ride();
        Do("trigger coins", "trigger complete");
        // 1000, plus 1 from the pickup, plus 50 for finishing gives 1051. The tally shows the 51
        // earned in this ride.
        Assert.Equal(1051, Coins);
        Assert.Equal(1, PlayerPrefs.GetInt("level1"));
        Do("wait 10");
        Assert.True(Shown("companel"));
        Assert.Equal("51", Text("levelcoin1"));
        Assert.Contains("ad shown: RewardedAd", output.ToString());
        Do("click next");
        Assert.True(Shown("levelpanel") && !Shown("mainpanel"));
        Assert.True(Get<Button>("level1").interactable);
    }

    [Fact]
    public void CrashingStopsTheBikeAndShowsTheFailPanel()
    {
        Ride();
        Do("hit fail");
        Assert.False(Get<RCC_CarControllerV3>("car").enabled);
        Assert.True(Shown("failcam") && !Shown("maincam"));
        // The crash makes the fail body non-kinematic so physics moves it; the panel only shows
        // after a delay shorter than 7 seconds.
        Assert.False(Get<Rigidbody>("fail").isKinematic);
        Assert.False(Shown("failpanel"));
        Do("wait 7");
        Assert.True(Shown("failpanel"));
        Assert.Equal("0", Text("levelcoin"));
        Assert.Contains("ad shown: InterstitialAd", output.ToString());
        // The restarted ride shows the fail panel on hitting "faill" too.
        Do("click restart", "hit faill");
        Assert.True(Shown("failpanel"));
    }

    [Fact]
    public void PauseStopsTimeAndThePanelsLoadTheirScenes()
    {
        Ride();
        var car = Find("car");
        Do("click pause");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown("pausepanel"));
        Assert.Contains("ad shown: InterstitialAd", output.ToString());
        float z = car.transform.position.z;
        Do("wait 1");
        // With the scale at 0, a second of waiting leaves the bike where it was.
        Assert.Equal(z, car.transform.position.z);
        Do("click resume");
        Assert.True(Time.timeScale == 1 && !Shown("pausepanel"));
        Do("hit fail", "wait 7");
        Assert.Contains("ad shown: RewardedAd", output.ToString());
        Do("click restart", "trigger coins");
        // A restart reloads the scene, so the bike found afterwards is a new object.
        Assert.NotSame(car, Find("car"));
        Assert.Contains(Get<AudioSource>("audiomaneger").played, clip => clip.name == "coinsound");
        Do("click pause", "click home");
        Assert.True(Shown("mainpanel"));
    }

    [Fact]
    public void HoldingTheSteeringButtonsPushesAndTurns()
    {
        Ride();
        var body = Get<Rigidbody>("car");
        Do("hold left", "wait 0.5");
        float pushed = body.velocity.x;
        // Holding left pushes the body toward positive x.
        Assert.True(pushed > 0);
        Do("release left", "hold right", "wait 0.5");
        // Holding right leaves the earlier push alone and turns the body around x in the negative
        // direction; after release the turn rate stays unchanged.
        Assert.Equal(pushed, body.velocity.x);
        float turned = body.angularVelocity.x;
        Assert.True(turned < 0);
        Do("release right", "wait 0.5");
        Assert.Equal(turned, body.angularVelocity.x);
    }

    [Fact]
    public void TimedObjectDestructorRemovesItsObject()
    {
        Ride();
        Assert.True(Shown("effect") && Shown("spark"));
        var effect = new GameObject("fx");
        var destructor = effect.AddComponent<TimedObjectDestructor>();
        // The field is private, so it is set by reflection; with it on, the destructor unparents
        // the children before destroying the object.
        typeof(TimedObjectDestructor).GetField("m_DetachChildren", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(destructor, true);
        new GameObject("child").transform.parent = effect.transform;
        Do("wait 1.1");
        Assert.False(Shown("effect") || Shown("spark") || Shown("fx"));
        // The child was unparented first, so it outlives its destroyed parent.
        Assert.True(Shown("child"));
    }
}
