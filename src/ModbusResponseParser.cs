/*
 * Validates Modbus RTU replies and pulls out their payload, using the standard Modbus CRC-16.
 * TryParseResponse accepts only function 0x03 (read registers) and 0x06 (write single register)
 * replies. A short frame, a length mismatch, a CRC mismatch or any other function code gives
 * false.
 */
using System;

namespace FENDARIA
{
    internal class ModbusResponseParser
    {
        /// <summary>
        /// CRC16 计算：返回 2 字节校验码 (低字节在前)
        /// </summary>
        public static ushort ComputeCRC(byte[] data, int length)
        {
            // Start at 0xFFFF and xor in each byte. Then shift right eight times, xoring 0xA001
            // whenever the bit shifted out was 1. Only the first length bytes are used.
            ushort crc = 0xFFFF;

            for (int i = 0; i < length; i++)
            {
                crc ^= data[i];
                for (int j = 0; j < 8; j++)
                {
                    if ((crc & 0x0001) != 0)
                        crc = (ushort)((crc >> 1) ^ 0xA001);
                    else
                        crc >>= 1;
                }
            }
            return crc;
        }

        /// <summary>
        /// 尝试解析响应包，如果合法返回下位机地址，并输出数据。
        /// </summary>
        /// <param name="response">响应 byte[]</param>
        /// <param name="address">输出地址</param>
        /// <param name="data">输出数据</param>
        /// <returns>是否合法</returns>
        public static bool TryParseResponse(byte[] response, out byte address, out byte[] data)
        {
            // Defaults for every false return. After the length check, though, address already
            // holds the first byte.
            address = 0;
            data = null;

            // 最小包长：1字节地址 + 1字节功能码 + 1字节长度 + 2字节CRC = 5
            if (response.Length < 5)
                return false;

            address = response[0]; // 第一个字节是下位机地址

            if (response[1] == 0x03) // 功能码 0x03
            {
                byte dataByteCount = response[2];

                // Example: a byte count of 4 gives 1+1+1+4+2 = 9 bytes. A frame of any other
                // length, including one with extra trailing bytes, is rejected.
                int expectedLength = 1 + 1 + 1 + dataByteCount + 2; // 地址 + 功能码 + 字节数 + 数据 + CRC
                if (response.Length != expectedLength)
                    return false;

                // 校验 CRC
                ushort calculatedCRC = ComputeCRC(response, expectedLength - 2);
                // Rebuilt low byte first from the two trailing bytes, which is the order
                // ComputeCRC's result is sent in.
                ushort receivedCRC = (ushort)(response[expectedLength - 2] | (response[expectedLength - 1] << 8));

                if (calculatedCRC != receivedCRC)
                    return false;

                // CRC 校验通过，解析数据
                data = new byte[dataByteCount];
                Array.Copy(response, 3, data, 0, dataByteCount);

                return true;
            }
            else if (response[1] == 0x06)
            {
                // A write echo is eight bytes: address, function, two register bytes, two value
                // bytes and the CRC.
                if (response.Length < 8)
                    return false;

                // The CRC covers the first six bytes and is compared with the frame's last two
                // bytes.
                ushort calculatedCRC = ComputeCRC(response, 6);
                ushort receivedCRC = (ushort)(response[response.Length - 2] | (response[response.Length - 1] << 8));

                if (calculatedCRC != receivedCRC)
                    return false;

                // The payload is the value echoed in bytes 4 and 5, not the register address.
                data = new byte[] { response[4], response[5] };

                return true;
            }

            return false;
        }
    }
}
