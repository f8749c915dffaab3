/*
 * Maps the service's dotted status codes, such as "file.not.found", to a Chinese description and
 * to an eResultCode value. The dictionary and the switch cover the same thirteen codes, so adding
 * a code means changing both, along with the enum. An unknown code gives null from the description
 * lookup and UnKnown from the code lookup.
 */
using System.Collections.Generic;

namespace EvvaRia.Bimface
{
    /// <summary>
    /// 状态码帮助类
    /// </summary>
    class ResultHelper
    {
        /// <summary>
        /// This static dictionary is shared by every caller and is only read after initialization.
        /// Lookups are case-sensitive, so "Success" does not match "success".
        /// </summary>
        private static Dictionary<string, string> _dic = new Dictionary<string, string>()
        {
            {"system.error","BIMFACE系统异常"},
            {"authentication.failed","API访问合法性校验失败"},
            {"file.has.not.translated","文件未转换，不能获取viewToken"},
            {"file.translate.failed","文件转换失败，不能获取viewToken"},
            {"file.is.translating","文件转换中，不能获取viewToken"},
            {"integration.not.found","集成模型不存在，不能获取viewToken"},
            {"files.is.integrating","集成中，不能获取viewToken"},
            {"files.integrate.failed","集成失败，不能获取viewToken"},
            {"model.compare.not.found","对比模型不存在，不能获取viewToken"},
            {"model.compare.not.finished","对比未完成，不能获取viewToken"},
            {"model.compare.failed","对比失败，不能获取viewToken"},
            {"file.not.found","文件不存在"},
            {"success", "成功"}
        };

        /// <summary>
        /// ContainsKey guards the indexer, which would otherwise throw KeyNotFoundException for an
        /// unknown code. A null Code makes ContainsKey throw ArgumentNullException, so callers must
        /// pass a non-null string.
        /// </summary>
        internal static string GetResultDescription(string Code)
        {
            if (_dic.ContainsKey(Code))
                return _dic[Code];
            else
                return null;
        }

        /// <summary>
        /// Unlike GetResultDescription, this method accepts a null code. A switch on a null string
        /// matches no case and falls to default, returning UnKnown.
        /// </summary>
        internal static eResultCode GetResultCode(string Code)
        {
            switch (Code)
            {
                case "system.error":
                    return eResultCode.SystemError;
                case "authentication.failed":
                    return eResultCode.AuthenticationFailed;
                case "file.has.not.translated":
                    return eResultCode.FileHasNotTranslated;
                case "file.translate.failed":
                    return eResultCode.FileTranslateFailed;
                case "file.is.translating":
                    return eResultCode.FileIsTranslating;
                case "integration.not.found":
                    return eResultCode.IntegrationNotFound;
                // The code string says "files" in the plural, while the enum member is named
                // FileIsIntegrating.
                case "files.is.integrating":
                    return eResultCode.FileIsIntegrating;
                case "files.integrate.failed":
                    return eResultCode.FilesIntegrateFailed;
                case "model.compare.not.found":
                    return eResultCode.ModelCompareNotFound;
                case "model.compare.not.finished":
                    return eResultCode.ModelCompareNotFinished;
                case "model.compare.failed":
                    return eResultCode.ModelCompareFailed;
                case "file.not.found":
                    return eResultCode.FileNotFound;
                case "success":
                    return eResultCode.Success;
                // Any code not listed here maps to UnKnown (0), the enum's zero value.
                default:
                    return eResultCode.UnKnown;
            }
        }
    }
    /// <summary>
    /// 结果状态码
    /// </summary>
    public enum eResultCode
    {
        /// <summary>
        /// 未知
        /// </summary>
        UnKnown = 0, 
        /// <summary>
        /// Success is 1, not 0, so default(eResultCode) is UnKnown rather than Success.
        /// </summary>
        Success = 1, 
        /// <summary>
        /// BIMFACE系统异常
        /// </summary>
        SystemError = 2,
        /// <summary>
        /// API访问合法性校验失败
        /// </summary>
        AuthenticationFailed = 3, 
        /// <summary>
        /// 文件未转换，不能获取viewToken
        /// </summary>
        FileHasNotTranslated = 4,
        /// <summary>
        /// 文件转换失败，不能获取viewToken
        /// </summary>
        FileTranslateFailed = 5, 
        /// <summary>
        /// 文件转换中，不能获取viewToken
        /// </summary>
        FileIsTranslating = 6,
        /// <summary>
        /// 集成模型不存在，不能获取viewToken
        /// </summary>
        IntegrationNotFound = 7,
        /// <summary>
        /// 集成中，不能获取viewToken
        /// </summary>
        FileIsIntegrating = 8,
        /// <summary>
        /// 集成失败，不能获取viewToken
        /// </summary>
        FilesIntegrateFailed = 9,
        /// <summary>
        /// 对比模型不存在，不能获取viewToken
        /// </summary>
        ModelCompareNotFound = 10,
        /// <summary>
        /// 对比未完成，不能获取viewToken
        /// </summary>
        ModelCompareNotFinished = 11,
        /// <summary>
        /// 对比失败，不能获取viewToken
        /// </summary>
        ModelCompareFailed = 12, 
        /// <summary>
        /// 文件不存在
        /// </summary>
        FileNotFound = 13
    }

}
