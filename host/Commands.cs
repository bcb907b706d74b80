// The host's typed commands (design.md, "Typed commands"): click, drag, press, wait, look, quit.
// After each command the game runs one second of frames; popups, banners and sound effects that come
// and go in that time are noted, and the next full look lists them as "seen".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class Commands
{
    readonly TextWriter output;
    readonly List<string> seen = new List<string>();
    readonly HashSet<PopupTMPCtrl> seenPopups = new HashSet<PopupTMPCtrl>();
    readonly Dictionary<MsgPnlCtrl, string> shownBanners = new Dictionary<MsgPnlCtrl, string>();
    readonly Dictionary<AudioSource, float> heardSounds = new Dictionary<AudioSource, float>();

    public Commands(TextWriter output) { this.output = output; }

    /// <summary>Runs one command line; false once the program should end (quit or Application.Quit).</summary>
    public bool Execute(string line)
    {
        string[] a = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0) return true;
        output.WriteLine("> " + string.Join(" ", a));
        string error = null;
        switch (a[0]) {
            case "quit": return false;
            case "look":
                if (TryLook(a.Length > 1 ? a[1] : null, out string text)) output.Write(text);
                else error = text;
                break;
            case "wait":
                error = Number(a, 1, out float s);
                if (error == null) Frames(s);
                break;
            case "click": error = Pointer(a, 2, g => PointerInput.Click(g[0])); break;
            case "drag": error = Pointer(a, 3, g => PointerInput.Drag(g[0], g[1])); break;
            case "press":
                error = Number(a, 2, out float held) ?? Pointer(a, 2, g => {
                    if (!PointerInput.Down(g[0])) return false;
                    Frames(held);
                    PointerInput.Up(g[0]);
                    return true;
                });
                break;
            default: error = "unknown command (click NAME, drag FROM TO, press NAME SECONDS, wait SECONDS, look [NAME], quit)"; break;
        }
        if (error != null) output.WriteLine("  " + error);
        else Frames(1f);
        return !Application.isQuitRequested;
    }

    /// <summary>Runs game frames for the given seconds of game time, noting popups and banners shown.</summary>
    public void Frames(float seconds)
    {
        float end = Time.time + seconds - 0.0001f;
        while (Time.time < end && !Application.isQuitRequested) {
            FrameLoop.Step();
            Note();
        }
    }

    string Number(string[] a, int i, out float value)
    {
        value = 0;
        if (a.Length > i && float.TryParse(a[i], NumberStyles.Float, CultureInfo.InvariantCulture, out value) && value >= 0) return null;
        return "needs a number of seconds";
    }

    string Pointer(string[] a, int count, Func<GameObject[], bool> send)
    {
        if (a.Length < count) return "needs " + (count - 1) + " object name(s)";
        var targets = new GameObject[count - 1];
        for (int i = 1; i < count; i++) {
            targets[i - 1] = Find(a[i], out string error);
            if (targets[i - 1] == null) return error;
        }
        return send(targets) ? null : "'" + a[1] + "' takes no pointer event";
    }

    /// <summary>The object named by a path ("Canvas/Dngn/Tiles/Tile12", or its tail) or a unique name;
    /// of several, the one shown. Null with the reason when none or several fit.</summary>
    public static GameObject Find(string name, out string error)
    {
        List<GameObject> all = FindAll(name);
        List<GameObject> shown = all.Where(g => g.activeInHierarchy).ToList();
        error = null;
        if (shown.Count == 1) return shown[0];
        if (shown.Count == 0 && all.Count == 1) return all[0];
        error = all.Count == 0 ? "no object '" + name + "'" : "'" + name + "' names " + all.Count + " objects; give a path";
        return null;
    }

    public static List<GameObject> FindAll(string name)
    {
        return FrameLoop.AllGameObjects.Where(g => g != null && !g.name.StartsWith("[") &&
            (name.Contains('/') ? (Path(g) == name || Path(g).EndsWith("/" + name)) : g.name == name)).ToList();
    }

    public static string Path(GameObject go)
    {
        string path = go.name;
        for (Transform t = go.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
        return path;
    }

    /// <summary>What the screen shows under the named object (default: the canvas, the playing audio and
    /// what was seen since the last full look), one line per widget.</summary>
    public string Look(string name = null)
    {
        TryLook(name, out string text);
        return text;
    }

    bool TryLook(string name, out string text)
    {
        var sb = new StringBuilder();
        GameObject root = Find(name ?? "Canvas", out text);
        if (root == null) return false;
        text = "'" + (name ?? "Canvas") + "' is not shown";
        if (!root.activeInHierarchy) return false;
        for (Transform t = root.transform; t != null; t = t.parent) if (Faded(t.gameObject)) return false;
        var lines = new List<KeyValuePair<GameObject, List<string>>>();
        Walk(root.transform, null, lines);
        foreach (var l in lines.Where(l => l.Value.Count > 0)) sb.AppendLine("  " + l.Key.name + ": " + string.Join(" ", l.Value));
        if (sb.Length == 0) sb.AppendLine("  (nothing shown)");
        if (name == null) {
            foreach (GameObject go in FrameLoop.AllGameObjects) {
                AudioSource src = go.GetComponent<AudioSource>();
                if (src != null && src.isPlaying) sb.AppendLine("  audio " + go.name + ": " + (src.clip != null ? src.clip.name : src.oneShotClip.name));
            }
            for (int i = 0, n; i < seen.Count; i += n) {
                for (n = 1; i + n < seen.Count && seen[i + n] == seen[i]; n++) { }
                sb.AppendLine("  seen " + seen[i] + (n > 1 ? " x" + n : ""));
            }
            seen.Clear();
        }
        text = sb.ToString();
        return true;
    }

    static bool Faded(GameObject go)
    {
        CanvasGroup cg = go.GetComponent<CanvasGroup>();
        return cg != null && cg.alpha < 0.01f;
    }

    // Depth first; a widget (a game component, a Button/Toggle/Slider or a buy button) gathers its
    // children's content on its own line; an actor image does so only outside another widget.
    void Walk(Transform t, GameObject widget, List<KeyValuePair<GameObject, List<string>>> lines)
    {
        GameObject go = t.gameObject;
        if (!go.activeSelf || go.name.StartsWith("[") || Faded(go)) return;
        if (IsWidget(go) || (widget == null && go.GetComponent<ActorImgCtrl>() != null)) {
            widget = go;
            lines.Add(new KeyValuePair<GameObject, List<string>>(go, new List<string>()));
        }
        List<string> parts = Parts(go, widget != null && widget != go && go.name != "Text" ? go.name + "=" : "");
        if (parts.Count > 0) {
            if (widget == null) lines.Add(new KeyValuePair<GameObject, List<string>>(go, parts));
            else lines.Last(l => l.Key == widget).Value.AddRange(parts);
        }
        foreach (Transform child in t) Walk(child, widget, lines);
    }

    static bool IsWidget(GameObject go)
    {
        return go.GetComponents<Component>().Any(c => c is Selectable || c is IAPButton ||
            (c is MonoBehaviour && c.GetType().Assembly == typeof(GameMgr).Assembly && !(c is ActorImgCtrl)));
    }

    static List<string> Parts(GameObject go, string prefix)
    {
        var parts = new List<string>();
        Text text = go.GetComponent<Text>();
        TMP_Text tmp = go.GetComponent<TMP_Text>();
        string shown = Visible(text) ? Clean(text.text) : Visible(tmp) ? Clean(tmp.text) : "";
        if (shown != "") parts.Add(prefix + "\"" + shown + "\"");
        Image img = go.GetComponent<Image>();
        if (Visible(img) && (img.sprite != null || img.color != Color.white)) parts.Add("[" + string.Join(" ", new[] { img.sprite?.name, Tint(img.color) }.Where(x => x != null)) + "]");
        SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
        if (sr != null && sr.enabled && sr.sprite != null) parts.Add("[" + sr.sprite.name + "]");
        Toggle toggle = go.GetComponent<Toggle>();
        if (toggle != null) parts.Add(toggle.isOn ? "(on)" : "(off)");
        Slider slider = go.GetComponent<Slider>();
        if (slider != null) parts.Add(prefix + slider.value.ToString("0.##", CultureInfo.InvariantCulture) + "/" + slider.maxValue.ToString("0.##", CultureInfo.InvariantCulture));
        return parts;
    }

    /// <summary>A tint other than white (a locked hero's black, the dying red, a drop target's green).</summary>
    static string Tint(Color c)
    {
        if (c == Color.white) return null;
        foreach (var named in new[] { ("black", Color.black), ("red", Color.red), ("green", Color.green) })
            if (c == named.Item2) return named.Item1;
        return "rgba(" + string.Join(",", new[] { c.r, c.g, c.b, c.a }.Select(x => x.ToString("0.##", CultureInfo.InvariantCulture))) + ")";
    }

    static bool Visible(Graphic g) => g != null && g.enabled && g.color.a > 0.01f;

    /// <summary>Rich text as read: inline sprites as the asset they show, other tags dropped, lines joined by " / ".</summary>
    static string Clean(string s)
    {
        s = Regex.Replace(s, "<sprite=(\\d+)>", "[asset$1]");
        s = Regex.Replace(s, "</?indent[^>]*>", "  ");
        s = Regex.Replace(s, "<[^>]*>", "");
        return string.Join(" / ", s.Replace("\r", "").Split('\n').Select(x => x.Trim()).Where(x => x != ""));
    }

    // Popups live a second, banners a little longer and sound effects half a second, so each frame notes the new ones.
    void Note()
    {
        EntityMgr entity = SingletonMonoBehaviour<EntityMgr>.Instance;
        ViewMgr view = SingletonMonoBehaviour<ViewMgr>.Instance;
        AudioMgr audio = SingletonMonoBehaviour<AudioMgr>.Instance;
        if (entity == null || view == null || audio == null) return;
        foreach (Transform t in audio.transform) {
            AudioSource src = t.GetComponent<AudioSource>();
            if (src == null || src.oneShotClip == null || (heardSounds.TryGetValue(src, out float at) && at == src.oneShotTime)) continue;
            heardSounds[src] = src.oneShotTime;
            seen.Add("sound: " + src.oneShotClip.name);
        }
        foreach (Transform t in entity.Popups) {
            PopupTMPCtrl p = t.GetComponent<PopupTMPCtrl>();
            if (p != null && t.gameObject.activeInHierarchy && seenPopups.Add(p)) seen.Add("popup: \"" + Clean(p.thisTMP.text) + "\"");
        }
        foreach (MsgPnlCtrl m in new[] { view.floorMsgPnl, view.alartMsgPnl, view.comboMsgPnl }) {
            if (!m.gameObject.activeInHierarchy) { shownBanners.Remove(m); continue; }
            if (shownBanners.TryGetValue(m, out string last) && last == m.thisTMP.text) continue;
            shownBanners[m] = m.thisTMP.text;
            seen.Add(m.name + ": \"" + Clean(m.thisTMP.text) + "\"");
        }
    }
}
