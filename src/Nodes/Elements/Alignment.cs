/*
 * Names five placements: the four edges, Top, Bottom, Left and Right, plus Center.
 */
using Microsoft.Xna.Framework;

namespace GameFrame.Nodes.Elements
{
    public enum Alignment
    {
        Top, Bottom, Left, Right, Center
    }
}
