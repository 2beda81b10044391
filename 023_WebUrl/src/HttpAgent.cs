/*
 * Builds and sends one HTTP request with HttpWebRequest from state configured beforehand, and
 * stores the outcome in the Response properties instead of returning it. Callers set Uri, Timeout,
 * headers and data through the With and Set methods, pick form or JSON with AsForm or AsJson, and
 * then call one of the Exec methods. ExecUri clears the previous response, and CreateHttpRequest
 * turns the stored data into a query string for GET or a body for other methods. Failures end up
 * as text in ResponseContent rather than propagating. The Reset methods clear each group of state
 * so one instance can be reused.
 */
using System;
using System.Net;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Linq;
using System.Web;

using WebUrl.Helper;
using Newtonsoft.Json;

namespace WebUrl
{
    /// <summary>
    /// Http 處理代理
    /// </summary>
    public class HttpAgent
    {
        /// <summary>
        /// Chooses the body format for non-GET requests built from WithData pairs; false means
        /// URL-encoded form, and it has no effect on GET or on text given to SetData.
        /// </summary>
        private bool _use_json_content = false;
        private IDictionary<string, string> _headers = new Dictionary<string, string>();
        private IDictionary<string, IList<TempFile>> _upload = new Dictionary<string, IList<TempFile>>();
        /// <summary>
        /// Each key keeps every value added for it in order, so repeated WithData calls with one
        /// key send that key several times rather than overwriting it.
        /// </summary>
        private IDictionary<string, IList<string>> _data = new Dictionary<string, IList<string>>();
        /// <summary>
        /// Raw body text from SetData; while it is non-empty it takes precedence over _data, and
        /// WithData throws.
        /// </summary>
        private string _customized_data = string.Empty;

        /// <summary>
        /// Used three ways: to encode the query string, to turn the body text into bytes, and to
        /// decode the response stream.
        /// </summary>
        public Encoding Encoding { get; set; } = Encoding.UTF8;

        /// <summary>
        /// Http 處理代理
        /// </summary>
        /// <param name="uri">網址</param>
        /// <param name="timeout">逾時時間(秒)</param>
        public HttpAgent(string uri = "", int timeout = 100)
        {
            Uri = uri;
            Timeout = timeout;
        }

        /// <summary>
        /// 訪問網址
        /// </summary>
        public string Uri { get; set; }
        /// <summary>
        /// 逾時時間(秒)
        /// </summary>
        public int Timeout { get; set; }
        /// <summary>
        /// 是否有資料
        /// </summary>
        public bool HasData
        {
            // Counts SetData text as well as WithData pairs; CreateHttpRequest uses this to decide
            // whether a non-GET request gets a body.
            get { return !string.IsNullOrEmpty(_customized_data) || (_data != null && _data.Any()); }
        }
        /// <summary>
        /// 是否有網址可訪問
        /// </summary>
        public bool HasUri
        {
            get { return !string.IsNullOrEmpty(Uri); }
        }
        /// <summary>
        /// 已解析網址傳輸字串
        /// </summary>
        public string QueryString
        {
            // Recomputed on every read from the current _data; SetData text is not included.
            get { return ParseQueryString(_data); }
        }

        /// <summary>
        /// 忽略 Https 驗證
        /// </summary>
        public bool IgnoreSSLErrors { get; set; }

        /// <summary>
        /// 是否成功
        /// </summary>
        public bool IsResponseSuccess { get; private set; }
        /// <summary>
        /// 回應代碼
        /// </summary>
        public int ResponseCode { get; private set; }
        /// <summary>
        /// 回應資訊
        /// </summary>
        public string ResponseContent { get; private set; }
        /// <summary>
        /// 回傳標頭
        /// </summary>
        public WebHeaderCollection ResponseHeaders { get; private set; }
        /// <summary>
        /// 請求經過時間
        /// </summary>
        public TimeSpan ResponseTime { get; private set; }

        /// <summary>
        /// 加入請求資料
        /// </summary>
        /// <param name="key">欄位名稱</param>
        /// <param name="value">欄位值</param>
        public void WithData(string key, string value)
        {
            // SetData and WithData exclude each other: once raw text is set, adding pairs throws
            // InvalidDataException until ResetData clears it.
            if (!string.IsNullOrEmpty(_customized_data))
            {
                throw new InvalidDataException(string.Format("無法在使用{0} 方法時同時使用 {1} 方法", nameof(SetData), nameof(WithData)));
            }
            if (!_data.ContainsKey(key))
            {
                _data.Add(key, new List<string>());
            }
            _data[key].Add(value);
        }

        /// <summary>
        /// 直接加入資料
        /// </summary>
        public void SetData(string data)
        {
            // Drops any WithData pairs, so the latest call of SetData or ResetData decides what is
            // sent.
            _data.Clear();
            _customized_data = data;
        }

