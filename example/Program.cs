// The start: does Unity's part for the game in src/. It builds each scene's objects as the scene would hold them
// (blank placeholders, no art), loads "Menu" first, then reads one command a line, runs its frames and prints
// what the screen shows: wait SECONDS, key NAME, swipe X1 Y1 X2 Y2, click OBJECT METHOD [ARG].
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityStandardAssets.Water;

// Runs the game without Unity. Engine.build is pointed at Build, so each scene load drops the
// objects that are not kept and Build makes the named scene's objects. Each input line then
// becomes input state and one or more Engine.Step frames, and Show prints a snapshot after it.
// scene holds the name of the last built scene for the prompt, and data holds the PlayerData
// object, which is made on the first build only. Input set by a command lasts one frame, because
// Step clears keys and touches at its end. A failing command, such as one with a missing argument
// or naming an object Find cannot see, prints its exception message and the loop goes on.
string scene = null;
GameObject data = null;
// The invariant culture makes float.Parse accept a dot and makes the f1 and f2 formats print one
// on any machine, which the tests' expected text relies on.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
Engine.build = Build;
// LoadScene only records the name; this first Step builds and wakes Menu and runs its first frame.
SceneManager.LoadScene("Menu");
Engine.Step();
Show();
// Show runs after every line, including an unknown command, which then only reprints the screen.
for (string line; (line = Console.ReadLine()) != null; Show())
{
    // The appended empty word lets an optional argument be read without going out of range: "click
    // Tutorial gotit" gives w[3] == "", which is passed on as null.
    string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Append("").ToArray();
    try
    {
        switch (w[0])
        {
            case "wait":
                // Frames are counted at the unscaled 0.02 s, so while timeScale is 0 a wait still
                // runs its frames but game time stands still. Rounding makes 8.4 give 420 frames
                // even if the float quotient falls just short.
                for (int i = (int)MathF.Round(float.Parse(w[1]) / 0.02f); i > 0; i--)
                {
                    Engine.Step();
                }
                break;
            case "key":
                // The parse ignores case, so "key space" also works; the key counts as down for
                // the one frame that follows.
                Input.keys.Add(Enum.Parse<KeyCode>(w[1], true));
                Engine.Step();
                break;
            case "swipe":
                // A swipe takes two frames: a touch that begins at the first point, then one that
                // ends at the second.
                TouchFrame(TouchPhase.Began, w[1], w[2]);
                TouchFrame(TouchPhase.Ended, w[3], w[4]);
                break;
            case "click":
                // No UI is involved: the message goes straight to every enabled script on the
                // first active object with that name.
                GameObject.Find(w[1]).SendMessage(w[2], w[3] == "" ? null : w[3]);
                Engine.Step();
                break;
        }
    }
    catch (Exception e)
    {
        Console.WriteLine(e.Message);
    }
}

void TouchFrame(TouchPhase phase, string x, string y)
{
    Input.touches = new[] { new Touch { phase = phase, position = new Vector2(float.Parse(x), float.Parse(y)) } };
    Engine.Step();
}

