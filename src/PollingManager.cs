/*
 * Runs a background loop that sends Modbus read requests to a list of devices over a serial link,
 * and can pause that loop to send one setting command and wait for its answer. The loop sends a
 * frame, waits for the receive callback to flag a reply from that device's address, then moves to
 * the next device. After the last device it advances every device to the next command and pads the
 * pass to at least one second. The loop, the callback and the setting path share the indices, the
 * reply flag and the pending setting task under one lock. SendSettingCommandAsync stops polling
 * and does not restart it.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace FENDARIA
{
    public class PollingManager
    {
        private readonly object _lock = new object();         // 线程锁对象

        /// <summary>
        /// Cleared by either stop method; the loop also ends when the port closes or the token is
        /// cancelled.
        /// </summary>
        private bool _running = false;                        // 是否处于轮询中
        /// <summary>
        /// Set by the receive callback for a reply from the device being polled, outside a setting
        /// exchange; cleared before each poll frame, so a late reply of an earlier device is not
        /// counted. Only the address byte is checked here, not the rest of the reply.
        /// </summary>
        private bool _lastResponseReceived = false;           // 上一次应答是否收到
        /// <summary>
        /// Kept across a stop and a start, so a restarted loop resumes at the same device and
        /// command. The device index is the inner counter and the command index the outer one.
        /// </summary>
        private int _deviceIndex = 0;                         // 当前设备索引
        private int _commandIndex = 0;                        // 当前命令索引

        private Task _pollingTask = null;                    // 当前轮询后台任务
        private CancellationTokenSource _cts = null;          // 控制轮询线程的取消令牌
        private SerialManager _serial;                        // 串口通信对象
        private List<Device> _devices;                        // 设备列表

        public event Action<int> putCurrentDeviceAddress;     // 更新设备高亮状态
        /// <summary>
        /// Completed by the receive callback when a matching setting reply arrives; a reply that
        /// matches nothing leaves it pending.
        /// </summary>
        private TaskCompletionSource<bool> _settingResponseTcs;
        private byte[] sendTypeBytes;

        /// <summary>
        /// While true, the loop idles in 50 ms steps and the callback treats every reply as a
        /// setting reply.
        /// </summary>
        private bool _isSetting = false;// 是否在设置状态

        /// <summary>
        /// Millisecond Unix times of the start and end of one pass over all devices; MoveNextAsync
        /// uses them to stretch each pass to one second.
        /// </summary>
        private long start = 0;
        private long end = 0;


        /// <summary>
        /// 获取 当前正在轮询的设备 索引
        /// </summary>
        public int CurrentDeviceIndex => _deviceIndex;

        /// <summary>
        /// 获取 当前正在轮询的设备 指令索引
        /// </summary>
        public int CurrentCommandIndex => _commandIndex;

        /// <summary>
        /// 获取 轮询功能是否启动
        /// </summary>
        public bool IsRunning => _running;

        public PollingManager(SerialManager serial, List<Device> devices)
        {
            _serial = serial;
            _devices = devices;
            _serial.DataReceived += OnSerialDataReceived;
        }

        /// <summary>
        /// 启动轮询
        /// </summary>
        public void StartPolling()
        {
            lock (_lock)
            {
                // 如果已在轮询状态或已有任务未完成，则跳过
                if (_running || (_pollingTask != null && !_pollingTask.IsCompleted))
                {
                    Console.WriteLine("轮询未启动：已有任务在运行");
                    return;
                }
                Console.WriteLine("轮询真正启动");

                _running = true;
                // Cleared so that a reply flagged before this start is not counted for the first
                // frame.
                _lastResponseReceived = false;
                _cts = new CancellationTokenSource();

                // 启动轮询 Task
                _pollingTask = Task.Run(async () =>
                {
                    try
                    {
                        while (_running && _serial.IsOpen && !_cts.IsCancellationRequested)
                        {
                            // 如果正在执行设置/读取操作，暂停轮询
                            if (_isSetting)
                            {
                                await Task.Delay(50);
                                continue;
                            }

                            // 更新当前轮询时间戳
                            if (_deviceIndex == 0)
                                start = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

                            Device device = _devices[_deviceIndex];
                            // The command index is shared by all devices and wraps on device 0's
                            // command count, so each device needs at least that many commands.
                            DeviceCommand command = device.Commands[_commandIndex];
                            byte[] frame = BuildCommandFrame(device.Address, command.Register);
                            Console.WriteLine("轮询发送内容：" + BitConverter.ToString(frame).Replace("-", " ") + "，发送时间：" + $"{DateTime.Now:HH: mm: ss.fff}");

                            bool sendResult = true;

                            try
                            {
                                lock (_lock) _lastResponseReceived = false; // 丢弃上一设备迟到的应答
                                _serial.Port.Write(frame, 0, frame.Length);
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine("轮询发送异常：" + ex?.ToString());
                                sendResult = false;
                            }

                            if (sendResult)
                            {
                                // A missed reply only marks the device as timed out; the loop
                                // still moves on to the next device.
                                bool received = await WaitForResponseAsync(command.TimeoutMs);
                                if (!received)
                                {
                                    device.isTimeOut = true;
                                }
                                else
                                {
                                    device.isTimeOut = false;
                                    command.LastTime = DateTime.Now;

                                    // 等一秒（确保下位机完成响应）
                                    await Task.Delay(1000);
                                }
                            }

                            // 更新 UI 状态
                            putCurrentDeviceAddress?.Invoke(device.Address);

                            // 进入下一条指令或下一设备
                            await MoveNextAsync();
                        }
                    }
                    catch (Exception ex)
                    {
                        // 捕获异常避免后台线程崩溃
                        Console.WriteLine("轮询线程异常：" + ex?.ToString());
                    }

                }, _cts.Token);
            }
        }

        /// <summary>
        /// 停止轮询：取消任务并等待任务退出（兼容调用）
        /// </summary>
        public void StopPolling()
        {
            // Unlike StopPollingAsync, this blocks the caller until the task ends, which can
            // include a delay of up to a second that is already running.
            Task oldTask = null;
            lock (_lock)
            {
                if (!_running && _pollingTask == null)
                    return;

                _running = false;
                _cts?.Cancel();
                oldTask = _pollingTask;
            }

            // 等待后台任务退出
            if (oldTask != null && !oldTask.IsCompleted)
            {
                try
                {
                    oldTask.Wait(); // UI 需要等待关闭
                }
                catch (Exception ex)
                {
                    Console.WriteLine("原关闭轮询方法-等待就任务退出时异常" + ex?.ToString());
                }
            }

            // Cleared after the wait so that StartPolling's check for an unfinished task allows a
            // new start.
            lock (_lock)
            {
                _pollingTask = null;
                _cts = null;
            }

            Console.WriteLine("原停止轮询方法 -轮询已完全停止");
        }
        /// <summary>
        /// 安全异步停止轮询
        /// </summary>
        public async Task StopPollingAsync()
        {
            // Same steps as StopPolling, but the task is awaited outside the lock, so the loop and
            // the receive callback can still take the lock while the task winds down.
            Task oldTask = null;

            lock (_lock)
            {
                if (!_running && _pollingTask == null)
                    return;

                _running = false;
                _cts?.Cancel();
                oldTask = _pollingTask;
            }

            // 在锁外等待任务结束
            try
            {
                if (oldTask != null)
                    await oldTask;
            }
            catch (Exception ex)
            {
                Console.WriteLine("等待就任务退出时异常" + ex?.ToString());
            }

            lock (_lock)
            {
                _pollingTask = null;
                _cts = null;
            }

            Console.WriteLine("轮询已完全停止");
        }


        // 移动到下一个轮询状态
        private async Task MoveNextAsync()
        {
            // Example with three devices: command 0 goes to devices 0, 1 and 2, then the index
            // wraps to device 0 and the command index moves to 1.
            _deviceIndex++;
            if (_deviceIndex >= _devices.Count)
            {
                _deviceIndex = 0;
                _commandIndex++;

                // 设备轮询结束时间戳
                end = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
                // If a pass took 350 ms, this waits another 650 ms, so passes start at least 1000
                // ms apart; a pass of 1000 ms or more adds no wait.
                long duration = end - start;
                int deviceInterval = 1000; // 轮询结束间隔
                // 等待
                if (duration < deviceInterval)
                {
                    await Task.Delay((int)(deviceInterval - duration));
                }
                // Wraps on device 0's command count, after the pass delay has run.
                if (_commandIndex >= _devices[0].Commands.Count)
                {
                    _commandIndex = 0;
                }
            }
        }

        // 串口接收到数据的回调
        public void OnSerialDataReceived(byte[] response)
        {
            // Runs on the serial port's receive thread; the lock keeps it from racing the loop,
            // which clears the reply flag before each frame.
            lock (_lock)
            {
                // 设置命令的应答优先处理
                if (_isSetting && _settingResponseTcs != null && !_settingResponseTcs.Task.IsCompleted)
                {
                    string hex = BitConverter.ToString(response).Replace("-", " ");
                    Console.WriteLine("接收设置指令应答：" + hex);

                    if (ModbusResponseParser.TryParseResponse(response, out byte addr, out byte[] data))
                    {
                        // A write echo is a success when the function, device address and register
                        // low byte all match the three saved bytes.
                        if (response[1] == 0x06 && //写单个寄存器应答
                            response[1] == sendTypeBytes[1] && //写单个寄存器应答
                            response[0] == sendTypeBytes[0] && //下位机地址
                            response[3] == sendTypeBytes[2]) //地址
                        {
                            _settingResponseTcs.SetResult(true); // 设置成功
                        }
                        else if (response[1] == 0x03 && //读寄存器
                                 response[1] == sendTypeBytes[1] && //写单个寄存器应答
                                 response[0] == sendTypeBytes[0]) //下位机地址
                        {
                            // A read reply decides only for registers 0x0A and 0x0B: value 0x0001
                            // means success, 0x0000 failure, and any other value leaves the task
                            // pending until timeout.
                            if (sendTypeBytes[2] == 0x0A || sendTypeBytes[2] == 0x0B)
                            {
                                if (data[0] == 0x00 && data[1] == 0x01)
                                    _settingResponseTcs.SetResult(true); // 设置成功
                                else if (data[0] == 0x00 && data[1] == 0x00)
                                    _settingResponseTcs.SetResult(false); // 设置失败
                            }
                        }
                    }
                }
                else if (_deviceIndex < _devices.Count && response[0] == _devices[_deviceIndex].Address)
                {
                    // 正常轮询的应答：只认当前轮询设备地址的应答
                    _lastResponseReceived = true;
                }
            }
        }

        // 等待轮询指令的应答（最长 timeoutMs）
        private async Task<bool> WaitForResponseAsync(int timeoutMs)
        {
            // Checks the flag every 20 ms, so a reply is noticed up to 20 ms late; a 500 ms
            // timeout allows at most 25 checks. A found flag is consumed, and clearing _running
            // ends the wait early with false.
            int waited = 0;
            while (waited < timeoutMs && _running)
            {
                lock (_lock)
                {
                    if (_lastResponseReceived)
                    {
                        _lastResponseReceived = false;
                        return true;
                    }
                }
                await Task.Delay(20); // 非阻塞延时
                waited += 20;
            }
            return false;
        }

        //构建轮询命令帧
        private byte[] BuildCommandFrame(byte addr, byte register)
        {
            // 构造轮询的 Modbus 请求帧（8字节）
            byte[] frame = new byte[8];
            frame[0] = addr;        // 设备地址
            frame[1] = 0x03;        // 功能码03 读
            frame[2] = 0x00;        // 寄存器地址高字节
            frame[3] = register;        // 寄存器地址低字节
            frame[4] = 0x00;        // 寄存器个数高字节
            // Register count depends on the register: 12 for the block read at 0x01, 8 for 0x0F,
            // otherwise 1.
            if (register == 0x01)
            {
                frame[5] = 12;
            }
            else if (register == 0x0F)
            {
                frame[5] = 8;
            }
            else
            {
                frame[5] = 1;       // 寄存器个数低字节 1
            }
            AddCRC(frame);

            return frame;
        }

        /// <summary>
        /// The same CRC as ModbusResponseParser.ComputeCRC, taken over all but the last two bytes,
        /// which it overwrites low byte first.
        /// </summary>
        private void AddCRC(byte[] data)
        {
            ushort crc = 0xFFFF;
            for (int i = 0; i < data.Length - 2; i++) // CRC填充在最后2位 对CRC部分进行占位
            {
                crc ^= data[i];
                for (int j = 0; j < 8; j++)
                    crc = (ushort)((crc & 0x0001) != 0 ? (crc >> 1) ^ 0xA001 : crc >> 1);
            }
            data[data.Length - 2] = (byte)(crc & 0xFF);
            data[data.Length - 1] = (byte)((crc >> 8) & 0xFF);
        }

        /// <summary>
        /// 用于给设备发送写入命令
        /// </summary>
        /// <param name="addr"></param>
        /// <param name="register"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public bool SendData(byte addr, byte register, byte[] data, byte type = 0x06)
        {
            // Device address 0 is rejected, and the data must be exactly two bytes.
            if (addr < 0x01 || addr > 0xFF) return false;//设备地址范围1-255
            if (data.Length != 2) return false;
            // Sends only while polling is stopped and neither waits for nor checks a reply; true
            // means only that the bytes were written to the port.
            if (!_running)
            {
                byte[] sendData = new byte[8];
                sendData[0] = addr;        // 设备地址
                sendData[1] = type;        // 功能码 写
                sendData[2] = 0x00;        // 寄存器地址高字节
                sendData[3] = register;        // 寄存器地址低字节
                sendData[4] = data[0];        // 数据高位
                sendData[5] = data[1];        // 数据低位
                AddCRC(sendData);

                try
                {
                    _serial.Port.Write(sendData, 0, sendData.Length);
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

        }


        /// <summary>
        /// 发送设置指令 请求数据（异步等待返回成功或失败）
        /// </summary>
        /// <param name="addr">设备地址</param>
        /// <param name="register">寄存器地址</param>
        /// <param name="data">写入值（2字节）</param>
        /// <param name="type">操作类型 默认0x06</param>
        /// <param name="timeoutMs">读取超时时间（毫秒）</param>
        /// <returns>是否成功读取响应数据</returns>
        public async Task<bool> SendSettingCommandAsync(byte addr, byte register, byte[] data, byte type = 0x06, int timeoutMs = 1000)
        {
            bool result = false;

            lock (_lock)
            {
                // Refuses a second setting command while one is pending, and any command while the
                // port is closed.
                if (_isSetting || !_serial.IsOpen)
                    return false;

                _isSetting = true;
            }

            // Polling is stopped before sending so that no poll frame or reply mixes with the
            // setting exchange; it stays stopped afterwards.
            await StopPollingAsync();

            // Holds address, function and register; the receive callback compares the reply
            // against these three bytes. Set before the TCS, so the callback never sees a pending
            // TCS with the bytes of another command.
            sendTypeBytes = new byte[] { addr, type, register };

            _settingResponseTcs = new TaskCompletionSource<bool>();


            byte[] sendData = new byte[8];
            sendData[0] = addr;
            sendData[1] = type;
            sendData[2] = 0x00;
            sendData[3] = register;
            // data must hold at least two bytes; unlike in SendData, its length is not checked
            // here.
            sendData[4] = data[0];
            sendData[5] = data[1];
            AddCRC(sendData);

            try
            {
                _serial.Port.Write(sendData, 0, sendData.Length);

                // 等待设备响应或超时
                var completed = await Task.WhenAny(_settingResponseTcs.Task, Task.Delay(timeoutMs));

                // Result is read only when the response task finished first, so reading it does
                // not block.
                result = (completed == _settingResponseTcs.Task) && _settingResponseTcs.Task.Result;
            }
            catch (Exception ex)
            {
                Console.WriteLine("发送失败：" + ex.Message);
            }
            finally
            {
                lock (_lock)
                {
                    _isSetting = false;
                }
            }

            return result;
        }
    }
}
