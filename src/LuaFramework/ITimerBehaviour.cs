/*
 * Implementers receive a TimerUpdate call each time their timer ticks.
 */
namespace LuaFramework
{
    public interface ITimerBehaviour
    {
        void TimerUpdate();
    }
}
