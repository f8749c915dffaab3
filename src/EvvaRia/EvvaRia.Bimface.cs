/*
 * A REST client for the Bimface service that signs in, deletes models, reads component properties,
 * starts and polls translations, uploads files and fetches view tokens. Instances come only from
 * GetClient, which keeps one per key and secret pair, so repeated calls share one token and one
 * view-token cache. Each public call first runs GetAccessToken, which refreshes the shared
 * _accesstoken field when needed. It then builds an HttpWebRequest with a Bearer header and parses
 * the JSON reply into Result<T>. A non-success code throws BimfaceException; otherwise data is
 * returned. ExpireTime decides when the access token and cached view tokens are refetched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.IO;
using System.Text;
using System.Web.UI;
using System.Net;
using System.Configuration;
using System.Runtime.CompilerServices;

namespace EvvaRia
{
    /// <summary>
    /// bimface的异常基类
    /// </summary>
    public class BimfaceException : Exception
    {
        /// <summary>
        /// Code and Message are both looked up from the raw result string that the service returned
        /// in its code field, or in an upload's status field.
        /// </summary>
        public BimfaceException(string code)
        {
            Code = Bimface.ResultHelper.GetResultCode(code);
            Message = Bimface.ResultHelper.GetResultDescription(code);
        }

        public Bimface.eResultCode Code { get; private set; }

        /// <summary>
        /// Declared with new, so it hides Exception.Message. Code that holds the object through an
        /// Exception reference reads the base message, not this lookup; only a BimfaceException
        /// reference sees this value.
        /// </summary>
        public new string Message { get; private set; }
    }

    /// <summary>
    /// bimface的客户端
    /// </summary>
    public sealed partial class BimfaceClient
    {
        /// <summary>
        /// A process-wide list of clients, one per distinct key and secret pair. It is created
        /// lazily by GetClient and read or changed only inside that synchronized method.
        /// </summary>
        private static List<Bimface.AppClient> _appClients;

        private string _appkey;
        private string _appsecret;
        /// <summary>
        /// The current OAuth token, used by every call on this instance. It is null until the first
        /// GetAccessToken, then replaced whenever ExpireTime reports that it is within two hours of
        /// expiry.
        /// </summary>
        private string _accesstoken;
        /// <summary>
        /// Caches view tokens by model ID. Their fetch times are kept in _expiretime under the same
        /// key, and getViewToken and DeleteFile update both together so the two stay in step.
        /// </summary>
        private Dictionary<long, string> _viewtokenDic;

        private Bimface.ExpireTime _expiretime;



        /// <summary>
        /// 服务端地址，取调用方appSettings的BimfaceApiHost和BimfaceFileHost。每次读取时取值，
        /// 所以各部分的静态字段无论以何顺序初始化都能读到
        /// </summary>
        private static string ApiHost
        {
            get { return ConfigurationManager.AppSettings["BimfaceApiHost"] ?? @"https://api.bimface.com"; }
        }

        private static string FileHost
        {
            // Same fallback rule as ApiHost; this host serves plain uploads, upload policies'
            // sibling paths and file deletion.
            get { return ConfigurationManager.AppSettings["BimfaceFileHost"] ?? @"https://file.bimface.com"; }
        }

        /// <summary>
        /// 获取服务端接口URL
        /// </summary>
        private static readonly string _accesstokenurl = ApiHost + @"/oauth2/token";

        /// <summary>
        /// These static URLs are built once, when the type is initialized, from ApiHost and
        /// FileHost. An appSettings change after that does not reach them, while methods that
        /// concatenate ApiHost at call time do see it.
        /// </summary>
        private static readonly string _fileDeleteUrl = FileHost + @"/file";

        private static readonly string _integrateDeleteUrl = ApiHost + @"/integrate";

        private static readonly string _compareDeleteUrl = ApiHost + @"/v2/compare";


        /// <summary>
        /// 获取AccessToken
        /// </summary>
        /// <returns></returns>
        public string GetAccessToken()
        {
            // Methods below read _accesstoken directly right after calling this, so it has to run
            // first on every request path. Refresh happens when no token is held yet or when
            // ExpireTime reports that the two-hour margin has been reached.
            if (string.IsNullOrEmpty(_accesstoken) || _expiretime.ValidAccessTokenExpiration(DateTime.Now))
                getAccessToken();
            return _accesstoken;
        }

        /// <summary>
        /// 获取AccessToken
        /// </summary>
        private void getAccessToken()
        {
            HttpWebRequest accesstokenRequest = (HttpWebRequest)WebRequest.Create(_accesstokenurl);
            accesstokenRequest.Method = "POST";
            // The sign-in sends no body; Mono leaves the Content-Length out unless it is set, and
            // servers then refuse the POST with 411.
            accesstokenRequest.ContentLength = 0;

            // Sign-in uses Basic auth built from the app key and secret. Every later request uses
            // a Bearer header carrying the token this method stores.
            KeyValuePair<string, string> authorheader = new Bimface.HttpHeaders().GetBasicAuthorHeader(_appkey, _appsecret);
            accesstokenRequest.Headers.Add(authorheader.Key, authorheader.Value);

            // GetResponse throws WebException on an HTTP error status, so a refused sign-in
            // reaches the caller as that exception rather than as BimfaceException.
            WebResponse webresponse = accesstokenRequest.GetResponse();
            string result = string.Empty;
            using (Stream stream = webresponse.GetResponseStream())
            {
                // The token reply is decoded with the platform default encoding, while every other
                // reply here uses StreamReader's UTF-8 default.
                using (System.IO.StreamReader sr = new StreamReader(stream, System.Text.Encoding.Default))
                {
                    result = sr.ReadToEnd();
                }
            }

            var response = new Bimface.JsonWebHelper().JsonToObject<Bimface.Result<Bimface.AccessTokenResponse>>(result);
            // A reply that parses but carries a non-success code throws before either field is
            // written, so the previous token and expiry stay as they were.
            if (response.code != Bimface.Constants.Success)
            {
                throw new BimfaceException(response.code);
            }
            _accesstoken = response.data.token;
            // The server-supplied expiry drives the two-hour refresh check in GetAccessToken.
            _expiretime.SetAccessTokenExpireTime(response.data.expireTime);
        }

        /// <summary>
        /// 删除模型(删除文件)
        /// </summary>
        /// <param name="FileID"></param>
        /// <param name="ModelType"></param>
        /// <returns></returns>
        public bool DeleteFile(long FileID, Bimface.eModelIdType ModelType = Bimface.eModelIdType.fileId)
        {
            GetAccessToken();

            string baseurl = string.Empty;

            // Picks the service path from the model type; any value other than the three named
            // members falls back to the file endpoint.
            switch (ModelType)
            {
                case Bimface.eModelIdType.fileId:
                    baseurl = _fileDeleteUrl;
                    break;
                case Bimface.eModelIdType.integrateId:
                    baseurl = _integrateDeleteUrl;
                    break;
                case Bimface.eModelIdType.compareId:
                    baseurl = _compareDeleteUrl;
                    break;
                default:
                    baseurl = _fileDeleteUrl;
                    break;
            }

            // The enum member name becomes the query key. For example, integrateId with ID 42
            // gives <api host>/integrate?integrateId=42. A fallback value from the default case
            // still uses its own name as the key.
            string url = string.Format(@"{0}?{1}={2}", baseurl, ModelType.ToString(), FileID);

            HttpWebRequest deleteRequest = (HttpWebRequest)WebRequest.Create(url);
            deleteRequest.Method = "DELETE";

            KeyValuePair<string, string> authorheader = new Bimface.HttpHeaders().GetBearerAuthorHeader(_accesstoken);
            deleteRequest.Headers.Add(authorheader.Key, authorheader.Value);

            WebResponse webresponse = deleteRequest.GetResponse();
            string result = string.Empty;

            using (Stream stream = webresponse.GetResponseStream())
            {
                using (StreamReader reader = new StreamReader(stream))
                {
                    result = reader.ReadToEnd();
                }
            }

            // Data is parsed as a plain object, because the code below only checks whether it is
            // null.
            var response = new Bimface.JsonWebHelper().JsonToObject<Bimface.Result<object>>(result);
            if (response.code != Bimface.Constants.Success)
            {

                throw new BimfaceException(response.code);
            }

            // A successful reply with non-null data returns false and leaves the cached view token
            // and its time in place. Only a null data payload counts as a completed delete here.
            if (response.data != null)
                return false;

            // Dropping the cached view token and its fetch time makes the next GetViewToken for
            // this ID fetch a new token, instead of returning one for a model that no longer
            // exists.
            if (_viewtokenDic.ContainsKey(FileID))
            {
                _viewtokenDic.Remove(FileID);
            }

            _expiretime.RemoveViewTokenTime(FileID);
            return true;
        }

        /// <summary>
        /// 获得使用AppKey和AppSecret注册的Client
        /// </summary>
        /// <param name="appkey"></param>
        /// <param name="appsecret"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static BimfaceClient GetClient(string appkey, string appsecret)
        {
            // Synchronized on a static method locks on the type, so two threads asking for the
            // same pair cannot both miss the lookup and add duplicate entries. The first call
            // creates the list along with its first client.
            if (_appClients == null)
            {
                _appClients = new List<Bimface.AppClient>();
                BimfaceClient client = new BimfaceClient(appkey, appsecret);
                _appClients.Add(new Bimface.AppClient(appkey, appsecret, client));
                return client;
            }
            else
            {
                // A match needs both key and secret equal. The same key with a different secret
                // creates a separate client with its own token and caches.
                var appclient = _appClients.Find(x => x.AppKey == appkey && x.AppSecret == appsecret);
                if (appclient == null)
                {
                    BimfaceClient client = new BimfaceClient(appkey, appsecret);
                    appclient = new Bimface.AppClient(appkey, appsecret, client);
                    _appClients.Add(appclient);
                }
                return appclient.Client;
            }
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="AppKey"></param>
        /// <param name="AppSecret"></param>
        private BimfaceClient(string AppKey, string AppSecret)
        {
            _appkey = AppKey;
            _appsecret = AppSecret;
            _accesstoken = null;
            // Each client starts with no token and empty caches. The first request triggers
            // sign-in through GetAccessToken, and the first GetViewToken for an ID always fetches,
            // because ExpireTime has no entry for it yet.
            _viewtokenDic = new Dictionary<long, string>();

            _expiretime = new Bimface.ExpireTime();
        }
    }

    /// <summary>
    /// Bimface查询构件属性部分
    /// </summary>
    public partial class BimfaceClient
    {
        /// <summary>
        /// 获取文件的所有构件ID
        /// </summary>
        /// <param name="fileid">文件ID</param>
        /// <returns></returns>
        public List<string> GetAllComponentIds(long fileid)
        {
            GetAccessToken();

            var getAllComponentIds = new Bimface.FileElementsGetRequest();

            string requestString = new Bimface.JsonWebHelper().ObjectToJson(getAllComponentIds.GetJsonDic());

            // This URL concatenates ApiHost on each call, unlike the static URLs. For example,
            // fileid 7 gives <api host>/data/v2/files/7/elementIds.
            string url = string.Format(ApiHost + "/data/v2/files/{0}/elementIds", fileid);

            HttpWebRequest readComponentRequest = (HttpWebRequest)WebRequest.Create(url);
            readComponentRequest.Method = "GET";
            KeyValuePair<string, string> authorheader = new Bimface.HttpHeaders().GetBearerAuthorHeader(_accesstoken);
            readComponentRequest.Headers.Add(authorheader.Key, authorheader.Value);

            byte[] data = UTF8Encoding.UTF8.GetBytes(requestString);
            readComponentRequest.ContentType = "application/json";
            readComponentRequest.AllowWriteStreamBuffering = true;
            WebResponse webresponse = readComponentRequest.GetResponse();
            string result = string.Empty;
            using (Stream stream = webresponse.GetResponseStream())
            {
                using (StreamReader reader = new StreamReader(stream))
                {
                    result = reader.ReadToEnd();
                }
            }

            // On success, data is the list of component ID strings for the file.
            var response = new Bimface.JsonWebHelper().JsonToObject<Bimface.Result<List<string>>>(result);
            if (response.code != Bimface.Constants.Success)
            {
                throw new BimfaceException(response.code);
            }
            return response.data;
        }

        /// <summary>
        /// 根据elementsID获得构件的属性
        /// </summary>
        /// <param name="fileId">文件ID</param>
        /// <param name="elementIds">构件ID</param>
        /// <param name="includeOverrides">是否获取属性的值</param>
        /// <returns></returns>
        public List<Bimface.ComponentProperty> GetComponentPropertiesByIds(long fileId, List<string> elementIds, bool? includeOverrides = null)
        {
            GetAccessToken();

            // Only elementIds is set, so the request asks for the properties of those components
            // without any property filter.
            Bimface.ElementPropertyFilterRequest propertyFilter = new Bimface.ElementPropertyFilterRequest()
            {
                elementIds = elementIds
            };

            string requestString = new Bimface.JsonWebHelper().ObjectToJson(propertyFilter.GetJsonDic());

            string url = string.Format(ApiHost + "/data/v2/files/{0}/elements", fileId);
            // The flag is appended only when a value is given, and bool.ToString writes True or
            // False. For example, fileId 7 and false gives <api
            // host>/data/v2/files/7/elements?includeOverrides=False.
            if (includeOverrides != null)
                url += "?includeOverrides=" + includeOverrides.ToString();

            HttpWebRequest readComponentRequest = (HttpWebRequest)WebRequest.Create(url);
            readComponentRequest.Method = "POST";
            KeyValuePair<string, string> authorheader = new Bimface.HttpHeaders().GetBearerAuthorHeader(_accesstoken);
            readComponentRequest.Headers.Add(authorheader.Key, authorheader.Value);

            byte[] data = UTF8Encoding.UTF8.GetBytes(requestString);
            // The length is the UTF-8 byte count of the JSON, which exceeds the character count
            // when IDs hold non-ASCII text. It has to be set before GetRequestStream is called.
            readComponentRequest.ContentLength = data.Length;
            readComponentRequest.ContentType = "application/json";
            readComponentRequest.AllowWriteStreamBuffering = true;
            // The body must be written and the stream closed before GetResponse sends the request
            // and waits for the reply.
            using (Stream stream = readComponentRequest.GetRequestStream())
            {
                stream.Write(data, 0, data.Length);
                stream.Flush();
            }
            WebResponse webresponse = readComponentRequest.GetResponse();
            string result = string.Empty;
            using (Stream stream = webresponse.GetResponseStream())
            {
                using (StreamReader reader = new StreamReader(stream))
                {
                    result = reader.ReadToEnd();
                }
            }

            // On success, data holds one ComponentProperty per returned component.
            var response = new Bimface.JsonWebHelper().JsonToObject<Bimface.Result<List<Bimface.ComponentProperty>>>(result);
            if (response.code != Bimface.Constants.Success)
            {
                throw new BimfaceException(response.code);
            }

            return response.data;
        }

        /// <summary>
        /// 根据Elemnts范围及过滤条件获得构件的属性
        /// </summary>
        /// <param name="fileId">文件ID</param>
        /// <param name="elementIds">构件ID</param>
        /// <param name="group">属性组名</param>
        /// <param name="keys">属性名，暂时只支持一个</param>
        /// <param name="includeOverrides">是否获取属性的值</param>
        /// <returns></returns>
        public List<Bimface.ComponentProperty> GetComponentPropertiesByFiter(long fileId, List<string> elementIds, string group, List<string> keys, bool? includeOverrides = null)
        {
            GetAccessToken();

            Bimface.ElementPropertyFilterRequest propertyFilter = new Bimface.ElementPropertyFilterRequest()
            {
                elementIds = elementIds
            };
            Bimface.GroupAndKeysPair groupKey = new Bimface.GroupAndKeysPair()
            {
                group = group,
                keys = keys
            };
            // The filter list always holds exactly one entry, built from the group and keys
            // arguments, so every key given is looked up within that single group.
            propertyFilter.filter = new List<Bimface.GroupAndKeysPair>() { groupKey };

            string requestString = new Bimface.JsonWebHelper().ObjectToJson(propertyFilter.GetJsonDic());

            string url = string.Format(ApiHost + "/data/v2/files/{0}/elements", fileId);
            if (includeOverrides != null)
                url += "?includeOverrides=" + includeOverrides.ToString();

            HttpWebRequest readComponentRequest = (HttpWebRequest)WebRequest.Create(url);
            readComponentRequest.Method = "POST";
            KeyValuePair<string, string> authorheader = new Bimface.HttpHeaders().GetBearerAuthorHeader(_accesstoken);
            readComponentRequest.Headers.Add(authorheader.Key, authorheader.Value);

            byte[] data = UTF8Encoding.UTF8.GetBytes(requestString);
            readComponentRequest.ContentType = "application/json";
            readComponentRequest.AllowWriteStreamBuffering = true;
            using (Stream stream = readComponentRequest.GetRequestStream())
            {
                stream.Write(data, 0, data.Length);
                stream.Flush();
            }
            WebResponse webresponse = readComponentRequest.GetResponse();
            string result = string.Empty;
            using (Stream stream = webresponse.GetResponseStream())
            {
                using (StreamReader reader = new StreamReader(stream))
                {
                    result = reader.ReadToEnd();
                }
            }

            var response = new Bimface.JsonWebHelper().JsonToObject<Bimface.Result<List<Bimface.ComponentProperty>>>(result);
            if (response.code != Bimface.Constants.Success)
            {
                throw new BimfaceException(response.code);
            }

            return response.data;
        }

    }

    /// <summary>
    /// Bimface模型转换部分
    /// </summary>
    public partial class BimfaceClient
    {
        private static readonly string _translateUrl = ApiHost + @"/translate";

        /// <summary>
        /// 转换DWG模型
        /// </summary>
        /// <param name="fileid">文件ID</param>
        /// <returns></returns>
        public Bimface.TranslateFileResponse TranslateDwg(long fileid, Bimface.eDwgTranslateStyle translateStyle)
        {
            GetAccessToken();

            // The Vector style sends the DWG request with no config. Any other style sets
            // exportDrawing to false.
            if (translateStyle == Bimface.eDwgTranslateStyle.Vector)
            {
                return TranslateDwgToVectorDrawings(_accesstoken, fileid);
            }
            else
            {
                return TranslateDwgToPicture(_accesstoken, fileid);
            }
        }

        /// <summary>
        /// 转换DWG模型
        /// </summary>
        /// <param name="fileid">文件ID</param>
        /// <returns></returns>
        public Bimface.eTranslateStatus TranslateDwgEx(long fileid, Bimface.eDwgTranslateStyle translateStyle)
        {
            // Maps the raw status string. A value equal to Success gives Success, one equal to the
            // processing constant gives ProcessingStatus, and anything else, null included, gives
            // Failed.
            Bimface.TranslateFileResponse result = TranslateDwg(fileid, translateStyle);
            if (result.status == Bimface.Constants.Success)
                return Bimface.eTranslateStatus.Success;
            else if (result.status == Bimface.Constants.ProcessingStatus)
                return Bimface.eTranslateStatus.ProcessingStatus;
            else
                return Bimface.eTranslateStatus.Failed;
        }

        /// <summary>
        /// 转换rvt模型
        /// </summary>
        /// <param name="fileid"></param>
        /// <returns></returns>
        public Bimface.TranslateFileResponse TranslateRvt(long fileid, Bimface.eRvtTranslateStyle translateStyle)
        {
            GetAccessToken();

            // The Real style asks for textures in the config; any other style sends no config at
            // all.
            if (translateStyle == Bimface.eRvtTranslateStyle.Real)
            {
                return TranslateRvtToRealStyle(_accesstoken, fileid);
            }
            else
            {
                return TranslateRvtToRenderStyle(_accesstoken, fileid);
            }
        }

        /// <summary>
        /// 转换rvt模型
        /// </summary>
        /// <param name="fileid"></param>
        /// <returns></returns>
        public Bimface.eTranslateStatus TranslateRvtEx(long fileid, Bimface.eRvtTranslateStyle translateStyle)
        {
            Bimface.TranslateFileResponse result = TranslateRvt(fileid, translateStyle);
            if (result.status == Bimface.Constants.Success)
                return Bimface.eTranslateStatus.Success;
            else if (result.status == Bimface.Constants.ProcessingStatus)
                return Bimface.eTranslateStatus.ProcessingStatus;
            else
                return Bimface.eTranslateStatus.Failed;
        }

        /// <summary>
        /// 转换其他类型的3D模型
        /// </summary>
        /// <param name="fileid"></param>
        /// <returns></returns>
        public Bimface.TranslateFileResponse TranslateOther3D(long fileid)
        {
            GetAccessToken();

            // No config is set, so the request carries only the source file ID.
            Bimface.Other3DModelFileTranslateRequest translate = new Bimface.Other3DModelFileTranslateRequest();

            translate.source = new Bimface.TranslateSource() { fileId = fileid };

            string dataString = new Bimface.JsonWebHelper().ObjectToJson(translate.GetJsonDic());

            return TranslateFile(_accesstoken, dataString);
        }

        /// <summary>
        /// 转换其他类型的3D模型
        /// </summary>
        /// <param name="fileid"></param>
        /// <returns></returns>
        public Bimface.eTranslateStatus TranslateOther3DEx(long fileid)
        {
            Bimface.TranslateFileResponse result = TranslateOther3D(fileid);
            if (result.status == Bimface.Constants.Success)
                return Bimface.eTranslateStatus.Success;
            else if (result.status == Bimface.Constants.ProcessingStatus)
                return Bimface.eTranslateStatus.ProcessingStatus;
            else
                return Bimface.eTranslateStatus.Failed;
        }

        /// <summary>
        /// 获得转换状态
        /// </summary>
        /// <param name="fileid">文件ID</param>
        /// <returns></returns>
        public Bimface.TranslateFileResponse GetTranslateStatus(long fileid)
        {
            GetAccessToken();

            // Status is polled with GET on the same translate URL that TranslateFile submits to
            // with PUT, with the file identified by fileId in the query.
            string url = string.Format("{0}?fileId={1}", _translateUrl, fileid);

            KeyValuePair<string, string> authorHeader = new Bimface.HttpHeaders().GetBearerAuthorHeader(_accesstoken);

            HttpWebRequest getTranslateStatusRequest = (HttpWebRequest)WebRequest.Create(url);
            getTranslateStatusRequest.Method = "GET";
            getTranslateStatusRequest.Headers.Add(authorHeader.Key, authorHeader.Value);

            WebResponse webresponse = getTranslateStatusRequest.GetResponse();
            string result = "";
            using (Stream stream = webresponse.GetResponseStream())
            {
                using (StreamReader reader = new StreamReader(stream))
                {
                    result = reader.ReadToEnd();
                }
            }

            // Only the envelope code is checked here. The translation's own status comes back
            // inside data for the Ex method, or the caller, to interpret.
            var response = new Bimface.JsonWebHelper().JsonToObject<Bimface.Result<Bimface.TranslateFileResponse>>(result);
            if (response.code != Bimface.Constants.Success)
            {
                throw new BimfaceException(response.code);
            }
            return response.data;
        }

        /// <summary>
        /// 获得转换状态
        /// </summary>
        /// <param name="fileid">文件ID</param>
        /// <returns></returns>
        public Bimface.eTranslateStatus GetTranslateStatusEx(long fileid)
        {
            Bimface.TranslateFileResponse result = GetTranslateStatus(fileid);
            if (result.status == Bimface.Constants.Success)
                return Bimface.eTranslateStatus.Success;
            else if (result.status == Bimface.Constants.ProcessingStatus)
                return Bimface.eTranslateStatus.ProcessingStatus;
            else
                return Bimface.eTranslateStatus.Failed;
        }

        /// <summary>
        /// 发送转换dwg as矢量图的命令
        /// </summary>
        /// <param name="accessToken"></param>
        /// <param name="fileid"></param>
        private Bimface.TranslateFileResponse TranslateDwgToVectorDrawings(string accessToken, long fileid)
        {
            Bimface.DwgFileTranslateRequest translate = new Bimface.DwgFileTranslateRequest();
            translate.source = new Bimface.TranslateSource();
            translate.source.fileId = fileid;

            string dataString = new Bimface.JsonWebHelper().ObjectToJson(translate.GetJsonDic());

            return TranslateFile(accessToken, dataString);
        }

        /// <summary>
        /// 发送转换dwg as 图片的命令
        /// </summary>
        /// <param name="accessToken"></param>
        /// <param name="fileid"></param>
        private Bimface.TranslateFileResponse TranslateDwgToPicture(string accessToken, long fileid)
        {
            Bimface.DwgFileTranslateRequest translate = new Bimface.DwgFileTranslateRequest();
            translate.source = new Bimface.TranslateSource();
            translate.source.fileId = fileid;
            translate.config = new Bimface.DwgModelConfig();
            // Setting exportDrawing to false is the only difference from the vector request, which
            // leaves config unset.
            translate.config.exportDrawing = false;

            string dataString = new Bimface.JsonWebHelper().ObjectToJson(translate.GetJsonDic());

            return TranslateFile(accessToken, dataString);
        }

        /// <summary>
        /// 发送转换rvt as Real的命令
        /// </summary>
        /// <param name="accessToken"></param>
        /// <param name="fileid"></param>
        private Bimface.TranslateFileResponse TranslateRvtToRealStyle(string accessToken, long fileid)
        {
            Bimface.RvtFileTranslateRequest translate = new Bimface.RvtFileTranslateRequest();
            translate.config = new Bimface.RvtModelConfig();
            translate.config.texture = true;
            translate.source = new Bimface.TranslateSource();
            translate.source.fileId = fileid;

            string dataString = new Bimface.JsonWebHelper().ObjectToJson(translate.GetJsonDic());

            return TranslateFile(accessToken, dataString);
        }

        /// <summary>
        /// 发送转换rvt as Render的命令
        /// </summary>
        /// <param name="accessToken"></param>
        /// <param name="fileid"></param>
        private Bimface.TranslateFileResponse TranslateRvtToRenderStyle(string accessToken, long fileid)
        {
            Bimface.RvtFileTranslateRequest translate = new Bimface.RvtFileTranslateRequest();
            translate.source = new Bimface.TranslateSource();
            translate.source.fileId = fileid;

            string dataString = new Bimface.JsonWebHelper().ObjectToJson(translate.GetJsonDic());

            return TranslateFile(accessToken, dataString);
        }

        /// <summary>
        /// 发送转换文件的命令
        /// </summary>
        /// <param name="accesstoken"></param>
        /// <param name="data"></param>
        private Bimface.TranslateFileResponse TranslateFile(string accesstoken, string data)
        {
            // The shared sender for every translate variant. Each caller serializes its own
            // request object and passes the JSON here, together with the token it refreshed
            // through GetAccessToken.
            HttpWebRequest translateRequest = (HttpWebRequest)WebRequest.Create(_translateUrl);
            // PUT submits the translation. The reply's status tells whether the job has already
            // finished or is still processing, which the Ex methods turn into eTranslateStatus.
            translateRequest.Method = "PUT";
            KeyValuePair<string, string> authorheader = new Bimface.HttpHeaders().GetBearerAuthorHeader(accesstoken);
            translateRequest.Headers.Add(authorheader.Key, authorheader.Value);

            byte[] postdata = UTF8Encoding.UTF8.GetBytes(data);
            translateRequest.ContentLength = postdata.Length;
            translateRequest.ContentType = "application/json";
            translateRequest.AllowWriteStreamBuffering = true;
            using (Stream stream = translateRequest.GetRequestStream())
            {
                stream.Write(postdata, 0, postdata.Length);
                stream.Flush();
            }
            WebResponse webresponse = translateRequest.GetResponse();
            string result = string.Empty;
            using (Stream stream = webresponse.GetResponseStream())
            {
                using (System.IO.StreamReader sr = new StreamReader(stream))
                {
                    result = sr.ReadToEnd();
                }
            }

            // Only the envelope code raises an exception. The translation status inside data is
            // returned as-is for the caller to inspect.
            var response = new Bimface.JsonWebHelper().JsonToObject<Bimface.Result<Bimface.TranslateFileResponse>>(result);
            if (response.code != Bimface.Constants.Success)
            {
                throw new BimfaceException(response.code);
            }
            return response.data;
        }
    }

    /// <summary>
    /// Bimface上传文件部分
    /// </summary>
    public partial class BimfaceClient
    {
        private static readonly string _normalUploadUrl = FileHost + @"/upload";
        private static readonly string _policyUploadUrl = FileHost + @"/upload/policy";
        /// <summary>
        /// The {0} placeholder is filled with the project ID in GetFileUploadPolicy.
        /// </summary>
        private static readonly string _policyUrl = ApiHost + @"/bdfs/data/v1/projects/{0}/fileItems/policy";

        /// <summary>
        /// 上传文件，文件不大于10Mb
        /// </summary>
        /// <param name="fullFileName">文件的全路径</param>
        /// <returns>返回UploadFileResponse</returns>
        public Bimface.UploadFileResponse UploadFileGeneral(string fullFileName, string fileName = null)
        {
            GetAccessToken();

            // Without an explicit name, the upload is named after the local file. For example,
            // C:\models\a b.rvt gives a b.rvt, which EscapeDataString sends as a%20b.rvt.
            if (string.IsNullOrEmpty(fileName))
            {
                FileInfo fileInfo = new FileInfo(fullFileName);
                fileName = fileInfo.Name;
            }

            string requestUrl = string.Format("{0}?name={1}", _normalUploadUrl, Uri.EscapeDataString(fileName));

            HttpWebRequest uploadRequest = (HttpWebRequest)WebRequest.Create(requestUrl);
            uploadRequest.Method = "PUT";
            KeyValuePair<string, string> authorHeader = new Bimface.HttpHeaders().GetBearerAuthorHeader(_accesstoken);
            uploadRequest.Headers.Add(authorHeader.Key, authorHeader.Value);

            byte[] data;
            //读取文件流
            using (FileStream fs = new FileStream(fullFileName, FileMode.Open, FileAccess.Read))
            {
                // The whole file is held in memory and sent as one body, which is why the summary
                // limits this path to 10 MB; UploadFilePolicy streams instead.
                data = new byte[(int)fs.Length];
                fs.Read(data, 0, data.Length);
            }

            uploadRequest.ContentLength = data.Length;
            uploadRequest.AllowWriteStreamBuffering = true;
            using (Stream reqStream = uploadRequest.GetRequestStream())
            {
                reqStream.Write(data, 0, data.Length);
                reqStream.Flush();
            }

            WebResponse webresponse = uploadRequest.GetResponse();

            string result = string.Empty;

            using (Stream stream = webresponse.GetResponseStream())
            {
                using (System.IO.StreamReader sr = new StreamReader(stream))
                {
                    result = sr.ReadToEnd();
                }
            }

            var response = new Bimface.JsonWebHelper().JsonToObject<Bimface.Result<Bimface.UploadFileResponse>>(result);
            if (response.code != Bimface.Constants.Success)
            {
                throw new BimfaceException(response.code);
            }

            // Both the envelope code and the upload's own status must be Success. A failed status
            // becomes a BimfaceException through the same lookup that codes use.
            if (response.data.status != Bimface.Constants.Success)
            {
                throw new BimfaceException(response.data.status);
            }
            return response.data;
        }

        /// <summary>
        /// 上传文件，文件允许大于10Mb
        /// </summary>
        /// <param name="fullFileName">文件的全路径</param>
        /// <returns>返回UploadFileResponse</returns>
        public Bimface.UploadFileResponse UploadFilePolicy(string fullFileName, string fileName = null, string projectId = null, string path = null)
        {
            #region 获取切片上传的请求

            // This method does not refresh the token itself. GetFileUploadPolicy calls
            // GetAccessToken before asking for the policy, and the upload then goes to the
            // policy's host with the signed form fields and no Bearer header.
            if (string.IsNullOrEmpty(fileName))
            {
                FileInfo fileInfo = new FileInfo(fullFileName);
                fileName = fileInfo.Name;
            }
            // 根据文件名，获取上传点等参数
            Bimface.UploadFilePolicyResponse uploadFilePolicy = GetFileUploadPolicy(fileName, projectId, path);
            // boundary 请求头分隔符
            string boundary = "----" + DateTime.Now.Ticks.ToString("x");
            // 请求文本部分的模板
            byte[] beginBoundaryBytes = Encoding.UTF8.GetBytes("--" + boundary + "\r\n");
            // Each part opens with --boundary and a CRLF. The closing marker starts with a CRLF,
            // which ends the file bytes, and adds a trailing -- to end the whole body.
            byte[] endBoundaryBytes = Encoding.UTF8.GetBytes("\r\n--" + boundary + "--\r\n");
            string textFormTemplate = "Content-Disposition: form-data; name=\"{0}\"\r\n\r\n{1}\r\n";
            string fileFormTemplate =
                "Content-Disposition: form-data; name=\"{0}\"; filename=\"{1}\"\r\nContent-Type: application/octet-stream\r\n\r\n";
            // 文本参数，字段参考 Bimface.UploadFilePolicyResponse 类的字段
            var textFormDictionary = new Dictionary<string, string>
            {
                { "name", fileName },
                { "key", uploadFilePolicy.objectKey },
                { "policy", uploadFilePolicy.policy },
                { "OSSAccessKeyId", uploadFilePolicy.accessId },
                { "success_action_status", "200" },
                { "callback", uploadFilePolicy.callbackBody },
                { "signature", uploadFilePolicy.signature }
            };
            // 准备请求
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uploadFilePolicy.host);
            // The same boundary string has to appear here and in every part marker, or the server
            // cannot split the body into its parts.
            request.ContentType = string.Format("multipart/form-data; boundary={0}", boundary);
            request.Method = "POST";
            // With buffering off, the body goes straight to the network as it is written.
            // ContentLength therefore has to be known before GetRequestStream and must equal the
            // bytes written exactly.
            request.AllowWriteStreamBuffering = false;
            // Timeout.Infinite disables the timeout, so a long upload of a large file is not cut off.
            request.Timeout = System.Threading.Timeout.Infinite;
            // A running total of the body size, built part by part below. The seven text fields
            // give seven opening boundaries plus their texts; then come one more boundary, the
            // file header, the file length and the closing marker.
            long contentLength = 0;
            // 文本参数段
            var textFormDataList = textFormDictionary.Select(x =>
            {
                // The lambda adds to contentLength as a side effect. ToList runs it immediately,
                // before ContentLength is set; a lazy Select would leave the total short at that
                // point.
                string textFormData = string.Format(textFormTemplate, x.Key, x.Value);
                byte[] textFormDataBytes = Encoding.UTF8.GetBytes(textFormData);
                contentLength += beginBoundaryBytes.Length;
                contentLength += textFormDataBytes.Length;
                return textFormDataBytes;
            }).ToList();
            // 文件段
            string fileFormData = string.Format(fileFormTemplate, "file", fileName);
            byte[] fileFormDataBytes = Encoding.UTF8.GetBytes(fileFormData);
            contentLength += beginBoundaryBytes.Length;
            contentLength += fileFormDataBytes.Length;
            // 准备文件流
            var fileStream = new FileStream(fullFileName, FileMode.Open, FileAccess.Read);
            // The length is read before any bytes are copied, so the file must keep the same size
            // until the copy loop finishes, or the body will not match ContentLength.
            contentLength += fileStream.Length;
            // 结束符
            contentLength += endBoundaryBytes.Length;
            // 设置 Request 的长度，因为是发送流，所以提前计算好
            request.ContentLength = contentLength;
            var requestStream = request.GetRequestStream();
            // 写入文本表单数据
            textFormDataList.ForEach(x =>
            {
                requestStream.Write(beginBoundaryBytes, 0, beginBoundaryBytes.Length);
                requestStream.Write(x, 0, x.Length);
            });
            // 写入文件表单数据
            requestStream.Write(beginBoundaryBytes, 0, beginBoundaryBytes.Length);
            requestStream.Write(fileFormDataBytes, 0, fileFormDataBytes.Length);
            // Copies the file in 4096-byte chunks, so even a large file never has to sit in memory
            // all at once.
            var buffer = new byte[4096];
            int bytesRead;
            while ((bytesRead = fileStream.Read(buffer, 0, buffer.Length)) != 0)
            {
                requestStream.Write(buffer, 0, bytesRead);
            }
            // 写入结束符
            requestStream.Write(endBoundaryBytes, 0, endBoundaryBytes.Length);
            // 请求结束
            fileStream.Close();
            // Closing the request stream finishes the body, and GetResponse below then waits for
            // the upload reply.
            requestStream.Close();
            #endregion

            #region 接收结果

            WebResponse webresponse = request.GetResponse();
            string result = string.Empty;
            using (Stream stream = webresponse.GetResponseStream())
            {
                using (StreamReader sr = new StreamReader(stream))
                {
                    result = sr.ReadToEnd();
                }
            }

            // Same two-level check as UploadFileGeneral: first the envelope code, then the
            // upload's own status.
            var response = new Bimface.JsonWebHelper().JsonToObject<Bimface.Result<Bimface.UploadFileResponse>>(result);
            if (response.code != Bimface.Constants.Success)
            {
                throw new BimfaceException(response.code);
            }
            if (response.data.status != Bimface.Constants.Success)
            {
                throw new BimfaceException(response.data.status);
            }

            #endregion

            return response.data;
        }

        /// <summary>
        /// 上传文件，文件允许大于10Mb
        /// </summary>
        /// <param name="fullFileName">文件的全路径</param>
        /// <returns>返回文件ID</returns>
        public long UploadFilePolicyEx(string fullFileName, string fileName = null)
        {
            // Only the path and name are passed on, so the policy request falls back to the
            // default project ID and folder path in GetFileUploadPolicy.
            Bimface.UploadFileResponse result = UploadFilePolicy(fullFileName, fileName);
            if (result.status != Bimface.Constants.Success)
                return 0;
            else
                return result.fileId.Value;
        }

        /// <summary>
        /// 获取文件上传结构
        /// </summary>
        /// <param name="fileName">文件名称</param>
        /// <param name="projectId">项目ID</param>
        /// <param name="path">路径</param>
        /// <returns></returns>
        private Bimface.UploadFilePolicyResponse GetFileUploadPolicy(string fileName, string projectId, string path)
        {
            GetAccessToken();
            // A null or empty argument falls back to a fixed project ID or a fixed folder path.
            if (string.IsNullOrEmpty(projectId)) projectId = "10000000001177";
            if (string.IsNullOrEmpty(path)) path = "/默认文件夹";

            string root = string.Format(_policyUrl, projectId);
            // Both query values are escaped, so the non-ASCII default path is sent as
            // percent-encoded UTF-8. Its five characters become fifteen escaped bytes.
            string url = string.Format("{0}?name={1}&parentPath={2}", root, Uri.EscapeDataString(fileName), Uri.EscapeDataString(path));

            KeyValuePair<string, string> authorHeader = new Bimface.HttpHeaders().GetBearerAuthorHeader(_accesstoken);

            HttpWebRequest uploadFilePolicyRequest = (HttpWebRequest)WebRequest.Create(url);
            uploadFilePolicyRequest.Method = "GET";
            uploadFilePolicyRequest.Headers.Add(authorHeader.Key, authorHeader.Value);

            WebResponse webresponse = uploadFilePolicyRequest.GetResponse();
            string result = string.Empty;
            using (Stream stream = webresponse.GetResponseStream())
            {
                using (StreamReader sr = new StreamReader(stream))
                {
                    result = sr.ReadToEnd();
                }
            }

            var response = new Bimface.JsonWebHelper().JsonToObject<Bimface.Result<Bimface.UploadFilePolicyResponse>>(result);
            if (response.code != Bimface.Constants.Success)
            {
                throw new BimfaceException(response.code);
            }
            // The returned policy carries host, objectKey, policy, accessId, callbackBody and
            // signature, which UploadFilePolicy copies into its form fields.
            return response.data;
        }
    }

    /// <summary>
    /// Bimface查询ViewToken部分
    /// </summary>
    public partial class BimfaceClient
    {
        /// <summary>
        /// 获取模型的访问授权码
        /// </summary>
        /// <param name="id">文件ID</param>
        /// 如果模型为文件，是为FildID，如果为组合模型，是为组合ID
        /// <returns>返回文件的访问码</returns>
        public string GetViewToken(long id, Bimface.eModelIdType modeltype = Bimface.eModelIdType.fileId)
        {
            // Refreshes the access token first, because getViewToken sends _accesstoken without
            // checking it again.
            GetAccessToken();

            // True for an ID never fetched, or from 11h50m after the last fetch; otherwise the
            // cached token is returned without a request.
            if (_expiretime.ValidViewTokenExpiration(id, DateTime.Now))
                getViewToken(id, modeltype);

            // The lookup uses the ID alone, so it returns whichever token was last stored under
            // this number, whatever modeltype was passed.
            return _viewtokenDic[id];
        }

        /// <summary>
        /// 获取模型的访问授权码
        /// </summary>
        /// <param name="id">文件ID</param>
        /// 如果模型为文件，是为FildID，如果为组合模型，是为组合ID
        private void getViewToken(long id, Bimface.eModelIdType modeltype = Bimface.eModelIdType.fileId)
        {
            // The enum member name becomes the query key. For example, fileId with ID 42 gives
            // <api host>/view/token?fileId=42.
            string url = string.Format("{0}?{1}={2}", _viewtokenurl, modeltype.ToString(), id);

            HttpWebRequest viewtokenRequest = (HttpWebRequest)WebRequest.Create(url);
            viewtokenRequest.Method = "GET";

            KeyValuePair<string, string> authorheader = new Bimface.HttpHeaders().GetBearerAuthorHeader(_accesstoken);
            viewtokenRequest.Headers.Add(authorheader.Key, authorheader.Value);

            WebResponse webresponse = viewtokenRequest.GetResponse();
            string result = string.Empty;
            using (Stream stream = webresponse.GetResponseStream())
            {
                using (StreamReader sr = new StreamReader(stream))
                {
                    result = sr.ReadToEnd();
                }
            }

            // On success, data is the view token string itself.
            var response = new Bimface.JsonWebHelper().JsonToObject<Bimface.Result<string>>(result);
            if (response.code != Bimface.Constants.Success)
            {
                throw new BimfaceException(response.code);
            }

            if (_viewtokenDic.ContainsKey(id))
                _viewtokenDic[id] = response.data;
            else
                _viewtokenDic.Add(id, response.data);

            // The time is recorded only after a successful reply, so a failed fetch leaves the
            // previous token and its time in place.
            _expiretime.SetViewTokenGetTime(id, DateTime.Now);
        }

        /// <summary>
        /// 获取View Token
        /// </summary>
        private static readonly string _viewtokenurl = ApiHost + @"/view/token";
    }
}
