// Does Unity's part for the game's scripts: loads "Splash", runs frames on the engine stand-in, and takes
// typed commands in place of taps, triggers and other scripts' calls (see README.md).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
	/// <summary>
	/// Loads the first scene, then runs one command per input line until Application.Quit sets
	/// Engine.Quit or input ends; a failing command only prints a message, and the loop goes on.
	/// </summary>
	public static void Main()
	{
		Load("Splash");
		string line;
		while (!Engine.Quit && (line = Console.ReadLine()) != null)
		{
			try
			{
				Command(line);
			}
			catch (Exception e)
			{
				// Reflection's Invoke wraps a script's exception in a TargetInvocationException,
				// so the innermost exception's message is the useful one.
				Console.WriteLine(e.GetBaseException().Message);
			}
		}
	}

	/// <summary>
	/// The builder must be set before the frame. LoadScene only queues the name, and the frame of 0
	/// s builds and wakes the scene at its end; Start then waits for the next frame.
	/// </summary>
	public static void Load(string scene)
	{
		Engine.SceneBuilder = Scenes.Build;
		SceneManager.LoadScene(scene);
		Engine.Frame(0);
	}

	// "wait S", "show", or "OBJECT METHOD [ARG]"; a call is followed by a frame of 0 s.
	public static void Command(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return;
		}
		if (words[0] == "wait")
		{
			Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
			return;
		}
		if (words[0] == "show")
		{
			foreach (GameObject root in Engine.Objects.Where(o => o.transform.parent == null).ToList())
			{
				Show(root.transform, "");
			}
			return;
		}
		// Names may hold spaces, so the target is the shortest run of leading words that names an
		// active object, the next word is the method and the rest is its argument. In "GM
		// CollideWithMasterSword_Level4 SubCOllider (1)" the target is GM and the argument is
		// "SubCOllider (1)". A one-word line names no method and is reported as naming no active
		// object.
		for (int i = 1; i < words.Length; i++)
		{
			GameObject target = GameObject.Find(string.Join(" ", words.Take(i)));
			if (target == null)
			{
				continue;
			}
			string argument = string.Join(" ", words.Skip(i + 1));
			bool called = false;
			foreach (MonoBehaviour script in target.GetComponents<MonoBehaviour>())
			{
				// Each script on the target that has a method of that name is called, private ones
				// too.
				MethodInfo method = script.GetType().GetMethod(words[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (method != null)
				{
					ParameterInfo[] parameters = method.GetParameters();
					method.Invoke(script, parameters.Length == 0 ? null : new[] { Argument(parameters[0].ParameterType, argument) });
					called = true;
				}
			}
			if (!called)
			{
				Console.WriteLine(target.name + " has no method " + words[i]);
			}
			// The 0 s frame lets a scene load queued by the call take place and runs Start for
			// what the call activated, without moving game time.
			Engine.Frame(0);
			return;
		}
		Console.WriteLine("No active object named in: " + line);
	}

	/// <summary>
	/// Other parameter types take the text as an active object's name: "OnTriggerEnter Player" gets
	/// the Player's Collider.
	/// </summary>
	static object Argument(Type type, string argument)
	{
		if (type == typeof(int))
		{
			return int.Parse(argument);
		}
		if (type == typeof(float))
		{
			return float.Parse(argument, CultureInfo.InvariantCulture);
		}
		if (type == typeof(bool))
		{
			return bool.Parse(argument);
		}
		if (type == typeof(string))
		{
			return argument;
		}
		GameObject named = GameObject.Find(argument);
		if (type == typeof(Transform))
		{
			return named.transform;
		}
		return type == typeof(Collider) ? named.GetComponent<Collider>() : named;
	}

	/// <summary>
	/// An inactive object is left out together with everything under it; each level of depth adds
	/// two spaces.
	/// </summary>
	static void Show(Transform node, string indent)
	{
		GameObject shown = node.gameObject;
		if (!shown.activeSelf)
		{
			return;
		}
		string line = indent + shown.name;
		Text text = shown.GetComponent<Text>();
		Button button = shown.GetComponent<Button>();
		Image image = shown.GetComponent<Image>();
		if (text)
		{
			line += " text=\"" + text.text + "\"";
		}
		if (button)
		{
			line += " interactable=" + button.interactable;
		}
		if (image)
		{
			line += " image=" + (image.enabled ? "on" : "off") + " alpha=" + image.alpha.ToString("0.##", CultureInfo.InvariantCulture);
		}
		if (!node.position.Equals(new Vector3()))
		{
			line += " at " + node.position;
		}
		Console.WriteLine(line);
		for (int i = 0; i < node.childCount; i++)
		{
			Show(node.GetChild(i), indent + "  ");
		}
	}
}
