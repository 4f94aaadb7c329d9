/*
 * Wraps a `SerialPort` for a thickness gauge that speaks an ASCII line protocol, with frames
 * starting with ':' and ending in CR LF. Received data arrives by two routes. When
 * `ReceiveEventFlag` is true, the port's event handler reads whatever is buffered and raises
 * `DataReceived`. Otherwise the synchronous `SendCommand` overloads discard input, write a command
 * and poll the buffer for the reply; both of them clear the flag. The `p_` methods build on
 * `SendCommand` and `WriteData` to connect, start a measurement and page through history records.
 * Replies are decoded from little-endian hex groups into values divided by 100.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;

namespace SerialPortHelper
{
    /// <summary>
    /// 粗厚度自动化改造 新增协议接口--定厚接口等
    /// </summary>
    public class SerialPortUtil
    {
        private byte[] readBuffer;
        #region const_command

        //新增定厚仪命令
        //参数连接
        private const string s_Conn = ":0700H4f\r\n";
        /// <summary>
        /// This is the exact reply expected for `s_Conn`; `p_conn` compares the whole string, CR LF
        /// included.
        /// </summary>
        private const string r_Conn = ":1300H0000000000015c\r\n";
        //参数断开连接
        private const string s_DisCon = ":0700B49\r\n";

        //开始测量
        private const string s_start = ":0700W5e\r\n";
        private const string r_strart_hard = ":0b00D\r\n";
        //历史记录索引--4个字(低位在前，单位%)
        private const string s_file_1 = ":0700F4d\r\n";
        //历史记录值--4个字(低位在前，单位%)
        private const string s_file_2 = ":0700Y60\r\n";
        /// <summary>
        /// This is the reply that marks the end of history records in `p_file`.
        /// </summary>
        private const string r_file_end = ":0700Z61\r\n";

        #endregion

        //事件代理
        public delegate void DataReceivedEventHandler(DataReceivedEventArgs e);
        /// <summary>
        /// Raised on the port's event thread, and only while `ReceiveEventFlag` is true.
        /// </summary>
        public event DataReceivedEventHandler DataReceived;
        public event DataReceivedEventHandler bDataReceived;
        public event SerialErrorReceivedEventHandler Error;
        /// <summary>
        /// These properties pass straight through to `comPort`; `SerialPort` refuses a `PortName`
        /// change while the port is open.
        /// </summary>
        public string PortName
        {
            get { return comPort.PortName; }
            set { comPort.PortName = value; }
        }
        public int BaudRate
        {
            get { return comPort.BaudRate; }
            set { comPort.BaudRate = value; }
        }
        public Parity Parity
        {
            get { return comPort.Parity; }
            set { comPort.Parity = value; }
        }
        public int DataBits
        {
            get { return comPort.DataBits; }
            set { comPort.DataBits = value; }
        }
        public StopBits StopBits
        {
            get { return comPort.StopBits; }
            set { comPort.StopBits = value; }
        }
        /// <summary>
        /// Both `SendCommand` overloads set this to false and nothing here sets it back, so a
        /// caller must re-enable it to get `DataReceived` events again.
        /// </summary>
        public bool ReceiveEventFlag = false;
        /// <summary>
        /// The string `SendCommand` treats a reply as complete once its last two bytes equal these.
        /// </summary>
        public byte[] EndByte = new byte[] { 0x0D, 0x0A };  //接收数据终止字符 \r==0x0D  \n==0x0A
        private SerialPort comPort = new SerialPort();
        //构造函数
        public SerialPortUtil()
        {
            comPort.DataReceived += comPort_DataReceived;
            comPort.ErrorReceived += new SerialErrorReceivedEventHandler(comPort_ErrorReceived);
        }


        static public string[] checkPort()
        {
            string[] ports = SerialPort.GetPortNames();
            return ports;
        }

        public Boolean IsOpen
        {
            get { return comPort.IsOpen; }
        }
        static public Boolean Exists(string port_name)
        {
            foreach (string name in SerialPort.GetPortNames()) if (name == port_name) return true;
            return false;
        }
        //打开串口
        public void OpenPort()
        {
            try
            {
                // Closing first lets the port be reopened after its settings change.
                if (comPort.IsOpen) comPort.Close();
                comPort.Open();
            }
            catch (Exception)
            {
                throw;
            }
        }
        //打开串口
        public void OpenPort(Com c)
        {
            try
            {
                if (comPort.IsOpen) comPort.Close();
                //get SerialPort
                PortName = c.PortName;
                // The `Com` fields are strings: numbers must parse as decimal, and `Parity` and
                // `StopBits` must be enum names such as "Even" or "One", otherwise an exception is
                // rethrown.
                BaudRate = Convert.ToInt32(c.BaudRate);
                Parity = (Parity)(Enum.Parse(typeof(Parity), c.Parity));
                DataBits = Convert.ToInt32(c.DataBits);
                StopBits = (StopBits)(Enum.Parse(typeof(StopBits), c.StopBits));

                comPort.Open();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        //关闭串口
        public void ClosePort()
        {
            if (comPort.IsOpen) comPort.Close();
        }
        /// <summary>
        /// 清空数据
        /// </summary>
        public void DiscardBuffer()
        {
            comPort.DiscardInBuffer();
            comPort.DiscardOutBuffer();
        }
        /// <summary>
        /// 数据接收事件处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            // With the flag off, incoming bytes stay in the buffer for a synchronous `SendCommand`
            // to poll.
            if (!ReceiveEventFlag) return;
            //新的数据分包接收
            Thread.Sleep(50);
            byte[] ReceiveData = new byte[comPort.BytesToRead];
            comPort.Read(ReceiveData, 0, ReceiveData.Length);
            DataReceived?.Invoke(new DataReceivedEventArgs(ReceiveData));
        }

        /// <summary>
        /// 超时事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comPort_ErrorReceived(object sender, SerialErrorReceivedEventArgs e)
        {
            if (Error!=null)
            {
                Error(sender,e);
            }
        }
        /// <summary>
        /// 发送字符串
        /// </summary>
        /// <param name="msg"></param>
        public void WriteData(string msg)
        {
            // Unlike the byte overloads, this one does not open the port and throws if it is
            // closed.
            comPort.Write(msg);
        }
        /// <summary>
        /// 发送字节数据
        /// </summary>
        /// <param name="msg"></param>
        public void WriteData(byte[] msg)
        {
            if (!comPort.IsOpen) comPort.Open();
            comPort.Write(msg, 0, msg.Length);
        }
        public void WriteData(byte[] msg, int offset, int count)
        {
            if (!comPort.IsOpen) comPort.Open();

            comPort.Write(msg, offset, count);
        }
        /// <summary>
        /// 发送字节数组读取数据
        /// </summary>
        /// <param name="SendData"></param>
        /// <param name="ReceiveData"></param>
        /// <param name="Overtime"></param>
        /// <returns></returns>
        public int SendCommand(byte[] SendData, ref byte[] ReceiveData, int Overtime = 1000)
        {
            // This byte overload opens the port itself, while the string overload returns -1 when
            // the port is closed.
            if (!comPort.IsOpen) comPort.Open();
            if (ReceiveEventFlag)
            {
                ReceiveEventFlag = false;
            }
            // Stale input is dropped so that only the reply to this command is read.
            comPort.DiscardInBuffer(); //丢弃接收缓冲区资料
            comPort.Write(SendData, 0, SendData.Length);    //发送数据

            //等候接收返回数据
            int overTime = 0;
            int length = 0;
            //在一个时间段内获取数据，超时或者获取完毕，进行下一步
            while (overTime++ < Overtime)
            {

                if (comPort.BytesToRead >=ReceiveData.Length)    //有数据
                {
                    break;
                }
                Thread.Sleep(1);
            }

            // On timeout this returns 0 and leaves `ReceiveData` untouched; bytes beyond the array
            // length stay buffered until the next discard.
            if (comPort.BytesToRead >= ReceiveData.Length)    //有数据
            {
                length = comPort.Read(ReceiveData, 0, ReceiveData.Length);    //读取数据
            }
            return length;
        }
        /// <summary>
        /// 发送字符串接收字符串
        /// </summary>
        /// <param name="SendData"></param>
        /// <param name="ReceiveData"></param>
        /// <param name="Overtime"></param>
        /// <returns></returns>
        public int SendCommand(string SendData, ref string ReceiveData, int Overtime = 200)
        {
            byte[] databuffer = new byte[0];
            int length = 0;
            // Returns -1 only for a closed port; otherwise it returns the character count of the
            // decoded reply, which is 0 on timeout.
            if (!comPort.IsOpen) return -1;
            if (ReceiveEventFlag)
            {
                ReceiveEventFlag = false;
            }
            comPort.DiscardInBuffer(); //丢弃接收缓冲区资料
            comPort.Write(SendData);    //发送数据

            #region 等候接收返回数据
            int overTime = 0;
            int rcount = 0;
            // Chunks are appended to `databuffer` as they arrive, with an extra 10 ms wait per
            // chunk.
            while (overTime++ < Overtime)
            {
                //在一个时间段内获取数据，超时或者获取完毕，进行下一步
                if (comPort.BytesToRead > 0)
                {
                    Thread.Sleep(10);   //等待接收完整数据包
                    //读取接收数据
                    byte[] readbuffer = new byte[comPort.BytesToRead];
                    
                    rcount=comPort.Read(readbuffer, 0, readbuffer.Length);    //读取数据到字节数组中
                    //读取到的数>0
                    length = databuffer.Length;
                    //重新调整缓存数组大小
                    Array.Resize(ref databuffer, length + rcount);
                    //与readbuffer衔接
                    readbuffer.CopyTo(databuffer, length);
                    // A reply such as ":0700Z61\r\n" ends the loop when it arrives. Without the CR
                    // LF terminator, reading continues until `Overtime` passes and whatever
                    // arrived is returned.
                    if (databuffer.Length > 2)
                    {
                        //数据已经接收完毕退出接收
                        if ((databuffer[databuffer.Length - 2]==EndByte[0])
                            && (databuffer[databuffer.Length - 1]==EndByte[1]))
                        {
                            break;
                        }
                    }

                }
                Thread.Sleep(1);
            }
            #endregion
            // Decoding uses UTF-8; the protocol frames are ASCII, so the byte count and the
            // character count match.
            ReceiveData=Encoding.UTF8.GetString(databuffer);
            return ReceiveData.Length;
        }


        /// <summary>
        /// 参数连接. :0700H4f\r\n --- :1300H0000000000015c\r\n
        /// </summary>
        /// <returns></returns>
        public Boolean p_conn()
        {
            string str_receive = "";
             
            // Gives true only for an exact `r_Conn` reply, and false for a closed port, a timeout
            // or any other text.
            if (SendCommand(s_Conn, ref str_receive, 1000)==-1)
            {
                return false;
            }
            if (str_receive == r_Conn)
            {
                return true;
            }
            else
            {
                return false;

            }


        }
        /// <summary>
        /// 参数断开连接. :0700B49\r\n 
        /// </summary>
        public void p_disscon()
        { 
            // Only writes the command; no reply is read.
            WriteData(s_DisCon );

        }

        /// <summary>
        /// 开始测量 :0700W5e\r\n
        /// </summary>
        public void p_start()
        {
            WriteData(s_start);
        }

        /// <summary>
        /// Sends `s_file_1`, then up to four `s_file_2` requests, stopping at `r_file_end`. Each
        /// reply is filed into a slot by its sequence number and parsed to a list of values. Slots
        /// with no reply stay null.
        /// </summary>
        public List<double>[] p_file()
        {
            List<double>[] data = new List<double>[5];//超过5次连续发送同样数据，则返回Z
            //返回数据

            string[] sort_str = new string[5];
            string[] buff_str = new string[5];
            //发送索引命令读取回参
            SendCommand(s_file_1, ref buff_str[0], 1000);
            //:09 xx F0 D9 07 F0 D9 07 00 F6
            for (int i = 1; i < buff_str.Length; )
            {

                // If the reply to the index command was already the end marker, no value requests
                // are sent.
                if (buff_str[0] == r_file_end)     //判断文件结束指令 ----:0700Z61
                {
                    break;

                }
             
                // `i` runs from 1 to 4, so at most four value requests are sent; a timed-out
                // request leaves an empty string and `i` still advances.
                SendCommand(s_file_2, ref buff_str[i], 1000);
                //:09 xx 80 07 00 00 40 00 00 00 7A
                if (buff_str[i] == r_file_end)     //判断文件结束指令 ----:0700Z61
                {
                    break;
                }
                i++;

            }

            string xh;
            //排序
            for (int i = 0; i < buff_str.Length; i++)
            {
                // Null means the slot was never requested, and empty means the request timed out;
                // neither gives a slot.
                if (string.IsNullOrEmpty(buff_str[i]))
                {     
                    continue;
                }
                if (buff_str[i] == r_file_end)
                {
                    continue;
                }
                // Characters 3–4 are read as a decimal sequence number: ":09 02…" gives "02",
                // which goes to slot 1. "00" gives index -1 and throws, and non-decimal text such
                // as "0a" throws `FormatException`.
                xh = buff_str[i].Substring(3, 2);
                sort_str[Convert.ToInt32(xh) - 1] = buff_str[i];
            }

            //处理得到实际Char格式数据
            for (int i = 0; i < sort_str.Length; i++)
            {
                if (sort_str[i] != null )
                {
                    // This calls the string-parsing `p_start` overload, not the command sender.
                    data[i] = p_start(sort_str[i]);
                }
            }
            return data;

        }
        /// <summary>
        /// 测量成功，返回数据
        /// </summary>
        /// <returns></returns>
        public List<double> p_start(string str)
        {//测量成功 :0a 00 01 01 02 
            //对应          a0 00 01 01 02  
            if (str == null || str.Length == 0)
            {
                return null;
            }
            List<double> data = new List<double>();
            string str1, str3;
            int i;
            //数据格式：4字节：符号，实际需要4字节
            str3 = str.Substring(6, str.Length - 6 - 4);
            for (i = 0; i < str3.Length / 4; i++)
            {
                str1 = str3.Substring(i * 4, 4);
                data.Add(p_calc(str1));
            }
            return data;
        }
        private float p_calc(string num)
        {
            //数据处理:参数：整数4位：2个字（小端模式，由低位到高位传输，需要转换，低位在前)，单位为um ，需要*100
            //注："F0 D9 07 00"是从右边开始每次去除2位读数
            if (num.Length==0 || num.Length%4!=0) return 0;  //判断异常返回
            string str1 = strHtoL(num);   //转化数据格式


            // Non-hex characters throw here. Example: "F0D9" is reordered to "D9F0", which is
            // 55792, and dividing by 100 gives 557.92.
            int int32 = Convert.ToInt32(str1, 16);
            float history = (Convert.ToSingle(int32) / 100.0f);       //存入数据

            return history;

        }
        private string strHtoL(string str)
        {
            if (str.Length == 0 || str.Length % 2 != 0) return "";    //判断异常返回
            string str1 = "";
            // Walks from the second-last character down in steps of 2, appending each pair, so
            // "A1B2C3" becomes "C3B2A1"; odd-length input gives "".
            for (int i = (str.Length - 1) - 1; i >= 0; i= i - 2)     //获取数据
            {
                str1 = str1 + str.Substring(i, 2);
            }
            return str1;
        }

        /// <summary>
        ///comPort 事件参数
        /// </summary>
        public class DataReceivedEventArgs : EventArgs
        {
            public string DataReceived;
            public byte[] bDataReceived;


            /// <summary>
            /// Keeps both the raw bytes and a UTF-8 decoding of them; invalid sequences become
            /// replacement characters.
            /// </summary>
            public DataReceivedEventArgs(byte[] m_DataReceived)
            {
                this.bDataReceived = m_DataReceived;
                this.DataReceived = Encoding.UTF8.GetString(m_DataReceived);
            }

        }
        //---------------------------------------

        public class Com
        {
            /// <summary>
            /// `OpenPort(Com)` parses these string fields, with example values such as "9600",
            /// "None", "8" and "One".
            /// </summary>
            public string PortName;
            public string BaudRate;
            public string Parity;
            public string DataBits;
            public string StopBits;
            public Com()
            {
            }
        }
    }
}
