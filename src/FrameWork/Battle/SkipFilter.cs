/*
 * Three small enums with explicit values starting at 0, covering the skip mode, the current game
 * station and how a game is left.
 */
namespace FrameWork.Battle
{
    public enum SkipType
	{
        Normal = 0,
        New = 1,
        Skip = 2,
	}

    public enum GameStation
    {
        UI = 0,
        Loading = 1,
        Battle = 2,
    }

    public enum OutGameStation
	{
        Win = 0,
        Fail = 1,
        Break = 2,
        Next = 3,
	}
}
