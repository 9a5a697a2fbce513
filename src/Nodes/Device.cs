/*
 * Adds no members to Node; Camera derives from it.
 */
namespace GameFrame.Nodes 
{
    public class Device : Node
    {
    }
}
