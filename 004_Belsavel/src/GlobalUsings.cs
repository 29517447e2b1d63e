// Files in Belsavel.Game, Belsavel.Quests and Belsavel.BundlePacks name the game context namespace
// as GameContext.X; from there it means Belsavel.Core.GameContext.
global using GameContext = Belsavel.Core.GameContext;
// Files in Belsavel.Game name the snapshotter namespace as Snapshotter.X; from there it means
// Belsavel.UI.Snapshotter.
global using Snapshotter = Belsavel.UI.Snapshotter;
