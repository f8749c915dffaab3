using System;

namespace EvvaRia.Bimface
{
    /// <summary>
    /// accessToken返回结果类
    /// </summary>
    public class AccessTokenResponse
    {
        /// <summary>
        /// acesstoken过期时间
        /// </summary>
        public DateTime expireTime { get; set; }
        /// <summary>
        /// Holds the token string. It stays valid only until expireTime.
        /// </summary>
        public string token { get; set; }
    }
}
