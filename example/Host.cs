// The start: does the host's part of the game. It builds level 0 and level 1 in code as the scenes would,
// runs frames through the engine stand-in and reads typed commands from standard input.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Prints the state once before any command; after that, each non-blank line gets exactly one
    /// answer from Do.
    /// </summary>
    static void Main()
    {
        Start();
        Console.WriteLine(Status());
        string line;
        // The loop stops at end of input or at a line that trims to quit, and that line gets no
        // answer; blank lines run no frame.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            if (line.Trim() != "") Console.WriteLine(Do(line));
    }

    /// <summary>
    /// Resets the engine to a fresh level 0. LoadLevel only marks the level as pending, and the
    /// Frame call at the end clears the old objects, builds level 0 and runs its Start methods. The
    /// list is cleared first, so calling Start again (the tests do) still leaves Level0 at index 0
    /// and Level1 at index 1. The time scale goes back to 1 because a game over leaves it at 0.
    /// </summary>
    public static void Start()
    {
        Application.levels.Clear();
        Application.levels.Add(Level0);
        Application.levels.Add(Level1);
        Application.LoadLevel(0);
        Time.timeScale = 1;
        Application.Frame();
    }

    /// <summary>
    /// Every object made here joins GameObject.all in creation order, which is the order that Find,
    /// Status and the frame loop see. With no parent, the position is a world position.
    /// </summary>
    static GameObject Make(string name, Transform parent, float x = 0, float y = 0)
    {
        GameObject g = new GameObject(name);
        g.transform.parent = parent;
        g.transform.localPosition = new Vector3(x, y, 0);
        return g;
    }

    /// <summary>
    /// Runs inside Application.Frame right after the old objects are cleared, so everything wired
    /// here is in place before the same frame calls Start.
    /// </summary>
    static void Level0()
    {
        Transform canvas = Make("Canvas", null).transform;
        GameObject slider = Make("Slider", canvas, -300, -400);
        slider.transform.localScale = new Vector3(1.2f, 1.2f, 1);
        slider.AddComponent<Image>();
        GameObject endwei = Make("Endwei", canvas, 200, -400);
        endwei.AddComponent<Image>();
        slider.AddComponent<StartGame>().Endwei = endwei;

        Button open = Make("ShopOpen", canvas).AddComponent<Button>();
        GameObject shop = Make("Shop", canvas);
        GameObject list = Make("ShopList", shop.transform);
        list.AddComponent<ShopButton>();
        PanelAni ani = list.AddComponent<PanelAni>();
        list.AddComponent<Image>();
        // The list starts collapsed at scale 0; the tests expect the opened shop to grow it to 1
        // within a second.
        list.transform.localScale = new Vector3(0, 0, 1);
        foreach (string pack in new[] { "One", "Two", "Three", "Four", "Five" })
        {
            GameObject b = Make(pack, list.transform);
            b.AddComponent<Button>();
            b.AddComponent<Image>();
            b.AddComponent<EventTrigger>();
        }
        Make("fanhui", list.transform).AddComponent<Button>();
        // Hidden until opened. Find and the frame loop only see objects active in the hierarchy,
        // so the list and its buttons get no Start or Update, and no host command reaches them
        // yet.
        shop.SetActive(false);
        // Activating comes first: the coroutine's first step runs at once, but the engine drops
        // the coroutines of inactive objects at the end of each frame.
        open.onClick.AddListener(() => { shop.SetActive(true); ani.StartCoroutine("PanelsAni"); });
    }

    static void Level1()
    {
        Transform canvas = Make("Canvas", null).transform;
        GameObject gezi = Make("Gezi", canvas);
        gezi.AddComponent<ProduceJin>();
        float[] xs = { -270, -10, 260 }, ys = { 310, 40, -230 };
        // Cell i sits in column i % 3 and row i / 3. For example, Cell5 is at (xs[2], ys[1]) =
        // (260, 40), the middle right cell; the tests read the index back from the name.
        for (int i = 0; i < 9; i++)
        {
            GameObject cell = Make("Cell" + i, gezi.transform, xs[i % 3], ys[i / 3]);
            Make("Image", cell.transform).AddComponent<Image>();
            Make("Jin", cell.transform).SetActive(false);
        }

        Heromove move = Make("Board", canvas).AddComponent<Heromove>();
        // The hero's world position is HeroRoot's (0, -50) plus its own (-10, 90), that is (-10,
        // 40), the centre cell's place.
        GameObject hero = Make("Hero", Make("HeroRoot", canvas, 0, -50).transform, -10, 90);
        hero.tag = "Hero";
        hero.AddComponent<Image>();
        hero.AddComponent<SpriteAni>().changspr = new Sprite[4];
        // Four sprites named Hero0 to Hero3, so a change of sprite shows up in show and in the
        // tests.
        for (int i = 0; i < 4; i++) hero.GetComponent<SpriteAni>().changspr[i] = new Sprite { name = "Hero" + i };
        Make("Get", hero.transform).SetActive(false);

        GameObject bowen = Make("Bowen", canvas);
        bowen.AddComponent<Image>();
        bowen.AddComponent<Bowen>();
        Make("Ripple", bowen.transform).AddComponent<Image>();
        bowen.SetActive(false);

        GameObject hehua = Make("Hehua", canvas);
        hehua.tag = "Hehua";
        ProduceHehua produce = hehua.AddComponent<ProduceHehua>();
        produce.He = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            // The four templates hang under the canvas, not under Hehua, and start hidden.
            produce.He[i] = Make("He" + i, canvas);
            produce.He[i].AddComponent<Image>();
            produce.He[i].AddComponent<HehuaMove>();
            produce.He[i].SetActive(false);
        }

        // These references are set before this frame's Start pass runs.
        move.Herog = hero;
        move.GeziPanel = gezi;
        move.ScoreText = Make("Score", canvas).AddComponent<Text>();
        move.JinbiText = Make("Jinbi", canvas).AddComponent<Text>();
        move.Bowen = bowen;

        GameObject over = Make("Over", canvas);
        over.tag = "Over";
        GameObject gameOver = Make("GameOver", over.transform);
        GameOver script = gameOver.AddComponent<GameOver>();
        GameObject fuhuo = Make("Fuhuo", Make("Over1", gameOver.transform).transform);
        fuhuo.AddComponent<Button>().onClick.AddListener(() => script.Fuhuo(gameOver));
        Make("Daojishi", fuhuo.transform).AddComponent<Image>();
        GameObject over2 = Make("Over2", gameOver.transform);
        Make("Restart", over2.transform).AddComponent<Button>().onClick.AddListener(script.restart);
        over2.SetActive(false);
        script.TempText = Make("Temp", gameOver.transform).AddComponent<Text>();
        script.TopText = Make("Top", gameOver.transform).AddComponent<Text>();
        // While GameOver is hidden, Temp and Top stay out of Status, since Status lists only
        // active texts.
        gameOver.SetActive(false);
    }

    // Runs one typed command, then one frame (a wait as many as its seconds take), and answers.
    public static string Do(string line)
    {
        // Runs of spaces are dropped, so "key   left" still gives two words. A missing word throws
        // IndexOutOfRangeException, which is caught below.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string said = "";
        // One frame per command unless it is a wait: wait 0.4 gives 0.4 × 60 = 24 frames, and wait
        // 0 or a negative wait runs none.
        int frames = 1;
        try
        {
            // Input.keys is cleared at the end of each frame, so a key counts as down only for the
            // one frame this command runs.
            if (w[0] == "key") Input.keys.Add(w[1]);
            else if (w[0] == "wait") frames = (int)Math.Round(float.Parse(w[1], CultureInfo.InvariantCulture) * 60);
            else if (w[0] != "drag" && w[0] != "enter" && w[0] != "exit" && w[0] != "click" && w[0] != "show")
                return "commands: key left|right|up|down, drag NAME x1 y1 x2 y2, enter NAME, exit NAME, click NAME, wait SECONDS, show NAME, quit";
            else
            {
                // Find returns the first active object of that name in creation order; a hidden
                // object or an unknown name ends the command with no frame run.
                GameObject g = GameObject.Find(w[1]);
                if (g == null) return "no active object " + w[1];
                PointerEventData data = new PointerEventData { pointerEnter = g };
                if (w[0] == "show") said = Show(g) + "\n";
                if (w[0] == "click" && g.GetComponent<Button>() != null) g.GetComponent<Button>().onClick.Invoke();
                // Loops over copies of the component list, so a handler that adds or removes
                // components cannot break the loop.
                foreach (Component c in g.components.ToArray())
                {
                    if (w[0] == "enter" && c is IPointerEnterHandler enter) enter.OnPointerEnter(data);
                    if (w[0] == "exit" && c is IPointerExitHandler exit) exit.OnPointerExit(data);
                }
                if (w[0] == "drag")
                {
                    // A drag is one begin at (x1, y1), then a single OnDrag and OnEndDrag, both at
                    // (x2, y2); the screen points reach the game unchanged as world points.
                    data.position = new Vector2(Number(w[2]), Number(w[3]));
                    foreach (Component c in g.components.ToArray()) if (c is IBeginDragHandler begin) begin.OnBeginDrag(data);
                    data.position = new Vector2(Number(w[4]), Number(w[5]));
                    foreach (Component c in g.components.ToArray()) if (c is IDragHandler drag) drag.OnDrag(data);
                    foreach (Component c in g.components.ToArray()) if (c is IEndDragHandler end) end.OnEndDrag(data);
                }
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
            // A missing word or a number that will not parse lands here, and no frame runs; other
            // exceptions from game code are not caught.
            return "not understood: " + line;
        }
        // The frames run after the command, so the answer shows their effect.
        for (int i = 0; i < frames; i++) Application.Frame();
        return said + Status();
    }

    /// <summary>
    /// Invariant culture keeps 0.5 meaning one half in any locale.
    /// </summary>
    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    static string Status()
    {
        // Lists active objects with a Text in creation order: Score before Jinbi in level 1, and
        // Temp and Top only while GameOver is shown.
        string s = "level " + Application.loadedLevel;
        foreach (GameObject g in GameObject.all)
            if (g.activeInHierarchy && g.GetComponent<Text>() != null) s += "\n" + g.name + ": " + g.GetComponent<Text>().text;
        return s;
    }

    static string Show(GameObject g)
    {
        Transform parent = g.transform.parent;
        // Prints activeSelf; the object is always active in the hierarchy here, because Do only
        // shows what Find found.
        string s = g.name + (parent == null ? "" : " in " + parent.gameObject.name) + ": active " + g.activeSelf +
            ", at " + g.transform.localPosition + ", scale " + g.transform.localScale;
        Image image = g.GetComponent<Image>();
        if (g.GetComponent<Text>() != null) s += ", text " + g.GetComponent<Text>().text;
        if (image != null)
            s += ", colour " + image.color + ", alpha " + image.alpha + ", fill " + image.fillAmount + ", sprite " + (image.sprite == null ? "none" : image.sprite.name);
        return s;
    }
}
