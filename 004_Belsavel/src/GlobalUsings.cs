// Files in Belsavel.Game, Belsavel.Quests and Belsavel.BundlePacks name the game context namespace
// as GameContext.X; from there it means Belsavel.Core.GameContext.
global using GameContext = Belsavel.Core.GameContext;
