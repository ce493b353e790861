/*
 * Hook callback receiving the Lua state pointer and a debug record passed by reference.
 */
using System;

namespace LuaInterface
{
    public delegate void LuaHookFunc(IntPtr L, ref Lua_Debug ar);
}
