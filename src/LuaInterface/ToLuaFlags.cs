/*
 * Integer flag constants that take separate bits, so both together OR to 3.
 */
namespace LuaInterface
{
    public static class ToLuaFlags
    {
        public const int INDEX_ERROR = 1;
        public const int USE_INT64 = 2;
    }
}
