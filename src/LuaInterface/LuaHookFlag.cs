/*
 * Lua hook event codes: call, return, line, count and tail return.
 */
namespace LuaInterface
{
    public enum LuaHookFlag
    {
        LUA_HOOKCALL = 0,
        LUA_HOOKRET = 1,
        LUA_HOOKLINE = 2,
        LUA_HOOKCOUNT = 3,
        LUA_HOOKTAILRET = 4,
    }
}
