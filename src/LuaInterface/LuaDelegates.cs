/*
 * C# function callable from Lua, which receives the raw Lua state pointer and returns an int.
 */
using System;

namespace LuaInterface
{
    public delegate int LuaCSFunction(IntPtr luaState);
}
