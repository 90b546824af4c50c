// The engine's part: creates the StateMachine component, runs frames of 1/30 s and hands the
// game the player's input, one command a line (look, click, drag, press, hover, key, wait, quit).
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using GameLogic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Program
{
    /// <summary>
    /// One frame is 1/30 s: Frame passes it as the delta time, and wait divides seconds by it.
    /// </summary>
    private const float FrameTime = 1f / 30f;
    /// <summary>
    /// Converts world units to screen pixels for Look's sizes. It matches a camera whose 1080-pixel
    /// height spans 10 units, so a scale of 0.5 prints as 54.
    /// </summary>
    private const float PixelsPerUnit = 108f;

    private readonly StateMachine StateMachine;
    private readonly Camera Camera;
    /// <summary>
    /// The last hovered trigger, kept between commands so that the next hover can send it
    /// PointerExit.
    /// </summary>
    private EventTrigger Hovered;

    public static void Main()
    {
        var program = new Program();
        string line;
        // The quit flag is checked before each read, so when the game quits, the loop ends after
        // that command's output.
        while (!Application.QuitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
            Console.Write(program.Execute(line));
    }

    public Program()
    {
        StateMachine = new GameObject("StateMachine").AddComponent<StateMachine>();
        StateMachine.SendMessage("Start");
        Camera = GameObject.Find("Camera").GetComponent<Camera>();
    }

    public string Execute(string line)
    {
        // Dropping empty entries lets repeated spaces through, and a blank line runs no frame.
        var part = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (part.Length == 0)
            return "";
        // The invariant culture keeps "." as the decimal mark. A missing or non-numeric argument
        // throws.
        float Number(int i) => float.Parse(part[i], CultureInfo.InvariantCulture);
        switch (part[0])
        {
            case "look":
                return Look();
            // Two frames: the game sees the button go down in one frame and up in the next.
            case "click":
                Press(new Vector3(Number(1), Number(2)));
                Release();
                return "";
            // Twelve frames: a press at the start, then ten moves in equal tenths that end exactly
            // on the end point (0,0 to 100,0 gives 10, 20 … 100), then the release.
            case "drag":
                var from = new Vector3(Number(1), Number(2));
                var to = new Vector3(Number(3), Number(4));
                Press(from);
                for (var step = 1; step <= 10; step++)
                {
                    Input.SetMousePosition(from + (to - from) * (step / 10f));
                    Frame();
                }
                Release();
                return "";
            case "press":
                // The button is matched by its full path among active objects. Its onClick is
                // called directly, with no pointer position, and then one frame runs.
                var button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => Path(b.transform) == part[1]);
                if (button == null)
                    return "no active button " + part[1] + "\n";
                button.onClick.Invoke();
                Frame();
                return "";
            case "hover":
                var trigger = UnityEngine.Object.FindObjectsOfType<EventTrigger>().FirstOrDefault(t => Path(t.transform) == part[1]);
                if (trigger == null)
                    return "nothing to hover at " + part[1] + "\n";
                // The previous trigger gets PointerExit even when the same trigger is hovered
                // again. Fire skips it while it is null.
                Fire(Hovered, EventTriggerType.PointerExit);
                Hovered = trigger;
                Input.SetMousePosition(Camera.WorldToScreenPoint(trigger.transform.position));
                Fire(trigger, EventTriggerType.PointerEnter);
                Frame();
                return "";
            case "key":
                // The key is only pending, so it reads as down in the next frame alone.
                Input.SetKeyDown(Enum.Parse<KeyCode>(part[1]));
                Frame();
                return "";
            case "wait":
                // Seconds round to frames: 1 gives 30 and 0.01 gives none. The loop stops early if
                // the game quits.
                for (var frame = (int)Math.Round(Number(1) / FrameTime); frame > 0 && !Application.QuitRequested; frame--)
                    Frame();
                return "";
            default:
                return "unknown command " + part[0] + "\n";
        }
    }

    /// <summary>
    /// The order matters: first the delta time, then NextFrame turns the pending button and keys
    /// into this frame's input, then Update and OnGUI run.
    /// </summary>
    private void Frame()
    {
        Time.SetDeltaTime(FrameTime);
        Input.NextFrame();
        StateMachine.SendMessage("Update");
        StateMachine.SendMessage("OnGUI");
    }

    private void Press(Vector3 position)
    {
        Input.SetMousePosition(position);
        Input.SetMouseButton(true);
        Frame();
    }

    private void Release()
    {
        Input.SetMouseButton(false);
        Frame();
    }

    private static void Fire(EventTrigger trigger, EventTriggerType type)
    {
        if (trigger == null)
            return;
        foreach (var entry in trigger.triggers.Where(e => e.eventID == type))
            entry.callback.Invoke(new BaseEventData());
    }

    /// <summary>
    /// Every item that shows (its name, screen centre and size, the atlas and corners it shows,
    /// and its tint), then every text that shows, with its object's path.
    /// </summary>
    private string Look()
    {
        var text = new StringBuilder();
        var block = new MaterialPropertyBlock();
        foreach (var renderer in UnityEngine.Object.FindObjectsOfType<MeshRenderer>().Where(r => r.gameObject.name.StartsWith("HogItem_")))
        {
            renderer.GetPropertyBlock(block);
            var tint = block.GetColor("_Color");
            // A tint alpha under 0.01 counts as hidden, so the item is skipped.
            if (tint.a < 0.01f)
                continue;
            var centre = Camera.WorldToScreenPoint(renderer.transform.position);
            // The scale is taken as absolute, so a mirrored item still prints a positive size.
            var scale = renderer.transform.lossyScale;
            var corner = block.GetVector("_Coner");
            text.AppendLine(string.Format(CultureInfo.InvariantCulture, "item {0} at {1:F0},{2:F0} size {3:F0}x{4:F0} shows {5} ({6:F3}, {7:F3}, {8:F3}, {9:F3}) tint {10}",
                renderer.gameObject.name, centre.x, centre.y, Math.Abs(scale.x) * PixelsPerUnit, Math.Abs(scale.y) * PixelsPerUnit, renderer.sharedMaterial.mainTexture.name, corner.x, corner.y, corner.z, corner.w, tint));
        }
        foreach (var label in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.text.Length > 0))
            text.AppendLine(string.Format("text {0}: {1}", Path(label.transform), label.text));
        return text.ToString();
    }

    private static string Path(Transform transform)
    {
        // Joins names from the root down, as in "Canvas/Menu/Play", which is the form that press
        // and hover match against.
        return transform.parent == null ? transform.gameObject.name : Path(transform.parent) + "/" + transform.gameObject.name;
    }
}
