/*
 * Frames command bytes for a byte stream as a two-byte length, the payload and a trailing XOR
 * byte, and unframes them again. Encode builds a frame from a command of at least five bytes. When
 * the frame would exceed 65535 bytes, the length field is written as zero and a four-byte total
 * length is inserted after the first five command bytes. Decode is called repeatedly as bytes
 * accumulate: RemainRecvCount reports through leftLen how many more bytes are needed, and only a
 * complete frame with a matching XOR byte is unpacked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Kernel;
using Kernel.Interface.Protocol;

namespace Protocol_CSharp
{
    /// <summary>
    /// 整体数据：PkgLength;Payload;XOR
    /// </summary>
    public class SorterCmdCoder : ICmdCoder
    {
        /// <summary>
        /// Created on the first call to Instance and reused by every later call.
        /// </summary>
        private static SorterCmdCoder _coderInstance;

        public static SorterCmdCoder Instance()
        {
            return _coderInstance ?? (_coderInstance = new SorterCmdCoder());
        }

        #region ICmdCoder

        /// <summary>
        /// Returns true only when input holds exactly one whole frame. Otherwise leftLen tells the
        /// caller how many bytes to add, and it is negative when input is longer than the declared
        /// length.
        /// </summary>
        public bool Decode(List<byte> input, ref List<byte> output, ref int leftLen, out uint pkgContext)
        {
            pkgContext = 0;
            if (input.Count < 2)
            {
                leftLen = 2 - input.Count;
                return false;
            }
            leftLen = RemainRecvCount(input);
            if (0 != leftLen)
            {
                return false;
            }
            if (CalcCRC(input) != input.Last())
            {
                return false;
            }

            // BitConverter reads the length in host byte order, the same order Encode wrote it in.
            ProtocolLen tlen = new ProtocolLen{Len = BitConverter.ToUInt16(input.ToArray(), 0)};
            output = new List<byte>();
            if (0 == tlen.Len)
            {
                byte[] by = input.Skip(2).ToArray();
                ExtendMsgHeader recv = ProtocolUtility.ByteToStructure<ExtendMsgHeader>(by);
                if (recv.Len != input.Count)
                {
                    return false;
                }
                // Seven bytes are dropped: the two-byte zero length, the four-byte total length
                // and the XOR byte. The five bytes before the total length are copied back, so a
                // 70007-byte frame yields 70000 bytes.
                var cmdLen = 7;
                var payloadLen = input.Count - cmdLen;
                output.AddRange(input.Skip(2).Take(5));
                output.AddRange(input.Skip(2 + 9).Take(payloadLen-5));
            }
            else
            {
                // The two length bytes and the XOR byte are stripped, so a 13-byte frame yields 10
                // bytes.
                var payloadLen = input.Count - 3;
                output.AddRange(input.Skip(2).Take(payloadLen));
            }
            return true;
        }

        public bool Encode(List<byte> input, uint pkgContext, out byte[] output, Direct dDir = Direct.REQUEST)
        {
            if (input.Count < 5)
            {
                output = null;
                return false;
            }

            // Two length bytes plus one XOR byte, so a 10-byte command gives pkgLen 13.
            int pkgLen = input.Count + 2 + 1;
            List<byte> dout = new List<byte>();
            if (pkgLen > 65535)
            {
                byte[] p1 = BitConverter.GetBytes(Convert.ToUInt16(0));
                dout.AddRange(p1);
                dout.AddRange(input.Take(5));
                // The inserted four-byte length counts toward the total, so 70000 command bytes
                // give 70003 + 4 = 70007.
                pkgLen += 4;
                dout.AddRange(BitConverter.GetBytes(pkgLen));
                dout.AddRange(input.Skip(5));
            }
            else
            {
                ushort s1 = Convert.ToUInt16(pkgLen);
                byte[] p1 = BitConverter.GetBytes(s1);
                dout.AddRange(p1);
                dout.AddRange(input);
            }
            // A zero placeholder is appended because CalcCRC skips the last byte. It is then
            // replaced by the XOR of everything before it.
            byte xorCRC = 0;
            dout.Add(xorCRC);

            byte crc = CalcCRC(dout);
            dout[dout.Count - 1] = crc;
            output = dout.ToArray();
            return true;
        }

        #endregion

        /// <summary>
        /// XORs every byte except the last, so the same routine checks a received frame and fills
        /// the placeholder in Encode.
        /// </summary>
        private byte CalcCRC(List<byte> input)
        {
            int length = input.Count - 1;
            byte by = 0;
            for (int i = 0; i < length; i++) //校验
            {
                by = (byte)(by ^ input[i]);
            }
            return by;
        }

        private int RemainRecvCount(List<byte> currentInput)
        {
            int totLen = BitConverter.ToUInt16(currentInput.ToArray(), 0);
            if (0 != totLen)
            {
                return totLen - currentInput.Count;
            }
            // With a zero length field, the real length sits in the nine-byte extended header, so
            // first ask for enough bytes to read that header.
            if (currentInput.Count < 2 + 9)
            {
                return 2 + 9 - currentInput.Count;
            }
            byte[] by = currentInput.Skip(2).Take(9).ToArray();
            ExtendMsgHeader recv = ProtocolUtility.ByteToStructure<ExtendMsgHeader>(by);
            uint exLen = recv.Len;
            return Convert.ToInt32(exLen - currentInput.Count);
        }
    }
}
