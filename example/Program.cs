/*
 * Sets up a playable world from the console: Start opens the player's prefs, defines the named
 * layers and collision rules, and registers one builder per scene with Host. It then loads Home
 * and runs one frame. Main reads console lines and passes each to Execute until input ends or
 * Execute returns false. The builders share the static prefab fields, which BuildHome fills
 * through BuildPrefabs before anything else. BuildGame reads GameManager.instance for the world
 * radius, so it depends on the manager that an earlier Home load created.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the Unity player's part: builds the Home, Game and Shop scenes with the objects and inspector
/// values that the scripts look up, loads Home, then runs frames and takes typed commands, a line each.
/// </summary>
public static class Program
{
    public const int FoodLayer = 8;
    public const int BorderLayer = 9;
    public const int SneakLayer = 10;
    public const int BulletLayer = 11;
    /// <summary>
    /// The nine snake layers run from here downward, 20 for "Snake0" to 12 for "Snake8". This
    /// matches Snake.Create, which counts down from "Snake0" by the number of snakes already under
    /// the parent.
    /// </summary>
    public const int Snake0Layer = 20;

    /// <summary>
    /// Null until the first BuildPrefabs call; from then on it holds the holder that carries every
    /// prefab field below.
    /// </summary>
    static GameObject prefabs;
    static GameObject snakePrefab;
    static GameObject headPrefab;
    static GameObject bodyPrefab;
    static GameObject foodPrefab;
    static GameObject bulletPrefab;
    static GameObject toastPrefab;
    static GameObject coinHintPrefab;
    static GameObject killsHintPrefab;
    static GameObject comboHintPrefab;

    public static void Main(string[] args)
    {
        // The prefs file sits next to the executable, so each run reuses the data saved by the one
        // before.
        Start(Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json"));
        string line;
        // The loop has no body: reading and running happen in the condition, and it stops on end
        // of input or a false result.
        while ((line = Console.ReadLine()) != null && Execute(line))
        {
        }
    }

    /// <summary>
    /// A new world with the player's data in prefsFile: layers, the collision matrix, the scenes, and
    /// Home loaded and started.
    /// </summary>
    public static void Start(string prefsFile)
    {
        Host.Reset();
        PlayerPrefs.Open(prefsFile);
        Host.SetLayer(0, "Default");
        Host.SetLayer(FoodLayer, "Food");
        Host.SetLayer(BorderLayer, "Border");
        Host.SetLayer(SneakLayer, "Sneak");
        Host.SetLayer(BulletLayer, "Bullet");
        // i = 0 names layer 20 "Snake0", and i = 8 names layer 12 "Snake8".
        for (int i = 0; i < 9; i++)
        {
            Host.SetLayer(Snake0Layer - i, "Snake" + i);
        }
        // The loop goes over all 32 layers, so Food, Sneak and Bullet are each set to ignore every
        // layer, themselves included.
        for (int layer = 0; layer < 32; layer++)
        {
            Physics2D.IgnoreLayerCollision(FoodLayer, layer);
            Physics2D.IgnoreLayerCollision(SneakLayer, layer);
            Physics2D.IgnoreLayerCollision(BulletLayer, layer);
        }
        // Each scene is registered by name with the builder that populates it, so LoadScene only
        // needs the name.
        Host.AddScene("Home", BuildHome);
        Host.AddScene("Game", BuildGame);
        Host.AddScene("Shop", BuildShop);
        Host.LoadScene("Home");
        // One frame runs so the Home scripts start before the first command is read.
        Host.Run(1);
    }

    /// <summary>
    /// Passing false to SetParent keeps the local values, so a new object stays at its parent's
    /// origin; a null parent leaves it at the scene root.
    /// </summary>
    static GameObject Make(string name, Transform parent, params Type[] types)
    {
        var obj = new GameObject(name, types);
        obj.transform.SetParent(parent, false);
        return obj;
    }

    /// <summary>
    /// RectTransform goes first, so every UI object gets it before any other component is added.
    /// </summary>
    static GameObject Widget(string name, Transform parent, params Type[] types)
    {
        return Make(name, parent, new[] { typeof(RectTransform) }.Concat(types).ToArray());
    }

    static GameObject Label(string name, Transform parent, params Type[] types)
    {
        return Widget(name, parent, new[] { typeof(Text) }.Concat(types).ToArray());
    }

    /// <summary>
    /// Button and script parts come after Image, so the script is the last component added.
    /// </summary>
    static GameObject Button(string name, Transform parent, Type script)
    {
        return Widget(name, parent, typeof(Image), typeof(Button), script);
    }

    /// <summary>
    /// Heads, bodies and bullets share this shape: a physics body, a circle collider of radius 0.25
    /// and a "Shadow" child with its own sprite. Each part is parented under the inactive holder.
    /// </summary>
    static GameObject Part(string name, Type script)
    {
        var part = Make(name, prefabs.transform, typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(CircleCollider2D), script);
        part.GetComponent<CircleCollider2D>().radius = 0.25f;
        Make("Shadow", part.transform, typeof(SpriteRenderer));
        return part;
    }

    /// <summary>
    /// The prefabs, built once under an inactive holder that scene loads keep.
    /// </summary>
    static void BuildPrefabs()
    {
        // Every Home load calls this, and the guard makes later loads reuse the prefabs built the
        // first time.
        if (prefabs != null)
        {
            return;
        }
        prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        // The holder is inactive and survives scene loads, so the stored prefabs keep their
        // scripts from running while they stay there.
        UnityEngine.Object.DontDestroyOnLoad(prefabs);
        snakePrefab = Make("Snake", prefabs.transform, typeof(Snake));
        headPrefab = Part("Head", typeof(Head));
        bodyPrefab = Part("Body", typeof(Body));
        bulletPrefab = Part("Bullet", typeof(Bullet));
        // Only the bullet gets a fixed layer here; Snake.Create assigns the snake's own layer to
        // heads and bodies.
        bulletPrefab.layer = BulletLayer;
        foodPrefab = Make("Food", prefabs.transform, typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(Food));
        foodPrefab.layer = FoodLayer;
        foodPrefab.GetComponent<CircleCollider2D>().radius = 0.25f;
        toastPrefab = Label("Toast", prefabs.transform, typeof(Toast));
        coinHintPrefab = Label("CoinHint", prefabs.transform, typeof(CoinHint));
        // The coin hint always reads "+1" and has a "Coin" image child.
        coinHintPrefab.GetComponent<Text>().text = "+1";
        Widget("Coin", coinHintPrefab.transform, typeof(Image));
        killsHintPrefab = Label("KillsHint", prefabs.transform, typeof(KillsHint));
        comboHintPrefab = Label("ComboHint", prefabs.transform, typeof(ComboHint));
    }

    /// <summary>
    /// The icon is loaded from "Skills/" plus icon, so Skill("SkillCannon", 300, "cannon") loads
    /// "Skills/cannon".
    /// </summary>
    static GameManager.SkillConfig Skill(string name, int cost, string icon)
    {
        return new GameManager.SkillConfig { name = name, cost = cost, icon = Resources.Load<Sprite>("Skills/" + icon) };
    }

    static void BuildHome()
    {
        BuildPrefabs();
        var managerObject = new GameObject("GameManager", typeof(AudioSource), typeof(Fading), typeof(GameManager));
        managerObject.GetComponent<Fading>().fadeOutTexture = Resources.Load<Texture2D>("UI/fade");
        var manager = managerObject.GetComponent<GameManager>();
        // Clips are loaded in the order the names are listed, so index 1 is "coin" and index 5 is
        // "cannon".
        manager.audioClips = new[] { "kill", "coin", "gameover", "rush", "sneak", "cannon" }.Select(n => Resources.Load<AudioClip>("Sounds/" + n)).ToArray();
        manager.snakePrefab = snakePrefab;
        manager.headPrefab = headPrefab;
        manager.bodyPrefab = bodyPrefab;
        manager.foodPrefab = foodPrefab;
        manager.bulletPrefab = bulletPrefab;
        manager.toastPrefab = toastPrefab;
        manager.coinHintPrefab = coinHintPrefab;
        manager.killsHintPrefab = killsHintPrefab;
        manager.comboHintPrefab = comboHintPrefab;
        // In the order that maxCannonCount and maxSneakCount imply.
        manager.skillConfigs = new[] { Skill("SkillRush", 0, "rush"), Skill("SkillCannon", 300, "cannon"), Skill("SkillSneak", 200, "sneak") };
        manager.skinConfigsText = Resources.Load<TextAsset>("Texts/skinConfigs");
        manager.snakeNamesTextEN = Resources.Load<TextAsset>("Texts/snakeNamesEN");
        manager.snakeNamesTextCN = Resources.Load<TextAsset>("Texts/snakeNamesCN");
        manager.foodColors = new[] { new Color(1, 0.4f, 0.4f), new Color(0.4f, 1, 0.4f), new Color(0.4f, 0.6f, 1), new Color(1, 1, 0.4f) };
        manager.lockedSprite = Resources.Load<Sprite>("UI/locked");
        manager.selectedSprite = Resources.Load<Sprite>("UI/selected");
        manager.foodSprite = Resources.Load<Sprite>("UI/food");
        manager.coinSprite = Resources.Load<Sprite>("UI/coin");
        manager.unlockedSkins = new List<string>();

        new GameObject("HomeController", typeof(HomeController));
        var canvas = Widget("Canvas", null, typeof(Canvas)).transform;
        Widget("Nickname", canvas, typeof(InputField), typeof(InputNickname));
        Button("Play", canvas, typeof(PlayButton));
        // The Shop button has a "New" image child.
        Widget("New", Button("Shop", canvas, typeof(ShopButton)).transform, typeof(Image));
        Button("Rate", canvas, typeof(RateButton));
        Button("Share", canvas, typeof(ShareButton));
        Button("Reward", canvas, typeof(RewardButton));
    }

    static void BuildGame()
    {
        // The controller object carries the "GameController" tag and receives the leaderboard
        // transform right after the canvas is made.
        var controllerObject = new GameObject("GameController", typeof(GameController));
        controllerObject.tag = "GameController";
        var canvas = Widget("Canvas", null, typeof(Canvas)).transform;
        var leaderboard = Widget("Leaderboard", canvas).transform;
        controllerObject.GetComponent<GameController>().leaderboard = leaderboard;
        var record = Widget("Record", leaderboard, typeof(Image), typeof(Record));
        // The row's designed y is the pitch between ranks.
        record.transform.localPosition = new Vector3(0, -30, 0);
        Label("Name", record.transform);
        Label("Rank", record.transform);
        Label("Score", record.transform);
        // The template row is switched off, so it never shows as a row of its own.
        record.SetActive(false);

        // The panel component is added under its given name "GameOvePanel". The inner panel holds
        // the Kills and Score counters and the Restart and Home buttons.
        var inner = Widget("InnerPanel", Widget("GameOverPanel", canvas, typeof(GameOvePanel)).transform).transform;
        Label("Text", Widget("Kills", inner).transform, typeof(NumberText));
        Label("Text", Widget("Score", inner).transform, typeof(NumberText));
        Button("Restart", inner, typeof(RestartButton));
        Button("Home", inner, typeof(HomeButton));
        // These are empty containers under the canvas, named for the toasts, coin panel, kill
        // hints and combo hints.
        foreach (var name in new[] { "Toasts", "CoinPanel", "KillsHints", "ComboHints" })
        {
            Widget(name, canvas);
        }
        Label("Score", canvas, typeof(ScoreText));
        Widget("SkillButton", canvas, typeof(Image), typeof(SkillButton));

        // These are empty root objects named for the groups of foods, snakes and bullets.
        new GameObject("Foods");
        new GameObject("Snakes");
        new GameObject("Bullets");
        var radius = GameManager.instance.worldRadius;
        // The four walls are one unit thick and sit just outside the square of half-width radius.
        // With radius 10, the top wall is centred at (0, 10.5) with size (22, 1), so it spans x
        // from -11 to 11 and meets the side walls, which span y from -11 to 11.
        Border(new Vector2(0, radius + 0.5f), new Vector2(2 * radius + 2, 1));
        Border(new Vector2(0, -radius - 0.5f), new Vector2(2 * radius + 2, 1));
        Border(new Vector2(radius + 0.5f, 0), new Vector2(1, 2 * radius + 2));
        Border(new Vector2(-radius - 0.5f, 0), new Vector2(1, 2 * radius + 2));
    }

    static void Border(Vector2 position, Vector2 size)
    {
        // Each wall is a box collider on the Border layer with no rigidbody.
        var border = new GameObject("Border", typeof(BoxCollider2D));
        border.layer = BorderLayer;
        border.transform.position = position;
        border.GetComponent<BoxCollider2D>().size = size;
    }

    static void BuildShop()
    {
        new GameObject("ShopController", typeof(ShopController));
        var canvas = Widget("Canvas", null, typeof(Canvas)).transform;
        var skillPanel = Widget("SkillPanel", canvas, typeof(SkillPanel));
        ((RectTransform)skillPanel.transform).sizeDelta = new Vector2(220, 200);
        var skillItem = Button("SkillItem", skillPanel.transform, typeof(SkillItem)).transform;
        Label("Name", Widget("Icon", skillItem, typeof(Image)).transform);
        Label("Cost", Widget("Coin", skillItem, typeof(Image)).transform);
        Widget("Marker", skillItem, typeof(Image));

        var mask = Widget("Mask", canvas);
        var viewport = Widget("Viewport", mask.transform);
        var skinPanel = Widget("SkinPanel", viewport.transform, typeof(SkinPanel));
        // The mask, its viewport and the skin panel all get the same 660 by 150 size.
        foreach (var panel in new[] { mask, viewport, skinPanel })
        {
            ((RectTransform)panel.transform).sizeDelta = new Vector2(660, 150);
        }
        var skinItem = Button("SkinItem", skinPanel.transform, typeof(SkinItem)).transform;
        var skin = Widget("Skin", skinItem).transform;
        // Bodies first, the head last.
        foreach (var name in new[] { "Body2", "Body1", "Body0", "Head" })
        {
            Widget(name, skin, typeof(Image));
        }
        Widget("Random", skinItem, typeof(Image));
        Label("Cost", Widget("Coin", skinItem, typeof(Image)).transform);
        Widget("Marker", skinItem, typeof(Image));
        Button("Home", canvas, typeof(HomeButton));
    }

    /// <summary>
    /// Runs one typed command; false once the run should end.
    /// </summary>
    public static bool Execute(string line)
    {
        // Empty entries are removed, so repeated spaces don't count as words. A missing path
        // defaults to "Canvas", which makes a bare "show" print the whole canvas tree.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var command = words.Length > 0 ? words[0] : "";
        var path = words.Length > 1 ? words[1] : "Canvas";
        var target = GameObject.Find(path);
        // The lookup runs for every command, but only the four commands that act on an object
        // report a missing one.
        if (target == null && new[] { "click", "type", "send", "show" }.Contains(command))
        {
            Console.WriteLine("Not found: " + path);
            return true;
        }
        switch (command)
        {
            case "":
                break;
            case "wait":
                // "wait 30" runs 30 frames; "wait" alone runs one.
                Host.Run(words.Length > 1 ? int.Parse(words[1]) : 1);
                break;
            case "key":
                // "key Space down" presses the key; any third word other than "down" releases it.
                Host.Key(Enum.Parse<KeyCode>(words[1]), words[2] == "down");
                break;
            case "axis":
                // The invariant culture makes "0.5" parse the same way under any system locale.
                Host.Axis(words[1], float.Parse(words[2], CultureInfo.InvariantCulture));
                break;
            case "button":
                Host.Button(words[1], words[2] == "down");
                break;
            case "click":
                // The click event is invoked directly, with no pointer input involved.
                target.GetComponent<Button>().onClick.Invoke();
                break;
            case "type":
                // Words from the third onward are joined with single spaces, so "type
                // Canvas/Nickname Big   Snake" sets "Big Snake". Then onEndEdit fires as if the
                // user had finished editing.
                var text = string.Join(" ", words.Skip(2));
                target.GetComponent<InputField>().text = text;
                target.GetComponent<InputField>().onEndEdit.Invoke(text);
                break;
            case "send":
                Send(target, words[2], words.Skip(3).ToArray());
                break;
            case "show":
                Show(target.transform, "");
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine("Unknown command: " + command);
                break;
        }
        // A command can also end the run when the game sets Host.quit.
        return !Host.quit;
    }

    /// <summary>
    /// Calls the public method of that name and argument count on a script of the object, as the
    /// host's plug-ins call into the game.
    /// </summary>
    static void Send(GameObject target, string method, string[] values)
    {
        // Scripts are tried in component order, and the first public method matching both the name
        // and the argument count wins. Each word is converted to that parameter's type, for
        // example "300" to an int.
        foreach (var script in target.GetComponents<MonoBehaviour>())
        {
            var info = script.GetType().GetMethods().FirstOrDefault(m => m.Name == method && m.GetParameters().Length == values.Length);
            if (info != null)
            {
                var parameters = info.GetParameters();
                info.Invoke(script, values.Select((v, i) => Convert.ChangeType(v, parameters[i].ParameterType, CultureInfo.InvariantCulture)).ToArray());
                return;
            }
        }
        Console.WriteLine("No method: " + method);
    }

    /// <summary>
    /// Each line shows the name, the Text content (or the InputField's if there is no Text), the
    /// sprite name and the world position. Only children that are active themselves are visited,
    /// indented two more spaces per level.
    /// </summary>
    static void Show(Transform transform, string indent)
    {
        var text = transform.GetComponent<Text>();
        var input = transform.GetComponent<InputField>();
        var image = transform.GetComponent<Image>();
        var line = indent + transform.name;
        if (text != null || input != null)
            line += " text=\"" + (text != null ? text.text : input.text) + "\"";
        if (image != null && image.sprite != null)
            line += " sprite=" + image.sprite.name;
        Console.WriteLine(line + " at " + (Vector2)transform.position);
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).gameObject.activeSelf)
                Show(transform.GetChild(i), indent + "  ");
        }
    }
}
