/*
 * Tests the library code outside the forms: the HTTP helper against a local listener, the scale
 * reader against a socat pseudo-terminal pair, the barcode rule reader against rule files built
 * here, and the shared barcode callback. Each fixture is made by a helper, used, then stopped at
 * the end or in a finally. Both scale tests use the one ScaleYH instance and its static port, and
 * the rule tests the one FilterCheck instance.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using kdApi;
using ScaleDataLib;
using Translation;
using Xunit;

namespace Tests
{
    public class HttpServiceTests
    {
        private static int FreePort()
        {
            // Binding to port 0 makes the system pick a free port, which is read and then released
            // for the listener to take.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>
        /// A server on 127.0.0.1 that answers each request with "METHOD body", the body read as
        /// GBK, and a cookie, or with a PNG image under /image, until it is stopped.
        /// </summary>
        private static HttpListener Serve(out string url)
        {
            url = "http://127.0.0.1:" + FreePort() + "/";
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            // Requests are served one at a time. Stop makes GetContext throw, the catch swallows
            // it, and IsListening then ends the loop.
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    try
                    {
                        HttpListenerContext context = listener.GetContext();
                        byte[] body;
                        if (context.Request.Url.AbsolutePath == "/image")
                        {
                            using (Bitmap image = new Bitmap(4, 3))
                            using (MemoryStream png = new MemoryStream())
                            {
                                image.Save(png, System.Drawing.Imaging.ImageFormat.Png);
                                body = png.ToArray();
                            }
                        }
                        else
                        {
                            // The body is read as GBK, so the Chinese form values in the POST test
                            // echo back intact only if the helper sent them in GBK.
                            string sent = new StreamReader(context.Request.InputStream, Encoding.GetEncoding("GBK")).ReadToEnd();
                            body = Encoding.UTF8.GetBytes(context.Request.HttpMethod + " " + sent);
                            // The cookie lets the tests tell the return modes apart: "sid=42;" for
                            // the cookie alone, or the cookie and the echo joined by |.
                            context.Response.AppendHeader("Set-Cookie", "sid=42; Path=/; HttpOnly");
                        }
                        context.Response.OutputStream.Write(body, 0, body.Length);
                        context.Response.Close();
                    }
                    catch (Exception)
                    {
                        // The client went away, or the listener was stopped.
                    }
                }
            }) { IsBackground = true }.Start();
            return listener;
        }

        [Fact]
        public void GetAndPostReturnBodyCookiesOrBoth()
        {
            HttpListener server = Serve(out string url);
            HttpService http = new HttpService();
            // With the sixth argument false the body comes back, and an empty GET echoes as "GET
            // ". With it true the cookie comes back instead, and the seventh argument true gives
            // both, cookie first.
            Assert.Equal("GET ", http.SendDataByGET(url + "a", "", "", false, "", false));
            Assert.Equal("sid=42;", http.SendDataByGET(url + "a", "x=1", "", false, "", true));
            Assert.Equal("sid=42;|GET ", http.SendDataByGET(url + "a", "", "", false, "", true, true));
            Assert.Equal("sid=42;|POST name=张三&city=北京", http.SendDataByPost(url + "p", "name=张三&city=北京", "", "", false, "", true, true, "application/x-www-form-urlencoded"));
            server.Stop();
        }

        [Fact]
        public void RequestsToNothingReturnError()
        {
            // Nothing listens on the fresh port, so both calls fail to connect and must return
            // "ERROR" rather than throw.
            string url = "http://127.0.0.1:" + FreePort() + "/";
            HttpService http = new HttpService();
            Assert.Equal("ERROR", http.SendDataByGET(url, "", "", false, "", false));
            Assert.Equal("ERROR", http.SendDataByPost(url, "a=1", "", "", false, "", false, true, "text/plain"));
        }

        [Fact]
        public void ImageIsSavedInTheWorkingFolder()
        {
            HttpListener server = Serve(out string url);
            string folder = Path.Combine(Path.GetTempPath(), "kdApiTests");
            Directory.CreateDirectory(folder);
            // The working folder is switched only while HttpService is built, and restored before
            // the image is fetched. The image still lands in that folder, so the service takes its
            // folder at construction.
            string current = Environment.CurrentDirectory;
            Environment.CurrentDirectory = folder;
            HttpService http;
            try
            {
                http = new HttpService();
            }
            finally
            {
                Environment.CurrentDirectory = current;
            }
            http.SendDataByGETBMP(url + "image", "", "", false, "", "code.png");
            using (Image saved = Image.FromFile(Path.Combine(folder, "code.png")))
            {
                Assert.Equal(new Size(4, 3), saved.Size);
            }
            server.Stop();
        }

        [Fact]
        public void HelpersFollowTheirRules()
        {
            HttpService http = new HttpService();
            // GetValue gives the text between the first pair of matches, GetDValue between the
            // last pair, and "" when nothing matches. GetJson gives null for an array and an
            // indexable object for an object.
            Assert.Equal("x", http.GetValue("a[x]b[y]", "\\[", "\\]"));
            Assert.Equal("y", http.GetDValue("a[x]b[y]", "\\[", "\\]"));
            Assert.Equal("", http.GetValue("abc", "\\[", "\\]"));
            Assert.Null(http.GetJson("[1]"));
            Assert.Equal(2, (int)http.GetJson("{\"a\":2}")["a"]);

            DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            // 30.9 seconds past the epoch gives 30, so seconds are truncated; the millisecond form
            // keeps 1500 whole. The reverse conversions give local time.
            Assert.Equal(30, http.DateTimeToTimeStamp(epoch.AddSeconds(30.9)));
            Assert.Equal(1500, http.DateTimeToLongTimeStamp(epoch.AddMilliseconds(1500)));
            Assert.Equal(epoch.AddSeconds(86400).ToLocalTime(), http.TimeStampToDateTime(86400));
            Assert.Equal(epoch.AddMilliseconds(1000).ToLocalTime(), http.LongTimeStampToDateTime(1000));

            // The bytes 0x61 0x62 encode as "YWI=". A round trip through Chinese text shows the
            // encoding is kept, and "abc", three characters, is not valid Base64.
            Assert.Equal("YWI=", http.EncodeBase64("ab"));
            Assert.Equal("中文", http.DecodeBase64(http.EncodeBase64("中文")));
            Assert.Throws<FormatException>(() => http.DecodeBase64("abc"));

            // Both give the MD5 of "abc": UserMd5x in lower-case hex, UserMd5 in upper-case.
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", http.UserMd5x("abc"));
            Assert.Equal("900150983CD24FB0D6963F7D28E17F72", http.UserMd5("abc"));
        }
    }

    public class ScaleYHTests
    {
        /// <summary>
        /// A pseudo-terminal pair, port + "A" and port + "B", that stands for the scale's serial line.
        /// </summary>
        private static Process PortPair(out string port)
        {
            // The link names are unique to each call, so the two scale tests never share a pair.
            // The loop waits up to 50 × 100 ms for socat to create both links; bytes written to B
            // arrive at A, which the scale opens.
            port = Path.Combine(Path.GetTempPath(), "scale-" + Guid.NewGuid().ToString("N"));
            Process socat = Process.Start(new ProcessStartInfo("socat", "pty,raw,echo=0,link=" + port + "A pty,raw,echo=0,link=" + port + "B") { UseShellExecute = false });
            for (int i = 0; i < 50 && !(File.Exists(port + "A") && File.Exists(port + "B")); i++)
            {
                Thread.Sleep(100);
            }
            return socat;
        }

        [Fact]
        public void WeightIsReadFromTheSerialPortUntilStopped()
        {
            Process socat = PortPair(out string port);
            try
            {
                ScaleYH.ScaleYH scale = ScaleYH.ScaleYH.Instance();
                List<float> changes = new List<float>();
                scale.WeightValueChanged += (sender, e) => changes.Add(scale.ScaleWeight);
                Assert.True(scale.ReopenComPort(port + "A", 9600));
                Assert.True(scale.StartWeight());
                Thread.Sleep(200);
                using (FileStream other = new FileStream(port + "B", FileMode.Open, FileAccess.Write))
                {
                    for (int i = 0; i < 10; i++)
                    {
                        // The digits are read reversed: "050.000" becomes 000.050, or 0.05. Ten
                        // identical frames must raise exactly one change event, so the event fires
                        // on a change of value, not on every frame.
                        other.Write(Encoding.ASCII.GetBytes("=050.000\r\n"), 0, 10);
                        other.Flush();
                        Thread.Sleep(100);
                    }
                    Assert.Equal(0.05f, scale.ScaleWeight);
                    Assert.Equal(new[] { 0.05f }, changes);
                    Assert.True(scale.CheckedWeightData);
                    Assert.True(scale.ScaleStable);

                    // StopWeight must close the static port, so the later 021.000 frame is never
                    // read and the weight stays 0.05.
                    scale.StopWeight();
                    Assert.False(ScaleYH.ScaleYH.ScaleModulePort.IsOpen);
                    other.Write(Encoding.ASCII.GetBytes("=021.000\r\n"), 0, 10);
                    other.Flush();
                    Thread.Sleep(300);
                    Assert.Equal(0.05f, scale.ScaleWeight);
                }
                // A device path that does not exist makes ReopenComPort return false.
                Assert.False(scale.ReopenComPort(port + "missing", 9600));
            }
            finally
            {
                socat.Kill();
            }
        }

        [Fact]
        public void NoisyFramesCommaCulturesAndRestartsLeaveTheReaderReadingRight()
        {
            Process socat = PortPair(out string port);
            // German culture uses a comma as the decimal separator, and the expected 0.12 requires
            // parsing that does not depend on the default thread culture.
            CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("de-DE");
            try
            {
                ScaleYH.ScaleYH scale = ScaleYH.ScaleYH.Instance();
                Assert.True(scale.ReopenComPort(port + "A", 9600));
                // Thirty restarts in a row must each succeed and still leave one reader that
                // works.
                for (int i = 0; i < 30; i++)
                {
                    Assert.True(scale.RestartWeight(port + "A", 9600));
                }
                Thread.Sleep(200);
                using (FileStream other = new FileStream(port + "B", FileMode.Open, FileAccess.Write))
                {
                    // The first frame holds a non-digit and must be dropped without stopping the
                    // reader. The second, reversed as 000.120, gives the 0.12 checked below.
                    foreach (string frame in new[] { "=05x.000\r\n", "=021.000\r\n" })
                    {
                        other.Write(Encoding.ASCII.GetBytes(frame), 0, frame.Length);
                        other.Flush();
                        Thread.Sleep(300);
                    }
                }
                Assert.Equal(0.12f, scale.ScaleWeight);
                scale.StopWeight();
            }
            finally
            {
                // Null restores the default culture for threads made after this test.
                CultureInfo.DefaultThreadCurrentCulture = null;
                socat.Kill();
            }
        }
    }

    public class TranslationTests
    {
        /// <summary>
        /// A rule file with one rule: each position allows the characters given for it.
        /// </summary>
        private static string RuleFile(params string[] positions)
        {
            // Each position gets a 128-byte table from offset 172, one byte per character counted
            // from code 32. The count 1 goes at offset 4 and the number of positions at 8. For
            // example, 'S' (83) at position 0 sets byte 12 + 160 + 0 + 51 = 223.
            byte[] data = new byte[8 + 8324];
            BitConverter.GetBytes(1).CopyTo(data, 4);
            BitConverter.GetBytes(positions.Length).CopyTo(data, 8);
            for (int p = 0; p < positions.Length; p++)
            {
                foreach (char c in positions[p])
                {
                    data[12 + 160 + p * 128 + c - 32] = 1;
                }
            }
            string path = Path.Combine(Path.GetTempPath(), "test" + Guid.NewGuid().ToString("N") + ".rule");
            File.WriteAllBytes(path, data);
            return path;
        }

        [Fact]
        public void BarcodeMatchesOnlyWhenEveryPositionIsAllowed()
        {
            FilterCheck check = FilterCheck.Instance();
            // Four positions: S or J, then two digits, then X. A wrong character at any position,
            // a shorter code or an empty string must fail.
            check.FilterRule_Init(RuleFile("SJ", "0123456789", "0123456789", "X"));
            List<FilterRuleStrut> rules = check.FilterRule_ListObj;
            Assert.Single(rules);

            Assert.True(check.CheckBarcodeByFilter(rules, "S12X"));
            Assert.True(check.CheckBarcodeByFilter(rules, "J90X"));
            Assert.False(check.CheckBarcodeByFilter(rules, "A12X"));
            Assert.False(check.CheckBarcodeByFilter(rules, "S1AX"));
            Assert.False(check.CheckBarcodeByFilter(rules, "S12"));
            Assert.False(check.CheckBarcodeByFilter(rules, ""));
        }

        [Fact]
        public void EveryFilterOpensTheShippedRuleFile()
        {
            // The shipped file is opened once outside the check, and opening it a second time must
            // not throw.
            new Filter(Filter.ExpressType.Local);
            Assert.Null(Record.Exception(() => new Filter(Filter.ExpressType.Local)));
        }

        [Fact]
        public void ShortOrTruncatedRuleFilesGiveNoRules()
        {
            // Two cases must give an empty list rather than throw: a 5-byte file, and a 428-byte
            // file that ends just after the second position's table, short of the full record.
            string path = Path.Combine(Path.GetTempPath(), "short.rule");
            File.WriteAllBytes(path, new byte[5]);
            FilterCheck.Instance().FilterRule_Init(path);
            Assert.Empty(FilterCheck.Instance().FilterRule_ListObj);

            byte[] whole = File.ReadAllBytes(RuleFile("A", "B"));
            File.WriteAllBytes(path, whole.Take(12 + 160 + 2 * 128).ToArray());
            FilterCheck.Instance().FilterRule_Init(path);
            Assert.Empty(FilterCheck.Instance().FilterRule_ListObj);
        }
    }

    public class ScaleDataLibTests
    {
        [Fact]
        public void BarcodeCallbackIsSharedThroughTheOneInstance()
        {
            // The delegate is set through one Instance() call and invoked through another, which
            // holds only if both return the same object.
            List<string> received = new List<string>();
            CommonDelegete.Instance().barcodeInfoRecved = received.Add;
            CommonDelegete.Instance().barcodeInfoRecved?.Invoke("SF001");
            Assert.Equal(new[] { "SF001" }, received);
        }
    }
}
