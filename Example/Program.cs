// The start: builds the scenes, loads the menu and plays it from commands on standard input, one a line.
using System;
using System.Globalization;
using UnityEngine;

Scenes.Start();
string line;
while ((line = Console.ReadLine()) != null)
{
	// Empty entries are dropped, so extra spaces do no harm and a blank line gives no words.
	string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	if (words.Length == 0) continue;
	Console.WriteLine("> " + line);
	try
	{
		switch (words[0])
		{
			case "wait": Scenes.Wait(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
			case "tap": Scenes.Tap(); break;
			case "move":
				// Both axes stay set until the next move, so later waits keep driving with them.
				Input.horizontal = float.Parse(words[1], CultureInfo.InvariantCulture);
				Input.vertical = float.Parse(words[2], CultureInfo.InvariantCulture);
				break;
			case "press": Scenes.Press(words[1], words[2], words.Length > 3 ? words[3] : null); break;
			case "show": Scenes.Show(); break;
			default: Console.WriteLine("Commands: wait S, tap, move H V, press OBJECT METHOD [VALUE], show"); break;
		}
	}
	catch (Exception e)
	{
		// Press calls by reflection, which wraps thrown exceptions, so the inner message is
		// printed; a missing argument word ends up here too, and the loop reads on.
		Console.WriteLine("Error: " + (e.InnerException ?? e).Message);
	}
}
