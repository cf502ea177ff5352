// The typed commands that play the game: each is echoed, carried out, and followed by one frame.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Commands
{
    /// <summary>Where the example saves PlayerPrefs, so that a second run starts with the first run's progress.</summary>
    public const string PrefsFile = "playerprefs.txt";

    public static void Run(string line)
    {
        Console.WriteLine("> " + line);
        string[] words = line.Trim().Split(' ', 2);
        string rest = words.Length > 1 ? words[1].Trim() : "";
        try
        {
            switch (words[0])
            {
                case "press": Press(rest); break;
                case "send": Send(rest.Split(' ', 3)); break;
                case "key": Host.PressKey(Enum.Parse<KeyCode>(rest)); break;
                case "wait": Host.Run(float.Parse(rest, CultureInfo.InvariantCulture)); break;
                case "pause": Host.Pause(true); break;
                case "resume": Host.Pause(false); break;
                case "show": Show(); break;
                case "prefs": Console.Write(File.Exists(PrefsFile) ? File.ReadAllText(PrefsFile) : ""); break;
                default: Console.WriteLine("Unknown command: " + words[0]); break;
            }
        }
        catch (Exception e)
        {
            Debug.Log("Exception: " + e);
        }
        Host.Frame();
    }

    /// <summary>Clicks the active, interactable Button of that name.</summary>
    static void Press(string name)
    {
        Button button = Host.Objects.Where(g => g.name == name && g.activeInHierarchy)
            .Select(g => g.GetComponent<Button>()).FirstOrDefault(b => b != null && b.interactable);
        if (button == null) Debug.Log("No button named " + name + " can be pressed");
        else button.onClick.Invoke();
    }

    /// <summary>SendMessage to an active object; the argument is a number, the name of an object (hidden ones too), or text.</summary>
    static void Send(string[] parts)
    {
        GameObject target = GameObject.Find(parts[0]);
        if (target == null)
        {
            Debug.Log("No active object named " + parts[0]);
            return;
        }
        object arg = null;
        if (parts.Length > 2)
        {
            string text = parts[2];
            arg = int.TryParse(text, out int whole) ? whole
                : float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float number) ? number
                : (object)Host.Objects.FirstOrDefault(g => g.name == text) ?? text;
        }
        target.SendMessage(parts[1], arg);
    }

    /// <summary>The screen: active objects as a tree with texts and buttons, the music playing, and the camera.</summary>
    static void Show()
    {
        foreach (GameObject root in Host.Objects.Where(g => g.transform.parent == null && g.activeSelf)) Show(root.transform, "");
        foreach (AudioSource source in Host.Objects.Select(g => g.GetComponent<AudioSource>()).Where(s => s != null && s.isPlaying))
            Console.WriteLine("Music: " + source.clip.name);
        Camera camera = Camera.main;
        if (camera != null) Console.WriteLine("Camera at " + camera.transform.position + ", field of view " + camera.fieldOfView.ToString("F1"));
    }

    static void Show(Transform t, string indent)
    {
        Text text = t.GetComponent<Text>();
        Button button = t.GetComponent<Button>();
        Console.WriteLine(indent + t.name + (text != null ? ": \"" + text.text + "\"" : "")
            + (button != null ? (button.interactable ? " [button]" : " [button, disabled]") : ""));
        for (int i = 0; i < t.childCount; i++)
            if (t.GetChild(i).gameObject.activeSelf) Show(t.GetChild(i), indent + "  ");
    }
}
