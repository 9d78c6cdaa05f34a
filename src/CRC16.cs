/*
 * Computes the Modbus CRC over every byte but the last two and writes it into those two in place,
 * so callers must leave room for them; the same array comes back.
 */
namespace FENDARIA
{
    /// <summary>
    /// Modbus CRC16 填充
    /// </summary>
    public static class CRC16
    {
        /// <summary>
        /// 在帧的最后两个字节填入 CRC（低字节在前），返回同一帧
        /// </summary>
        public static byte[] AddCRC(byte[] frame)
        {
            ushort crc = ModbusResponseParser.ComputeCRC(frame, frame.Length - 2);
            frame[frame.Length - 2] = (byte)(crc & 0xFF);
            frame[frame.Length - 1] = (byte)(crc >> 8);
            return frame;
        }
    }
}
