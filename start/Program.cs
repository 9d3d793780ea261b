/*
 * Drives one scene from the console. It registers the scene builders, loads the build index given
 * as the first argument (0 when there is none), runs one frame and prints the screen. It then
 * reads one command a line until end of input, a line reading quit, or a quit request from the
 * Engine. Each command goes through Do, which feeds pointer, key, touch or time input to the
 * Engine and returns what Screen reports. A malformed command prints its error and the loop goes
 * on.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: loads a scene by build index, then plays it by commands read one a line from standard
/// input, printing the screen after each.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		Scenes.Register();
		// int.Parse throws on a non-numeric argument, and this runs outside the loop's catch, so
		// the program stops there.
		Engine.Load(args.Length > 0 ? int.Parse(args[0]) : 0);
		Engine.Frame();
		Console.WriteLine(Screen());
		string line;
		while (!Engine.quitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			if (line.Trim().Length == 0) continue;
			Console.WriteLine("> " + line.Trim());
			// Only these three exception types count as a bad command, such as a key name that is
			// no KeyCode (ArgumentException) or a swipe with one number
			// (IndexOutOfRangeException); any other exception still ends the program.
			try { Console.WriteLine(Do(line)); }
			catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
			{
				Console.WriteLine("bad command: " + e.Message);
			}
		}
	}

	/// <summary>Carries out one command and returns the screen after it.</summary>
	public static string Do(string line)
	{
		// Compared after the command to tell whether it loaded a scene.
		int loads = Engine.loads;
		// The line splits into at most three words and the third keeps the rest of the line, so
		// "type Name hello world" sets the field to "hello world".
		string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
		string arg = words.Length > 1 ? words[1] : "";
		// The first active object with that name; where names repeat, as with the several Back
		// buttons, the first active match wins.
		GameObject target = Engine.Objects.FirstOrDefault(o => o.name == arg && o.activeInHierarchy);
		switch (words[0])
		{
			case "click":
			case "press":
			case "release":
			case "type":
				if (target == null) return "no active object " + arg + "\n" + Screen();
				Engine.StartNew();
				// A press sends only the pointer-down and a release only the pointer-up, so the
				// two can hold a button down across other commands.
				if (words[0] != "release") Engine.PointerDown(target);
				if (words[0] == "click") Click(target);
				if (words[0] == "type" && target.GetComponent<InputField>() is InputField field) field.text = words.Length > 2 ? words[2] : "";
				if (words[0] != "press") Engine.PointerUp(target);
				Engine.Frame();
				break;
			case "key":
				Engine.Key(Enum.Parse<KeyCode>(arg, true));
				Engine.Frame();
				break;
			case "swipe":
				// Inside this class, Screen names the method below, so the engine's screen size
				// needs the full name; the swipe starts at a quarter of the width and half the
				// height, e.g. (200, 300) on an 800 by 600 screen.
				var from = new Vector2(UnityEngine.Screen.width / 4f, UnityEngine.Screen.height / 2f);
				var by = new Vector2(float.Parse(arg, CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
				Engine.Touch(new Touch { position = from, phase = TouchPhase.Began });
				Engine.Touch(new Touch { position = from + by, phase = TouchPhase.Moved });
				Engine.Touch(new Touch { position = from + by, phase = TouchPhase.Ended });
				for (int i = 0; i < 3; i++) Engine.Frame();
				break;
			case "wait":
				Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture));
				break;
			default:
				return "unknown command: " + words[0] + "\n" + Screen();
		}
		// a scene loaded at the end of the last frame shows once its scripts have started
		if (Engine.loads != loads) Engine.Frame();
		return Screen();
	}

	static void Click(GameObject target)
	{
		// A button or toggle that is not interactable ignores the click; an object with both
		// components gets both handled.
		if (target.GetComponent<Button>() is Button button && button.interactable)
			Engine.Guard(button.onClick.Invoke, target.name);
		if (target.GetComponent<Toggle>() is Toggle toggle && toggle.interactable)
			Engine.Guard(() => toggle.isOn = !toggle.isOn, target.name);
	}

	/// <summary>The scene, the active texts, sliders and toggles, the GUI labels and the buttons that can be pressed.</summary>
	public static string Screen()
	{
		var text = new StringBuilder("scene " + Application.loadedLevel + "\n");
		var live = Engine.Objects.Where(o => o.activeInHierarchy).ToList();
		foreach (GameObject o in live)
		{
			if (o.GetComponent<Text>() is Text t) text.Append(o.name + ": " + t.text + "\n");
			// Two decimals in the invariant culture, e.g. a value of 0.5 prints as 0.50.
			if (o.GetComponent<Slider>() is Slider s) text.Append(o.name + ": " + s.value.ToString("0.00", CultureInfo.InvariantCulture) + "\n");
			if (o.GetComponent<Toggle>() is Toggle g) text.Append(o.name + ": " + (g.isOn ? "on" : "off") + "\n");
			if (o.GetComponent<InputField>() is InputField f) text.Append(o.name + ": [" + f.text + "]\n");
		}
		foreach (string label in Engine.Labels) text.Append("label: " + label + "\n");
		var buttons = live.Where(o => o.GetComponent<Button>() is Button b && b.interactable).Select(o => o.name);
		return text.Append("buttons: " + string.Join(" ", buttons)).ToString();
	}
}
