/*
 * Returns "{payload N}" for offset N and decrypts nothing, so each offset always yields the same
 * text.
 */
namespace MemoryAccess
{
    /// <summary>
    /// 程序隐藏字符串的读取入口。原来的加密数据不属于本项目，这里不解密任何内容：
    /// 返回一个写明偏移量的标记，使调用处的代码照常运行。
    /// </summary>
    public static class ProcessMemoryHelper
    {
        public static string DecryptPayloadString(int offset)
        {
            return "{payload " + offset + "}";
        }
    }
}
