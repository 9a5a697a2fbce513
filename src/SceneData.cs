/*
 * An empty class with only a constructor, holding no state.
 */
using GameFrame.Nodes;

namespace GameFrame
{
    public class SceneData
    {
        public SceneData()
        {
        }
    }
}
