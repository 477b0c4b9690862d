/*
 * Builds the menu and game scenes in code. Each builder creates GameObjects, adds components,
 * fills the scripts' fields with them and wires button listeners to script methods. Player
 * registers Menu and Game in Engine.scenes, and Engine calls one at the end of the frame in which
 * a load was requested, after every object of the old scene is removed. Each GameObject joins
 * Engine.objects when it is constructed, so creation order is the order in which lookups find
 * objects and scripts get their messages. Panels other than the main panel and the game canvas
 * start inactive, which hides their children until scripts activate them.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;

/// <summary>
/// The game's two scenes, built in code as the editor's scenes would hold them. Objects are named as
/// the fields they fill; sprites and clips are named blank placeholders.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// A null parent makes a root object. Setting the parent also lists the object among the
    /// parent's children, so deactivating or destroying the parent covers it too.
    /// </summary>
    static GameObject Add(string name, GameObject parent, bool active = true)
    {
        var o = new GameObject(name);
        o.transform.parent = parent?.transform;
        o.SetActive(active);
        return o;
    }

    static Text AddText(string name, GameObject parent, string text = "")
    {
        var t = Add(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static Image AddImage(string name, GameObject parent, Sprite sprite = null)
    {
        var i = Add(name, parent).AddComponent<Image>();
        i.sprite = sprite;
        return i;
    }

    /// <summary>
    /// The Image comes first because Player reads a button's picture from it. With no click, the
    /// button does nothing when clicked. The game's left and right buttons are like this and are
    /// steered with hold and release instead.
    /// </summary>
    static Button AddButton(string name, GameObject parent, Action click = null)
    {
        var o = Add(name, parent);
        o.AddComponent<Image>();
        var b = o.AddComponent<Button>();
        if (click != null) b.onClick.AddListener(click);
        return b;
    }

    /// <summary>
    /// The Renderer makes Player print the object's position even when it is at the origin.
    /// </summary>
    static GameObject AddModel(string name, GameObject parent, bool active = true)
    {
        var o = Add(name, parent, active);
        o.AddComponent<Renderer>();
        return o;
    }

    /// <summary>
    /// These sprites have no texture, so Player prints their name.
    /// </summary>
    static Sprite Named(string name) => new Sprite { name = name };

    static AudioClip Clip(string name) => new AudioClip { name = name };

    /// <summary>
    /// Scene 0: main menu, garage, level map, settings and the banner.
    /// </summary>
    public static void Menu()
    {
        var canvas = Add("canvas", null);
        var scripts = Add("menu", null);
        // All menu scripts share the object "menu" and get Awake, Start and Update in the order
        // they are added here.
        var menu = scripts.AddComponent<MainMenu>();
        var garage = scripts.AddComponent<BikeSelector>();
        var volume = scripts.AddComponent<VolumeController>();
        var coins = scripts.AddComponent<coinsmaneger>();
        var banner = scripts.AddComponent<JsonParsing>();
        scripts.AddComponent<ShowInterstitialScript>();
        scripts.AddComponent<ShowRewardedVideoScript>();
        // This is set before the next frame, so the value is in place when the script's Awake and
        // Start run.
        coins.initialcoins = 1000;
        // Makes a button named after the page that calls MainMenu.BtnName with that name, so
        // "click start" passes "start".
        Action<GameObject, string> page = (panel, name) => AddButton(name, panel, () => menu.BtnName(name));

        menu.mainpanel = Add("mainpanel", canvas);
        page(menu.mainpanel, "start");
        page(menu.mainpanel, "setting");
        page(menu.mainpanel, "quit");
        coins.check = AddText("check", menu.mainpanel);

        var garagepanel = menu.scenepanel = Add("scenepanel", canvas, false);
        garage.l = AddButton("l", garagepanel, garage.RightButtonlistener);
        garage.r = AddButton("r", garagepanel, garage.leftButtonListener);
        // goText, moneyImage and price are children of buy, so hiding buy hides them too.
        var buy = AddButton("buy", garagepanel, garage.Buy).gameObject;
        garage.goText = AddText("goText", buy, "GO").gameObject;
        garage.moneyImage = AddImage("moneyImage", buy, Named("money")).gameObject;
        garage.price = AddText("price", buy);
        garage.vidpanel = Add("vidpanel", garagepanel);
        AddButton("vid", garage.vidpanel, garage.showvid);
        garage.numberofvid = AddText("numberofvid", garage.vidpanel);
        AddButton("reward", garagepanel, garage.givereward);
        garage.speedslide = AddText("speedslide", garagepanel);
        garage.ctrlslider = AddText("ctrlslider", garagepanel);
        garage.accslider = AddText("accslider", garagepanel);
        // One Text fills both BikeSelector.totalcoins and coinsmaneger.check1.
        garage.totalcoins = coins.check1 = AddText("check1", garagepanel);
        page(garagepanel, "snow");
        page(garagepanel, "sceneseback");

        // One panel object is shared by MainMenu and BikeSelector.
        menu.levelpanel = garage.levelpanel = Add("levelpanel", canvas, false);
        menu.levels = new Button[5];
        for (int i = 0; i < 5; i++)
        {
            // Each listener needs its own copy of the index. Capturing i directly would make every
            // button pass 5, the loop's final value.
            int level = i;
            menu.levels[i] = AddButton("level" + i, menu.levelpanel, () => menu.levelselection(level));
        }
        page(menu.levelpanel, "levelseback");
        coins.check2 = AddText("check2", menu.levelpanel);
        menu.lockimage = Named("lockimage");

        menu.settingpanel = Add("settingpanel", canvas, false);
        AddButton("voldown", menu.settingpanel, volume.DownBtn);
        AddButton("volup", menu.settingpanel, volume.UpBtn);
        // Five volume bars and five on images, all filled in the same loop below.
        volume.btnsArr = new Image[5];
        volume.whiteImg = Named("whiteImg");
        volume.blackImag = Named("blackImag");
        AddButton("onleft", menu.settingpanel, menu.leftbtnlistner);
        AddButton("onright", menu.settingpanel, menu.rightbtnlistner);
        menu.onimage = new Image[5];
        menu.onwhite = Named("onwhite");
        menu.onblack = Named("onblack");
        for (int i = 0; i < 5; i++)
        {
            volume.btnsArr[i] = AddImage("bar" + i, menu.settingpanel);
            menu.onimage[i] = AddImage("on" + i, menu.settingpanel);
        }
        page(menu.settingpanel, "settingseback");

        menu.loadingpanel = Add("loadingpanel", canvas, false);
        AddText("loading", menu.loadingpanel, "LOADING...");
        banner.panel = Add("bannerpanel", canvas, false);
        banner.im = AddButton("banner", banner.panel, banner.onCLick).image;

        garage.bikes = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            // Bikes are root objects outside the canvas and start inactive.
            garage.bikes[i] = AddModel("bike" + i, null, false);
        }
        // Player prints the state this Animator was last told to play.
        garage.cam = Add("garagecam", null).AddComponent<Animator>();
    }

    /// <summary>
    /// Scene 1: the level, the bike and the game's panels.
    /// </summary>
    public static void Game()
    {
        var car = Add("car", null);
        // The tag lets FindGameObjectWithTag, and with it Player's trigger and hit commands, find
        // the car.
        car.tag = "Player";
        var play = car.AddComponent<GamePlay>();
        car.AddComponent<RCC_CarControllerV3>();
        car.AddComponent<Rigidbody>();
        play.car = car;
        play.pos = car.transform;
        play.cars = new GameObject[4];
        play.levels = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            // One loop fills both arrays: four car models under car and five level models at the
            // root, all inactive.
            if (i < 4) play.cars[i] = AddModel("model" + i, car, false);
            play.levels[i] = AddModel("level" + i, null, false);
        }
        play.stars = AddModel("stars", null);
        // The speed is set before Prefab takes stars out of the scene. Instantiate copies
        // components field by field, so every copy keeps 0.01.
        play.stars.AddComponent<rotatestars>().speed = 0.01f;
        Engine.Prefab(play.stars);
        play.maincam = Add("maincam", null);
        play.maincam.AddComponent<camerafollow>();
        play.failcam = Add("failcam", null, false);
        play.trainmove = AddModel("trainmove", null, false);
        // Player prints the road's texture offset whenever it is not zero.
        AddModel("road", null).AddComponent<MovingTexture>();
        var effect = AddModel("effect", null);
        effect.AddComponent<TimedObjectDestructor>();
        AddModel("spark", effect);

        var sounds = Add("audiomaneger", null);
        var audio = sounds.AddComponent<audiomaneger>();
        audio.addsource = sounds.AddComponent<AudioSource>();
        audio.slowmotion = Clip("slowmotion");
        audio.speedincreased = Clip("speedincreased");
        audio.coinsound = Clip("coinsound");
        audio.coinfall = Clip("coinfall");
        audio.comsound = Clip("comsound");
        audio.failsound = Clip("failsound");
        // The rotator's player is the car. Player's hold and release commands use the first
        // rotator found.
        Add("rotator", null).AddComponent<rotator>().player = car;
        var ads = Add("ads", null);
        ads.AddComponent<ShowInterstitialScript>();
        ads.AddComponent<ShowRewardedVideoScript>();

        var canvas = Add("canvas", null);
        // restart and home appear on several panels. Player clicks the first active button of that
        // name, so with one panel open, the click goes to that panel's button.
        Action<GameObject, string> press = (panel, name) => AddButton(name, panel, () => play.BtnArgs(name));
        play.slowtime = AddText("slowtime", canvas);
        play.highspeed = AddText("highspeed", canvas);
        press(canvas, "pause");
        play.pausepanel = Add("pausepanel", canvas, false);
        press(play.pausepanel, "resume");
        press(play.pausepanel, "restart");
        press(play.pausepanel, "home");
        play.failpanel = Add("failpanel", canvas, false);
        play.levelcoin = AddText("levelcoin", play.failpanel);
        press(play.failpanel, "restart");
        press(play.failpanel, "home");
        play.companel = Add("companel", canvas, false);
        play.levelcoin1 = AddText("levelcoin1", play.companel);
        press(play.companel, "next");
        press(play.companel, "home");
        // These buttons have no listeners. Player only checks that they are visible before
        // steering.
        AddButton("left", canvas);
        AddButton("right", canvas);
    }
}
