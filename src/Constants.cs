/*
 * Holds two shared status strings as compile-time constants, so their values are inlined wherever
 * they are used.
 */
namespace EvvaRia.Bimface
{
    /// <summary>
    /// 常量
    /// </summary>
    public class Constants
    {
        public const string Success = "success";
        public const string ProcessingStatus = "processing";
    }
}