void Show()
{
    // Only objects active in the hierarchy count, so inactive windows and objects taken out by
    // Prefab never appear.
    GameObject[] live = Engine.objects.Where(o => o.activeInHierarchy).ToArray();
    // Player exists only in map scenes, so the Menu prints no runner, camera, chunks or ahead
    // part.
    GameObject player = GameObject.Find("Player");
    Console.Write($"[{scene} t={Time.time:f2}]");
    if (player != null)
    {
        Vector3 p = player.transform.position, c = GameObject.Find("Camera").transform.position;
        Console.Write($" runner {p.x:f2},{p.y:f2} camera {c.x:f2},{c.y:f2} chunks {string.Join(",", live.Where(o => o.tag == "ground").Select(o => o.transform.position.x))} ahead:");
        // Ahead covers tagged colliders other than the runner and ground. A thing within 15 units
        // ahead of the runner prints as tag@x. Any other thing prints only if it has a Rigidbody,
        // and then as tag@x,y, so a falling stone is listed wherever it is.
        foreach (GameObject o in live.Where(o => o.GetComponent<Collider>() != null && o != player && o.tag != "Untagged" && o.tag != "ground"))
        {
            Vector3 q = o.transform.position;
            Console.Write(q.x >= p.x && q.x <= p.x + 15 ? $" {o.tag}@{q.x:f1}" : o.GetComponent<Rigidbody>() != null ? $" {o.tag}@{q.x:f1},{q.y:f1}" : "");
        }
    }
    // Each live Text prints on its own line as its object's name and text; objects that share a
    // name, such as the two Score labels, each print.
    Console.WriteLine(string.Concat(live.Select(o => o.GetComponent<Text>()).Where(t => t != null).Select(t => $"\n  {t.gameObject.name}: {t.text}")));
    // The shown list matches names by pattern, so clones such as KustParticles(Clone) appear too;
    // the water state reads the global shader keyword.
    Console.WriteLine(string.Concat(live.Select(o => o.GetComponent<Image>()).Where(i => i != null).Select(i => $"  fill {i.fillAmount:f2} |")) + "  shown:"
        + string.Concat(live.Where(o => Regex.IsMatch(o.name, "Window|Lock|Particles|Dust|Trail|Skin|Tutorial")).Select(o => " " + o.name))
        + " | water " + (Shader.IsKeywordEnabled("WATER_VERTEX_DISPLACEMENT_ON") ? "on" : "off"));
}

// The parent is set before localPosition, so x and y are relative to the parent; the constructor
// already registers the object with the engine.
GameObject Make(string name, GameObject parent = null, bool active = true, float x = 0, float y = 0)
{
    GameObject o = new GameObject(name);
    o.transform.parent = parent?.transform;
    o.transform.localPosition = new Vector3(x, y);
    o.SetActive(active);
    return o;
}

Text Label(string name, GameObject parent = null) => Make(name, parent).AddComponent<Text>();

// One of the things the scripts react to, by its tag: a box, trigger unless it is said to be solid.
GameObject Thing(string tag, float x, float y, float w, float h, bool trigger = true)
{
    GameObject o = Make(tag, null, true, x, y);
    o.tag = tag;
    BoxCollider box = o.AddComponent<BoxCollider>();
    box.size = new Vector3(w, h, 1);
    box.isTrigger = trigger;
    return o;
}

// Removing the object from Engine.objects keeps it out of frames, physics and Find, but
// Instantiate can still copy it. The copy is a new GameObject, so it joins the list.
GameObject Prefab(GameObject o)
{
    Engine.objects.Remove(o);
    return o;
}

GameObject Chunk(float x)
{
    // This makes a solid ground chunk 29 wide centred at x: Chunk(14) spans -0.5 to 28.5, and its
    // top is at y = 0.5.
    GameObject o = Thing("ground", x, 0, 29, 1, false);
    o.AddComponent<DeleteMap>();
    return o;
}

