using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part for the game: loads the scenes, runs the frame loop, turns typed commands
/// into taps, contacts, clicks and toggles, and prints what changed on screen after each frame.
/// </summary>
public class Host
{
    readonly TextWriter output;
    Dictionary<GameObject, string> screen = new Dictionary<GameObject, string>();

    public Host(TextWriter output)
    {
        this.output = output;
        Engine.Output = line => Print(line);
    }

    public const string Usage = "commands: wait S | throw hit|miss|boss|bossknife | click NAME [N] | toggle NAME | video yes|no | quit";

    void Print(string line) { output.WriteLine(Engine.RealTime.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(7) + "  " + line); }

    /// <summary>Starts the game from its splash screen.</summary>
    public void Start()
    {
        Scenes.Register();
        Engine.LoadScene("Splash");
        Scenes.Layout();
        ShowChanges();
    }

    /// <summary>Runs one command; false when the application has quit.</summary>
    public bool Execute(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        switch (words[0])
        {
            case "wait" when words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
                for (int i = 0; i < Math.Round(seconds / Engine.FrameTime); i++) Frame();
                break;
            case "throw" when words.Length == 2 && new[] { "hit", "miss", "boss", "bossknife" }.Contains(words[1]):
                Throw(words[1]);
                break;
            case "click" when words.Length >= 2:
                int n = words.Length > 2 && int.TryParse(words[2], out int index) ? index : 1;
                Click(words[1], n);
                break;
            case "toggle" when words.Length == 2:
                Toggle toggle = Find<Toggle>(words[1], 1);
                if (toggle == null) Print("no active toggle " + words[1]);
                else Engine.Guard(() => toggle.isOn = !toggle.isOn);
                Frame();
                break;
            case "video" when words.Length == 2 && (words[1] == "yes" || words[1] == "no"):
                CustomAdsManager.rewardedVideoReady = words[1] == "yes";
                break;
            case "quit":
                Quit();
                return false;
            default:
                Print(Usage);
                break;
        }
        return true;
    }

    /// <summary>The application quits: the scripts hear OnApplicationQuit.</summary>
    public void Quit()
    {
        Engine.Quit();
        Print("quit");
    }

    public void Frame()
    {
        Engine.Step();
        Scenes.Layout();
        ShowChanges();
    }

    static T Find<T>(string name, int n) where T : Component
        => Engine.Objects.Where(o => o.name == name && o.activeInHierarchy).Select(o => o.GetComponent<T>()).Where(c => c != null).Skip(n - 1).FirstOrDefault();

    void Click(string name, int n)
    {
        Button button = Find<Button>(name, n);
        if (button == null) Print("no active button " + name + (n > 1 ? " " + n : ""));
        else if (!button.interactable) Print(name + " is not interactable");
        else Engine.Guard(button.onClick.Invoke);
        Frame();
    }

