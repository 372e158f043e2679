using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Host;
using UnityEngine;
using Xunit;

// The game keeps its state in statics, as a Unity game does: one scenario at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the host does, for a new player: the statics of the game and of the stand-ins are back at the
/// values a new process has, and the save goes to a folder of the test's own.
/// </summary>
public abstract class GameTest : IDisposable
{
	static List<KeyValuePair<FieldInfo, object>> sInitialStatics;

	protected HostSession Game;
	protected readonly string SaveFolder;

	protected GameTest()
	{
		RestoreStatics();
		SaveFolder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(SaveFolder);
		Engine.PersistentDataPath = SaveFolder;
	}

	/// <summary>Starts the game on a platform and runs the given host commands.</summary>
	protected HostSession Start(string aPlatform = "PC", params string[] aCommands)
	{
		Game = new HostSession(aPlatform);
		Run(aCommands);
		return Game;
	}

	/// <summary>Starts the game again on the same save, as a second launch would.</summary>
	protected HostSession Restart(string aPlatform = "PC")
	{
		RestoreStatics();
		return Start(aPlatform);
	}

	protected void Run(params string[] aCommands)
	{
		foreach (string command in aCommands)
		{
			Game.Execute(command);
		}
	}

	protected static bool Logged(string aText)
	{
		return Engine.Log.Exists(line => line.Contains(aText));
	}

	protected static bool Active(string aName)
	{
		GameObject go = GameObject.Find(aName);
		return go != null && go.activeInHierarchy;
	}

	protected static string Label(string aName)
	{
		return GameObject.Find(aName).GetComponent<UILabel>().text;
	}

	public void Dispose()
	{
		Engine.Reset();
		try { Directory.Delete(SaveFolder, true); } catch (IOException) { }
	}

	// Every static field of the game and of the stand-ins outside the engine (which Engine.Reset clears) goes back to
	// the value it had before any game code ran; lists and dictionaries get fresh copies of their first contents.
	static void RestoreStatics()
	{
		if (sInitialStatics == null)
		{
			sInitialStatics = new List<KeyValuePair<FieldInfo, object>>();
			foreach (Assembly assembly in new[] { typeof(GameData).Assembly, typeof(UILabel).Assembly })
			{
				foreach (Type type in assembly.GetTypes())
				{
					if (type.ContainsGenericParameters || (type.Namespace != null && type.Namespace.StartsWith("UnityEngine")))
					{
						continue;
					}
					foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (!field.IsLiteral && !field.IsInitOnly)
						{
							sInitialStatics.Add(new KeyValuePair<FieldInfo, object>(field, Copy(field.GetValue(null))));
						}
					}
				}
			}
		}
		foreach (KeyValuePair<FieldInfo, object> initial in sInitialStatics)
		{
			initial.Key.SetValue(null, Copy(initial.Value));
		}
	}

	static object Copy(object aValue)
	{
		if (aValue is Array)
		{
			return ((Array)aValue).Clone();
		}
		if (aValue is IList || aValue is IDictionary)
		{
			return Activator.CreateInstance(aValue.GetType(), aValue);
		}
		return aValue;
	}
}
