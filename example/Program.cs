// The host: plays Unity's part for the game in a console. It creates the first scene (an object
// carrying GameSystem), runs the player loop and lets a person drive the game by typed lines.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Program
{
    const float FrameTime = 1f / 30f;

    /// <summary>
    /// Sets the save folder, starts a local server unless GAME_SERVER_URL is set, creates the first
    /// object, then steps frames until the game reports it has started. The limit is 120 seconds of
    /// game time, not wall-clock time: each pass adds FrameTime (1/30 s), so there are at most 3600
    /// frames, with a 1 ms sleep between them. If start-up does not finish, the stage it reached is
    /// printed and the command loop still runs.
    /// </summary>
    public static int Main(string[] args)
    {
        Console.WriteLine("Starting... (commands: print, tap <object>, type <object> <text>, wait <seconds>, quit)");
        // GAME_DATA_PATH wins; otherwise SaveData under the current directory, which also holds
        // the server's store unless GAME_SERVER_STORE is set.
        string data = Environment.GetEnvironmentVariable("GAME_DATA_PATH") ?? System.IO.Path.Combine(Environment.CurrentDirectory, "SaveData");
        // Set before any game object exists, so the game uses this folder from its first frame.
        Application.SetPersistentDataPath(data);
        GameServer.Server server = null;
        // The server is only created here, so it stays null when an external URL is given, and the
        // disposal at the end checks for that.
        if (Environment.GetEnvironmentVariable("GAME_SERVER_URL") == null) {
            // The game server stand-in, on this machine.
            server = new GameServer.Server(GameServer.Server.PortSetting, System.IO.Path.Combine(AppContext.BaseDirectory, "data"),
                Environment.GetEnvironmentVariable("GAME_SERVER_STORE") ?? System.IO.Path.Combine(data, "server"));
            server.Start();
        }
        new GameObject("GameSystem").AddComponent<GameSystem>();
        float waited = 0f;
        while (!GameSystem.Instance.IsStarted && waited < 120f) {
            PlayerLoop.Frame(FrameTime);
            waited += FrameTime;
            System.Threading.Thread.Sleep(1);
        }
        if (!GameSystem.Instance.IsStarted) {
            Console.WriteLine("The start-up stopped at: " + GameSystem.Instance.StartupState);
        }
        // Half a second more is played after start-up so the first printed screen shows what
        // start-up opened.
        PlayerLoop.Run(0.5f, FrameTime);
        Console.Write(Screen());
        string line;
        // ReadLine gives null when input ends, which ends the game just as quit does.
        while ((line = Console.ReadLine()) != null) {
            string output = Execute(line);
            if (output == null) {
                break;
            }
            Console.Write(output);
        }
        // The player leaves the game (it saves itself); what it still sends (a save upload, analytics) reaches the server before the end.
        PlayerLoop.Quit();
        // Plays no extra time but keeps stepping frames while requests are pending, for up to 10
        // s, before the server is disposed.
        run(0f);
        if (server != null) {
            server.Dispose();
        }
        return 0;
    }

    /// <summary>Runs one typed line; returns what to print, or null to quit.</summary>
    public static string Execute(string line)
    {
        // At most three pieces: command, target and a rest that keeps its inner spaces, e.g. "type
        // NameInput Ann Lee" gives "type", "NameInput" and "Ann Lee".
        string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        // A blank line prints nothing; only null ends the loop.
        if (words.Length == 0) {
            return "";
        }
        switch (words[0]) {
        case "quit":
        case "exit":
            return null;
        case "print":
            return Screen();
        case "wait":
            float seconds;
            // The invariant culture makes "0.5" parse the same on every system; a missing or bad
            // number prints the usage text instead.
            if (words.Length < 2 || !float.TryParse(words[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds)) {
                return "usage: wait <seconds>\n";
            }
            run(seconds);
            return Screen();
        case "tap":
            if (words.Length < 2) {
                return "usage: tap <object name or path>\n";
            }
            // The rest is joined back, so a name or caption with spaces, e.g. "tap Start Game", is
            // looked up whole.
            GameObject target = Find(string.Join(" ", words.Skip(1)));
            if (target == null) {
                return "no such object on the screen\n";
            }
            UICamera.Click(target);
            // 0.2 s is played so the effect of the click shows on the screen printed next.
            run(0.2f);
            return Screen();
        case "type":
            if (words.Length < 3) {
                return "usage: type <object name or path> <text>\n";
            }
            // Here the target is one word and the rest is the text; an input field is used before
            // a popup list when both are present.
            GameObject field = Find(words[1]);
            UIInput input = field != null ? field.GetComponentInChildren<UIInput>() : null;
            UIPopupList popup = field != null ? field.GetComponentInChildren<UIPopupList>() : null;
            if (input != null) {
                input.value = words[2];
            } else if (popup != null) {
                popup.value = words[2];
            } else {
                return "no input there\n";
            }
            run(0.2f);
            return Screen();
        default:
            return "commands: print, tap <object>, type <object> <text>, wait <seconds>, quit\n";
        }
    }

    /// <summary>Plays the given seconds, then until the server has answered what the game sent (at most 10 s).</summary>
    private static void run(float seconds)
    {
        PlayerLoop.Run(seconds, FrameTime);
        DateTime until = DateTime.Now.AddSeconds(10);
        while (GameSystem.Instance.HttpManager.IsBusy && DateTime.Now < until) {
            PlayerLoop.Frame(FrameTime);
            System.Threading.Thread.Sleep(5);
        }
    }

    /// <summary>An active object by its path from a root ("AreaRoot/MainPanel/BagButton") or its name.</summary>
    public static GameObject Find(string nameOrPath)
    {
        foreach (GameObject root in PlayerLoop.SceneRoots) {
            if (!root.activeInHierarchy) {
                continue;
            }
            if (nameOrPath.Contains("/")) {
                string first = nameOrPath.Split('/')[0];
                if (root.name == first) {
                    // "AreaRoot/MainPanel/BagButton" looks up "MainPanel/BagButton" under the root
                    // "AreaRoot"; the object found must itself be active.
                    Transform t = root.transform.Find(nameOrPath.Substring(first.Length + 1));
                    if (t != null && t.gameObject.activeInHierarchy) {
                        return t.gameObject;
                    }
                }
                // A path that does not match this root moves on to the next root.
                continue;
            }
            GameObject found = findByName(root.transform, nameOrPath);
            if (found != null) {
                return found;
            }
        }
        return null;
    }

    /// <summary>
    /// An inactive object hides its whole subtree. Children are searched before the object itself,
    /// so the deepest match wins over a parent with the same name.
    /// </summary>
    private static GameObject findByName(Transform t, string name)
    {
        if (!t.gameObject.activeInHierarchy) {
            return null;
        }
        // The newest (topmost) object of that name wins: children are searched last first.
        for (int i = t.childCount - 1; i >= 0; i--) {
            GameObject found = findByName(t.GetChild(i), name);
            if (found != null) {
                return found;
            }
        }
        // Besides an exact name, a uGUI Button matches when any Text under it shows exactly that
        // string, so inbox buttons can be tapped by their text; NGUI buttons match by name only.
        return t.name == name || (t.GetComponent<UnityEngine.UI.Button>() != null && t.GetComponentsInChildren<UnityEngine.UI.Text>().Any(x => x.text == name)) ? t.gameObject : null;
    }

    /// <summary>The screen: the date, then every active panel with its labels, buttons and sprites.</summary>
    public static string Screen()
    {
        // A header line with the save data's date, empty when no save data or date is loaded, then
        // the current event scene, then each root's active panels and the news inbox.
        StringBuilder sb = new StringBuilder();
        sb.AppendLine("==== " + (WorldData.SaveData != null && WorldData.SaveData.Today != null ? WorldData.SaveData.Today.ToString() : "") + " ====");
        if (AreaController.Instance != null && AreaController.Instance.CurrentEvent != null) {
            sb.AppendLine("[event scene: " + AreaController.Instance.CurrentEvent.name + "]");
        }
        foreach (GameObject root in PlayerLoop.SceneRoots) {
            foreach (AbstractPanel panel in root.GetComponentsInChildren<AbstractPanel>()) {
                if (!panel.gameObject.activeInHierarchy) {
                    continue;
                }
                sb.AppendLine("[" + path(panel.transform) + "]");
                foreach (Component c in panel.GetComponentsInChildren<Component>()) {
                    // A component is listed only under its nearest enclosing panel, so a nested
                    // panel's content appears once, under its own heading.
                    if (!c.gameObject.activeInHierarchy || c.GetComponentInParent<AbstractPanel>() != panel) {
                        continue;
                    }
                    UIButton button = c as UIButton;
                    UILabel label = c as UILabel;
                    UISprite sprite = c as UISprite;
                    UIInput input = c as UIInput;
                    UIPopupList popup = c as UIPopupList;
                    // Checked in order: button, label, sprite, input, list. A label inside a
                    // button only shows as that button's caption, and empty labels and sprites
                    // with no name are skipped.
                    if (button != null) {
                        UILabel caption = button.GetComponentInChildren<UILabel>();
                        sb.AppendLine("  button " + button.name + (caption != null && !string.IsNullOrEmpty(caption.text) ? " \"" + caption.text + "\"" : "") + (button.isEnabled ? "" : " (disabled)"));
                    } else if (label != null && !string.IsNullOrEmpty(label.text) && label.GetComponentInParent<UIButton>() == null) {
                        // Line breaks become " / " so each item stays on one line.
                        sb.AppendLine("  " + label.name + ": " + label.text.Replace("\n", " / "));
                    } else if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName)) {
                        sb.AppendLine("  sprite " + sprite.name + ": " + sprite.spriteName);
                    } else if (input != null) {
                        sb.AppendLine("  input " + input.name + ": \"" + input.value + "\"");
                    } else if (popup != null) {
                        sb.AppendLine("  list " + popup.name + ": " + popup.value + " of [" + string.Join(", ", popup.items) + "]");
                    }
                }
            }
            // The news inbox (uGUI): its texts and buttons; a button is tapped by its name or a text on it.
            foreach (MessageController news in root.GetComponentsInChildren<MessageController>()) {
                sb.AppendLine("[" + path(news.transform) + "]");
                foreach (Component c in news.GetComponentsInChildren<Component>()) {
                    UnityEngine.UI.Button button = c as UnityEngine.UI.Button;
                    UnityEngine.UI.Text text = c as UnityEngine.UI.Text;
                    if (button != null) {
                        // "(unread)" is added when the button has a direct child named Read that
                        // is itself set active.
                        Transform unread = button.transform.Find("Read");
                        sb.AppendLine("  button " + button.name + string.Concat(button.GetComponentsInChildren<UnityEngine.UI.Text>().Select(t => " \"" + t.text + "\"")) + (unread != null && unread.gameObject.activeSelf ? " (unread)" : ""));
                    } else if (text != null && c.GetComponentInParent<UnityEngine.UI.Button>() == null) {
                        sb.AppendLine("  " + text.name + ": " + text.text);
                    }
                }
            }
        }
        return sb.ToString();
    }

    private static string path(Transform t)
    {
        // Full path from the scene root, in the same form Find accepts, e.g. "AreaRoot/MainPanel".
        return t.parent == null ? t.name : path(t.parent) + "/" + t.name;
    }
}
