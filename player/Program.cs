// The host's part of a Unity player, no more: it puts the game's loader on a GameObject, as the
// start scene would, and runs the engine stand-in's player loop for the number of frames given.
using Belsavel.Game;
using UnityEngine;

int frames = args.Length > 0 ? int.Parse(args[0]) : 300;
new GameObject("GameLoader").AddComponent<GameLoader>();
StandIn.RunFrames(frames);
