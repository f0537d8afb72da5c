/// <summary>
/// Empty class with no members, so an instance carries no data.
/// </summary>
public class JoyStickArgs
{
}
