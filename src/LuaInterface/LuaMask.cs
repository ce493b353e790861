namespace LuaInterface
{
    public enum LuaMask
    {
        /// <summary>
        /// Each mask is 1 shifted by its hook code: call 1, ret 2, line 4, count 8.
        /// </summary>
        LUA_MASKCALL = (1 << (int)LuaHookFlag.LUA_HOOKCALL),
        LUA_MASKRET = (1 << (int)LuaHookFlag.LUA_HOOKRET),
        LUA_MASKLINE = (1 << (int)LuaHookFlag.LUA_HOOKLINE),
        LUA_MASKCOUNT = (1 << (int)LuaHookFlag.LUA_HOOKCOUNT),
    }
}
