/*
 * Describes one named register read for a device, with its timeout in milliseconds and the most
 * recent value and time.
 */
using System;

namespace FENDARIA
{
    public class DeviceCommand
    {
        public string Name { get; set; }
        public byte Register { get; set; }
        public int TimeoutMs { get; set; } = 1000;
        /// <summary>
        /// Both stay null until something records a reading.
        /// </summary>
        public object? LastValue { get; set; }
        public DateTime? LastTime { get; set; }

        public DeviceCommand(string name, byte register, int timeout = 1000)
        {
            Name = name;
            Register = register;
            TimeoutMs = timeout;
        }
    }
}