    /// <summary>
    /// A tap for one frame; where the knife left, what its flight touched: the next whole ball and
    /// then the boundary, the boundary, the boss ball, or a knife stuck in the boss and then, as the
    /// bounced knife falls, the boundary. A tap while the knife cannot fire touches nothing.
    /// </summary>
    void Throw(string what)
    {
        Knife knife = Engine.Objects.Select(o => o.GetComponent<Knife>()).FirstOrDefault(k => k != null && k.gameObject.activeInHierarchy);
        if (knife == null) { Print("no knife"); return; }
        bool couldFire = knife.canFire;
        Engine.Tap();
        Frame();
        if (!couldFire || knife.GetComponent<Rigidbody2D>().velocity == Vector2.zero)
        {
            Print("(the knife did not leave)");
            return;
        }
        GameObject boundary = GameObject.FindGameObjectWithTag(GlobalStringsContainer.OUTERBOUNDARY);
        BossBall boss = Engine.Objects.Select(o => o.GetComponent<BossBall>())
            .FirstOrDefault(b => b != null && b.gameObject.activeInHierarchy && b.GetComponent<CircleCollider2D>().enabled);
        switch (what)
        {
            case "hit":
                SimpleBall ball = Engine.Objects.Select(o => o.GetComponent<SimpleBall>())
                    .FirstOrDefault(b => b != null && b.gameObject.activeInHierarchy && b.GetComponent<CircleCollider2D>().enabled);
                if (ball != null) Touch(knife.gameObject, ball.gameObject, false);
                else Print("(no whole ball in the way)");
                Touch(knife.gameObject, boundary, false);
                break;
            case "boss" when boss != null:
                Touch(knife.gameObject, boss.gameObject, true);
                break;
            case "bossknife" when boss != null && boss.transform.Cast<Transform>().Any(c => c.gameObject.tag == GlobalStringsContainer.BOSSKNIFE):
                Touch(knife.gameObject, boss.transform.Cast<Transform>().First(c => c.gameObject.tag == GlobalStringsContainer.BOSSKNIFE).gameObject, true);
                // The bounced knife falls out through the boundary.
                Touch(knife.gameObject, boundary, false);
                break;
            default:
                if (what != "miss") Print("(nothing of that in the way: the knife flies out)");
                Touch(knife.gameObject, boundary, false);
                break;
        }
        Frame();
    }

    /// <summary>Both objects hear the trigger or the collision, as the physics engine would tell them.</summary>
    static void Touch(GameObject knife, GameObject other, bool collision)
    {
        if (collision)
        {
            Vector2 point = other.transform.position;
            Engine.SendMessage(knife, "OnCollisionEnter2D", new Collision2D(other, point));
            Engine.SendMessage(other, "OnCollisionEnter2D", new Collision2D(knife, point));
        }
        else
        {
            Engine.SendMessage(knife, "OnTriggerEnter2D", other.GetComponent<Collider2D>());
            Engine.SendMessage(other, "OnTriggerEnter2D", knife.GetComponent<Collider2D>());
        }
    }

    // ---- what is on screen ----

    /// <summary>What the player sees of an object, or null when it is not on screen.</summary>
    static string Describe(GameObject go)
    {
        if (!go.activeInHierarchy) return null;
        Vector3 p = go.transform.position;
        if (Math.Abs(p.x) > Scenes.ScreenHalfWidth || Math.Abs(p.y) > Scenes.ScreenHalfHeight) return null;
        Slider slider = go.GetComponent<Slider>();
        if (slider != null) return slider.value + " / " + slider.maxValue;
        Text text = go.GetComponent<Text>();
        if (text != null) return text.enabled ? "\"" + text.text.Replace("\n", " ") + "\"" : null;
        Image image = go.GetComponent<Image>();
        if (image != null) return image.enabled ? SpriteName(image.sprite) + " " + image.color : null;
        SpriteRenderer renderer = go.GetComponent<SpriteRenderer>();
        if (renderer != null) return renderer.enabled ? SpriteName(renderer.sprite) + " " + renderer.color : null;
        return null;
    }

    static string SpriteName(Sprite sprite) => sprite != null ? sprite.name : "(no sprite)";

    /// <summary>Prints the objects shown, hidden or changed since the last frame.</summary>
    public void ShowChanges()
    {
        var now = new Dictionary<GameObject, string>();
        foreach (GameObject go in Engine.Objects)
        {
            string state = Describe(go);
            if (state != null) now[go] = state;
        }
        foreach (var pair in screen)
            if (!now.ContainsKey(pair.Key)) Print("hidden: " + pair.Key.name);
        foreach (var pair in now)
        {
            if (!screen.TryGetValue(pair.Key, out string before)) Print("shown: " + pair.Key.name + " " + pair.Value);
            else if (before != pair.Value) Print("changed: " + pair.Key.name + " " + pair.Value);
        }
        screen = now;
    }
}
