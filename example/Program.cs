// The start: does the engine's part and no more. It makes the prefabs, registers the scenes, loads
// scene 0, then runs one command a line from standard input until the game quits or the input ends.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    public static void Main()
    {
        Start();
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
            Console.Write(Run(line));
    }

    public static void Start()
    {
        Engine.Reset();
        Scenes.Register();
        Application.LoadLevel(0);
        Engine.Frame();
    }

    public static string Run(string line)
    {
        var words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return "";
        string all = string.Join(" ", words.Skip(1)), name = string.Join(" ", words.Skip(1).Take(words.Length - 2)), last = words.Last();
        switch (words[0])
        {
            case "wait":
                for (int i = (int)Math.Round(Number(last) * 60); i > 0 && !Engine.quit; i--) Engine.Frame();
                return "";
            case "press": Input.Press(all); return "";
            case "hold": Input.Hold(all); return "";
            case "release": Input.Release(all); return "";
            case "axis": Input.SetAxis(name, Number(last)); return "";
            case "mouse": Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0); return "";
            case "click": return Reach<Button>(all, b => b.onClick.Invoke());
            case "slide": return Reach<Slider>(name, s => { s.value = Mathf.Clamp01(Number(last)); s.onValueChanged.Invoke(s.value); });
            case "show": return Show();
        }
        return "unknown command " + words[0] + "\n";
    }

    static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

    // A click or a drag reaches only an active, interactable control in interactable groups.
    static string Reach<T>(string name, Action<T> act) where T : Selectable
    {
        var found = Object.FindObjectsOfType<T>().Where(c => c.name == name).ToList();
        var control = found.FirstOrDefault(c => c.IsInteractable());
        if (control == null) return found.Count == 0 ? "no " + name + " on screen\n" : name + " can't be reached now\n";
        act(control);
        return "";
    }

    public static string Show()
    {
        var s = new StringBuilder("scene " + Application.loadedLevelName + "\n");
        foreach (var t in Object.FindObjectsOfType<TextMeshProUGUI>().Where(t => !t.transform.parent || !t.transform.parent.GetComponent<Button>()))
            s.AppendLine("text " + t.name + ": " + t.text);
        foreach (var i in Object.FindObjectsOfType<RawImage>()) s.AppendLine("image " + i.name + ": " + (i.texture ? i.texture.name : "none"));
        foreach (var b in Object.FindObjectsOfType<EnergyBar>()) s.AppendLine("bar " + b.name + ": " + b.valueCurrent + "/" + b.valueMax);
        foreach (var l in Object.FindObjectsOfType<Slider>()) s.AppendLine("slider " + l.name + ": " + l.value.ToString("0.##", CultureInfo.InvariantCulture));
        foreach (var b in Object.FindObjectsOfType<Button>())
            s.AppendLine("button " + b.name + " [" + b.GetComponentInChildren<TextMeshProUGUI>().text + "]" + (b.IsInteractable() ? "" : " can't be clicked"));
        foreach (var t in Object.FindObjectsOfType<TankHealth>()) s.AppendLine("tank " + t.name + " at " + t.transform.position + " health " + t.currentHealth);
        foreach (var b in Object.FindObjectsOfType<Building_Destructible>()) s.AppendLine("building " + b.name + " health " + b.health + (b.destroyed ? " destroyed" : ""));
        return s.ToString();
    }
}
