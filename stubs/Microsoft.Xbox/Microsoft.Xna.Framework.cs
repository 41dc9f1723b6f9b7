// Stand-in for the XNA framework's Microsoft.Xna.Framework core: the controller port of a gamer.
namespace Microsoft.Xna.Framework
{
	public enum PlayerIndex
	{
		One,
		Two,
		Three,
		Four
	}
}
