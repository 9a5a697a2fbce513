/*
 * Offers two counting directions, down or up.
 */
namespace GameFrame
{
    public enum TimerAction
    {
        CountDown, CountUp
    }
}
