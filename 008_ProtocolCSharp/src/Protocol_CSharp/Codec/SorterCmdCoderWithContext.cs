/*
 * Frames command bytes with a five-byte PackageHeader holding the length and a caller-supplied
 * context value, followed by the payload and a trailing XOR byte, and unframes them again. Frames
 * over 65535 bytes get a zero length field and a four-byte total length inserted after the first
 * five command bytes. Decode is fed growing input: RemainRecvCount reports the bytes still missing
 * through leftLen. Only a complete frame with a matching XOR byte is unpacked and has its context
 * returned through pkgContext.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Kernel;
using Kernel.Interface;
using Kernel.Interface.Protocol;

namespace Protocol_CSharp
{
    /// <summary>
    /// 可传递PkgContext的编解码器
    /// 整体数据：PkgLength,Context;Payload;XOR
    /// </summary>
    public class SorterCmdCoderWithContext : ICmdCoder
    {
        /// <summary>
        /// Created on the first call to Instance and reused by every later call.
        /// </summary>
        private static SorterCmdCoderWithContext _coderInstance;

        public static SorterCmdCoderWithContext Instance()
        {
            return _coderInstance ?? (_coderInstance = new SorterCmdCoderWithContext());
        }

        #region ICmdCoder

        /// <summary>
        /// Five bytes are needed before the header can be parsed. leftLen is negative when input is
        /// longer than its declared length, and the method then returns false.
        /// </summary>
        public bool Decode(List<byte> input, ref List<byte> output, ref int leftLen, out uint pkgContext)
        {
            pkgContext = 0;
            if (input.Count < 5)
            {
                leftLen = 5 - input.Count;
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

                byte[] bytes = input.Take(5).ToArray();
                PackageHeader recv = ProtocolUtility.ByteToStructure<PackageHeader>(bytes);
                // The context is read before the extended-length check, so it is set even when
                // that check later fails and the method returns false.
                pkgContext = recv.PkgContext.PkgContext;
            output = new List<byte>();
            if (recv.PkgLength.Len == 0)
            {
                var by = input.Skip(5).ToArray();
                var extendedHeader = ProtocolUtility.ByteToStructure<ExtendMsgHeader>(by);
                if (extendedHeader.Len != input.Count)
                {
                    return false;
                }
                // Ten bytes are dropped: the five-byte header, the four-byte total length and the
                // XOR byte. A 70010-byte frame yields the original 70000-byte command.
                var cmdLen = 10;
                var payloadLen = input.Count - cmdLen;
                output.AddRange(input.Skip(5).Take(5));
                output.AddRange(input.Skip(5 + 9).Take(payloadLen-5)); 
            }
            else
            {
                // The header and the XOR byte are stripped, so a 16-byte frame yields 10 bytes.
                var payloadLen = input.Count - 5 - 1; 
                output.AddRange(input.Skip(5).Take(payloadLen));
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
            // Five header bytes plus one XOR byte, so a 10-byte command gives pkgLen 16.
            int pkgLen = input.Count + 5 + 1;
            List<byte> dout = new List<byte>();
            if (pkgLen > 65535)
            {
                PackageHeader temp = new PackageHeader();
                temp.PkgLength.Len = 0;
                temp.PkgContext.PkgContext = pkgContext;
                dout.AddRange(temp.GetMsgBytes());
                dout.AddRange(input.Take(5));
                // The inserted four-byte length counts toward the total, so 70000 command bytes
                // give 70006 + 4 = 70010.
                pkgLen += 4;

                dout.AddRange(BitConverter.GetBytes(pkgLen));
                dout.AddRange(input.Skip(5));
            }
            else
            {
                ushort pkgLengthValue = Convert.ToUInt16(pkgLen);
                PackageHeader temp = new PackageHeader();
                temp.PkgLength.Len = pkgLengthValue;
                temp.PkgContext.PkgContext = pkgContext;

                dout.AddRange(temp.GetMsgBytes());
                dout.AddRange(input);
            }
            // A zero placeholder is appended so that CalcCRC, which skips the last byte, covers
            // the whole frame before it. The result then overwrites the placeholder.
            byte xorCRC = 0;
            dout.Add(xorCRC);

            byte crc = CalcCRC(dout);
            dout[dout.Count - 1] = crc;
            output = dout.ToArray();
            return true;
        }

        #endregion

        /// <summary>
        /// XOR of every byte except the last, used both to verify a received frame and to fill in
        /// the placeholder.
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
            // The first two header bytes hold the length field that Encode wrote through
            // PackageHeader.
            int totLen = BitConverter.ToUInt16(currentInput.ToArray(), 0);
            if (0 != totLen)
            {
                return totLen - currentInput.Count;
            }
            // A zero length means the total lives in the nine-byte extended header after the
            // five-byte header, so first ask for enough bytes to read it.
            if (currentInput.Count < 5 +9)
            {
                return 5 + 9 - currentInput.Count;
            }
            byte[] by = currentInput.Skip(5).Take(9).ToArray();
            ExtendMsgHeader recv = ProtocolUtility.ByteToStructure<ExtendMsgHeader>(by);
            uint exLen = recv.Len;
            // exLen is uint and Count is int, so the difference is computed as long before
            // Convert.ToInt32 narrows it.
            return Convert.ToInt32(exLen - currentInput.Count);
        }
    }
}
