/*
 * Declares two parameterless delegate shapes: a test returning bool and an action returning
 * nothing.
 */
using Microsoft.Xna.Framework;

namespace GameFrame
{
    public delegate bool EventCause();

    public delegate void EventEffect();
}
