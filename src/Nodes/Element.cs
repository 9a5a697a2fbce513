/*
 * A Node subtype with no members of its own; Sense derives from it.
 */
using Microsoft.Xna.Framework;

namespace GameFrame.Nodes
{
	public class Element : Node
	{
	}
}
