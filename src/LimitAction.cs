/*
 * Names four values, one of which combines stopping with resetting.
 */
namespace GameFrame
{
    public enum LimitAction
    {
        Reset, Reverse, Stop, Stop_and_Reset
    }
}
