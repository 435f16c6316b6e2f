// The host's part: loads the scene, runs its frames and plays the commands typed on stdin as a player
// would (see README), printing the screen after each.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using MoenenGames.Shape;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program {

    public static void Main() {
        Scene.Build();
        Engine.Frame();
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null) {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            float[] n = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0).ToArray();
            Console.WriteLine("> " + line);
            if (words[0] == "click" && words.Length == 2) {
                Click(words[1]);
            } else if (words[0] == "drag" && n.Length == 4) {
                Press(new Vector2(n[0], n[1]), new Vector2(n[2], n[3]));
                Console.Write("(held)\n" + Screen());
                Release();
            } else if (words[0] == "key" && words.Length == 2 && words[1] == "escape") {
                Input.PressKey(KeyCode.Escape);
                Engine.Frame();
            } else if (words[0] == "scroll" && n.Length == 1) {
                Console.WriteLine(Scroll(n[0]));
            } else if (words[0] == "wait" && n.Length == 1) {
                Wait(n[0]);
            } else {
                Console.WriteLine("commands: click NAME | drag X0 Y0 X1 Y1 | key escape | scroll Y | wait SECONDS");
            }
            Console.Write(Screen());
        }
        if (Application.quitRequested) Console.WriteLine("The game quit.");
    }

    public static void Wait(float seconds) {
        for (int i = 0; i < Math.Round(seconds * 60); i++) Engine.Frame();
    }

    /// <summary>A pointer click on the active, interactable button of that name.</summary>
    public static bool Click(string name) {
        Button button = Clickable().FirstOrDefault(b => b.name == name);
        if (button == null) {
            Console.WriteLine("no active button " + name);
            return false;
        }
        button.onClick.Invoke();
        return true;
    }

    /// <summary>The shop list scrolled to y, as its ScrollRect tells the ScrollBar.</summary>
    public static string Scroll(float y) {
        ScrollBar bar = Object.FindObjectsOfType<ScrollBar>().FirstOrDefault();
        bar?.Scroll(new Vector2(0, y));
        return bar ? "ScrollMark at " + ((RectTransform)bar.transform).anchorMin : "no shop list on screen";
    }

    /// <summary>A touch pressed at world point from and moved to world point to over ten frames, still held.</summary>
    public static void Press(Vector2 from, Vector2 to) {
        Input.mouseHeld = true;
        for (int i = 0; i <= 10; i++) {
            Input.mousePosition = Camera.main.WorldToScreenPoint(from + (to - from) * (i / 10f));
            Engine.Frame();
        }
    }

    public static void Release() {
        Input.mouseHeld = false;
        Engine.Frame();
    }

    public static string[] Panels() {
        return Object.FindObjectsOfType<StageUI>().Select(p => p.name).ToArray();
    }

    /// <summary>The names of the buttons that a click reaches.</summary>
    public static string[] Buttons() {
        return Clickable().Select(b => b.name).ToArray();
    }

    static Button[] Clickable() {
        return Object.FindObjectsOfType<Button>().Where(b => b.enabled && b.interactable).ToArray();
    }

    /// <summary>The shown panels, the background's colour, the active texts and buttons, and the rings.</summary>
    public static string Screen() {
        StringBuilder s = new StringBuilder();
        s.AppendLine("panels: " + string.Join(", ", Panels()));
        s.AppendLine("background " + Object.FindObjectsOfType<Image>().First(i => i.name == "BG").color);
        foreach (Text t in Object.FindObjectsOfType<Text>().Where(t => t.enabled)) s.AppendLine("  " + t.name + "=" + t.text.Replace("\n", "\\n"));
        foreach (TextMesh t in Object.FindObjectsOfType<TextMesh>()) s.AppendLine("  " + t.name + "=" + t.text.Replace("\n", "\\n"));
        s.AppendLine("buttons: " + string.Join(", ", Buttons()));
        Ring[] rings = Stage.Main.TheEnemy.GetComponentsInChildren<Ring>();
        if (rings.Length > 0) {
            float area = Stage.Main.TheEnemy.CurrentTotalArea;
            s.AppendLine("rings: " + string.Join(" ", rings.Select(r => (Vector2)r.transform.position + " r=" + r.Size.ToString("F2") + " " + r.MainTex.name)));
            s.AppendLine("total area " + area.ToString("F2") + " (a circle of diameter " + (2 * Mathf.Sqrt(area / Mathf.PI)).ToString("F2") + ")");
        }
        return s.ToString();
    }
}
