using System.Collections.Generic;

namespace EvvaRia.Bimface
{
    /// <summary>
    /// Builds Authorization headers as key/value pairs: Basic for app credentials, bearer for an
    /// access token.
    /// </summary>
    class HttpHeaders
    {
        /// <summary>
        /// 获取基础鉴权请求头
        /// </summary>
        /// <param name="AppKey"></param>
        /// <param name="AppSecret"></param>
        /// <returns></returns>
        public KeyValuePair<string, string> GetBasicAuthorHeader(string AppKey, string AppSecret)
        {
            // The key and secret are joined by a colon and Base64-encoded. For example, "a" and
            // "b" give "a:b", which becomes "Basic YTpi".
            string AuthorInfo = string.Format("{0}:{1}", AppKey, AppSecret);
            string Base64AuthorInfo = AuthorInfo.EncryptByBase64();
            string AuthorValue = string.Format("Basic {0}", Base64AuthorInfo);
            return new KeyValuePair<string, string>("Authorization", AuthorValue);
        }

        /// <summary>
        /// 使用accesstoken鉴权方式
        /// </summary>
        /// <param name="accesstoken"></param>
        /// <returns></returns>
        public KeyValuePair<string, string> GetBearerAuthorHeader(string accesstoken)
        {
            // The scheme word is written in lowercase and followed by one space and the token
            // exactly as given.
            string AuthorInfo = string.Format("bearer {0}", accesstoken);
            return new KeyValuePair<string, string>("Authorization", AuthorInfo);
        }
    }
}
