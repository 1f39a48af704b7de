using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Protocol_CSharp
{
    /// <summary>
    /// Protocol class byte, the high byte of every command ID (class, instance, method).
    /// The values given by literal command IDs in the protocol files are kept
    /// (Fluidics 5, Laser 6, Parameter 7, Acquisition 9, Camera 11, IntelliSort 12, SideStream 13, Exception 128);
    /// the others are free numbers, distinct from those.
    /// </summary>
    public enum Protocol_ClassID : byte
    {
        CInstrument = 1,
        CCytometerStatus = 2,
        CSort = 3,
        CConfiguration = 4,
        CFluidics = 5,
        CLaser = 6,
        CParameter = 7,
        CDiagnostics = 8,
        CAcquisition = 9,
        CInstrumentData = 10,
        CCamera = 11,
        CIntelliSort = 12,
        CSideStream = 13,
        CConnectionSupervisor = 14,
        CException = 128
    }

    /// <summary>
    /// Marks a field that goes on the wire. Fields are written in Order; strings, lists,
    /// dictionaries and variable arrays get a count prefix of the type EnumeratorLengthType.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class ProtocolFieldAttribute : Attribute
    {
        public int Order { get; set; }
        public Type EnumeratorLengthType { get; set; }
    }

    /// <summary>
    /// Command name: class, instance and method bytes; CmdID = Class &lt;&lt; 16 | Instance &lt;&lt; 8 | Method.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct CmdName
    {
        [ProtocolField(Order = 0)]
        public byte Class;
        [ProtocolField(Order = 1)]
        public byte Instance;
        [ProtocolField(Order = 2)]
        public byte Method;

        public uint CmdID
        {
            get { return ProtocolUtility.GetCommandId(Class, Instance, Method); }
            set
            {
                Class = (byte)(value >> 16);
                Instance = (byte)(value >> 8);
                Method = (byte)value;
            }
        }
    }

    /// <summary>
    /// Message header, the first 5 bytes of every message: Class, Instance, Method, MessageID.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class MsgHeader
    {
        [ProtocolField(Order = 0)]
        public CmdName Name;
        [ProtocolField(Order = 1)]
        public ushort MessageID;

        public void SetName(uint cmdId)
        {
            Name.CmdID = cmdId;
        }
    }

    /// <summary>
    /// Header of a frame too long for a 16-bit length: the message header, then the 32-bit frame length.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ExtendMsgHeader
    {
        public CmdName Name;
        public ushort MessageID;
        public uint Len;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ProtocolLen
    {
        public ushort Len;
    }

    /// <summary>
    /// 3-byte package context: the module ID and a sequence number; 0 marks a pushed message.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PackageContext
    {
        public byte ModuleID;
        public ushort SequenceNum;

        public uint PkgContext
        {
            get { return (uint)(ModuleID << 16 | SequenceNum); }
            set
            {
                ModuleID = (byte)(value >> 16);
                SequenceNum = (ushort)value;
            }
        }
    }

    /// <summary>
    /// Frame header of the TCP channel: 16-bit frame length, then the package context.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PackageHeader
    {
        public ProtocolLen PkgLength;
        public PackageContext PkgContext;

        public byte[] GetMsgBytes()
        {
            var bytes = new byte[Marshal.SizeOf(typeof(PackageHeader))];
            var handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            try
            {
                Marshal.StructureToPtr(this, handle.AddrOfPinnedObject(), false);
            }
            finally
            {
                handle.Free();
            }
            return bytes;
        }
    }

    public static class ProtocolUtility
    {
        public static uint GetCommandId(uint classId, uint instanceId, uint methodId)
        {
            return classId << 16 | instanceId << 8 | methodId;
        }

        public static T ByteToStructure<T>(byte[] bytes)
        {
            var size = Marshal.SizeOf(typeof(T));
            if (bytes.Length < size)
            {
                Array.Resize(ref bytes, size);
            }
            var handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            try
            {
                return (T)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(T));
            }
            finally
            {
                handle.Free();
            }
        }

        public static T ByteToStructure<T>(List<byte> bytes)
        {
            return ByteToStructure<T>(bytes.ToArray());
        }
    }
}
