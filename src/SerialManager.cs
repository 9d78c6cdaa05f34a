/*
 * Wraps one SerialPort and republishes each chunk of received bytes as a byte-array event, along
 * with an open or closed status event. Open replaces any current connection, and under Mono a
 * background thread feeds the same receive handler.
 */
using System;
using System.IO.Ports;
using System.Threading;

namespace FENDARIA
{
    public class SerialManager
    {
        public SerialPort Port { get; private set; }
        public event Action<byte[]> DataReceived;

        public SerialManager()
        {
            Port = new SerialPort();
            Port.DataReceived += OnDataReceived;
        }

        private void OnDataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            // Each call hands over whatever is buffered, so one Modbus frame can arrive split
            // across several calls or merged with the next.
            int bytesToRead = Port.BytesToRead;
            if (bytesToRead < 1) return;

            byte[] buffer = new byte[bytesToRead];
            int read = Port.Read(buffer, 0, bytesToRead);
            if (read < bytesToRead) Array.Resize(ref buffer, read); // 只交出实际读到的字节

            DataReceived?.Invoke(buffer);
        }


        public event Action<bool> PortStatusChanged; // true=Connected

        public void Open(string portName, int baudRate)
        {
            // Closing first lets Open switch port or baud rate; no status event is raised for that
            // close.
            if (Port.IsOpen) Port.Close();

            Port.PortName = portName;
            Port.BaudRate = baudRate;
            Port.Open();

            // Mono 的 SerialPort 不触发 DataReceived：后台线程轮询接收缓冲，经 OnDataReceived 交出数据，串口关闭即结束
            if (Type.GetType("Mono.Runtime") != null)
            {
                new Thread(() =>
                {
                    try
                    {
                        while (Port.IsOpen)
                        {
                            if (Port.BytesToRead > 0) OnDataReceived(Port, null);
                            else Thread.Sleep(10);
                        }
                    }
                    catch (Exception) { } // 读取中串口被关闭，线程结束
                }) { IsBackground = true }.Start();
            }

            PortStatusChanged?.Invoke(true); // 串口开始状态是开启状态
        }

        public void Close()
        {
            if (Port.IsOpen)
            {
                Port.Close();
                // Raised only when the port was actually open.
                PortStatusChanged?.Invoke(false); // 串口开始状态是关闭状态
            }
        }

        public bool IsOpen => Port.IsOpen;
    }
}