        /// <summary>
        /// 重設請求資料
        /// </summary>
        public void ResetData()
        {
            _data.Clear();
            _customized_data = string.Empty;
        }

        /// <summary>
        /// 重設檔案
        /// </summary>
        public void ResetFile()
        {
            _upload.Clear();
        }

        /// <summary>
        /// 表單格式傳遞
        /// </summary>
        public void AsForm()
        {
            _use_json_content = false;
        }

        /// <summary>
        /// Json 格式傳遞
        /// </summary>
        public void AsJson()
        {
            _use_json_content = true;
        }

        /// <summary>
        /// 新增表頭
        /// </summary>
        /// <param name="header">表頭</param>
        /// <param name="value">值</param>
        public void WithHeader(HttpRequestHeader header, string value)
        {
            var key = header.ToString();
            WithHeader(key, value);
        }

        /// <summary>
        /// 新增表頭
        /// </summary>
        /// <param name="header">表頭</param>
        /// <param name="value">值</param>
        public void WithHeader(string header, string value)
        {
            if (_headers.ContainsKey(header))
            {
                _headers[header] = value;
            }
            else
            {
                _headers.Add(header, value);
            }
        }

        /// <summary>
        /// 移除表頭
        /// </summary>
        /// <param name="header">表頭</param>
        public void RemoveHeader(HttpRequestHeader header)
        {
            var key = header.ToString();
            RemoveHeader(key);
        }

        /// <summary>
        /// 移除表頭
        /// </summary>
        /// <param name="header">表頭</param>
        public void RemoveHeader(string header)
        {
            if (_headers.ContainsKey(header))
            {
                _headers.Remove(header);
            }
        }

        /// <summary>
        /// 重設表頭
        /// </summary>
        public void ResetHeader()
        {
            _headers.Clear();
        }

        /// <summary>
        /// 重設傳遞資料
        /// </summary>
        public void ResetRequest()
        {
            ResetHeader();
            ResetData();
            ResetFile();
        }

        /// <summary>
        /// 重設網址
        /// </summary>
        public void ResetUri()
        {
            // Leaves Uri null, so HasUri becomes false and the next request fails in GetRequestUri
            // unless a new Uri is set or an Exec overload taking a uri is used.
            Uri = default(string);
        }

        /// <summary>
        /// 重設所有資訊
        /// </summary>
        public void Reset()
        {
            ResetUri();
            ResetRequest();
            ResetResponse();
        }

        /// <summary>
        /// 重設請求回應
        /// </summary>
        private void ResetResponse()
        {
            IsResponseSuccess = false;
            ResponseHeaders = default(WebHeaderCollection);
            // -1 marks that no HTTP status was received; it stays so when a request fails before
            // any response arrives.
            ResponseCode = -1;
            ResponseContent = default(string);
            ResponseTime = TimeSpan.MinValue;
        }

        private string ParseJsonContentString(IDictionary<string, IList<string>> dic)
        {
            // If any key holds more than one value, every key is written as an array; otherwise
            // each key maps to its single string. For example, {a:[1]} gives {"a":"1"}, while
            // {a:[1,2], b:[3]} gives {"a":["1","2"],"b":["3"]}.
            if (dic.Any(p => p.Value.Count() > 1))
            {
                return JsonHelper.Serialize(dic);
            }
            return JsonHelper.Serialize(dic.ToDictionary(k => k.Key, v => v.Value.FirstOrDefault()));
        }

        private string ParseQueryString(IDictionary<string, IList<string>> dic)
        {
            // Starting from an empty parsed collection gives the framework's query-string
            // collection, whose ToString URL-encodes and joins pairs with & and =; a=[1,2], b=[3]
            // gives a=1&a=2&b=3.
            NameValueCollection query = HttpUtility.ParseQueryString(string.Empty, Encoding);
            foreach (var d in dic)
            {
                foreach (var v in d.Value)
                {
                    query.Add(d.Key, v);
                }
            }
            return query.ToString();
        }

