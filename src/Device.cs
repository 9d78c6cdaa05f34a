using System.Collections.Generic;

namespace FENDARIA
{
    /// <summary>
    /// One addressed device on the bus, with the commands it is polled with.
    /// </summary>
    public class Device
    {
        public byte Address { get; set; }
        public List<DeviceCommand> Commands { get; set; } = new List<DeviceCommand>();
        public bool isTimeOut { get; set; } = false; // 设备是否响应超时

        public Device(byte address)
        {
            Address = address;
            // Every device starts with one block read of register 0x01 (12 registers) and a 1000 ms
            // timeout.
            Commands.AddRange(new[]
            {
    new DeviceCommand("一次性读取", 0x01, 1000)
});
        }

       
    }
}
