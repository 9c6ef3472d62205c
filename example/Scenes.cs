// The engine's part of the example: the placeholder assets and the scenes (which are the engine's
// data, not written as scene files), each holding what its scripts look up, wired as a designer
// wires them in the editor. Art is blank: bare objects, clips and sprites with only a name.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

static class Scenes
{
    /// <summary>
    /// Every name is registered as a scene built by Play. A name ending in "Highway" gets the
    /// highway setup and "Arena" gets the arena setup. Every other name, "Helicopter" included,
    /// gets the free-ride objects and free-roam mode.
    /// </summary>
    static readonly string[] playScenes = { "Town_FreeRide", "Village_FreeRide", "Town_Highway", "Village_Highway", "Desert_Highway", "Jungle_Highway", "Arena", "Helicopter" };
    /// <summary>
    /// Only these scenes get the night day type in Play; every other scene is day.
    /// </summary>
    static readonly string[] nightScenes = { "Village_FreeRide", "Jungle_Highway" };
    /// <summary>
    /// Collectable names in enum order. Each is used both as an object's name and as its tag, and
    /// Play reads indices 0 to 4, so the enum needs at least five values.
    /// </summary>
    static readonly string[] collectables = Enum.GetNames(typeof(PlayerHandler.collectableAttributes));
    /// <summary>
    /// One count per vehicle name, so the showroom's price and spec arrays get exactly one element
    /// per vehicle.
    /// </summary>
    static readonly int carCount = Enum.GetNames(typeof(VehicleList.Vehicle_List)).Length;

    /// <summary>
    /// Hands the engine factories, not built objects: each lambda runs only when that asset or
    /// scene is asked for. A foreach variable is fresh on each pass, so every lambda keeps its own
    /// car or scene name.
    /// </summary>
    public static void Register()
    {
        foreach (string car in Enum.GetNames(typeof(VehicleList.Vehicle_List)))
            Engine.Asset("PlayerVehicles/" + car, () => Car(car));
        // Label makes a "Points" Text under a new "Taken Points" object. Going up through its
        // parent returns that outer object as the asset, with the Text as its child.
        Engine.Asset("Taken Points", () => Label("Points", Obj("Taken Points")).transform.parent.gameObject);
        Engine.Asset("LightShaft", () => Obj("LightShaft"));
        Engine.AddScene("MainMenu", MainMenu);
        foreach (string scene in playScenes)
            Engine.AddScene(scene, () => Play(scene));
    }

    static GameObject Car(string name)
    {
        // Tagged Player, on the Vehicle layer, and solid rather than a trigger. Overlaps with it
        // therefore send collision messages, unless the other box is a trigger.
        GameObject car = Box(name, "Player", LayerMask.NameToLayer("Vehicle"), false, Vector3.zero);
        car.AddComponent<Rigidbody>();
        car.AddComponent<AudioSource>().clip = AudioClip.Create(name + " engine", 1f);
        car.AddComponent<RCCCarControllerV2>();
        car.AddComponent<VehicleCameraConfig>();
        Make<Light>("Head light", car);
        Make<TrailRenderer>("Tire trail", car);
        foreach (string wheel in new[] { "FL", "FR", "RL", "RR" })
            Make<WheelCollider>("Wheel " + wheel, car).gameObject.AddComponent<RCCWheelSkidmarks>();
        Make<ProjectorRotation>("Shadow projector", car);
        return car;
    }