        private HttpWebRequest CreateHttpRequest(HttpMethod method)
        {
            // GetRequestUri supplies the address, already carrying the query string for GET, and
            // throws when Uri is empty.
            var request = (HttpWebRequest)HttpWebRequest.Create(new Uri(GetRequestUri(method)));
            request.ContentType = @"application/x-www-form-urlencoded";
            request.Method = method.ToString().ToUpper();
            // Timeout is in seconds and HttpWebRequest takes milliseconds, so the default 100
            // becomes 100000.
            request.Timeout = Timeout * 1000;
            if (_headers.Any())
            {
                // Headers go in before the body is written, since headers cannot be changed once
                // the request stream has been opened below.
                SetHeaderValue(request.Headers, _headers);
            }

            // GET sends its WithData pairs in the URL, so only the other methods get a body.
            if (!method.Equals(HttpMethod.Get) && HasData)
            {
                string content = string.Empty;
                // Precedence for the body: SetData text as text/plain, then JSON when AsJson was
                // called, otherwise the URL-encoded form string.
                if (!string.IsNullOrEmpty(_customized_data))
                {
                    request.ContentType = @"text/plain";
                    content = _customized_data;
                }
                else if (_use_json_content)
                {
                    request.ContentType = @"application/json";
                    content = ParseJsonContentString(_data);
                }
                else
                {
                    request.ContentType = @"application/x-www-form-urlencoded";
                    content = QueryString;
                }

                // The body must be fully written and the stream closed before ExecUri calls
                // GetResponse on this request.
                using (var reqStream = request.GetRequestStream())
                {
                    var buffer = Encoding.GetBytes(content);
                    reqStream.Write(buffer, 0, buffer.Length);
                    reqStream.Flush();
                }
            }
            return request;
        }

        private static void SetHeaderValue(WebHeaderCollection header, IDictionary<string, string> dic)
        {
            // Writes into the collection behind WebHeaderCollection, found by reflection. If that
            // property is not found, no custom header is set; otherwise each key overwrites any
            // value already present.
            var propertyInfo = typeof(WebHeaderCollection).GetProperty("InnerCollection", BindingFlags.NonPublic | BindingFlags.Instance);
            if (propertyInfo != default(PropertyInfo))
            {
                var collection = propertyInfo.GetValue(header, null) as NameValueCollection;
                foreach (var d in dic)
                {
                    collection[d.Key] = d.Value;
                }
            }
        }

        /// <summary>
        /// 取得已處理後的請求網址
        /// </summary>
        /// <param name="method">請求方式</param>
        /// <returns>網址</returns>
        public string GetRequestUri(HttpMethod method = HttpMethod.Get)
        {
            // An empty or null Uri throws NullReferenceException; ExecUri catches it and puts its
            // message in ResponseContent.
            if (!HasUri)
            {
                throw new NullReferenceException(string.Format("無法取得資訊 {0}", "Uri"));
            }

            var currentUri = Uri;
            if (method.Equals(HttpMethod.Get) && _data != default(IDictionary<string, IList<string>>) && _data.Any())
            {
                if (currentUri.Contains(@"?"))
                {
                    currentUri += string.Format(@"&{0}", QueryString);
                }
                else
                {
                    currentUri += string.Format(@"?{0}", QueryString);
                }
            }
            return currentUri;
        }

        /// <summary>
        /// 執行請求資料會存於屬性內
        /// </summary>
        /// <param name="method">傳遞方式</param>
        private void ExecUri(HttpMethod method)
        {
            // Cleared first so values from an earlier request never survive a failed one.
            ResetResponse();

            var watch = Stopwatch.StartNew();
            try
            {
                // ServicePointManager is process-wide, so while this handler is attached it also
                // sees the TLS handshakes of other requests in the process; the finally block
                // detaches it.
                ServicePointManager.ServerCertificateValidationCallback += new System.Net.Security.RemoteCertificateValidationCallback(IgnoreSSLCertificat);
                // Also a process-wide setting, and it stays in effect after this method returns.
                ServicePointManager.SecurityProtocol =
                    SecurityProtocolType.Ssl3 |
                    SecurityProtocolType.Tls |
                    SecurityProtocolType.Tls11 |
                    SecurityProtocolType.Tls12;

                // Building the request and writing its body happen inside the try, so errors from
                // either are caught below as well.
                using (var response = (HttpWebResponse)CreateHttpRequest(method).GetResponse())
                {
                    ResponseHeaders = response.Headers;
                    ResponseCode = (int)response.StatusCode;
                    IsResponseSuccess = HttpHelper.IsSuccessStatusCode(ResponseCode);
                    using (var sr = new StreamReader(response.GetResponseStream(), Encoding))
                    {
                        ResponseContent = sr.ReadToEnd();
                    }
                }
            }
            catch (WebException ex)
            {
                // Status codes outside 2xx arrive as a WebException that still carries the
                // response, so code, headers and body are read the same way as on success.
                var response = ex.Response as HttpWebResponse;
                if (response != null)
                {
                    ResponseHeaders = response.Headers;
                    ResponseCode = (int)response.StatusCode;
                    IsResponseSuccess = HttpHelper.IsSuccessStatusCode(ResponseCode);
                    using (var sr = new StreamReader(response.GetResponseStream(), Encoding))
                    {
                        ResponseContent = sr.ReadToEnd();
                    }
                }
                else
                {
                    // No HTTP response arrived, e.g. on a timeout or name resolution failure:
                    // ResponseCode stays -1 and the exception message becomes the content.
                    ResponseContent = ex.Message;
                }
            }
            catch (Exception ex)
            {
                ResponseContent = ex.Message;
            }
            finally
            {
                // Removing a newly created delegate works because delegates for the same method
                // and target compare equal.
                ServicePointManager.ServerCertificateValidationCallback -= new System.Net.Security.RemoteCertificateValidationCallback(IgnoreSSLCertificat);
            }
            // ResponseTime covers building the request, sending the body and reading the whole
            // response, and it is set on failure too.
            watch.Stop();
            ResponseTime = watch.Elapsed;
        }

