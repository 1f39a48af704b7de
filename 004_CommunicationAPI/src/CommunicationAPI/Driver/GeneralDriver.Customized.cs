/*
 * Plain data holders for diagnostics history, fluidics state, laser position and drop delay
 * results.
 */
#region NameSpaceReference
using System;
using System.Collections.Generic;
using Protocol_CSharp;
using Protocol_CSharp.ProtocolStruct;

using static Protocol_CSharp.ProtocolStruct.DiagnosticsProtocol;
using DataItem = Protocol_CSharp.ProtocolStruct.DiagnosticsProtocol.DataItem;
#endregion

namespace CommunicationAPI
{
    //历史数据
    public class HistoryData
    {
        public Dictionary<int, TimesAndValues> Datas;
        /// <summary>
        /// Groups history by FieldId; a repeated FieldId makes Dictionary.Add throw, and the value
        /// and time lists are the item's own lists, not copies.
        /// </summary>
        public HistoryData(List<Protocol_CSharp.ProtocolStruct.DiagnosticsProtocol.DataItem> historicalData)
        {
            Datas = new Dictionary<int, TimesAndValues>();
            foreach (var item in historicalData)
            {
                Datas.Add(item.FieldId, new TimesAndValues
                    {
                        Values = item.Value,
                        Times = item.Times
                    }
                );
            }
        }
    }

    /// <summary>
    /// Holds parallel lists, taken from one history item, with a value list and a time list.
    /// </summary>
    public class TimesAndValues
    {
        public List<float> Values { get; set; }
        public List<DateTime> Times { get; set; }
    }

    //流体信息类
    public class FluidicsInfo
    {
        /// <summary>
        /// Raw pump and valve state fields, stored as received with no conversion.
        /// </summary>
        public byte PumpState;

        public ushort ValveState;
    }
    public class LaserPosParameters
    {
        public bool Valid { get; set; }
        public float Position { get; set; }
    }

    /// <summary>
    /// Holds drop delay and raw drop delay values with a Valid flag.
    /// </summary>
    public class QueryDropDelayParameters
    {
        public bool Valid { get; set; }
        public float DropDelay { get; set; }
        public float RawDropDelay { get; set; }
    }

}
