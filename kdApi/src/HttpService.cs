/*
 * Wraps HttpWebRequest in string-in, string-out helpers that make browser-like GET, POST and
 * OPTIONS calls, and adds small helpers for Unix timestamps, marker-delimited text extraction,
 * JSON parsing, Base64 and MD5. The text request methods share one path. For https URLs they set
 * the process-wide certificate callback and TLS versions. They build a request with an optional
 * client certificate from the working directory and a raw Cookie header, send it, and read the
 * body as UTF-8. They return the body, the cleaned Set-Cookie or Authorication text, or both
 * joined by '|'. No cookie container is kept, so session state lives only in the strings callers
 * pass back in, and request failures come back as text starting with "ERROR" instead of
 * exceptions.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.Threading;
using System.Net.Security;
using Newtonsoft.Json.Linq;
using System.Drawing;


namespace kdApi
{
    /// <summary>
    /// HTTP网络服务类
    /// </summary>
    public class HttpService
    {
        /// <summary>
        /// 模拟浏览器内核特征码
        /// </summary>
        private static string USER_AGENT = "Mozilla/5.0 (Windows NT 6.1; Win64; x64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/77.0.3865.120 Safari/537.36";

        /// <summary>
        /// 文件当前路径
        /// </summary>
        private string path = Directory.GetCurrentDirectory();

        //证书回调检查方法
        public static bool CheckValidationResult(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
        {
            // Every request method installs this as the process-wide
            // ServerCertificateValidationCallback for https URLs. Returning true only when the
            // platform reported no SslPolicyErrors means a name mismatch, an untrusted chain or a
            // missing certificate makes GetResponse throw, which the callers turn into "ERROR".
            return errors == SslPolicyErrors.None; //仅接受有效证书
        }

        /// <summary>
        /// 生成0-1的随机浮点数
        /// </summary>
        /// <returns></returns>
        public double GetRand()
        {
            // NextDouble returns a value in the range [0, 1): it can return 0 but never 1.
            Random random = new Random();
            return random.NextDouble();

        }

        /// <summary>
        /// 将C#中的时间转换为GMT格式的时间字符串
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public string ToGMTFormat(DateTime dt)
        {
            // The "r" pattern formats the value as it stands and appends the literal text GMT
            // without converting to UTC. The "zzz" offset, such as +08:00, then loses its colon,
            // so on a machine at that offset the result ends in "GMT+0800".
            return dt.ToString("r") + dt.ToString("zzz").Replace(":", "");
        }


        /// <summary>
        /// 时间戳时间
        /// </summary>
        private DateTime timeStampStartTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// 将c# DateTime时间格式转换为Unix时间戳格式
        /// </summary>
        /// <param name="dateTime">时间</param>
        /// <returns>long</returns>
        public long DateTimeToTimeStamp(DateTime dateTime)
        {
            // ToUniversalTime treats a value of Kind Unspecified as local time. The cast to long
            // drops the fraction toward zero, so a time 90.9 seconds after the epoch gives 90.
            // TimeStampToDateTime reverses this conversion.
            return (long)(dateTime.ToUniversalTime() - timeStampStartTime).TotalSeconds;
        }
        /// <summary>
        /// 将c# DateTime时间格式转换为Unix时间戳格式
        /// </summary>
        /// <param name="dateTime">时间</param>
        /// <returns>long</returns>
        public long DateTimeToLongTimeStamp(DateTime dateTime)
        {
            // Millisecond version of DateTimeToTimeStamp, giving a 13-digit value for present-day
            // times. A time 1.5 seconds after the epoch gives 1500, and ticks below one
            // millisecond are dropped.
            return (long)(dateTime.ToUniversalTime() - timeStampStartTime).TotalMilliseconds;
        }
        /// <summary>
        /// 将Unix时间戳格式转换为DateTime时间格式
        /// </summary>
        /// <param name="timeStamp">Unix时间戳格式,10位到秒</param>
        /// <returns>DateTime</returns>
        public DateTime TimeStampToDateTime(long timeStamp)
        {
            // Adds the seconds to the UTC epoch and then converts to local time, so the result has
            // Kind Local. An input of 0 gives the epoch shifted by the machine's offset, for
            // example eight hours later at UTC+8. Negative input gives times before the epoch.
            return timeStampStartTime.AddSeconds(timeStamp).ToLocalTime();
        }

        /// <summary>
        /// Millisecond counterpart of TimeStampToDateTime for 13-digit stamps such as those from
        /// DateTimeToLongTimeStamp. The result is local time, so a round trip returns the local
        /// form of the original instant.
        /// </summary>
        public DateTime LongTimeStampToDateTime(long longTimeStamp)
        {
            return timeStampStartTime.AddMilliseconds(longTimeStamp).ToLocalTime();
        }

        /// <summary>
        /// 获取网页中间文本
        /// </summary>
        /// <param name="str">需要获取的数据源</param>
        /// <param name="s">开始标记</param>
        /// <param name="e">结束标记</param>
        /// <returns>返回获取到的数据</returns>
        public string GetValue(string str, string s, string e)
        {
            // s and e are spliced into the pattern as regular expressions, not as literal text, so
            // markers containing characters such as '(', '.', '?' or '[' must be escaped first,
            // for example with Regex.Escape. The lookbehind and lookahead keep both markers out of
            // the match, and the lazy class takes the shortest span. For str "<b>1</b><b>2</b>"
            // with s "<b>" and e "</b>", the result is "1".
            Regex rg = new Regex("(?<=(" + s + "))[.\\s\\S]*?(?=(" + e + "))", RegexOptions.Multiline | RegexOptions.Singleline);
            // A failed match has an empty Value, so a missing start or end marker yields "" rather
            // than null.
            return rg.Match(str).Value;
        }

        /// <summary>
        /// 逆向获取网页中间文本
        /// </summary>
        /// <param name="str">字符串</param>
        /// <param name="s">开始符</param>
        /// <param name="e">截至符</param>
        /// <returns>返回获取到的数据</returns>
        public string GetDValue(string str, string s, string e)
        {
            // RightToLeft makes the engine search from the end of str, so the span nearest the end
            // is returned: the input from the GetValue example gives "2" here. Singleline is not
            // set, but [\s\S] already matches line breaks, so spans that cross lines are still
            // found.
            Regex rg = new Regex("(?<=(" + s + "))[.\\s\\S]*?(?=(" + e + "))", RegexOptions.RightToLeft | RegexOptions.Multiline);
            return rg.Match(str).Value;
        }

        /// <summary>
        /// 字符串转换为json
        /// </summary>
        /// <param name="str">字符串</param>
        public JObject GetJson(string str)
        {
            // Any parse failure returns null instead of throwing. That covers null input,
            // malformed text, and valid JSON whose top level is an array or a plain value rather
            // than an object, so callers must null-check the result.
            JObject jo = new JObject();
            try
            {
                jo = JObject.Parse(str);
            }
            catch
            {
                return null;
            }
            return jo;
        }


        /// <summary>
        /// Get模式请求网页
        /// </summary>
        /// <param name="Url">网页Url</param>
        /// <param name="cookie">cookie对象</param>
        /// <param name="Ref">引用页面</param>
        /// <param name="isUseCert">是否使用证书验证</param>
        /// <param name="CertName">证书名称</param>
        /// <param name="isCook">是否获取Cookie</param>
        /// <returns></returns>
        public string SendDataByGET(string Url, string cookie, string Ref, bool isUseCert, string CertName, bool isCook)
        {
            GC.Collect();
            HttpWebRequest Req = null;
            HttpWebResponse Rsp = null;
            // Only URLs beginning with "https", in any letter case, change these settings.
            // ServicePointManager values are static, so they then apply to every later request in
            // the process, including requests made elsewhere. For http URLs nothing is changed and
            // whatever an earlier call set stays in force.
            if (Url.StartsWith("https", StringComparison.OrdinalIgnoreCase))
            {
                ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CheckValidationResult);
                // TLS 1.0, 1.1 and 1.2 are enabled together. SSL 3 is not in the set, so a server
                // that offers only SSL 3 fails the handshake.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            }
            Req = (HttpWebRequest)WebRequest.Create(Url);

            // The certificate file is looked up as path, a backslash and CertName: a working
            // directory D:\app with CertName client.cer gives D:\app\client.cer.
            // CreateFromCertFile runs outside the try, so a missing or unreadable file throws to
            // the caller instead of producing "ERROR".
            if (isUseCert)
            {
                X509Certificate cert = X509Certificate.CreateFromCertFile(path + "\\" + CertName);
                Req.ClientCertificates.Add(cert);
            }

            // The Cookie header is sent exactly as the caller passes it, for example "a=1;b=2"
            // taken from an earlier isCook result. With no CookieContainer attached, cookies the
            // server sets are never stored on the request and reach the caller only through the
            // returned text.
            if (!string.IsNullOrEmpty(cookie))
            {
                Req.Headers["cookie"] = cookie;
            }
            Req.Accept = "application/json, text/plain,image/gif, image/jpeg, image/pjpeg, application/x-ms-application, application/xaml+xml, application/x-ms-xbap, */*";
            Req.UserAgent = USER_AGENT;
            Req.AllowAutoRedirect = true;
            Req.Method = "GET";
            // Only gzip bodies are decompressed before they are read as text. The explicit
            // Accept-Encoding header advertises the same single encoding.
            Req.AutomaticDecompression = DecompressionMethods.GZip;
            Req.Headers.Add("Accept-Encoding", "gzip");
            // This sets the Content-Type header of the GET request only. It has no effect on how
            // the response is decoded: the body is always read as UTF-8 below, whatever charset
            // the server declares.
            Req.ContentType = "text/html;charset=gb2312";
            Req.Referer = Ref;
            Req.ProtocolVersion = HttpVersion.Version11;
            string repDataStr = "";
            try
            {
                // GetResponse throws a WebException for 4xx and 5xx statuses and for network or
                // TLS failures. The general catch turns all of these into the bare text "ERROR",
                // so the body of an error page never reaches the caller.
                Rsp = (HttpWebResponse)Req.GetResponse();
                Stream Sm = Rsp.GetResponseStream();
                StreamReader srd = new StreamReader(Sm, Encoding.GetEncoding("utf-8"));
                repDataStr = srd.ReadToEnd();
                srd.Close();
                Sm.Close();
                // The reader and stream are closed first, so the whole body is already held in
                // repDataStr. The Set-Cookie header is then taken from Rsp for the isCook case.
                Req.Abort();
                if (Rsp != null)
                {
                    Rsp.Close();
                }
                if (Req != null)
                {
                    Req.Abort();
                }
                // With isCook set the body is discarded. The method returns only the cleaned
                // Set-Cookie text, or "" when the server sent none. Callers that need both the
                // cookies and the body use the overload that takes isReturn.
                if (isCook)
                {
                    if (!string.IsNullOrEmpty(Rsp.Headers["Set-Cookie"]))
                    {
                        // Spaces go first, then each attribute is removed with its trailing
                        // semicolon before its bare form is removed, so no stray ';' is left
                        // behind. For example, "sid=abc; Path=/; HttpOnly" becomes
                        // "sid=abc;Path=/;HttpOnly", then "sid=abc;HttpOnly", then "sid=abc;".
                        // Other attributes such as Expires or Domain are kept, and several cookies
                        // stay separated by the commas the header collection joins them with.
                        repDataStr = Rsp.Headers["Set-Cookie"].Replace(" ", "").Replace("HttpOnly;", "").Replace("Path=/;", "").Replace("Path=/", "").Replace("HttpOnly", "");
                    }
                    else
                    {
                        repDataStr = "";
                    }
                }
                return repDataStr;
            }
            catch (System.Threading.ThreadAbortException ex)
            {
                // ResetAbort cancels the pending abort, so the thread keeps running and the method
                // can return a value; without it the exception would be raised again at the end of
                // this catch block. On .NET Core and later, thread aborts are never raised, so
                // this branch applies only on .NET Framework.
                Thread.ResetAbort();
                // The abort message is appended with no separator, so the result is "ERROR"
                // followed directly by that text. Testing for the "ERROR" prefix therefore catches
                // both failure paths.
                return "ERROR" + ex.Message;
            }
            catch
            {
                return "ERROR";
            }
            finally
            {
                // The finally block runs on every path: after a normal return, after the abort
                // branch, and when GetResponse throws. The request is therefore aborted however
                // the method ends.
                Req.Abort();
            }

        }
        /// <summary>
        /// Get模式请求网页
        /// </summary>
        /// <param name="Url">网页Url</param>
        /// <param name="cookie">cookie对象</param>
        /// <param name="Ref">引用页面</param>
        /// <param name="isUseCert">是否使用证书验证</param>
        /// <param name="CertName">证书名称</param>
        /// <param name="isCook">是否获取Cookie</param>
        /// <returns></returns>
        public string SendDataByGET(string Url, string cookie, string Ref, bool isUseCert, string CertName, bool isCook, bool isReturn)
        {
            GC.Collect();
            HttpWebRequest Req = null;
            HttpWebResponse Rsp = null;
            if (Url.StartsWith("https", StringComparison.OrdinalIgnoreCase))
            {
                ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CheckValidationResult);
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            }
            Req = (HttpWebRequest)WebRequest.Create(Url);

            if (isUseCert)
            {
                X509Certificate cert = X509Certificate.CreateFromCertFile(path + "\\" + CertName);
                Req.ClientCertificates.Add(cert);
            }

            if (!string.IsNullOrEmpty(cookie))
            {
                Req.Headers["cookie"] = cookie;
            }
            // These navigation headers, together with the HTML-first Accept below, make the
            // request look like a top-level page load. The first overload instead looks like a
            // script fetching JSON or images.
            Req.Headers.Add("Upgrade-Insecure-Requests", "1");
            Req.Headers.Add("Sec-Fetch-Mode", "navigate");
            Req.Headers.Add("Sec-Fetch-Site", "same-origin");
            Req.Accept = "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8,application/signed-exchange;v=b3";
            Req.UserAgent = USER_AGENT;
            Req.AllowAutoRedirect = true;
            Req.Method = "GET";
            Req.AutomaticDecompression = DecompressionMethods.GZip;
            Req.Headers.Add("Accept-Encoding", "gzip");
            Req.ContentType = "text/html;charset=gb2312";
            Req.Referer = Ref;
            Req.ProtocolVersion = HttpVersion.Version11;
            string repDataStr = "";
            // cooks is filled whatever isCook says, so the cookie text is ready for either result
            // shape, which is built only after the streams are closed.
            string cooks = "";
            try
            {
                Rsp = (HttpWebResponse)Req.GetResponse();
                Stream Sm = Rsp.GetResponseStream();
                StreamReader srd = new StreamReader(Sm, Encoding.GetEncoding("utf-8"));
                repDataStr = srd.ReadToEnd();
                srd.Close();
                Sm.Close();
                // Unlike the other overloads, this one turns commas between joined Set-Cookie
                // values into ';' and also strips lowercase "path=/;", so several cookies fold
                // into one string ready for a Cookie header. For example, "a=1; Path=/,b=2;
                // path=/; HttpOnly" becomes "a=1;Path=/;b=2;path=/;HttpOnly" and then "a=1;b=2;".
                // A comma inside an Expires date is turned into ';' as well.
                if (!string.IsNullOrEmpty(Rsp.Headers["Set-Cookie"]))
                {
                    cooks = Rsp.Headers["Set-Cookie"].Replace(" ", "").Replace(",", ";").Replace("HttpOnly;", "").Replace("Path=/;", "").Replace("path=/;", "").Replace("Path=/", "").Replace("HttpOnly", "");
                }
                Req.Abort();
                if (Rsp != null)
                {
                    Rsp.Close();
                }
                if (Req != null)
                {
                    Req.Abort();
                }
                // isCook alone returns just the cookie text. isCook with isReturn returns
                // "cookies|body", with the cookie part first, so it ends at the first '|' unless
                // the cookie text itself contains one. isReturn without isCook leaves the plain
                // body.
                if (isCook && !isReturn)
                {
                    repDataStr = cooks;
                }
                if (isCook && isReturn)
                {
                    repDataStr = cooks + "|" + repDataStr;
                }
                return repDataStr;
            }
            catch (System.Threading.ThreadAbortException ex)
            {
                Thread.ResetAbort();
                return "ERROR" + ex.Message;
            }
            catch
            {
                return "ERROR";
            }
            finally
            {
                Req.Abort();
            }

        }

        /// <summary>
        /// Get模式请求网页
        /// </summary>
        /// <param name="Url">网页Url</param>
        /// <param name="cookie">cookie对象</param>
        /// <param name="Ref">引用页面</param>
        /// <param name="isUseCert">是否使用证书验证</param>
        /// <param name="CertName">证书名称</param>
        /// <param name="isCook">是否获取Cookie</param>
        /// <returns></returns>
        public string SendDataByGET(string Url, string cookie, string Ref, bool isUseCert, string CertName, bool isCook, string Origin, string Sec_Fetch_Mode, string Sec_Fetch_Site, string Sec_Fetch_Dest)
        {
            GC.Collect();
            HttpWebRequest Req = null;
            HttpWebResponse Rsp = null;
            if (Url.StartsWith("https", StringComparison.OrdinalIgnoreCase))
            {
                ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CheckValidationResult);
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            }
            Req = (HttpWebRequest)WebRequest.Create(Url);

            if (isUseCert)
            {
                X509Certificate cert = X509Certificate.CreateFromCertFile(path + "\\" + CertName);
                Req.ClientCertificates.Add(cert);
            }

            if (!string.IsNullOrEmpty(cookie))
            {
                Req.Headers["cookie"] = cookie;
            }
            // Origin and the three Sec-Fetch headers are each sent only when their argument is
            // non-empty, so null or "" leaves that header out entirely. Apart from these headers
            // and the narrower Accept below, setup and result shape match the first GET overload.
            if (!string.IsNullOrEmpty(Origin))
            {
                Req.Headers.Add("Origin", Origin);
            }
            if (!string.IsNullOrEmpty(Sec_Fetch_Mode))
            {
                Req.Headers.Add("Sec-Fetch-Mode", Sec_Fetch_Mode);
            }
            if (!string.IsNullOrEmpty(Sec_Fetch_Site))
            {
                Req.Headers.Add("Sec-Fetch-Site", Sec_Fetch_Site);
            }
            if (!string.IsNullOrEmpty(Sec_Fetch_Dest))
            {
                Req.Headers.Add("Sec-Fetch-Dest", Sec_Fetch_Dest);
            }
            // This Accept list omits the JSON and plain-text types that the first overload sends,
            // so a server choosing its content type by Accept may answer differently.
            Req.Accept = "image/gif, image/jpeg, image/pjpeg, application/x-ms-application, application/xaml+xml, application/x-ms-xbap, */*";
            Req.UserAgent = USER_AGENT;
            Req.AllowAutoRedirect = true;
            Req.Method = "GET";
            Req.AutomaticDecompression = DecompressionMethods.GZip;
            Req.Headers.Add("Accept-Encoding", "gzip");
            Req.ContentType = "text/html;charset=gb2312";
            Req.Referer = Ref;
            Req.ProtocolVersion = HttpVersion.Version11;
            string repDataStr = "";
            try
            {
                Rsp = (HttpWebResponse)Req.GetResponse();
                Stream Sm = Rsp.GetResponseStream();
                StreamReader srd = new StreamReader(Sm, Encoding.GetEncoding("utf-8"));
                repDataStr = srd.ReadToEnd();
                srd.Close();
                Sm.Close();
                Req.Abort();
                if (Rsp != null)
                {
                    Rsp.Close();
                }
                if (Req != null)
                {
                    Req.Abort();
                }
                if (isCook)
                {
                    if (!string.IsNullOrEmpty(Rsp.Headers["Set-Cookie"]))
                    {
                        repDataStr = Rsp.Headers["Set-Cookie"].Replace(" ", "").Replace("HttpOnly;", "").Replace("Path=/;", "").Replace("Path=/", "").Replace("HttpOnly", "");
                    }
                    else
                    {
                        repDataStr = "";
                    }
                }
                return repDataStr;
            }
            catch (ThreadAbortException ex)
            {
                Thread.ResetAbort();
                return "ERROR" + ex.Message;
            }
            catch
            {
                return "ERROR";
            }
            finally
            {
                Req.Abort();
            }

        }

        /// <summary>
        /// Downloads an image and saves it in the working directory under the name pic. The method
        /// returns nothing and swallows exceptions raised inside the request, so callers learn of
        /// success only by checking whether the file exists. The file path is built with
        /// Path.DirectorySeparatorChar, while the certificate path always uses a backslash.
        /// </summary>
        public void SendDataByGETBMP(string Url, string cookie, string Ref, bool isUseCert, string CertName, string pic)
        {
            GC.Collect();
            HttpWebRequest Req = null;
            HttpWebResponse Rsp = null;
            if (Url.StartsWith("https", StringComparison.OrdinalIgnoreCase))
            {
                ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CheckValidationResult);
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            }
            Req = (HttpWebRequest)WebRequest.Create(Url);

            if (isUseCert)
            {
                X509Certificate cert = X509Certificate.CreateFromCertFile(path + "\\" + CertName);
                Req.ClientCertificates.Add(cert);
            }

            if (!string.IsNullOrEmpty(cookie))
            {
                Req.Headers["cookie"] = cookie;
            }
            Req.Method = "GET";
            // 30000 ms gives GetResponse a 30-second limit; the text methods leave the
            // HttpWebRequest default in place. With KeepAlive false, the connection is closed
            // after this response instead of being pooled.
            Req.Timeout = 30000;
            Req.KeepAlive = false;
            Req.UserAgent = USER_AGENT;
            Req.ProtocolVersion = HttpVersion.Version11;
            Req.Accept = "image/webp,image/apng,image/png,image/svg+xml,image/*;q=0.8,*/*;q=0.5";
            Req.Headers.Add("Accept-Language", "zh-cn");
            Req.Referer = Ref;
            try
            {
                Rsp = (HttpWebResponse)Req.GetResponse();
                // Image.FromStream decodes straight from the network stream, so the whole response
                // must arrive and be in a format System.Drawing can read. Otherwise an exception
                // ends the method before Save, and no file is written.
                System.Drawing.Image img = System.Drawing.Image.FromStream(Rsp.GetResponseStream());
                img.Save(path + Path.DirectorySeparatorChar + pic);
                img.Dispose();
                if (Rsp != null)
                {
                    Rsp.Close();
                }
                if (Req != null)
                {
                    Req.Abort();
                }
            }
            catch (System.Threading.ThreadAbortException)
            {
                // The abort is cancelled and the method simply returns, leaving no file and no
                // error value to inspect.
                Thread.ResetAbort();
            }
            catch (System.Exception)
            {

            }
            finally
            {
                Req.Abort();
            }
        }

        /// <summary>
        /// Post模式提交数据
        /// </summary>
        /// <param name="Url">提交地址</param>
        /// <param name="postDataStr">数据内容</param>
        /// <param name="cookie">cookie</param>
        /// <param name="Ref">引用地址</param>
        /// <param name="isUseCert">是否使用证书</param>
        /// <param name="CertName">证书名称</param>
        /// <param name="isCook">是否需要cooki</param>
        /// <param name="contenttype">传输内容类型</param>
        /// <returns></returns>
        public string SendDataByPost(string Url, string postDataStr, string cookie, string Ref, bool isUseCert, string CertName, bool isCook, bool isReturn, string contenttype)
        {
            GC.Collect();
            HttpWebRequest Req = null;
            HttpWebResponse Rsp = null;
            if (Url.StartsWith("https", StringComparison.OrdinalIgnoreCase))
            {
                // Same global setup as the GET methods: the callback and protocol set stay in
                // effect for every request the process makes afterwards.
                ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CheckValidationResult);
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            }
            Req = (HttpWebRequest)WebRequest.Create(Url);

            if (isUseCert)
            {
                X509Certificate cert = X509Certificate.CreateFromCertFile(path + "\\" + CertName);
                Req.ClientCertificates.Add(cert);
            }

            if (!string.IsNullOrEmpty(cookie))
            {
                Req.Headers["cookie"] = cookie;
            }
            Req.Method = "POST";
            // contenttype is passed straight through, for example
            // application/x-www-form-urlencoded for a form body. It does not change how the body
            // is encoded, which is always GBK in this overload.
            Req.ContentType = contenttype; ;
            Req.Accept = "text/html, application/xhtml+xml, */*";
            Req.UserAgent = USER_AGENT;
            Req.Referer = Ref;
            Req.AutomaticDecompression = DecompressionMethods.GZip;
            Req.Headers.Add("Accept-Encoding", "gzip");
            Req.ProtocolVersion = HttpVersion.Version11;

            // The body is encoded as GBK whatever contenttype says. "a=中" gives 4 bytes here, 2 of
            // them for the Chinese character, where UTF-8 would give 5.
            byte[] Data = Encoding.GetEncoding("GBK").GetBytes(postDataStr);

            // ContentLength is the GBK byte count of postDataStr, as the body is written below.
            // For example, "a=1" gives 3.
            Req.ContentLength = Data.Length;
            string repDataStr = "";
            string cookieStr = "";
            try
            {
                //发送Post请求
                Stream postDataStream = Req.GetRequestStream();
                // A GBK StreamWriter produces exactly the bytes counted above, because GBK has no
                // byte-order mark to prepend. The writer is closed before GetResponse so that the
                // declared number of bytes has been sent when the response is requested.
                StreamWriter sw = new StreamWriter(postDataStream, Encoding.GetEncoding("GBK"));
                sw.Write(postDataStr);
                sw.Flush();
                sw.Close();
                //发送截止  
                Rsp = (HttpWebResponse)Req.GetResponse();
                Stream Sm = Rsp.GetResponseStream();
                StreamReader srd = new StreamReader(Sm, Encoding.GetEncoding("utf-8"));
                repDataStr = srd.ReadToEnd();
                // The cookie text is taken before the streams close and kept for the isCook cases
                // below. It is cleaned with the same chain as the first GET overload, without the
                // comma handling of the isReturn GET overload.
                if (!string.IsNullOrEmpty(Rsp.Headers["Set-Cookie"]))
                {
                    cookieStr = Rsp.Headers["Set-Cookie"].Replace(" ", "").Replace("HttpOnly;", "").Replace("Path=/;", "").Replace("Path=/", "").Replace("HttpOnly", "");
                }
                srd.Close();
                Sm.Close();
                // Result shapes: with isCook off the body is returned, with isCook alone only
                // cookieStr (possibly ""), and with isCook and isReturn "cookieStr|body". A
                // failure at any step gives "ERROR" instead.
                if (isCook && !isReturn)
                {
                    repDataStr = cookieStr;
                }
                if (isCook && isReturn)
                {
                    repDataStr = cookieStr + "|" + repDataStr;
                }
                if (Rsp != null)
                {
                    Rsp.Close();
                }
                if (Req != null)
                {
                    Req.Abort();
                }
                return repDataStr;
            }
            catch (System.Threading.ThreadAbortException ex)
            {
                Thread.ResetAbort();
                return "ERROR" + ex.Message;
            }
            catch
            {
                return "ERROR";
            }
            finally
            {
                Req.Abort();
            }

        }
        /// <summary>
        /// Post模式提交数据
        /// </summary>
        /// <param name="Url">提交地址</param>
        /// <param name="postDataStr">数据内容</param>
        /// <param name="cookie">cookie</param>
        /// <param name="Ref">引用地址</param>
        /// <param name="isUseCert">是否使用证书</param>
        /// <param name="CertName">证书名称</param>
        /// <param name="isCook">是否需要cooki</param>
        /// <param name="contenttype">传输内容类型</param>
        /// <returns></returns>
        public string SendDataByPost(string Url, string postDataStr, string cookie, string Ref, bool isUseCert, string CertName, bool isCook, bool isReturn, string contenttype, bool isAutoRedirect)
        {
            GC.Collect();
            HttpWebRequest Req = null;
            HttpWebResponse Rsp = null;
            if (Url.StartsWith("https", StringComparison.OrdinalIgnoreCase))
            {
                ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CheckValidationResult);
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            }
            Req = (HttpWebRequest)WebRequest.Create(Url);

            if (isUseCert)
            {
                X509Certificate cert = X509Certificate.CreateFromCertFile(path + "\\" + CertName);
                Req.ClientCertificates.Add(cert);
            }

            if (!string.IsNullOrEmpty(cookie))
            {
                Req.Headers["cookie"] = cookie;
            }
            Req.Method = "POST";
            Req.ContentType = contenttype; ;
            Req.Accept = "text/html, application/xhtml+xml, */*";
            Req.UserAgent = USER_AGENT;
            Req.Referer = Ref;
            Req.AutomaticDecompression = DecompressionMethods.GZip;
            Req.Headers.Add("Accept-Encoding", "gzip");
            // Passing true turns redirect following off, so the first response is the one read
            // here. Passing false leaves the HttpWebRequest default, which follows redirects.
            if (isAutoRedirect)
            {
                Req.AllowAutoRedirect = false;
            }
            Req.ProtocolVersion = HttpVersion.Version11;

            byte[] Data = Encoding.GetEncoding("GBK").GetBytes(postDataStr);

            Req.ContentLength = Data.Length;
            string repDataStr = "";
            string cookieStr = "";
            try
            {
                //发送Post请求
                Stream postDataStream = Req.GetRequestStream();
                StreamWriter sw = new StreamWriter(postDataStream, Encoding.GetEncoding("GBK"));
                sw.Write(postDataStr);
                sw.Flush();
                sw.Close();
                //发送截止  
                Rsp = (HttpWebResponse)Req.GetResponse();
                Stream Sm = Rsp.GetResponseStream();
                StreamReader srd = new StreamReader(Sm, Encoding.GetEncoding("utf-8"));
                repDataStr = srd.ReadToEnd();
                // The cookie cleanup and result shaping below repeat the previous overload
                // exactly; a change to either must be made in each copy of this chain.
                if (!string.IsNullOrEmpty(Rsp.Headers["Set-Cookie"]))
                {
                    cookieStr = Rsp.Headers["Set-Cookie"].Replace(" ", "").Replace("HttpOnly;", "").Replace("Path=/;", "").Replace("Path=/", "").Replace("HttpOnly", "");
                }
                srd.Close();
                Sm.Close();
                if (isCook && !isReturn)
                {
                    repDataStr = cookieStr;
                }
                if (isCook && isReturn)
                {
                    repDataStr = cookieStr + "|" + repDataStr;
                }
                if (Rsp != null)
                {
                    Rsp.Close();
                }
                if (Req != null)
                {
                    Req.Abort();
                }
                return repDataStr;
            }
            catch (System.Threading.ThreadAbortException ex)
            {
                Thread.ResetAbort();
                return "ERROR" + ex.Message;
            }
            catch
            {
                return "ERROR";
            }
            finally
            {
                Req.Abort();
            }

        }
        /// <summary>
        /// Post模式提交数据
        /// </summary>
        /// <param name="Url">提交地址</param>
        /// <param name="postDataStr">数据内容</param>
        /// <param name="cookie">cookie</param>
        /// <param name="Ref">引用地址</param>
        /// <param name="isUseCert">是否使用证书</param>
        /// <param name="CertName">证书名称</param>
        /// <param name="isCook">是否需要cooki</param>
        /// <param name="contenttype">传输内容类型</param>
        /// <returns></returns>
        public string SendDataByPost(string Url, string postDataStr, string cookie, string Ref, bool isUseCert, string CertName, bool isCook, bool isReturn, string contenttype, string Origin, string Sec_Fetch_Mode, string Sec_Fetch_Site, string x_requested_with)
        {
            GC.Collect();
            HttpWebRequest Req = null;
            HttpWebResponse Rsp = null;
            if (Url.StartsWith("https", StringComparison.OrdinalIgnoreCase))
            {
                ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CheckValidationResult);
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            }
            Req = (HttpWebRequest)WebRequest.Create(Url);

            if (isUseCert)
            {
                X509Certificate cert = X509Certificate.CreateFromCertFile(path + "\\" + CertName);
                Req.ClientCertificates.Add(cert);
            }

            if (!string.IsNullOrEmpty(cookie))
            {
                Req.Headers["cookie"] = cookie;
            }
            Req.Method = "POST";
            Req.ContentType = contenttype; ;
            // The JSON-first Accept and the optional Origin, Sec-Fetch and X-Requested-With
            // headers make the request look like a script call from a page. Each optional header
            // is sent only when its argument is non-empty.
            Req.Accept = "application/json, */*";
            Req.UserAgent = USER_AGENT;
            Req.Referer = Ref;
            if (!string.IsNullOrEmpty(Origin))
            {
                Req.Headers.Add("Origin", Origin);
            }
            if (!string.IsNullOrEmpty(Sec_Fetch_Mode))
            {
                Req.Headers.Add("Sec-Fetch-Mode", Sec_Fetch_Mode);
            }
            if (!string.IsNullOrEmpty(Sec_Fetch_Site))
            {
                Req.Headers.Add("Sec-Fetch-Site", Sec_Fetch_Site);
            }

            if (!string.IsNullOrEmpty(x_requested_with))
            {
                Req.Headers.Add("X-Requested-With", x_requested_with);
            }
            Req.AutomaticDecompression = DecompressionMethods.GZip;
            Req.Headers.Add("Accept-Encoding", "gzip");
            Req.ProtocolVersion = HttpVersion.Version11;

            byte[] Data = Encoding.GetEncoding("GBK").GetBytes(postDataStr);

            Req.ContentLength = Data.Length;
            string repDataStr = "";
            string cookieStr = "";
            try
            {
                //发送Post请求
                Stream postDataStream = Req.GetRequestStream();
                StreamWriter sw = new StreamWriter(postDataStream, Encoding.GetEncoding("GBK"));
                sw.Write(postDataStr);
                sw.Flush();
                sw.Close();
                //发送截止  
                Rsp = (HttpWebResponse)Req.GetResponse();
                Stream Sm = Rsp.GetResponseStream();
                StreamReader srd = new StreamReader(Sm, Encoding.GetEncoding("utf-8"));
                repDataStr = srd.ReadToEnd();
                if (!string.IsNullOrEmpty(Rsp.Headers["Set-Cookie"]))
                {
                    cookieStr = Rsp.Headers["Set-Cookie"].Replace(" ", "").Replace("HttpOnly;", "").Replace("Path=/;", "").Replace("Path=/", "").Replace("HttpOnly", "");
                }
                // When the response carries an Authorication header, it replaces the Set-Cookie
                // text in cookieStr instead of being added to it. The token wins when both are
                // present.
                if (!string.IsNullOrEmpty(Rsp.Headers["Authorication"]))
                {
                    cookieStr = Rsp.Headers["Authorication"].Replace(" ", "").Replace("HttpOnly;", "").Replace("Path=/;", "").Replace("Path=/", "").Replace("HttpOnly", "");
                }
                srd.Close();
                Sm.Close();
                // With isCook set, the first part of the result is the Authorication token when
                // the server sent one, and the cleaned Set-Cookie text otherwise.
                if (isCook && !isReturn)
                {
                    repDataStr = cookieStr;
                }
                if (isCook && isReturn)
                {
                    repDataStr = cookieStr + "|" + repDataStr;
                }
                if (Rsp != null)
                {
                    Rsp.Close();
                }
                if (Req != null)
                {
                    Req.Abort();
                }
                return repDataStr;
            }
            catch (System.Threading.ThreadAbortException ex)
            {
                Thread.ResetAbort();
                return "ERROR" + ex.Message;
            }
            catch(System.Exception)
            {
                return "ERROR";
            }
            finally
            {
                Req.Abort();
            }

        }
        /// <summary>
        /// Post模式提交数据
        /// </summary>
        /// <param name="Url">提交地址</param>
        /// <param name="postDataStr">数据内容</param>
        /// <param name="cookie">cookie</param>
        /// <param name="Ref">引用地址</param>
        /// <param name="isUseCert">是否使用证书</param>
        /// <param name="CertName">证书名称</param>
        /// <param name="isCook">是否需要cooki</param>
        /// <param name="contenttype">传输内容类型</param>
        /// <returns></returns>
        public string SendDataByPostOPTIONS(string Url, string postDataStr, string cookie, string Ref, bool isUseCert, string CertName, bool isCook, bool isReturn, string contenttype, string Origin, string Sec_Fetch_Mode, string Sec_Fetch_Site, string x_requested_with)
        {
            GC.Collect();
            HttpWebRequest Req = null;
            HttpWebResponse Rsp = null;
            if (Url.StartsWith("https", StringComparison.OrdinalIgnoreCase))
            {
                ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CheckValidationResult);
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            }
            Req = (HttpWebRequest)WebRequest.Create(Url);

            if (isUseCert)
            {
                X509Certificate cert = X509Certificate.CreateFromCertFile(path + "\\" + CertName);
                Req.ClientCertificates.Add(cert);
            }

            if (!string.IsNullOrEmpty(cookie))
            {
                Req.Headers["cookie"] = cookie;
            }
            // This sends a CORS preflight with a fixed Origin, asking permission to POST with a
            // content-type header. cookieStr is never filled here, so with isCook set the result is
            // "" or "|body".
            Req.Method = "OPTIONS";
            //请求头信息
            Req.Accept = "*/*";
            Req.UserAgent = USER_AGENT;
            Req.Referer = Ref;
            // The preflight headers here are fixed values: the Origin sent is this constant, and
            // the requested method and header are always POST and content-type.
            Req.Headers.Add("Origin", "http://station.diyibox.com");
            Req.Headers.Add("Access-Control-Request-Method", "POST");
            Req.Headers.Add("Access-Control-Request-Headers", "content-type");
            Req.Headers.Add("Sec-Fetch-Mode", "cors");
            Req.AutomaticDecompression = DecompressionMethods.GZip;
            Req.Headers.Add("Sec-Fetch-Site", "cross-site");
            Req.ProtocolVersion = HttpVersion.Version11;

            // A body is still encoded as GBK and written with the OPTIONS request, and
            // ContentLength is set to its byte count as in the POST overloads.
            byte[] Data = Encoding.GetEncoding("GBK").GetBytes(postDataStr);

            Req.ContentLength = Data.Length;
            string repDataStr = "";
            string cookieStr = "";
            try
            {
                //发送Post请求
                Stream postDataStream = Req.GetRequestStream();
                StreamWriter sw = new StreamWriter(postDataStream, Encoding.GetEncoding("GBK"));
                sw.Write(postDataStr);
                sw.Flush();
                sw.Close();
                //发送截止  
                Rsp = (HttpWebResponse)Req.GetResponse();
                Stream Sm = Rsp.GetResponseStream();
                StreamReader srd = new StreamReader(Sm, Encoding.GetEncoding("utf-8"));
                repDataStr = srd.ReadToEnd();
                srd.Close();
                Sm.Close();
                if (isCook && !isReturn)
                {
                    repDataStr = cookieStr;
                }
                if (isCook && isReturn)
                {
                    repDataStr = cookieStr + "|" + repDataStr;
                }
                if (Rsp != null)
                {
                    Rsp.Close();
                }
                if (Req != null)
                {
                    Req.Abort();
                }
                return repDataStr;
            }
            catch (ThreadAbortException ex)
            {
                Thread.ResetAbort();
                return "ERROR" + ex.Message;
            }
            catch (Exception)
            {
                return "ERROR";
            }
            finally
            {
                Req.Abort();
            }

        }

        /// <summary>
        /// Post模式提交数据
        /// </summary>
        /// <param name="Url">提交地址</param>
        /// <param name="postDataStr">数据内容</param>
        /// <param name="cookie">cookie</param>
        /// <param name="Ref">引用地址</param>
        /// <param name="isUseCert">是否使用证书</param>
        /// <param name="CertName">证书名称</param>
        /// <param name="isCook">是否需要cooki</param>
        /// <param name="contenttype">传输内容类型</param>
        /// <returns></returns>
        public string SendDataByPost(string Url, string postDataStr, string cookie, string Ref, bool isUseCert, string CertName, bool isCook, bool isReturn, string contenttype, string Origin, string Sec_Fetch_Mode, string Sec_Fetch_Site, string x_requested_with, bool isrect, bool isrectvaue)
        {
            GC.Collect();
            HttpWebRequest Req = null;
            HttpWebResponse Rsp = null;
            if (Url.StartsWith("https", StringComparison.OrdinalIgnoreCase))
            {
                ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CheckValidationResult);
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            }
            Req = (HttpWebRequest)WebRequest.Create(Url);

            if (isUseCert)
            {
                X509Certificate cert = X509Certificate.CreateFromCertFile(path + "\\" + CertName);
                Req.ClientCertificates.Add(cert);
            }

            if (!string.IsNullOrEmpty(cookie))
            {
                Req.Headers["cookie"] = cookie;
            }
            Req.Method = "POST";
            Req.ContentType = contenttype; ;
            Req.Accept = "application/json, */*";
            Req.UserAgent = USER_AGENT;
            // isrect is applied directly: true follows redirects, while false stops at the first
            // response, so its Location header can be read when isrectvaue is set.
            Req.AllowAutoRedirect = isrect;
            Req.Referer = Ref;
            if (!string.IsNullOrEmpty(Origin))
            {
                Req.Headers.Add("Origin", Origin);
            }
            if (!string.IsNullOrEmpty(Sec_Fetch_Mode))
            {
                Req.Headers.Add("Sec-Fetch-Mode", Sec_Fetch_Mode);
            }
            if (!string.IsNullOrEmpty(Sec_Fetch_Site))
            {
                Req.Headers.Add("Sec-Fetch-Site", Sec_Fetch_Site);
            }

            if (!string.IsNullOrEmpty(x_requested_with))
            {
                Req.Headers.Add("X-Requested-With", x_requested_with);
            }
            Req.AutomaticDecompression = DecompressionMethods.GZip;
            Req.Headers.Add("Accept-Encoding", "gzip");
            Req.ProtocolVersion = HttpVersion.Version11;

            byte[] Data = Encoding.GetEncoding("GBK").GetBytes(postDataStr);

            Req.ContentLength = Data.Length;
            string repDataStr = "";
            string cookieStr = "";
            // cookieStr1 holds the optional "|Location" suffix. It stays "" unless isrectvaue is
            // set, so otherwise the result is left unchanged by the final append.
            string cookieStr1 = "";
            try
            {
                //发送Post请求
                Stream postDataStream = Req.GetRequestStream();
                StreamWriter sw = new StreamWriter(postDataStream, Encoding.GetEncoding("GBK"));
                sw.Write(postDataStr);
                sw.Flush();
                sw.Close();
                //发送截止  
                Rsp = (HttpWebResponse)Req.GetResponse();
                Stream Sm = Rsp.GetResponseStream();
                StreamReader srd = new StreamReader(Sm, Encoding.GetEncoding("utf-8"));
                repDataStr = srd.ReadToEnd();
                if (isrectvaue)
                {
                    // When isrectvaue is set, the response's Location header (where a redirect that
                    // isrect did not follow points) is appended as a final "|" part. For example,
                    // with isCook and isReturn set the result is "cookies|body|location". If that
                    // header is absent, the result ends with a bare "|".
                    cookieStr1 = "|" + Rsp.Headers["Location"];
                }
                if (!string.IsNullOrEmpty(Rsp.Headers["Set-Cookie"]))
                {
                    cookieStr = Rsp.Headers["Set-Cookie"].Replace(" ", "").Replace("HttpOnly;", "").Replace("Path=/;", "").Replace("Path=/", "").Replace("HttpOnly", "");
                }
                if (!string.IsNullOrEmpty(Rsp.Headers["Authorication"]))
                {
                    cookieStr = Rsp.Headers["Authorication"].Replace(" ", "").Replace("HttpOnly;", "").Replace("Path=/;", "").Replace("Path=/", "").Replace("HttpOnly", "");
                }
                srd.Close();
                Sm.Close();
                if (isCook && !isReturn)
                {
                    repDataStr = cookieStr;
                }
                if (isCook && isReturn)
                {
                    repDataStr = cookieStr + "|" + repDataStr;
                }
                // The Location part is appended after the isCook shaping, so it follows whichever
                // shape was chosen: "body|location", "cookies|location" or
                // "cookies|body|location".
                repDataStr = repDataStr + cookieStr1;
                if (Rsp != null)
                {
                    Rsp.Close();
                }
                if (Req != null)
                {
                    Req.Abort();
                }
                return repDataStr;
            }
            catch (System.Threading.ThreadAbortException ex)
            {
                Thread.ResetAbort();
                return "ERROR" + ex.Message;
            }
            catch (System.Exception)
            {
                return "ERROR";
            }
            finally
            {
                Req.Abort();
            }

        }
        /// <summary>
        /// Post模式提交数据
        /// </summary>
        /// <param name="Url">提交地址</param>
        /// <param name="postDataStr">数据内容</param>
        /// <param name="cookie">cookie</param>
        /// <param name="Ref">引用地址</param>
        /// <param name="isUseCert">是否使用证书</param>
        /// <param name="CertName">证书名称</param>
        /// <param name="isCook">是否需要cooki</param>
        /// <param name="contenttype">传输内容类型</param>
        /// <returns></returns>
        public string SendDataByPost(string Url, string postDataStr, string cookie, string Ref, bool isUseCert, string CertName, bool isCook, bool isReturn, string contenttype, string Origin, string Sec_Fetch_Mode, string Sec_Fetch_Site, string Sec_Fetch_Dest, string Accept, bool Isok)
        {
            GC.Collect();
            HttpWebRequest Req = null;
            HttpWebResponse Rsp = null;
            if (Url.StartsWith("https", StringComparison.OrdinalIgnoreCase))
            {
                ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CheckValidationResult);
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            }
            Req = (HttpWebRequest)WebRequest.Create(Url);

            if (isUseCert)
            {
                X509Certificate cert = X509Certificate.CreateFromCertFile(path + "\\" + CertName);
                Req.ClientCertificates.Add(cert);
            }

            if (!string.IsNullOrEmpty(cookie))
            {
                Req.Headers["cookie"] = cookie;
            }
            Req.Method = "POST";
            Req.ContentType = contenttype; ;
            Req.Accept = "application/json, text/javascript";
            Req.UserAgent = USER_AGENT;
            Req.Referer = Ref;
            if (!string.IsNullOrEmpty(Origin))
            {
                Req.Headers.Add("Origin", Origin);
            }
            if (!string.IsNullOrEmpty(Sec_Fetch_Mode))
            {
                Req.Headers.Add("Sec-Fetch-Mode", Sec_Fetch_Mode);
            }
            if (!string.IsNullOrEmpty(Sec_Fetch_Site))
            {
                Req.Headers.Add("Sec-Fetch-Site", Sec_Fetch_Site);
            }
            // Sec-Fetch-Dest is the one header this overload adds over the JSON POST overload, and
            // X-Requested-With is not sent here.
            if (!string.IsNullOrEmpty(Sec_Fetch_Dest))
            {
                Req.Headers.Add("Sec-Fetch-Dest", Sec_Fetch_Dest);
            }
            Req.AutomaticDecompression = DecompressionMethods.GZip;
            Req.Headers.Add("Accept-Encoding", "gzip");
            Req.ProtocolVersion = HttpVersion.Version11;

            byte[] Data = Encoding.GetEncoding("GBK").GetBytes(postDataStr);

            Req.ContentLength = Data.Length;
            string repDataStr = "";
            string cookieStr = "";
            try
            {
                //发送Post请求
                Stream postDataStream = Req.GetRequestStream();
                StreamWriter sw = new StreamWriter(postDataStream, Encoding.GetEncoding("GBK"));
                sw.Write(postDataStr);
                sw.Flush();
                sw.Close();
                //发送截止  
                Rsp = (HttpWebResponse)Req.GetResponse();
                Stream Sm = Rsp.GetResponseStream();
                StreamReader srd = new StreamReader(Sm, Encoding.GetEncoding("utf-8"));
                repDataStr = srd.ReadToEnd();
                if (!string.IsNullOrEmpty(Rsp.Headers["Set-Cookie"]))
                {
                    cookieStr = Rsp.Headers["Set-Cookie"].Replace(" ", "").Replace("HttpOnly;", "").Replace("Path=/;", "").Replace("Path=/", "").Replace("HttpOnly", "");
                }
                // As in the JSON POST overload, a response Authorication header overrides the
                // Set-Cookie text in cookieStr.
                if (!string.IsNullOrEmpty(Rsp.Headers["Authorication"]))
                {
                    cookieStr = Rsp.Headers["Authorication"].Replace(" ", "").Replace("HttpOnly;", "").Replace("Path=/;", "").Replace("Path=/", "").Replace("HttpOnly", "");
                }
                srd.Close();
                Sm.Close();
                if (isCook && !isReturn)
                {
                    repDataStr = cookieStr;
                }
                if (isCook && isReturn)
                {
                    repDataStr = cookieStr + "|" + repDataStr;
                }
                if (Rsp != null)
                {
                    Rsp.Close();
                }
                if (Req != null)
                {
                    Req.Abort();
                }
                return repDataStr;
            }
            catch (ThreadAbortException ex)
            {
                Thread.ResetAbort();
                return "ERROR" + ex.Message;
            }
            catch (System.Exception)
            {
                return "ERROR";
            }
            finally
            {
                Req.Abort();
            }
        }
        /// <summary>
        /// Post模式提交数据
        /// </summary>
        /// <param name="Url">提交地址</param>
        /// <param name="postDataStr">数据内容</param>
        /// <param name="cookie">cookie</param>
        /// <param name="Ref">引用地址</param>
        /// <param name="isUseCert">是否使用证书</param>
        /// <param name="CertName">证书名称</param>
        /// <param name="isCook">是否需要cooki</param>
        /// <param name="contenttype">传输内容类型</param>
        /// <returns></returns>
        public string SendDataByPost(string Url, string postDataStr, string cookie, string Ref, bool isUseCert, string CertName, bool isCook, bool isReturn, string contenttype, string Origin, string Sec_Fetch_Mode, string Sec_Fetch_Site, string x_requested_with, bool isAuthorication)
        {
            GC.Collect();
            HttpWebRequest Req = null;
            HttpWebResponse Rsp = null;
            if (Url.StartsWith("https", StringComparison.OrdinalIgnoreCase))
            {
                ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CheckValidationResult);
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            }
            Req = (HttpWebRequest)WebRequest.Create(Url);

            if (isUseCert)
            {
                X509Certificate cert = X509Certificate.CreateFromCertFile(path + "\\" + CertName);
                Req.ClientCertificates.Add(cert);
            }

            // The cookie argument goes into exactly one header: Cookie when isAuthorication is
            // false, Authorication when it is true. A token returned in an earlier isCook result
            // can therefore be sent back the way it arrived. An empty cookie sends neither header.
            if (!string.IsNullOrEmpty(cookie) && !isAuthorication)
            {
                Req.Headers["cookie"] = cookie;
            }
            if (!string.IsNullOrEmpty(cookie) && isAuthorication)
            {
                Req.Headers["Authorication"] = cookie;
            }
            Req.Method = "POST";
            Req.ContentType = contenttype;
            Req.Accept = "application/json, */*";
            Req.UserAgent = USER_AGENT;
            Req.Referer = Ref;
            if (!string.IsNullOrEmpty(Origin))
            {
                Req.Headers.Add("Origin", Origin);
            }
            if (!string.IsNullOrEmpty(Sec_Fetch_Mode))
            {
                Req.Headers.Add("Sec-Fetch-Mode", Sec_Fetch_Mode);
            }
            if (!string.IsNullOrEmpty(Sec_Fetch_Site))
            {
                Req.Headers.Add("Sec-Fetch-Site", Sec_Fetch_Site);
            }

            if (!string.IsNullOrEmpty(x_requested_with))
            {
                // The header collection matches names without regard to case, so this lowercase
                // name is the same header as X-Requested-With in the other overloads; it is sent
                // in lowercase as written.
                Req.Headers.Add("x-requested-with", x_requested_with);
            }
            Req.AutomaticDecompression = DecompressionMethods.GZip;
            Req.Headers.Add("Accept-Encoding", "gzip");
            Req.ProtocolVersion = HttpVersion.Version11;

            byte[] Data = Encoding.GetEncoding("GBK").GetBytes(postDataStr);

            Req.ContentLength = Data.Length;
            string repDataStr = "";
            string cookieStr = "";
            try
            {
                //发送Post请求
                Stream postDataStream = Req.GetRequestStream();
                StreamWriter sw = new StreamWriter(postDataStream, Encoding.GetEncoding("GBK"));
                sw.Write(postDataStr);
                sw.Flush();
                sw.Close();
                //发送截止  
                Rsp = (HttpWebResponse)Req.GetResponse();
                Stream Sm = Rsp.GetResponseStream();
                StreamReader srd = new StreamReader(Sm, Encoding.GetEncoding("utf-8"));
                repDataStr = srd.ReadToEnd();
                if (!string.IsNullOrEmpty(Rsp.Headers["Set-Cookie"]))
                {
                    cookieStr = Rsp.Headers["Set-Cookie"].Replace(" ", "").Replace("HttpOnly;", "").Replace("Path=/;", "").Replace("Path=/", "").Replace("HttpOnly", "");
                }
                if (!string.IsNullOrEmpty(Rsp.Headers["Authorication"]))
                {
                    cookieStr = Rsp.Headers["Authorication"].Replace(" ", "").Replace("HttpOnly;", "").Replace("Path=/;", "").Replace("Path=/", "").Replace("HttpOnly", "");
                }
                srd.Close();
                Sm.Close();
                if (isCook && !isReturn)
                {
                    repDataStr = cookieStr;
                }
                if (isCook && isReturn)
                {
                    repDataStr = cookieStr + "|" + repDataStr;
                }
                if (Rsp != null)
                {
                    Rsp.Close();
                }
                if (Req != null)
                {
                    Req.Abort();
                }
                return repDataStr;
            }
            catch (System.Threading.ThreadAbortException ex)
            {
                Thread.ResetAbort();
                return "ERROR" + ex.Message;
            }
            catch
            {
                return "ERROR";
            }
            finally
            {
                Req.Abort();
            }

        }
        /// <summary>
        /// Post模式提交数据
        /// </summary>
        /// <param name="Url">提交地址</param>
        /// <param name="postDataStr">数据内容</param>
        /// <param name="cookie">cookie</param>
        /// <param name="Ref">引用地址</param>
        /// <param name="isUseCert">是否使用证书</param>
        /// <param name="CertName">证书名称</param>
        /// <param name="isCook">是否需要cooki</param>
        /// <param name="contenttype">传输内容类型</param>
        /// <returns></returns>
        public string SendDataByPost(string Url, string postDataStr, string cookie, string Ref, bool isUseCert, string CertName, bool isCook, bool isReturn, string contenttype, string Origin, string Sec_Fetch_Mode, string Sec_Fetch_Site, string x_requested_with, string authorication, string x_auth_user, string x_auth_servicesite)
        {
            GC.Collect();
            HttpWebRequest Req = null;
            HttpWebResponse Rsp = null;
            if (Url.StartsWith("https", StringComparison.OrdinalIgnoreCase))
            {
                ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CheckValidationResult);
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            }
            Req = (HttpWebRequest)WebRequest.Create(Url);

            if (isUseCert)
            {
                X509Certificate cert = X509Certificate.CreateFromCertFile(path + "\\" + CertName);
                Req.ClientCertificates.Add(cert);
            }

            // These four headers are set on every call, even when their arguments are empty, and
            // the device id is always the same fixed text.
            Req.Headers["x-deviceid"] = "LQWEB";
            Req.Headers["x-auth-servicesite"] = x_auth_servicesite;
            // The token is prefixed with the Bearer scheme, so authorication "t1" is sent as
            // "Bearer t1"; a value that already begins with "Bearer " would be sent with the
            // prefix twice. The request header is spelled authorization, while the response is
            // searched for Authorication.
            Req.Headers["authorization"] = "Bearer " + authorication;
            Req.Headers["x-auth-user"] = x_auth_user;
            Req.Method = "POST";
            Req.ContentType = contenttype; ;
            Req.Accept = "application/json, */*";
            Req.UserAgent = USER_AGENT;
            Req.Referer = Ref;
            if (!string.IsNullOrEmpty(Origin))
            {
                Req.Headers.Add("Origin", Origin);
            }
            if (!string.IsNullOrEmpty(Sec_Fetch_Mode))
            {
                Req.Headers.Add("Sec-Fetch-Mode", Sec_Fetch_Mode);
            }
            if (!string.IsNullOrEmpty(Sec_Fetch_Site))
            {
                Req.Headers.Add("Sec-Fetch-Site", Sec_Fetch_Site);
            }

            if (!string.IsNullOrEmpty(x_requested_with))
            {
                Req.Headers.Add("x-requested-with", x_requested_with);
            }
            Req.AutomaticDecompression = DecompressionMethods.GZip;
            Req.Headers.Add("Accept-Encoding", "gzip");
            Req.ProtocolVersion = HttpVersion.Version11;

            byte[] Data = Encoding.GetEncoding("GBK").GetBytes(postDataStr);

            Req.ContentLength = Data.Length;
            string repDataStr = "";
            string cookieStr = "";
            try
            {
                //发送Post请求
                Stream postDataStream = Req.GetRequestStream();
                StreamWriter sw = new StreamWriter(postDataStream, Encoding.GetEncoding("GBK"));
                sw.Write(postDataStr);
                sw.Flush();
                sw.Close();
                //发送截止  
                Rsp = (HttpWebResponse)Req.GetResponse();
                Stream Sm = Rsp.GetResponseStream();
                StreamReader srd = new StreamReader(Sm, Encoding.GetEncoding("utf-8"));
                repDataStr = srd.ReadToEnd();
                if (!string.IsNullOrEmpty(Rsp.Headers["Set-Cookie"]))
                {
                    cookieStr = Rsp.Headers["Set-Cookie"].Replace(" ", "").Replace("HttpOnly;", "").Replace("Path=/;", "").Replace("Path=/", "").Replace("HttpOnly", "");
                }
                if (!string.IsNullOrEmpty(Rsp.Headers["Authorication"]))
                {
                    cookieStr = Rsp.Headers["Authorication"].Replace(" ", "").Replace("HttpOnly;", "").Replace("Path=/;", "").Replace("Path=/", "").Replace("HttpOnly", "");
                }
                srd.Close();
                Sm.Close();
                if (isCook && !isReturn)
                {
                    repDataStr = cookieStr;
                }
                if (isCook && isReturn)
                {
                    repDataStr = cookieStr + "|" + repDataStr;
                }
                if (Rsp != null)
                {
                    Rsp.Close();
                }
                if (Req != null)
                {
                    Req.Abort();
                }
                return repDataStr;
            }
            catch (System.Threading.ThreadAbortException ex)
            {
                Thread.ResetAbort();
                return "ERROR" + ex.Message;
            }
            catch
            {
                return "ERROR";
            }
            finally
            {
                Req.Abort();
            }

        }
        /// <summary>
        /// Post模式提交数据
        /// </summary>
        /// <param name="Url">提交地址</param>
        /// <param name="postDataStr">数据内容</param>
        /// <param name="cookie">cookie</param>
        /// <param name="Ref">引用地址</param>
        /// <param name="isUseCert">是否使用证书</param>
        /// <param name="CertName">证书名称</param>
        /// <param name="isCook">是否需要cooki</param>
        /// <param name="contenttype">传输内容类型</param>
        /// <returns></returns>
        public string SendDataByPost(string Url, string postDataStr, string cookie, string Ref, bool isUseCert, string CertName, bool isCook, bool isReturn, string contenttype, string Origin, string token, string x_requested_with)
        {
            GC.Collect();
            HttpWebRequest Req = null;
            HttpWebResponse Rsp = null;
            if (Url.StartsWith("https", StringComparison.OrdinalIgnoreCase))
            {
                ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CheckValidationResult);
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            }
            Req = (HttpWebRequest)WebRequest.Create(Url);

            if (isUseCert)
            {
                X509Certificate cert = X509Certificate.CreateFromCertFile(path + "\\" + CertName);
                Req.ClientCertificates.Add(cert);
            }

            if (!string.IsNullOrEmpty(cookie))
            {
                Req.Headers["cookie"] = cookie;
            }
            Req.Method = "POST";
            // contenttype is applied only when non-empty. With null or "" no Content-Type header
            // is set, unlike the earlier POST overloads, which assign it unconditionally.
            if (!string.IsNullOrEmpty(contenttype))
            {
                Req.ContentType = contenttype;
            }
            Req.Accept = "application/json, */*";
            Req.UserAgent = USER_AGENT;
            Req.Referer = Ref;
            if (!string.IsNullOrEmpty(Origin))
            {
                Req.Headers.Add("Origin", Origin);
            }
            // The token goes into a header literally named token, added only when the argument is
            // non-empty.
            if (!string.IsNullOrEmpty(token))
            {
                Req.Headers.Add("token", token);
            }

            if (!string.IsNullOrEmpty(x_requested_with))
            {
                Req.Headers.Add("X-Requested-With", x_requested_with);
            }
            Req.AutomaticDecompression = DecompressionMethods.GZip;
            Req.Headers.Add("Accept-Encoding", "gzip");
            Req.ProtocolVersion = HttpVersion.Version11;

            byte[] Data = Encoding.GetEncoding("GBK").GetBytes(postDataStr);

            Req.ContentLength = Data.Length;
            string repDataStr = "";
            string cookieStr = "";
            try
            {
                //发送Post请求
                Stream postDataStream = Req.GetRequestStream();
                StreamWriter sw = new StreamWriter(postDataStream, Encoding.GetEncoding("GBK"));
                sw.Write(postDataStr);
                sw.Flush();
                sw.Close();
                //发送截止  
                Rsp = (HttpWebResponse)Req.GetResponse();
                Stream Sm = Rsp.GetResponseStream();
                StreamReader srd = new StreamReader(Sm, Encoding.GetEncoding("utf-8"));
                repDataStr = srd.ReadToEnd();
                if (!string.IsNullOrEmpty(Rsp.Headers["Set-Cookie"]))
                {
                    cookieStr = Rsp.Headers["Set-Cookie"].Replace(" ", "").Replace("HttpOnly;", "").Replace("Path=/;", "").Replace("Path=/", "").Replace("HttpOnly", "");
                }
                if (!string.IsNullOrEmpty(Rsp.Headers["Authorication"]))
                {
                    cookieStr = Rsp.Headers["Authorication"].Replace(" ", "").Replace("HttpOnly;", "").Replace("Path=/;", "").Replace("Path=/", "").Replace("HttpOnly", "");
                }
                srd.Close();
                Sm.Close();
                if (isCook && !isReturn)
                {
                    repDataStr = cookieStr;
                }
                if (isCook && isReturn)
                {
                    repDataStr = cookieStr + "|" + repDataStr;
                }
                if (Rsp != null)
                {
                    Rsp.Close();
                }
                if (Req != null)
                {
                    Req.Abort();
                }
                return repDataStr;
            }
            catch (System.Threading.ThreadAbortException ex)
            {
                Thread.ResetAbort();
                return "ERROR" + ex.Message;
            }
            catch (Exception)
            {
                return "ERROR";
            }
            finally
            {
                Req.Abort();
            }

        }

        /// <summary>
        /// Matches the token overload above except that the token is sent under the header name
        /// csrftoken. Adding the trailing bool, whatever its value, is what selects this overload
        /// rather than the one above.
        /// </summary>
        public string SendDataByPost(string Url, string postDataStr, string cookie, string Ref, bool isUseCert, string CertName, bool isCook, bool isReturn, string contenttype, string Origin, string token, string x_requested_with, bool Istoken)
        {
            GC.Collect();
            HttpWebRequest Req = null;
            HttpWebResponse Rsp = null;
            if (Url.StartsWith("https", StringComparison.OrdinalIgnoreCase))
            {
                ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CheckValidationResult);
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            }
            Req = (HttpWebRequest)WebRequest.Create(Url);

            if (isUseCert)
            {
                X509Certificate cert = X509Certificate.CreateFromCertFile(path + "\\" + CertName);
                Req.ClientCertificates.Add(cert);
            }

            if (!string.IsNullOrEmpty(cookie))
            {
                Req.Headers["cookie"] = cookie;
            }
            Req.Method = "POST";
            if (!string.IsNullOrEmpty(contenttype))
            {
                Req.ContentType = contenttype;
            }
            Req.Accept = "application/json, */*";
            Req.UserAgent = USER_AGENT;
            Req.Referer = Ref;
            if (!string.IsNullOrEmpty(Origin))
            {
                Req.Headers.Add("Origin", Origin);
            }
            if (!string.IsNullOrEmpty(token))
            {
                // This header name is the only difference from the token overload: the value is
                // sent under csrftoken, and the header is left out when the token is empty.
                Req.Headers.Add("csrftoken", token);
            }

            if (!string.IsNullOrEmpty(x_requested_with))
            {
                Req.Headers.Add("X-Requested-With", x_requested_with);
            }
            Req.AutomaticDecompression = DecompressionMethods.GZip;
            Req.Headers.Add("Accept-Encoding", "gzip");
            Req.ProtocolVersion = HttpVersion.Version11;

            byte[] Data = Encoding.GetEncoding("GBK").GetBytes(postDataStr);

            Req.ContentLength = Data.Length;
            string repDataStr = "";
            string cookieStr = "";
            try
            {
                //发送Post请求
                Stream postDataStream = Req.GetRequestStream();
                StreamWriter sw = new StreamWriter(postDataStream, Encoding.GetEncoding("GBK"));
                sw.Write(postDataStr);
                sw.Flush();
                sw.Close();
                //发送截止  
                Rsp = (HttpWebResponse)Req.GetResponse();
                Stream Sm = Rsp.GetResponseStream();
                StreamReader srd = new StreamReader(Sm, Encoding.GetEncoding("utf-8"));
                repDataStr = srd.ReadToEnd();
                if (!string.IsNullOrEmpty(Rsp.Headers["Set-Cookie"]))
                {
                    cookieStr = Rsp.Headers["Set-Cookie"].Replace(" ", "").Replace("HttpOnly;", "").Replace("Path=/;", "").Replace("Path=/", "").Replace("HttpOnly", "");
                }
                if (!string.IsNullOrEmpty(Rsp.Headers["Authorication"]))
                {
                    cookieStr = Rsp.Headers["Authorication"].Replace(" ", "").Replace("HttpOnly;", "").Replace("Path=/;", "").Replace("Path=/", "").Replace("HttpOnly", "");
                }
                srd.Close();
                Sm.Close();
                if (isCook && !isReturn)
                {
                    repDataStr = cookieStr;
                }
                if (isCook && isReturn)
                {
                    repDataStr = cookieStr + "|" + repDataStr;
                }
                if (Rsp != null)
                {
                    Rsp.Close();
                }
                if (Req != null)
                {
                    Req.Abort();
                }
                return repDataStr;
            }
            catch (System.Threading.ThreadAbortException ex)
            {
                Thread.ResetAbort();
                return "ERROR" + ex.Message;
            }
            catch (Exception)
            {
                return "ERROR";
            }
            finally
            {
                Req.Abort();
            }

        }

        /// <summary>
        /// POSTs a UTF-8 body with optional token, serialNo, stationCode and orgCode headers, each
        /// sent only when its string is non-empty. The cookie handling and result shapes match the
        /// other POST overloads.
        /// </summary>
        public string SendDataByPost(string Url, string postDataStr, string cookie, string Ref, bool isUseCert, string CertName, bool isCook, bool isReturn, string contenttype, string Origin, string token, string stationCode, string orgCode, string serialNo, bool Istoken, bool IsstationCode, bool IsorgCode)
        {
            GC.Collect();
            HttpWebRequest Req = null;
            HttpWebResponse Rsp = null;
            if (Url.StartsWith("https", StringComparison.OrdinalIgnoreCase))
            {
                ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CheckValidationResult);
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            }
            Req = (HttpWebRequest)WebRequest.Create(Url);

            if (isUseCert)
            {
                X509Certificate cert = X509Certificate.CreateFromCertFile(path + "\\" + CertName);
                Req.ClientCertificates.Add(cert);
            }

            if (!string.IsNullOrEmpty(cookie))
            {
                Req.Headers["cookie"] = cookie;
            }
            Req.Method = "POST";
            if (!string.IsNullOrEmpty(contenttype))
            {
                Req.ContentType = contenttype;
            }
            Req.Accept = "application/json, text/plain, */*";
            Req.UserAgent = USER_AGENT;
            Req.Referer = Ref;
            if (!string.IsNullOrEmpty(Origin))
            {
                Req.Headers.Add("Origin", Origin);
            }
            if (!string.IsNullOrEmpty(token))
            {
                Req.Headers.Add("token", token);
            }
            if (!string.IsNullOrEmpty(serialNo))
            {
                Req.Headers.Add("serialNo", serialNo);
            }
            if (!string.IsNullOrEmpty(stationCode))
            {
                Req.Headers.Add("stationCode", stationCode);
            }
            if (!string.IsNullOrEmpty(orgCode))
            {
                Req.Headers.Add("orgCode", orgCode);
            }
            Req.AutomaticDecompression = DecompressionMethods.GZip;
            Req.Headers.Add("Accept-Encoding", "gzip");
            Req.ProtocolVersion = HttpVersion.Version11;

            // Unlike the other POST overloads, the body is UTF-8 and the same byte array is
            // written out, so ContentLength always matches what is sent. "a=中" is 5 bytes here.
            byte[] data = Encoding.UTF8.GetBytes(postDataStr);
            Req.ContentLength = data.Length;

            string repDataStr = "";
            string cookieStr = "";
            try
            {
                Stream newstream = Req.GetRequestStream();  //把请求流存入stream
                newstream.Write(data, 0, data.Length); //把数据post
                newstream.Flush();
                newstream.Close();
                Rsp = (HttpWebResponse)Req.GetResponse(); //接收响应信息
                Stream Sm = Rsp.GetResponseStream();
                // The response is decoded as UTF-8, the same as in every other text method,
                // whatever charset the server declares.
                StreamReader srd = new StreamReader(Sm, Encoding.GetEncoding("UTF-8"));
                repDataStr = srd.ReadToEnd();
                if (!string.IsNullOrEmpty(Rsp.Headers["Set-Cookie"]))
                {
                    cookieStr = Rsp.Headers["Set-Cookie"].Replace(" ", "").Replace("HttpOnly;", "").Replace("Path=/;", "").Replace("Path=/", "").Replace("HttpOnly", "");
                }
                if (!string.IsNullOrEmpty(Rsp.Headers["Authorication"]))
                {
                    cookieStr = Rsp.Headers["Authorication"].Replace(" ", "").Replace("HttpOnly;", "").Replace("Path=/;", "").Replace("Path=/", "").Replace("HttpOnly", "");
                }
                srd.Close();
                Sm.Close();
                if (isCook && !isReturn)
                {
                    repDataStr = cookieStr;
                }
                if (isCook && isReturn)
                {
                    repDataStr = cookieStr + "|" + repDataStr;
                }
                if (Rsp != null)
                {
                    Rsp.Close();
                }
                if (Req != null)
                {
                    Req.Abort();
                }
                return repDataStr;
            }
            catch (System.Threading.ThreadAbortException ex)
            {
                Thread.ResetAbort();
                return "ERROR" + ex.Message;
            }
            catch (Exception)
            {
                return "ERROR";
            }
            finally
            {
                Req.Abort();
            }

        }

        /// <summary>
        /// 将字符串编码为Base64字符串
        /// </summary>
        /// <param name="encode">试用的字符集</param>
        /// <param name="source">待编码的字符</param>
        /// <returns></returns>
        public string EncodeBase64(System.Text.Encoding encode, string source)
        {
            string result = "";
            // GetBytes runs outside the try, so a null source throws ArgumentNullException to the
            // caller; the fallback to the source text follows only a failure in ToBase64String.
            // "abc" in UTF-8 encodes to "YWJj".
            byte[] bytes = encode.GetBytes(source);
            try
            {
                result = Convert.ToBase64String(bytes);
            }
            catch
            {
                result = source;
            }
            return result;
        }

        /// <summary>
        /// 将字符串编码为Base64字符串
        /// </summary>
        /// <param name="source">待编码的字符</param>
        /// <returns></returns>
        public string EncodeBase64(string source)
        {
            // Uses UTF-8, so "中" (bytes E4 B8 AD) encodes to the four characters "5Lit".
            return EncodeBase64(Encoding.UTF8, source);
        }

        /// <summary>
        /// 将Base64字符串编码为原编码形态
        /// </summary>
        /// <param name="encode">试用的字符集</param>
        /// <param name="result">待编码的字符</param>
        /// <returns></returns>
        public string DecodeBase64(System.Text.Encoding encode, string result)
        {
            string decode = "";
            // FromBase64String runs outside the try, so text that is not valid Base64 throws
            // FormatException to the caller instead of being returned unchanged. "YWJj" decodes to
            // "abc".
            byte[] bytes = Convert.FromBase64String(result);
            try
            {
                // Encoding.UTF8 replaces bytes it cannot decode with U+FFFD instead of throwing,
                // so with the one-argument overload invalid bytes come back as replacement
                // characters rather than reaching this fallback.
                decode = encode.GetString(bytes);
            }
            catch
            {
                decode = result;
            }
            return decode;
        }

        /// <summary>
        /// 将Base64字符串按UTF8解码为原编码形态
        /// </summary>
        /// <param name="result">待解码的字符</param>
        /// <returns></returns>
        public string DecodeBase64(string result)
        {
            // The encoding must match the one used when the text was encoded: "5Lit" gives back
            // "中", but Base64 made from GBK bytes comes out garbled when decoded as UTF-8.
            return DecodeBase64(Encoding.UTF8, result);
        }

        /// <summary>
        /// Md5编码
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public string UserMd5(string str)
        {
            // Hashes the UTF-8 bytes of str, so the same text always gives the same 16-byte
            // digest. "abc" gives 900150983CD24FB0D6963F7D28E17F72.
            string pwd = "";
            MD5 md5 = MD5.Create();     //实例化一个md5对像
                                        // 加密后是一个字节类型的数组，这里要注意编码UTF8/Unicode等的选择　
            byte[] s = md5.ComputeHash(Encoding.UTF8.GetBytes(str));
            // Each byte is formatted with "X2", two digits, so 0x0A gives "0A" and the result is the
            // usual 32-character MD5 hex text.
            for (int i = 0; i < s.Length; i++)
            {
                // 将得到的字节使用十六进制大写（X）格式，格式后的字符是大写字符 
                pwd = pwd + s[i].ToString("X2");
            }
            return pwd;
        }

        /// <summary>
        /// Md5X编码
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public string UserMd5x(string str)
        {
            // Identical to UserMd5 except that the hex digits are lowercase, so "abc" gives
            // 900150983cd24fb0d6963f7d28e17f72. A server that compares case-sensitively needs the
            // matching variant.
            string pwd = "";
            MD5 md5 = MD5.Create();     //实例化一个md5对像
                                        // 加密后是一个字节类型的数组，这里要注意编码UTF8/Unicode等的选择　
            byte[] s = md5.ComputeHash(Encoding.UTF8.GetBytes(str));
            for (int i = 0; i < s.Length; i++)
            {
                // 将得到的字符串使用十六进制类型格式。格式后的字符是小写的字母，如果使用大写（X）则格式后的字符是大写字符 
                pwd = pwd + s[i].ToString("x2");
            }
            return pwd;
        }
    }
}
