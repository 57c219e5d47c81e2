// Plays the engine's part: builds the scenes in code, opens Splash, then runs the commands read
// from standard input (see README): load, click, swipe, hit, wait and show.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using GooglePlayGames;
using MibeNex;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        // Both flags are read when a script signs in or asks whether an ad is ready, so they are
        // set before Start opens the first scene.
        PlayGamesPlatform.refuseSignIn = args.Contains("--refuse-sign-in");
        Advertisement.ready = !args.Contains("--no-ads");
        Start();
        // Reads commands until standard input ends; echoing each after "> " puts every command
        // just above the output it caused.
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Console.WriteLine("> " + line);
            Run(line);
        }
    }

    /// <summary>Registers the scenes in build order once, then opens Splash.</summary>
    public static void Start()
    {
        // Registering once keeps the build indices Splash 0, Menu 1, Game 2 and Tween 3, so a
        // second Start only reloads Splash.
        if (Engine.SceneCount == 0)
        {
            Engine.AddScene("Splash", Splash);
            Engine.AddScene("Menu", Menu);
            Engine.AddScene("Game", Game);
            Engine.AddScene("Tween", Tween);
        }
        // Going through Run gives the load two frames: the first ends by building Splash and
        // sending Awake, and the second sends Start, FixedUpdate and Update.
        Run("load Splash");
    }

    private static GameObject Make(string name, GameObject parent = null, string tag = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        // A null parent leaves the object a root, which is the level DontDestroyOnLoad marks and a
        // scene load checks.
        go.transform.SetParent(parent?.transform);
        go.tag = tag ?? go.tag;
        // SetActive calls Engine.Wake, which does nothing while a scene is built, so scripts made
        // here get Awake only after the whole scene exists and Set has filled their fields.
        go.SetActive(active);
        return go;
    }

    /// <summary>Sets a script's serialized field, as Unity's scene loader does.</summary>
    private static void Set(object script, string field, object value) =>
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(script, value);

    private static void Splash()
    {
        Make("LocManager", tag: "LocManager").AddComponent<LocalizationManager>();
        GameObject loading = Make("Loading", tag: "Loading");
        loading.AddComponent<MibeNexLoadScene>();
        GameObject panel = Make("LoadingPanel", loading, active: false);
        Image fill = Make("Fill", panel).AddComponent<Image>();
        // Image defaults to a full fill of 1, so the bar is emptied here before the loader reports
        // progress.
        fill.fillAmount = 0;
        UILanguageMenu menu = Make("LanguageMenu").AddComponent<UILanguageMenu>();
        Set(menu, "_loadingPanelGO", panel);
        Set(menu, "_fillImage", fill);
        Set(menu, "_progressText", Make("Progress", panel).AddComponent<Text>());
    }

    private static void Menu()
    {
        GameObject mainUI = Make("MainUI", tag: "MainUI");
        Make("ModeMenu", mainUI).AddComponent<UIModeMenu>();
        GameObject teamMenu = Make("TeamMenu", mainUI, active: false);
        Set(teamMenu.AddComponent<UITeamMenu>(), "_playerImage", Make("PlayerImage", teamMenu).AddComponent<Image>());
        Set(mainUI.AddComponent<UIManager>(), "_teamMenuGO", teamMenu);
        Make("TeamManager").AddComponent<TeamManager>();
        Make("DataLoader").AddComponent<DataLoader>();
        Make("GPServices").AddComponent<GPServices>();
    }

    private static void Game()
    {
        Make("Main Camera", tag: "MainCamera").AddComponent<Camera>();
        // The UI is built before GameManager, so GameManager's Update, which stops time at game
        // over, comes after UIIngame's, which resumes it while not paused.
        GameObject ui = Make("UI", tag: "UI");
        ui.AddComponent<Animator>();
        GameObject hud = Make("HUD", ui);
        Image flag = Make("Flag", hud).AddComponent<Image>();
        Text teamName = Make("TeamName", hud).AddComponent<Text>();
        Text goals = Make("Goals", hud).AddComponent<Text>();
        Text shots = Make("Shots", hud).AddComponent<Text>();
        GameObject timer = Make("Timer", hud, active: false);
        GameObject timerText = Make("TimerText", timer);
        timerText.AddComponent<Text>();
        GameObject pauseMenu = Make("PauseMenu", hud, active: false);
        GameObject gameoverMenu = Make("GameoverMenu", ui, active: false);
        // SocialMedia and Ads sit under the hidden game-over menu, so their scripts get no Awake
        // or Start until it is shown, because Wake and Frame reach only active objects.
        Make("SocialMedia", gameoverMenu).AddComponent<SocialMediaManager>();
        Make("Ads", gameoverMenu).AddComponent<VideoAdsManager>();
        Make("Background", ui, active: false);
        UIIngame ingame = ui.AddComponent<UIIngame>();
        Set(ingame, "_timerGO", timer);
        Set(ingame, "_timerTextGO", timerText);
        Set(ingame, "_pauseMenuGO", pauseMenu);
        Set(ingame, "_teamFlag", flag);
        Set(ingame, "_teamName", teamName);
        Set(ingame, "_goals", goals);
        Set(ingame, "_totalShoots", shots);

        GameObject player = Make("Player");
        Animation animation = player.AddComponent<Animation>();
        GameObject head = Make("PlayerHead", player);
        GameObject gameManager = Make("GameManager");
        gameManager.AddComponent<AudioSource>();
        GameManager manager = gameManager.AddComponent<GameManager>();
        Set(manager, "_playerHeadGO", head);
        Set(manager, "_playerMatUniform", new Material("Uniform"));
        Set(manager, "_playerMatSkin", new Material("Skin"));
        Set(manager, "_playerMatHair", new Material("Hair"));

        GameObject ball = Make("Ball", tag: "Ball");
        ball.AddComponent<Rigidbody>();
        ball.AddComponent<AudioSource>();
        ball.AddComponent<Collider>();
        PlayerShooting shooting = ball.AddComponent<PlayerShooting>();
        Set(shooting, "_playerAnimation", animation);
        // This is 50f, not 50, because FieldInfo.SetValue does not widen a boxed int to a float
        // field and would throw.
        Set(shooting, "_power", 50f);
        GameObject goal = Make("Goal");
        goal.AddComponent<Collider>().isTrigger = true;
        Set(goal.AddComponent<TriggerGoal>(), "_playerAnimation", animation);
        // Each is tagged with its own name, and only Stadium is a trigger, so `hit Stadium` sends
        // OnTriggerEnter while `hit Field` and `hit Pole` send OnCollisionEnter.
        foreach (string name in new[] { "Field", "Stadium", "Pole" })
            Make(name, tag: name).AddComponent<Collider>().isTrigger = name == "Stadium";
        Make("DataLoader").AddComponent<DataLoader>();
    }

    private static void Tween()
    {
        // Made without Make so that RectTransform can be passed, which gives the button the
        // RectTransform the cast below needs.
        GameObject button = new GameObject("Button", typeof(RectTransform));
        button.AddComponent<Image>();
        Make("Example").AddComponent<UIExampleCS>().button = (RectTransform)button.transform;
    }

    /// <summary>The newest object of that name, active ones first.</summary>
    public static GameObject Find(string name) =>
        Engine.Objects.Where(g => g.name == name).OrderBy(g => g.activeInHierarchy).LastOrDefault();

    public static void Run(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return;
        // The lookup runs for any command with an argument; load, wait and swipe take no object,
        // so they are tested before the missing-object check.
        GameObject go = w.Length > 1 ? Find(w[1]) : null;
        if (w[0] == "load") Application.LoadLevel(w[1]);
        else if (w[0] == "wait") Engine.Run(Number(w[1]));
        else if (w[0] == "swipe") Engine.Swipe(new Vector3(Number(w[1]), Number(w[2]), 0), new Vector3(Number(w[3]), Number(w[4]), 0));
        else if (go == null) Console.WriteLine("no object " + w[1]);
        else if (w[0] == "show") Show(go);
        else if (w[0] == "click") Click(go, w[2], w.Length > 3 ? w[3] : null);
        else if (w[0] == "hit") Hit(go);
        else Console.WriteLine("unknown command: " + line);
        // These run two frames: after a load, the first builds the scene and sends Awake, and the
        // second sends Start, FixedUpdate and Update; after click or hit, scripts see the change
        // in their next Updates.
        if (w[0] == "load" || w[0] == "click" || w[0] == "hit") Engine.Run(2 * Engine.FrameTime);
    }

    private static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    private static void Click(GameObject go, string method, string arg)
    {
        MethodInfo target = null;
        // The lambda sets target while testing each script, so when FirstOrDefault stops, target
        // is that script's method. Public methods match by name and by taking one parameter when
        // an argument is given, none otherwise.
        MonoBehaviour script = go.GetComponents<MonoBehaviour>().FirstOrDefault(s =>
            (target = s.GetType().GetMethods().FirstOrDefault(m => m.Name == method && m.GetParameters().Length == (arg == null ? 0 : 1))) != null);
        // Invoke skips Engine.Send's check for inactive objects, so that check is made here.
        if (!go.activeInHierarchy || script == null)
        {
            Console.WriteLine("no " + method + " on an active " + go.name);
            return;
        }
        Type type = arg == null ? null : target.GetParameters()[0].ParameterType;
        // A GameObject parameter gets the newest object of that name, and any other type is
        // converted, so `click LanguageMenu ChooseLanguage 1` calls ChooseLanguage(1).
        object value = type == null ? null : type == typeof(GameObject) ? Find(arg) : Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
        try
        {
            // Exceptions thrown inside the method arrive wrapped, so the inner one is printed and
            // reading goes on.
            target.Invoke(script, value == null ? null : new[] { value });
        }
        catch (TargetInvocationException e)
        {
            Console.WriteLine("Exception: " + e.InnerException);
        }
    }

    /// <summary>The ball touches the object: a trigger or a collision, sent to the scripts of both.</summary>
    private static void Hit(GameObject other)
    {
        GameObject ball = GameObject.FindGameObjectWithTag("Ball");
        bool trigger = other.GetComponent<Collider>().isTrigger;
        // Each side is told of the other: the ball's scripts get the other object's collider or
        // collision, and the other object's scripts get the ball's.
        foreach ((GameObject self, GameObject touched) in new[] { (ball, other), (other, ball) })
            foreach (MonoBehaviour script in self.GetComponents<MonoBehaviour>())
            {
                // Send skips scripts without the method and those on inactive objects, so every
                // script can be offered the message.
                if (trigger) Engine.Send(script, "OnTriggerEnter", touched.GetComponent<Collider>());
                else Engine.Send(script, "OnCollisionEnter", new Collision(touched));
            }
    }

    private static void Show(GameObject go)
    {
        Transform t = go.transform;
        // Position and angles are world values and scale is local; a RectTransform also prints its
        // anchored position.
        Console.WriteLine(go.name + (go.activeInHierarchy ? " (active)" : " (inactive)") + " position " + t.position
            + " rotation " + t.eulerAngles + " scale " + t.localScale + (t is RectTransform r ? " anchored " + r.anchoredPosition : ""));
        foreach (Component c in go.GetComponents<Component>().Where(c => !(c is Transform)))
        {
            Console.WriteLine("  " + c.GetType().Name);
            // DeclaredOnly keeps base-class fields out. Constants and delegate fields, such as
            // event backing fields, are skipped, and static fields are read without an instance.
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsLiteral && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                    Console.WriteLine("    " + f.Name + " = " + Text(f.GetValue(f.IsStatic ? null : c)));
        }
    }

    /// <summary>
    /// Order matters here. A missing or destroyed Unity object comes first, since it equals null
    /// under the overloaded ==. Material comes before Object so its texture is added. String and
    /// IDictionary come before IEnumerable. So a List of 1 and 2 prints [1, 2], a string keeps its
    /// quotes, and 0.5f prints 0.5 in any locale.
    /// </summary>
    private static string Text(object value) => value switch
    {
        UnityEngine.Object o when o == null => "null",
        Material m => m.name + " (" + Text(m.mainTexture) + ")",
        UnityEngine.Object o => o.name,
        string s => "\"" + s + "\"",
        IDictionary d => "{" + string.Join(", ", d.Keys.Cast<object>().Select(k => k + ": " + Text(d[k]))) + "}",
        IEnumerable e => "[" + string.Join(", ", e.Cast<object>().Select(Text)) + "]",
        IFormattable f => f.ToString(null, CultureInfo.InvariantCulture),
        _ => value?.ToString() ?? "null"
    };
}
