/*
 * Plays the phone: one typed command at a time (wait, tap, slide, type, touch, release, show),
 * as a finger and an eye on the screen would. Each command is echoed, followed by the Debug lines
 * it caused, collapsed as the Unity console's Collapse does.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public static class Phone
{
    /// <summary>A new start: the scenes registered, saved values from prefsFile, Loading loaded and its first frame drawn.</summary>
    public static void Start(string prefsFile)
    {
        PlayerPrefs.FilePath = prefsFile;
        Scenes.Register();
        Engine.Reset();
        Engine.LoadFirstScene("Loading");
        Engine.Frame();
    }

    public static List<string> Do(string line)
    {
        int logStart = Engine.Log.Count;
        List<string> output = new List<string> { "> " + line };
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string name = words.Length > 1 ? words[1] : "";
        try
        {
            switch (words.Length == 0 ? "" : words[0])
            {
                case "wait":
                    Engine.Run(Number(name));
                    break;
                case "tap":
                    Find<Button>(name, words.Length > 2 ? int.Parse(words[2]) : 1).onClick.Invoke();
                    break;
                case "slide":
                    Find<Slider>(name, 1).value = Number(words[2]);
                    break;
                case "type":
                    GameObject field = Find<Transform>(name, 1).gameObject;
                    field.GetComponentInChildren<InputField>().text = line.Substring(line.IndexOf(name, StringComparison.Ordinal) + name.Length).Trim();
                    break;
                case "touch":
                    Engine.Touch(Number(name), Number(words[2]));
                    break;
                case "release":
                    Engine.Release();
                    break;
                case "show":
                    output.AddRange(Show());
                    break;
                default:
                    output.Add("unknown command (wait S, tap NAME [N], slide NAME VALUE, type NAME TEXT, touch X Y, release, show)");
                    break;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is InvalidOperationException)
        {
            output.Add(e.Message);
        }
        output.AddRange(Collapse(Engine.Log.GetRange(logStart, Engine.Log.Count - logStart)));
        return output;
    }

    static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

    // The component on the Nth active object of that name.
    static T Find<T>(string name, int nth) where T : Component
    {
        foreach (GameObject go in Engine.AllObjects())
            if (go.name == name && go.activeInHierarchy && go.GetComponent<T>() != null && --nth == 0) return go.GetComponent<T>();
        throw new InvalidOperationException("no active " + typeof(T).Name + " named " + name);
    }

    /// <summary>The screen as text: what each active object draws, in hierarchy order, and where a sprite is.</summary>
    static List<string> Show()
    {
        List<string> lines = new List<string> { "Scenes: " + string.Join(", ", Engine.LoadedSceneNames()) + " (active: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + ")" };
        foreach (GameObject go in Engine.AllObjects())
        {
            if (!go.activeInHierarchy) continue;
            string at = go.name + ": ";
            foreach (Component c in go.GetComponents<Component>())
            {
                if (c is Text text && text.enabled) lines.Add(at + "\"" + text.text + "\"");
                else if (c is Image image && image.enabled && image.sprite != null)
                    lines.Add(at + "[" + image.sprite.name + "]" + (image.fillAmount < 1 ? " fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) : ""));
                else if (c is SpriteRenderer sprite && sprite.enabled && sprite.sprite != null) lines.Add(go.name + OnScreen(go.transform.position) + ": [" + sprite.sprite.name + "]");
                else if (c is AudioSource audio && audio.isPlaying && audio.clip != null)
                    lines.Add(at + "plays " + audio.clip.name + (AudioListener.pause ? " (paused)" : ""));
            }
        }
        return lines;
    }

    // " at X,Y": the screen pixel of a world point, as touch takes it (the main camera's inverse).
    static string OnScreen(Vector3 position)
    {
        Camera camera = Camera.main;
        if (camera == null) return "";
        float pixelsPerUnit = Screen.height / (2f * camera.orthographicSize);
        Vector3 centre = camera.transform.position;
        return " at " + (int)Math.Round(Screen.width / 2f + (position.x - centre.x) * pixelsPerUnit) + "," + (int)Math.Round(Screen.height / 2f + (position.y - centre.y) * pixelsPerUnit);
    }

    /// <summary>Each distinct line once, in first-seen order, with (xN) when it came N times.</summary>
    public static List<string> Collapse(List<string> log)
    {
        List<string> order = new List<string>();
        Dictionary<string, int> counts = new Dictionary<string, int>();
        foreach (string entry in log)
        {
            if (!counts.ContainsKey(entry)) order.Add(entry);
            counts[entry] = counts.TryGetValue(entry, out int n) ? n + 1 : 1;
        }
        return order.ConvertAll(entry => counts[entry] > 1 ? entry + " (x" + counts[entry] + ")" : entry);
    }
}