        /// <summary>
        /// 忽略 SSL 驗證錯誤
        /// </summary>
        /// <param name="sender">發送者</param>
        /// <param name="certificate">憑證</param>
        /// <param name="chain">鍊結</param>
        /// <param name="sslPolicyErrors">錯誤</param>
        /// <returns>true / false</returns>
        private bool IgnoreSSLCertificat(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            // Certificates without policy errors pass whatever IgnoreSSLErrors holds.
            if (sslPolicyErrors == System.Net.Security.SslPolicyErrors.None)
            {
                return true;
            }

            var request = sender as HttpWebRequest;
            if (request != null)
            {
                var host = request.RequestUri.AbsoluteUri;
                if (request != null && host.Contains(Uri) && IgnoreSSLErrors)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Get 方式請求
        /// </summary>
        public void ExecGet()
        {
            ExecUri(HttpMethod.Get);
        }

        /// <summary>
        /// Get 方式請求
        /// </summary>
        /// <param name="uri">訪問網址</param>
        public void ExecGet(string uri)
        {
            // The overloads taking a uri store it in Uri, so later calls without one reuse it.
            Uri = uri;
            ExecGet();
        }

        /// <summary>
        /// Post 方式請求
        /// </summary>
        public void ExecPost()
        {
            ExecUri(HttpMethod.Post);
        }

        /// <summary>
        /// Post 方式請求
        /// </summary>
        /// <param name="uri">訪問網址</param>
        public void ExecPost(string uri)
        {
            Uri = uri;
            ExecPost();
        }

        /// <summary>
        /// Put 方式請求
        /// </summary>
        public void ExecPut()
        {
            ExecUri(HttpMethod.Put);
        }

        /// <summary>
        /// Put 方式請求
        /// </summary>
        /// <param name="uri">訪問網址</param>
        public void ExecPut(string uri)
        {
            Uri = uri;
            ExecPut();
        }

        /// <summary>
        /// Delete 方式請求
        /// </summary>
        public void ExecDelete()
        {
            ExecUri(HttpMethod.Delete);
        }

        /// <summary>
        /// Delete 方式請求
        /// </summary>
        /// <param name="uri">訪問網址</param>
        public void ExecDelete(string uri)
        {
            Uri = uri;
            ExecDelete();
        }

        /// <summary>
        /// Holds one file's bytes, its name and the MIME type looked up from the name's extension;
        /// instances come only from the Load overloads, since the constructor is private.
        /// </summary>
        private class TempFile
        {
            private const string _DEFAULT_FILE_NAME = "Default";
            public static TempFile Load(string path)
            {
                var info = new FileInfo(path);
                if (!info.Exists)
                {
                    throw new FileNotFoundException(path);
                }
                // The name comes from the path, e.g. "dir/photo.png" gives "photo.png", whose
                // extension drives the MIME lookup.
                return Load(File.ReadAllBytes(path), info.Name);
            }
            public static TempFile Load(Stream stream, string fileName = "")
            {
                if (string.IsNullOrEmpty(fileName))
                {
                    fileName = _DEFAULT_FILE_NAME;
                }
                // Reads stream.Length bytes, so the stream must support Length; reading starts at
                // the current position, and the stream is rewound to the start afterwards.
                var buffer = new byte[stream.Length];
                stream.Read(buffer, 0, buffer.Length);
                stream.Seek(0, SeekOrigin.Begin);
                return Load(buffer, fileName);
            }
            public static TempFile Load(byte[] bytes, string fileName = "")
            {
                if (string.IsNullOrEmpty(fileName))
                {
                    fileName = _DEFAULT_FILE_NAME;
                }
                // FileInfo only extracts the extension from the name; an empty name becomes
                // Default, which has none.
                var info = new FileInfo(fileName);
                return new TempFile
                {
                    Bytes = bytes,
                    FileName = fileName,
                    MimeType = MIMEHelper.GetMimeType(info.Extension)
                };
            }
            private TempFile() { }

            public string Key { get; set; }
            public string FileName { get; private set; }
            public byte[] Bytes { get; private set; }
            public long size
            {
                // Zero when no bytes are held.
                get { return Bytes == null ? 0 : Bytes.Length; }
            }
            public string MimeType { get; private set; }
        }
    }
}
