// The game's hidden strings (object, scene and key names, URLs, file-name parts, separators, on-screen texts).
// They stay hidden: nothing is decoded and there is no table; LookupString returns the id itself as decimal text
// ("15306" for 15306), a placeholder. Everything that must agree with the game uses the same lookups.
using System.Globalization;
public static class ResourceBootstrap
{
	public static string LookupString(int id)
	{
		return id.ToString(CultureInfo.InvariantCulture);
	}
}
