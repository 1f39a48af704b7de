/*
 * Defines the message pair for registering a client with the connection supervisor. The request
 * carries a 16-byte GUID and a byte string. The response returns an address and a port as byte
 * strings, plus two uint timeouts. Both constructors stamp their header with the same command id,
 * which is built once from the class id and the method value.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Protocol_CSharp.ProtocolStruct
{
    public class ConnectionSupervisorProtocol
    {
        const Protocol_ClassID COMMANDCLASS = Protocol_ClassID.CConnectionSupervisor;

        enum Method_1_ConnectionSupervisor
        {
            RegisterClient = 0x00,
        };

        /// <summary>
        /// Computed once, the first time the class is used. The request and response constructors
        /// both read it, so the pair shares one id.
        /// </summary>
        public static uint CMDConnectionSupervisor_1_RegisterClient = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (byte)Method_1_ConnectionSupervisor.RegisterClient);
        public class ConnectionSupervisor_1_RegisterClient_Request
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            [ProtocolField(Order = 1)] // Its type a raw byte array
            public byte[] GuidBytes;
            [ProtocolField(Order = 2, EnumeratorLengthType = typeof(uint))]
            public List<byte> StringValue = new List<byte>();
            public ConnectionSupervisor_1_RegisterClient_Request()
            {
                Header.SetName(CMDConnectionSupervisor_1_RegisterClient);
                // Marshal.SizeOf of a Guid is 16, so this starts as 16 zero bytes; a value from
                // Guid.ToByteArray() has exactly this length.
                GuidBytes = new byte[Marshal.SizeOf(Guid.Empty)];
            }
        }
        public class ConnectionSupervisor_1_RegisterClient_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            [ProtocolField(Order = 1, EnumeratorLengthType = typeof(uint))]
            public List<byte> IPString = new List<byte>();
            [ProtocolField(Order = 2, EnumeratorLengthType = typeof(uint))]
            public List<byte> PortString = new List<byte>();
            [ProtocolField(Order = 3)]
            public uint ExpertSyncTimeout;
            [ProtocolField(Order = 4)]
            public uint ExpertAsyncTimeout;

            public ConnectionSupervisor_1_RegisterClient_Response()
            {
                Header.SetName(CMDConnectionSupervisor_1_RegisterClient);
            }
        }
    }
}
