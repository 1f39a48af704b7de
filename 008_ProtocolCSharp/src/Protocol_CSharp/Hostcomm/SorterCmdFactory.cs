/*
 * Turns command identifiers or received byte buffers into sorter command wrappers. One shared
 * factory, built on first use, fills its request and response tables once. Lookup by name picks
 * the table by direction and falls back to a custom command built from the identifier's bytes. The
 * buffer overloads read the identifier from the message header, resolve a wrapper by name, then
 * deserialize the buffer into it.
 */
using Kernel;
using Kernel.Interface.Protocol;
using System;
using System.Collections.Generic;

namespace Protocol_CSharp
{
    public partial class SorterCmdFactory : ICmdFactory
    {
        private static SorterCmdFactory _sorterCmdFactory;
        protected readonly Dictionary<uint, IProtocol> _requestCmdMap = null;
        protected readonly Dictionary<uint, IProtocol> _responseCmdMap = null;

        /// <summary>
        /// Each table is created before its Create method runs to fill it; the constructor is
        /// protected, leaving Instance as the public way to get a factory.
        /// </summary>
        protected SorterCmdFactory()
        {
            this._requestCmdMap = new Dictionary<uint, IProtocol>();
            this.CreateRequestCmdMap();
            this._responseCmdMap = new Dictionary<uint, IProtocol>();
            this.CreateResponseCmdMap();
        }

        public ICmdWrapper BuildCmdWrapper(uint name, Direct dDir = Direct.REQUEST)
        {
            ICmdWrapper cmdWrapper = null;
            IProtocol protocol = null;

            if (dDir == Direct.REQUEST)
            {
                if (this._requestCmdMap.ContainsKey(name))
                {
                    protocol = this._requestCmdMap[name];
                }
            }
            else
            {
                if (this._responseCmdMap.ContainsKey(name))
                {
                    protocol = this._responseCmdMap[name];
                }
            }

            if (protocol != null)
            {
                cmdWrapper = protocol.GetCmdWrapper();
            }
            else
            {
                // 故意构造自定义命令名
                List<byte> buffer = new List<byte>();
                // The low three bytes of the identifier go in most significant first, then two
                // zero bytes; e.g. 0x00A1B2C3 gives A1 B2 C3 00 00, and any top byte is dropped.
                uint customName = name;
                buffer.Insert(0, (byte)(customName & 0xff));
                customName = customName >> 8;
                buffer.Insert(0, (byte)(customName & 0xff));
                customName = customName >> 8;
                buffer.Insert(0, (byte)(customName & 0xff));
                buffer.Add(0);
                buffer.Add(0);
                cmdWrapper = this.BuildCustomCmdWrapper(buffer);
            }
            return cmdWrapper;
        }

        private ICmdWrapper BuildCustomCmdWrapper(List<byte> buffer)
        {
            ICmdWrapper cmdWrapper = new SorterCustomCmd(buffer);
            return cmdWrapper;
        }

        public ICmdWrapper BuildCmdWrapper(List<byte> buffer, Direct dDir = Direct.RESPONSE)
        {
            MsgHeader header = ProtocolUtility.ByteToStructure<MsgHeader>(buffer);
            uint name = header.Name.CmdID;
            ICmdWrapper cmdWrapper = this.BuildCmdWrapper(name, dDir);
            if (cmdWrapper != null)
            {
                // If deserialization fails, the wrapper is cleared and null is returned, so
                // callers never get a half-filled command.
                if (!cmdWrapper.Deserialization(buffer))
                {
                    cmdWrapper.Clear();
                    cmdWrapper = null;
                }
            }
            return cmdWrapper;
        }

        // 针对异常消息的名称修改问题
        public ICmdWrapper BuildCmdWrapper(List<byte> buffer, uint name, Direct dDir = Direct.RESPONSE)
        {
            MsgHeader header = ProtocolUtility.ByteToStructure<MsgHeader>(buffer);
            uint cmdId = header.Name.CmdID;
            // Exception replies carry a generic identifier, so the caller's expected name picks
            // the wrapper instead; any other identifier is used as read.
            if (cmdId == Protocol_CSharp.ProtocolStruct.ExceptionCommand.CMDException_1_OK ||
                cmdId == Protocol_CSharp.ProtocolStruct.ExceptionCommand.CMDException_2_OK)
            {
                cmdId = name;
            }
            ICmdWrapper cmdWrapper = this.BuildCmdWrapper(cmdId, dDir);
            if (cmdWrapper != null)
            {
                if (!cmdWrapper.Deserialization(buffer))
                {
                    cmdWrapper.Clear();
                    cmdWrapper = null;
                }
            }
            return cmdWrapper;

        }

        public uint GetCmdName(List<Byte> buffer)
        {
            MsgHeader header = ProtocolUtility.ByteToStructure<MsgHeader>(buffer);
            uint name = header.Name.CmdID;
            return name;
        }
        public byte GetKey(uint cmdName)
        {
            // Takes bits 16 to 23; e.g. 0x00A1B2C3 gives 0xA1, the same byte that leads a custom
            // command buffer.
            return (byte)((cmdName >> 16) & 0xff);
        }

        public static SorterCmdFactory Instance()
        {
            // The unlocked test skips locking once the factory exists; the null-coalescing
            // assignment inside the lock stops two threads that both passed that test from
            // building two factories.
            if (_sorterCmdFactory == null)
            {
                lock (lockObject)
                {
                    _sorterCmdFactory = _sorterCmdFactory ?? new SorterCmdFactory();
                }
            }
            return _sorterCmdFactory;
        }
    }
}