    /// <summary>
    /// Builds the menu scene. Every object is named after the script field it should fill, because
    /// Wire at the end matches fields to objects by name alone, spelling included.
    /// </summary>
    static void MainMenu()
    {
        Obj("VehicleList").AddComponent<VehicleList>();
        AudioSource music = Music("Menu music");
        GameObject canvas = Obj("Canvas");
        // These start visible; the next group starts hidden.
        foreach (string name in new[] { "Background", "Bar", "MainMenuPanel", "playGamesBtn", "LBBtn", "AchvBtn", "PlayBtn" })
            Panel(name, canvas, true);
        foreach (string name in new[] { "backgroundMenu", "graphicsMenu", "GameModesPanel", "FreeRideStagesPanel", "getCoinsMenu", "ExitPanel", "ShopBtn", "BackBtn" })
            Panel(name, canvas, false);
        // The coins label sits inside the hidden coins bar, so Wire can find it by name even
        // though it is not shown.
        Label("coinsLabel", Panel("CoinsBar", canvas, false));
        Panel("soundSprite", Panel("optionsMenu", canvas, false), true);
        GameObject stages = Panel("HighwayStagesPanel", canvas, false);
        foreach (string name in new[] { "TownHiscoe", "VillageHiscore", "DesertHiscore", "JungleHiscore" })
            Label(name, stages);
        GameObject select = Panel("selectVehicleMenu", canvas, false);
        foreach (string name in new[] { "Speed", "Acceleration", "Engine", "Handling", "selectButton", "cantSelectThisVehicle" })
            Panel(name, select, true);
        Label("CoinsLabeGarage", select);
        Label("priceLabel", Panel("buyThisVehicle", select, false));
        Label("message", Panel("notEnoughCoins", select, false));
        Make<Animator>("screenTransition", canvas);
        // Set here because Wire leaves alone any field that already has a value.
        Make<MenuHandlerMainMenu>("MenuHandler", null).musicSource = music;

        Transform spawn = Obj("spawnTransform").transform;
        Obj("Showroom").AddComponent<Showroom>();
        GameObject showroom = Obj("showroom");
        // Deactivated before its handler is added. AddComponent wakes a script at once only on a
        // live object with Engine.hold at 0, so the handler gets its prices, specs and IDs before
        // it can wake.
        showroom.SetActive(false);
        ShowroomHandler handler = showroom.AddComponent<ShowroomHandler>();
        // Vehicle i costs i times 1000: vehicle 0 is free and vehicle 3 costs 3000.
        handler.vehiclePrices = Enumerable.Range(0, carCount).Select(i => i * 1000).ToArray();
        // Each stat cycles with its own period, in tenths: speed 0.5 to 0.9, acceleration 0.5 to
        // 0.8, engine 0.6 to 0.8, handling 0.4 to 0.9. For vehicle 7: speed (2+5)/10 = 0.7,
        // acceleration (3+5)/10 = 0.8, engine (1+6)/10 = 0.7, handling (1+4)/10 = 0.5.
        handler.Spec = Enumerable.Range(0, carCount).Select(i => new CharacterSpecs { speed = (i % 5 + 5) / 10f, accelration = (i % 4 + 5) / 10f, enginePower = (i % 3 + 6) / 10f, handling = (i % 6 + 4) / 10f }).ToArray();
        // ID 17 is barred from arena, free ride and highway, and it is the only ID listed for
        // helicopter. The highway list also bars 8, 11, 12 and 13.
        handler.arenaForbiddenCarIDs = new[] { 17 };
        handler.FreeForbiddenCarIDs = new[] { 17 };
        handler.highwayForbiddenCarIDs = new[] { 8, 11, 12, 13, 17 };
        handler.helicopterAllowedCarIDs = new[] { 17 };
        // The position is relative to the showroom, which sits at the origin, so the camera ends
        // up at (0, 2, -8).
        Camera camera = Make<Camera>("showroomCamera", showroom, new Vector3(0, 2, -8));
        camera.gameObject.AddComponent<FlareLayer>();
        camera.gameObject.AddComponent<OrbitCamera>().target = spawn;
        // Runs last, once every object of the scene exists, so that every name can be found.
        Wire();
    }

