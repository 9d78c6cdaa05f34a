using System;

namespace FENDARIA
{
    public class DeviceHistoryRecord
    {
        public DateTime Timestamp { get; set; }
        public int Address { get; set; }
        public double RValue { get; set; } = 0;
        public double IValue { get; set; } = 0;
        /// <summary>
        /// 电流单位：0-mA 1-A
        /// </summary>
        public int Unit { get; set; } = 0;

        /// <summary>
        /// The text shows only the timestamp, address and RValue; IValue and Unit are not included.
        /// </summary>
        public override string ToString()
        {
            return "DeviceHistoryRecord("
                + string.Format("Timestamp={0}, ", Timestamp)
                + string.Format("Address={0},", Address)
                + string.Format("RValue={0}, ", RValue)
                + ")";
        }
    }
}
