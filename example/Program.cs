// The host's part: loads the scene, runs the player loop, turns each command line into what the
// player does (a press, a drag, a click) and prints what the screen shows.
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    public const string Commands = "commands: endless, level, back, restart, pick 0|1|2, aim, claim, ad 0|1|2, card N, pull X Y, release, wait S";

    /// <summary>Whether frames keep to the clock; off, they run as fast as they can.</summary>
    public static bool realTime;

    public static void Main()
    {
        var scene = Scene.Load(Path.Combine(AppContext.BaseDirectory, "Data"));
        realTime = true;
        Run(1);
        Console.Write(Screen(scene));
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "") continue;
            Console.WriteLine("> " + line.Trim());
            if (Do(scene, line)) Console.Write(Screen(scene));
            else Console.WriteLine("unknown command or argument: " + line.Trim() + "\n" + Commands);
        }
    }

    public static void Run(int frames)
    {
        var clock = Stopwatch.StartNew();
        for (int i = 1; i <= frames; i++)
        {
            Engine.Frame();
            int ahead = (int)(i * Time.fixedDeltaTime * 1000 - clock.ElapsedMilliseconds);
            if (realTime && ahead > 0) Thread.Sleep(ahead);
        }
    }

    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static void Click(Button button) => button.OnPointerClick(new PointerEventData(EventSystem.current));

    /// <summary>Does one command and runs one frame after it; false for an unknown command.</summary>
    public static bool Do(Scene scene, string line)
    {
        var a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (a[0])
            {
                case "endless": scene.gm.Gk_goto(1); break;
                case "level": scene.gm.Gk_goto(2); break;
                case "back": scene.gm.Gk_outto(); break;
                case "restart": scene.gm.GameStart(); break;
                case "pick": Click(scene.um.btn[int.Parse(a[1])]); break;
                case "aim": Click(scene.um.btn[3]); break;
                case "claim": scene.qiandao.Show(); break;
                case "ad": scene.ads.ShowRewardedVideo(int.Parse(a[1])); break;
                case "card": Click(Cards(scene)[int.Parse(a[1]) - 1].GetComponent<Button>()); break;
                case "pull":
                    Input.mousePosition = scene.cam.WorldToScreenPoint(scene.ts.transform.position);
                    Input.mouseHeld = true;
                    Run(1);
                    Input.mousePosition = scene.cam.WorldToScreenPoint(new Vector3(Number(a[1]), Number(a[2])));
                    break;
                case "release": Input.mouseHeld = false; break;
                case "wait": Run((int)Math.Round(Number(a[1]) / Time.fixedDeltaTime) - 1); break;
                default: return false;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is ArgumentOutOfRangeException || e is FormatException)
        {
            return false;
        }
        Run(1);
        return true;
    }

    /// <summary>The T of each child of holder that is shown.</summary>
    public static T[] Shown<T>(Transform holder) => Enumerable.Range(0, holder.childCount).Select(holder.GetChild)
        .Where(t => t.gameObject.activeInHierarchy).Select(t => t.GetComponent<T>()).ToArray();

    static Reward[] Cards(Scene scene) => Shown<Reward>(scene.gm.Rewardcos);

    static bool At(GameObject panel, Transform place) => Vector3.Distance(panel.transform.position, place.position) < 0.01f;

    static string Pieces(Transform holder, GameObject except) => string.Join("  ", Shown<Item>(holder)
        .Where(p => p.gameObject != except).Select(p => p.ID + "@" + p.transform.position));

    public static string Screen(Scene scene)
    {
        var um = scene.um;
        var gm = scene.gm;
        var o = new StringBuilder();
        string panel = At(um.CombatUI, um.middlepos) ? "combat" : At(um.MiddleUI, um.middlepos) ? "menu" : "sliding";
        bool glow = um.jinbi_anim.bools.TryGetValue("Jihuo", out var on) && on;
        o.AppendLine($"[{panel}] hp {um.hptxt.text}  {um.integraltxt.text}  best {um.integral_max}  coins {um.moneytxt.text}{(glow ? " (daily coins ready)" : "")}");
        if (scene.message.gameObject.activeSelf) o.AppendLine("message: " + scene.message.text.text);
        if (At(um.Xiaoxiobj, um.middlepos))
        {
            o.AppendLine($"end panel: score {um.integral_txt.text}  best {um.integralmax_txt.text}{(um.jilu.activeSelf ? "  new record!" : "")}");
        }
        var line = scene.ts.GetComponent<LineRenderer>();
        o.AppendLine("sling: piece " + (gm.item ? gm.item.GetComponent<Item>().ID.ToString() : "-")
            + "  next " + string.Join(" ", scene.ts.imglist.Select(i => i.sprite ? i.sprite.name : "-"))
            + (line.enabled ? "  aim line " + line.GetPosition(0) + " -> " + line.GetPosition(1) : ""));
        o.AppendLine("enemies: " + Pieces(gm.Itemcos_enmy, null));
        o.AppendLine("flying: " + Pieces(scene.ts.itemcos, gm.item));
        if (gm.gk_id == 2) o.AppendLine($"layer {gm.gklayer}, enemies still to come {gm.enemynum}");
        foreach (var (card, i) in Cards(scene).Select((c, i) => (c, i)))
        {
            o.AppendLine($"card {i + 1}: {card.nametxt.text} - {card.basetxt.text} (cost {card.moneytxt.text}, max {card.numtxt.text})");
        }
        if (scene.qiandao.gameObject.activeSelf) o.AppendLine("daily panel: +5 coins");
        if (um.ComboTxt.text != "") o.AppendLine("combo " + um.ComboTxt.text + (um.Combo_anim.triggers.Count > 0 ? "!" : ""));
        um.Combo_anim.triggers.Clear();
        if (AudioSource.started.Count > 0) o.AppendLine("sounds: " + string.Join(", ", AudioSource.started));
        AudioSource.started.Clear();
        return o.ToString();
    }
}
