// Does the engine's part: one object carrying GamePlay, then frames for the seconds given (default 5).
// The game's log goes to the console through the stand-in's Debug.
using System.Globalization;
using FrameWork;
using UnityEngine;

float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 5f;
new GameObject("GamePlay").AddComponent<GamePlay>();
Engine.Run(seconds);