    /// <summary>
    /// Builds one play scene in order: the objects every mode shares, then the mode's own objects,
    /// then the spawner, whose mode and day type follow from the scene name, and finally Wire.
    /// </summary>
    static void Play(string scene)
    {
        // For example, "Desert_Highway" sets highway, "Arena" sets arena, and "Town_FreeRide" sets
        // neither.
        bool highway = scene.EndsWith("Highway"), arena = scene == "Arena";
        Obj("VehicleList").AddComponent<VehicleList>();
        GameObject camera = Make<Camera>("Main Camera", null).gameObject;
        camera.AddComponent<FlareLayer>();
        camera.AddComponent<VehicleCamera>();
        GameObject intro = Make<Camera>("Intro Camera", null).gameObject;
        intro.AddComponent<Animator>().enabled = false;
        Make<Light>("Sun", null).flare = new Flare { name = "Sun flare" };
        Music(scene + " music");

        GameObject hud = Obj("gameplayCanvas");
        hud.AddComponent<CanvasElements>();
        Make<Slider>("totalEnergyBar", hud);
        Label("totalPointsLabel", hud);
        Label("overSpeedCoins", Make<Animator>("overSpeedBar", hud).gameObject);
        Panel("soundSprite", Panel("optionsMenu", hud, false), true);
        // The game-over canvas is a hidden root object. Its labels exist for wiring but stay
        // unseen until the canvas is shown.
        GameObject gameover = Panel("gameoverCanvas", null, false);
        Label("yourscoretext", gameover);
        Label("highScorelabel", gameover);
        Panel("BestScoreImg", gameover, true).GetComponent<Image>().enabled = false;
        Label("Total", gameover).gameObject.AddComponent<DisplayTotal>();
        Make<Animator>("LoadingTransition", null);
        Make<MenuHandlerGameplay>("MenuHandler", null);

        if (highway)
        {
            RoadPooling roads = Make<RoadPooling>("RoadPooling", null);
            // Five road segments 48.28 apart along z: 0, 48.28, 96.56, 144.84 and 193.12.
            roads.road = Enumerable.Range(0, 5).Select(i => Obj("Road " + i, null, new Vector3(0, 0, i * 48.28f)).transform).ToArray();
            roads.distance = 50f;
            // The pools' prefabs are assets: they are in no scene until a pool places them.
            TrafficPooling traffic = Make<TrafficPooling>("TrafficPooling", null);
            traffic.lanes = new[] { -1.2f, 1.2f };
            // Four traffic car prefabs, each a solid box on the TrafficCar layer, which is the
            // layer the handler's mask below selects.
            traffic.prefabs = Enumerable.Range(1, 4).Select(i => Engine.Asset(null, () => Box("Traffic car " + i, "Untagged", LayerMask.NameToLayer("TrafficCar"), false, Vector3.zero))).ToArray();
            CoinsPooling coins = Make<CoinsPooling>("CoinsPooling", null);
            coins.lanes = new[] { 0f };
            // Coin prefabs follow these collectable indices: 1, 2, 0, 3, 1, 4, so index 1 appears
            // twice. Each prefab is a trigger named and tagged after its collectable.
            coins.prefabs = new[] { 1, 2, 0, 3, 1, 4 }.Select(i => Engine.Asset(null, () => Box(collectables[i], collectables[i], 0, true, Vector3.zero))).ToArray();
            HighwayHandler handler = Make<HighwayHandler>("HighwayHandler", null);
            handler.nearMissClips = new[] { AudioClip.Create("Near miss 1", 1f), AudioClip.Create("Near miss 2", 1f) };
            // Gives 1 << 9 = 512, from the layer number the stub's LayerMask holds for TrafficCar.
            handler.trafficCarsLayer = LayerMask.GetMask("TrafficCar");
            Prize(new Vector3(0, 0, 1000), true);
        }
        else if (arena)
        {
            ArenaHandler handler = Make<ArenaHandler>("ArenaHandler", null);
            handler.aiCars = Enumerable.Range(1, 2).Select(i => Engine.Asset(null, () => AICar("AI car " + i))).ToArray();
            handler.spawnPoints = new[] { Obj("AI spawn 1", null, new Vector3(-10, 0, 30)).transform, Obj("AI spawn 2", null, new Vector3(10, 0, 30)).transform };
            // In the arena the prize is made with no collider, so it cannot be driven into.
            Prize(new Vector3(0, 0, 15), false);
            // A strip behind the start, 200 wide and 4 deep: x from -100 to 100, z from -62 to
            // -58.
            Box("DeadZone", "DeadZone", 0, true, new Vector3(0, 0, -60)).GetComponent<BoxCollider>().size = new Vector3(200, 10, 4);
        }
        else
        {
            // One trigger per collectable except index 0, placed 10 apart: index 1 at z 20, index
            // 2 at z 30, and so on.
            for (int i = 1; i < collectables.Length; i++)
                Box(collectables[i], collectables[i], 0, true, new Vector3(0, 0, 10 + 10 * i));
            Box("Battery", "Battery", 0, true, new Vector3(0, 0, 60));
            Box("Battery", "Battery", 0, true, new Vector3(0, 0, 800));
            Box("Oil slick", "Untagged", 0, true, new Vector3(0, 0, 80)).AddComponent<Oil>();
            // A thin wall on the left: x from -12 to -8, z from -2000 to 2000.
            Box("DeadZone", "DeadZone", 0, true, new Vector3(-10, 0, 0)).GetComponent<BoxCollider>().size = new Vector3(4, 10, 4000);
            Prize(new Vector3(4, 0, 150), true);
            if (scene == "Town_FreeRide")
                Obj("Platforms", null, new Vector3(20, 0, 40));
        }

        SceneVehicleSpawner spawner = Make<SceneVehicleSpawner>("Spawner", null);
        // Helicopter is neither highway nor arena, so it falls through to free-roam mode.
        spawner._gameType = highway ? SceneVehicleSpawner.GameType.highwayMode : arena ? SceneVehicleSpawner.GameType.arenaMode : SceneVehicleSpawner.GameType.freeRoamMode;
        spawner._dayType = nightScenes.Contains(scene) ? SceneVehicleSpawner.DayType.night : SceneVehicleSpawner.DayType.day;
        Wire();
    }