void Build(string name)
{
    scene = name;
    if (data == null)
    {
        data = new GameObject("PlayerData");
        // These are scores for fifteen levels: 70, 80 and so on up to 70 + 10 × 14 = 210.
        data.AddComponent<PlayerData>().LevelScores = Enumerable.Range(0, 15).Select(i => 70f + 10 * i).ToArray();
    }
    if (name == "Menu")
    {
        Menu menu = Make("Menu").AddComponent<Menu>();
        menu.coins = Label("Coins");
        menu.UnLockedWindow = Make("Unlocked").AddComponent<Animator>();
        Make("Analytics").AddComponent<Analytics>();
        // Map1 to Map3 get idMap 0 to 2, and each gets a lock object named like Map3Lock.
        for (int i = 0; i < 3; i++)
        {
            mapItem item = Make("Map" + (i + 1)).AddComponent<mapItem>();
            item.idMap = i;
            item.Level = item.gameObject.AddComponent<Text>();
            item.Lock = Make(item.gameObject.name + "Lock");
        }
        return;
    }
    // A height of 1.125 is the chunk top at 0.5 plus half the 1.25 capsule, so the runner starts
    // standing on the ground.
    GameObject runner = Make("Player", null, true, 0, 1.125f);
    runner.tag = "Player";
    Player player = runner.AddComponent<Player>();
    player.speed = 6;
    runner.AddComponent<Rigidbody>().mass = 7;
    runner.AddComponent<CapsuleCollider>().height = 1.25f;
    player.PlayerAnim = runner.AddComponent<Animator>();
    player.CoinAdded = Make("CoinIcon").AddComponent<Animator>();
    // The weapon is an inactive child one unit ahead of the runner, with a trigger box.
    player.Weapon = Make("Weapon", runner, false, 1);
    player.Weapon.AddComponent<BoxCollider>().isTrigger = true;
    Weapon weapon = player.Weapon.AddComponent<Weapon>();
    weapon.ParticleKust = Prefab(Make("KustParticles"));
    weapon.ParticleBox = Prefab(Make("BoxParticles"));
    weapon.ParticleBoxCoins = Prefab(Make("BoxCoinParticles"));
    player.TrailWeapon = Make("Trail", runner, false);
    player.particleDust = Make("Dust", runner, false);
    player.PlayerSkinWrapper = Make("Skin", runner);
    player.PlayerDeadParticles = Make("DeathParticles", runner, false);
    player.DeadWindow = Make("DeathWindow", null, false);
    Make("Camera").AddComponent<CameraM>().Player = runner.transform;
    MapManager maps = Make("MapManager").AddComponent<MapManager>();
    maps.Player = runner.transform;
    maps.LastMap = Chunk(14);
    // LastMap is a live chunk at 14; the chunk at 0 is kept out of the scene as the source of new
    // ones.
    maps.MapPrefab = new[] { Prefab(Chunk(0)) };
    UIInGame ui = Make("UIInGame").AddComponent<UIInGame>();
    // The fourth character of the scene name gives idmap: "Map1" gives '1' - '0' = 1.
    ui.idmap = name[3] - '0';
    ui.sceneName = name;
    ui.Player = runner.transform;
    ui.Current_Level_Text = Label("Level");
    ui.coins = Label("Coins");
    ui.ProgressLevel = Make("Progress").AddComponent<Image>();
    ui.SuccessWindow = Make("SuccessWindow", null, false);
    ui.WTopText = Label("Title", ui.SuccessWindow);
    ui.WScoreText = Label("Score", ui.SuccessWindow);
    ui.WCoinsText = Label("AllCoins", ui.SuccessWindow);
    ui.WcoinsCurrentText = Label("RunCoins", ui.SuccessWindow);
    ui.DScoreText = Label("Score", player.DeadWindow);
    ui.DCoinsText = Label("AllCoins", player.DeadWindow);
    ui.DcoinsCurrentText = Label("RunCoins", player.DeadWindow);
    ui.PauseWindow = Make("PauseWindow", null, false);
    Make("Tutorial").AddComponent<Tutorial>();
    Make("AdsInGame").AddComponent<AdsInGame>();
    GameObject water = Make("Water");
    water.AddComponent<WaterBase>();
    water.AddComponent<GerstnerDisplace>();
    // Five coins are placed at x = 3 to 7, at the runner's height.
    for (int x = 3; x < 8; x++)
    {
        Thing("coin", x, 1.125f, 0.5f, 0.5f);
    }
    Thing("box", 10, 1, 1, 1);
    Thing("box-coin", 12, 1, 1, 1);
    Thing("kust", 14, 1, 1, 1);
    // The stone is a kinematic object kept out of the scene; the stonetrap at x = 24 holds its
    // Rigidbody.
    GameObject stone = Prefab(Thing("stone", 0, 0, 1, 1, false));
    stone.AddComponent<Rigidbody>().isKinematic = true;
    stone.AddComponent<Stone>();
    Thing("stonetrap", 24, 3, 1, 5).AddComponent<StoneWrapper>().Stone = stone.GetComponent<Rigidbody>();
    Thing("physdisablestone", 34, 1, 1, 1);
    Thing("jumper", 36, 0.6f, 1, 0.2f);
    Thing("physdisable", 54, 1, 1, 1);
    Thing("death", 60, 1, 1, 1);
}
