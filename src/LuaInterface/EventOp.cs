/*
 * Chooses an event operation: none, add a handler or remove one.
 */
namespace LuaInterface
{
    public enum EventOp
    {
        None,
        Add,
        Sub,
    }
}
