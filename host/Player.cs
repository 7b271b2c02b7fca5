// The start of the game: plays the part of the Unity player. It builds the scenes (Scenes.cs), runs
// frames of 1/30 s and reads one command a line from standard input (see README.md).
using System;
using System.Globalization;
using System.Reflection.Emit;
using UnityEngine;
using UnityEngine.UI;

public static class Player
{
    public static void Main()
    {
        Boot();
        string line;
        while ((line = Console.ReadLine()) != null && Command(line))
        {
        }
        Quit();
    }

    /// <summary>A new start of the app: the game's static state as a fresh process has it, then the loading scene.</summary>
    public static void Boot()
    {
        Engine.Reset();
        foreach (Type type in typeof(GameManage).Assembly.GetTypes())
        {
            if (type.TypeInitializer == null || type.IsGenericTypeDefinition) continue;
            // Reflection runs a static constructor only once; emitted IL runs it again, as a new process would.
            DynamicMethod rerun = new DynamicMethod("rerun", null, Type.EmptyTypes, type.Module, true);
            ILGenerator il = rerun.GetILGenerator();
            il.Emit(OpCodes.Call, type.TypeInitializer);
            il.Emit(OpCodes.Ret);
            ((Action)rerun.CreateDelegate(typeof(Action)))();
        }
        Engine.scenes[0] = Scenes.Logo;
        Engine.scenes[1] = Scenes.Game;
        Engine.LoadScene(0);
    }

    /// <summary>The phone leaves the game and the app ends.</summary>
    public static void Quit()
    {
        Engine.Pause(true);
    }

    /// <summary>Runs one command; false when it was quit.</summary>
    public static bool Command(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        switch (words[0])
        {
            case "tap":
                Tap(line.Trim().Substring(3).Trim());
                break;
            case "down":
                Engine.Press(Number(words[1]), Number(words[2]));
                Engine.Step();
                break;
            case "swipe":
                Engine.Drag(Number(words[1]));
                Engine.Step();
                break;
            case "up":
                Engine.Release();
                Engine.Step();
                break;
            case "wait":
                Engine.Run(Number(words[1]));
                break;
            case "background":
                Engine.Pause(true);
                long left = long.Parse(PlayerPrefs.GetString("OffLineTime", DateTime.Now.Ticks.ToString()));
                PlayerPrefs.SetString("OffLineTime", (left - (long)(Number(words[1]) * TimeSpan.TicksPerMinute)).ToString());
                Engine.Pause(false);
                Engine.Step();
                break;
            case "show":
                foreach (GameObject go in Engine.AllObjects())
                {
                    Text text = go.GetComponent<Text>();
                    if (text != null && text.enabled && text.text.Length > 0 && text.color.a > 0 && Visible(go.transform))
                        Engine.Log((go.name == "Text" ? go.transform.parent.name + "/" : "") + go.name + ": " + text.text.Replace("\n", " "));
                    // A picture that is not a button's, such as the unlocked gem or a switch, by its sprite's name.
                    Image image = go.GetComponent<Image>();
                    if (image != null && image.sprite != null && go.GetComponent<Button>() == null && Visible(go.transform))
                        Engine.Log(go.name + ": [" + image.sprite.name + "]");
                }
                break;
            case "quit":
                return false;
            default:
                Engine.Log("[host] unknown command: " + line);
                break;
        }
        return true;
    }

    static void Tap(string name)
    {
        foreach (GameObject go in Engine.AllObjects())
        {
            Button button = go.GetComponent<Button>();
            if (button != null && go.name == name && Engine.Tap(button))
            {
                Engine.Step();
                return;
            }
        }
        Engine.Log("[host] no button to tap: " + name);
    }

    /// <summary>Shrunk to nothing, or slid above the top edge it is anchored to, counts as not shown.</summary>
    static bool Visible(RectTransform t)
    {
        return t == null || (t.localScale.x != 0 && t.localScale.y != 0 && !(t.anchorMin.y == 1 && t.anchoredPosition.y > 0) && Visible((RectTransform)t.parent));
    }

    static float Number(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }
}
