/*
 * Callers route message strings through decode, which hands back the very same string unchanged.
 */
namespace utils
{
    /// <summary>
    /// 文字解码入口：不做任何解码，原样返回。
    /// </summary>
    public static class CodeHelper
    {
        public static string decode(string text)
        {
            return text;
        }
    }
}
