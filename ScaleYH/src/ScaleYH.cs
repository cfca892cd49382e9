/*
 * Reads weight readings from a scale over one shared serial port and publishes them as properties
 * and a change event. Callers open the port with ReopenComPort, then call StartWeight, which
 * starts a background thread running GetDataFromYH; RestartWeight chains StopWeight, ReopenComPort
 * and StartWeight. The reader thread gathers text, takes the seven characters after '=', reverses
 * and parses them, and raises WeightValueChanged when the value changes. It then updates the
 * stability state through SetStableWithNoPrecision.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.IO.Ports;
using System.Threading;

namespace ScaleYH
{
    public class ScaleYH
    {
        /// <summary>
        /// Static, so every caller of this class works on the same port object.
        /// </summary>
        public static SerialPort ScaleModulePort = new SerialPort();
        private static ScaleYH singleton;
        public bool CheckScaleIsReady = false;
        private volatile bool StopReadByThread = false;
        private Thread readThread;
        const int WEIGHT_VALUE_LEN = 7;
        //取允许输出的最低值（预定可判的最轻小药片为准）
        float startWeight = 0.04f;
        /// <summary>
        /// Last value above startWeight and how many times it has repeated; only the reader thread
        /// writes them.
        /// </summary>
        float lastValue_noprecision = 0f;
        uint stableCount_noprecision = 0;
        /// <summary>
        /// 检查是否真正接收到了秤的数据.
        /// 有些通信正常但是一直秤重是0的情况，成对判断.
        /// 检查条件：通信正常并且接收到的数值大于0.04(最低检测能力)
        /// </summary>
        public bool CheckedWeightData { get; set; }
        public bool ScaleStable { get; set; }
        public float ScaleWeight { get; set; }
        public event EventHandler WeightValueChanged;

        private ScaleYH()
        {
            CheckScaleIsReady = true;
        }

        /// <summary>
        /// Creates the instance on the first call and returns that same object on every later call.
        /// </summary>
        public static ScaleYH Instance()
        {
            if (singleton == null)
            {
                singleton = new ScaleYH();
            }
            return singleton;
        }

        public void ResetSerialPortPara(string comPort, int baudrate)
        {
            ScaleModulePort.PortName = comPort;
            ScaleModulePort.BaudRate = baudrate;
        }

        /// <summary>
        /// Any open port is closed first, then the name, baud rate and 8 data bits, no parity and
        /// one stop bit are set; an exception from setting or opening returns false.
        /// </summary>
        public bool ReopenComPort(string comPort, int baudrate)
        {
            if (ScaleModulePort.IsOpen) ScaleModulePort.Close();
            try
            {
                ResetSerialPortPara(comPort, baudrate);
                ScaleModulePort.StopBits = StopBits.One;
                ScaleModulePort.Parity = Parity.None;
                ScaleModulePort.DataBits = 8;
                ScaleModulePort.Open();
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 开始称重体重
        /// </summary>
        public bool StartWeight()
        {
            //启动的时候说明串口已经开启
            if (ScaleModulePort.IsOpen)
            {
                StopReadByThread = false;
                // A new thread is made on each start, so StopWeight must join the previous one
                // before this runs again.
                readThread = new Thread(GetDataFromYH);
                readThread.IsBackground = true;
                readThread.Start();
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 关闭串口后重启
        /// </summary>
        public bool RestartWeight(string comPort, int baudrate)
        {
            StopWeight();
            if (ReopenComPort(comPort, baudrate))
            {
                return StartWeight();
            }
            else return false;
        }

        /// <summary>
        /// 使线程循环停止，并关闭串口
        /// </summary>
        public void StopWeight()
        {
            StopReadByThread = true;
            // The loop ends before the port is closed, so it never reads a closed port, and a
            // restart never leaves it running beside the new one.
            if (readThread != null) readThread.Join();
            if (ScaleModulePort.IsOpen) ScaleModulePort.Close();
        }

        /// <summary>
        /// 获取串口数据
        /// </summary>
        private void GetDataFromYH()
        {
            string receive = "";
            string weightStr = "";
            float oldWeight = 0f;
            byte[] receivebuffer = null;
            int pos = 0;
            // Drops bytes queued before the loop starts, so the first frame is read fresh.
            ScaleModulePort.DiscardInBuffer();
            // StopReadByThread set to true ends this loop; StopWeight sets it and StartWeight
            // clears it.
            while (!(StopReadByThread))
            {
                // The loop polls with no wait and does nothing while no bytes are queued.
                if (ScaleModulePort.BytesToRead > 0)  //判断是否有数据 
                {
                    receivebuffer = new byte[ScaleModulePort.BytesToRead];//定义数组
                    ScaleModulePort.Read(receivebuffer, 0, receivebuffer.Length);//读取数据存入到receivebuffer数组
                    receive += GetString(receivebuffer);//数组转换为字符串
                    pos = receive.IndexOf("=");
                    // Without '=' the text is kept and later reads are appended to it.
                    if (pos == -1)
                    {
                        continue;
                    }

                    //检测数据是否收完
                    if (receive.Length < (pos + WEIGHT_VALUE_LEN + 1))
                    {
                        continue;
                    }

                    //解析称重读数
                    weightStr = receive.Substring(pos + 1, WEIGHT_VALUE_LEN);
                    // The 7 characters after '=' arrive in reverse order, so "050.000" becomes
                    // "000.050" and parses as 0.05, whatever the system's decimal separator. A
                    // frame that does not parse is dropped.
                    weightStr = Reverse(weightStr);
                    if (!float.TryParse(weightStr, NumberStyles.Float, CultureInfo.InvariantCulture, out float weight))
                    {
                        receive = string.Empty;
                        continue;
                    }
                    ScaleWeight = weight;
                    // The event runs on the reader thread with null arguments, and only when the
                    // parsed value differs from the previous one.
                    if (oldWeight != ScaleWeight)
                    {
                        WeightValueChanged?.Invoke(this, null);

                        oldWeight = ScaleWeight;
                    }
                    //判断稳定状态,连续多个相同数值认为稳定
                    SetStableWithNoPrecision(ScaleWeight);
                    // Bytes left after a parsed frame are dropped from both the port and the text,
                    // so each pass starts on a new frame.
                    ScaleModulePort.DiscardInBuffer();
                    receive = string.Empty;
                }
            }
        }

        private void SetStableWithNoPrecision(float weightData)
        {
            // Readings at or below 0.04 only clear CheckedWeightData; ScaleStable and the repeat
            // count keep their values.
            if (weightData > startWeight)
            {
                CheckedWeightData = true;
                if (!(lastValue_noprecision == weightData))
                {
                    ScaleStable = false;
                    stableCount_noprecision = 0;
                    lastValue_noprecision = weightData;
                }
                else
                {
                    // Post-increment compare: a new value sets the count to 0, and repeats see 0
                    // through 5 and fail. The seventh repeat sees 6, so the eighth identical
                    // reading in a row sets ScaleStable.
                    if ((stableCount_noprecision++) > 5)
                    {
                        ScaleStable = true;
                    }
                }
            }
            else
            {
                CheckedWeightData = false;
            }
        }

        //格式： #000.050=\r\r
        private string GetString(byte[] bytes)
        {
            // Encoding.Default depends on the platform and system settings.
            return Encoding.Default.GetString(bytes);
        }
        //字符串翻转调序
        string Reverse(string str)
        {
            // Reverses character by character, so "050.000" becomes "000.050".
            return new string(str.ToCharArray().Reverse().ToArray());
        }
    }
}
