// The player's side of the start: a tap on a button wired to a method, frames, keys, input axes, and a look
// at the screen's texts and the saved PlayerPrefs.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public static class Commands
{
    /// <summary>
    /// Printed at start-up and after any unknown command, so it lists every keyword Run handles.
    /// </summary>
    public const string Help = "Commands: Type.Method [arg] (a tap), frames N, key F2, axis Vertical 1, show, prefs, quit";
    public static string prefsFile;

    /// <summary>Runs one command line; false once the game quits.</summary>
    public static bool Run(string line)
    {
        // Splitting into at most two parts keeps the argument whole, so "axis Vertical 1" gives
        // "axis" and "Vertical 1"; after Trim a blank line gives no parts at all.
        var parts = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        // A null arg means nothing followed the command, and Tap then looks for a method without
        // parameters.
        string arg = parts.Length > 1 ? parts[1].Trim() : null;
        if (parts.Length == 0) return true;
        switch (parts[0])
        {
            case "quit":
                return false;
            case "frames":
                // Without a number TryParse fails and the usage prints; a count of zero or less
                // runs no frame.
                if (!int.TryParse(arg, out int frames)) { Console.WriteLine("Usage: frames 60"); break; }
                // Stops early once a frame asks to quit, so "frames 60" with a quit in frame 10
                // runs 10 frames.
                for (; frames > 0 && !Application.quitRequested; frames--) Engine.RunFrame();
                break;
            case "key":
                if (!Enum.TryParse(arg, out KeyCode key)) { Console.WriteLine("Unknown key: " + arg); break; }
                Input.PressKey(key);
                Engine.RunFrame();
                break;
            case "axis":
                var axis = (arg ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries);
                // Invariant culture parses "0.5" with a dot on any locale; no frame runs here, so
                // the value first acts in the next frames command.
                if (axis.Length != 2 || !float.TryParse(axis[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float value))
                    Console.WriteLine("Usage: axis Vertical 1");
                else CrossPlatformInputManager.SetAxis(axis[0], value);
                break;
            case "show":
                foreach (var text in UnityEngine.Object.FindObjectsOfType<Text>()) Console.WriteLine(text.name + ": " + text.text);
                break;
            case "prefs":
                if (prefsFile != null && File.Exists(prefsFile)) Console.Write(File.ReadAllText(prefsFile));
                break;
            default:
                // Anything else is read as Type.Method, and a frame runs only after a method was
                // invoked.
                if (Tap(parts[0], arg)) Engine.RunFrame();
                break;
        }
        // Also false when the command itself made the game quit, such as a tapped quit button.
        return !Application.quitRequested;
    }

    static bool Tap(string command, string arg)
    {
        int dot = command.IndexOf('.');
        if (dot < 0) { Console.WriteLine("Unknown command: " + command + ". " + Help); return false; }
        string typeName = command.Substring(0, dot), methodName = command.Substring(dot + 1);
        // Matches the simple type name; among several such objects the first one found is used.
        var target = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().FirstOrDefault(m => m.GetType().Name == typeName);
        if (target == null) { Console.WriteLine("No active " + typeName + " here"); return false; }
        // The first overload whose shape fits wins: no parameters with no argument, one
        // convertible parameter with one; methods with two or more parameters never fit.
        foreach (var m in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public).Where(m => m.Name == methodName))
        {
            var ps = m.GetParameters();
            object[] values;
            if (ps.Length == 0 && arg == null) values = new object[0];
            else if (ps.Length == 1 && arg != null && TryConvert(arg, ps[0].ParameterType, out var v)) values = new[] { v };
            else continue;
            // An exception thrown inside the method is printed, yet the tap still counts and a
            // frame runs.
            try { m.Invoke(target, values); }
            catch (TargetInvocationException e) { Console.WriteLine("ERROR " + e.InnerException.GetType().Name + ": " + e.InnerException.Message); }
            return true;
        }
        Console.WriteLine("No method " + typeName + "." + methodName + (arg == null ? "()" : "(" + arg + ")"));
        return false;
    }

    /// <summary>
    /// Only int, bool and string convert: "true" gives a bool but "1" doesn't, and float or enum
    /// parameters never fit.
    /// </summary>
    static bool TryConvert(string arg, Type type, out object value)
    {
        value = null;
        if (type == typeof(int) && int.TryParse(arg, out int i)) value = i;
        else if (type == typeof(bool) && bool.TryParse(arg, out bool b)) value = b;
        else if (type == typeof(string)) value = arg;
        return value != null;
    }
}