    static GameObject AICar(string name)
    {
        // Untagged, so a search for the Player tag never finds it. The Rigidbody lets it move and
        // makes its overlaps get tested.
        GameObject car = Box(name, "Untagged", LayerMask.NameToLayer("Vehicle"), false, Vector3.zero);
        car.AddComponent<Rigidbody>();
        return car;
    }

    // The prize box: a trigger to drive into, or, in the arena, shown when the player wins.
    static void Prize(Vector3 position, bool collectable)
    {
        GameObject box = collectable ? Box("MagicBox", "MagicBox", 0, true, position) : Obj("MagicBox", null, position);
        box.AddComponent<MagicBox>();
        box.AddComponent<Animator>();
        Label("Prize", box);
    }

    static AudioSource Music(string clip)
    {
        AudioSource music = Make<AudioSource>("Music", null);
        // A 120-second placeholder clip named after the caller's text, such as "Arena music".
        music.clip = AudioClip.Create(clip, 120f);
        music.gameObject.AddComponent<Soundtracks>();
        return music;
    }

    static GameObject Box(string name, string tag, int layer, bool trigger, Vector3 position)
    {
        GameObject box = Obj(name, null, position);
        box.tag = tag;
        box.layer = layer;
        box.AddComponent<BoxCollider>().isTrigger = trigger;
        return box;
    }

    static GameObject Panel(string name, GameObject parent, bool active)
    {
        GameObject panel = Make<Image>(name, parent).gameObject;
        panel.SetActive(active);
        return panel;
    }

    static Text Label(string name, GameObject parent) => Make<Text>(name, parent);

    /// <summary>
    /// Every helper builds through here: a new object, then one component of type T.
    /// </summary>
    static T Make<T>(string name, GameObject parent, Vector3 position = default) where T : Component, new() => Obj(name, parent, position).AddComponent<T>();

    static GameObject Obj(string name, GameObject parent = null, Vector3 position = default)
    {
        var g = new GameObject(name);
        // A null parent leaves the object at the root. The position is local to the parent, so (0,
        // 2, -8) under an unrotated parent at (5, 0, 0) ends at (5, 2, -8) in the world.
        g.transform.SetParent(parent?.transform);
        g.transform.localPosition = position;
        return g;
    }

    // Fills each unset object field of the scene's scripts with the scene object named like the
    // field (or its component of the field's type), and each clip or sprite field with a blank
    // placeholder of that name.
    static void Wire()
    {
        // Visits every script on every object in Engine.Objects. GetFields with these flags
        // returns public fields and the class's own private fields, but not private fields
        // declared in base classes.
        foreach (MonoBehaviour script in Engine.Objects.SelectMany(g => g.components.OfType<MonoBehaviour>()))
            foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                // Skips fields already set, and private fields without SerializeField. Value-type
                // fields box to a non-null value, so numbers, bools and structs are never touched.
                if (field.GetValue(script) != null || !(field.IsPublic || field.IsDefined(typeof(SerializeField))))
                    continue;
                // The first object with the field's name wins. With duplicate names, such as the
                // two Battery objects, the one listed first is used.
                GameObject named = Engine.Objects.FirstOrDefault(g => g.name == field.Name);
                // Clip and sprite fields always get a fresh blank asset, and GameObject fields get
                // the named object. Any other type gets the named object's first component of that
                // type, such as its Transform or Text, or null if it has none.
                object value = field.FieldType == typeof(AudioClip) ? AudioClip.Create(field.Name, 1f)
                    : field.FieldType == typeof(Sprite) ? new Sprite { name = field.Name }
                    : named == null ? null
                    : field.FieldType == typeof(GameObject) ? named
                    : named.components.FirstOrDefault(field.FieldType.IsInstanceOfType);
                // A field with no match stays null.
                if (value != null)
                    field.SetValue(script, value);
            }
    }
}
