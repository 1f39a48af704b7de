/*
 * Defines the request and response message shapes for the instrument-data command class, which has
 * three commands: start of data, data frame and end of data. Each command id is computed once,
 * when the type is initialized, from the class id, method number 1 and a sub-command byte. Every
 * constructor stamps its header with the matching id through SetName. Each request carries only a
 * header, while each response adds a payload whose fields are ranked by their ProtocolField Order
 * values. The data-frame response embeds an array of SortedEventSummary records.
 */
using System;

using UInt16 = System.UInt16;
using UInt32 = System.UInt32;
using UInt64 = System.UInt64;
using HANDLE = System.UIntPtr;
using INT = System.Int32;
using BOOL = System.Boolean;
using DWORD = System.UInt32;
using ULONG = System.UInt32;
using BYTE = System.Byte;
using WORD = System.UInt16;
using QWORD = System.UInt64;

namespace Protocol_CSharp.ProtocolStruct
{
    public class InstrumentDataProtocol
    {
        #region | Private Enums |

        /// <summary>
        /// Sub-command bytes that are combined into the command ids below, so renumbering one
        /// changes the id that every message of that kind carries.
        /// </summary>
        private enum Method_1_InstrumentData : byte
        {
            StartOfData = 1,
            DataFrame = 2,
            EndOfData = 3,
        }

        #endregion

        #region | Private Constants |

        /// <summary>
        /// Declared as a const so the static id initializers below can cast it to a byte.
        /// </summary>
        const Protocol_ClassID COMMANDCLASS = Protocol_ClassID.CInstrumentData;

        #endregion

        #region | Public Constants |

        /// <summary>
        /// Computed in static field initializers, so the ids exist before any constructor below
        /// reads them to stamp a header.
        /// </summary>
        public static uint CMDInstrumentData_1_StartOfData = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (byte)Method_1_InstrumentData.StartOfData);
        public static uint CMDInstrumentData_1_DataFrame = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (byte)Method_1_InstrumentData.DataFrame);
        public static uint CMDInstrumentData_1_EndOfData = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (byte)Method_1_InstrumentData.EndOfData);

        #endregion




    #region|Response Structure and constructor|
         
        /// <summary>
        /// Per-category sorting statistics, sent as elements of the data frame's Stream array; the
        /// constructor starts every counter and rate at zero.
        /// </summary>
        public class SortedEventSummary
        {
            [ProtocolField(Order = 0)]
            public UInt16 Index;     //* SortedEventSummary array index into which the following summary should be copied (0-based) (set to ENDOFDATA_SENTINEL if this is the end of current theoretically sorted list) */
            [ProtocolField(Order = 1)]
            public UInt32 SortCount; //* total number of events that were sorted out into this category */
            [ProtocolField(Order = 2)]
            public float SortRate;   //* percentage of same out of total sort attempts */
            [ProtocolField(Order = 3)]
            public UInt32 AbortCount;//* total number of events that were rejected after attempt to sort into this category */
            [ProtocolField(Order = 4)]
            public float AbortRate;  //* percentage of same out of total sort attempts */

            public SortedEventSummary()
            {
                Index = 0;
                SortCount = 0;
                 SortRate = 0;
                 AbortCount = 0;
                AbortRate = 0;
            }
        }

        /// <summary>
        /// Asks the instrument to begin a data run; the header is its only field.
        /// </summary>
        public class InstrumentData_1_StartOfData_Requset
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header;

            public InstrumentData_1_StartOfData_Requset()
            {
                Header = new MsgHeader();
                Header.SetName(CMDInstrumentData_1_StartOfData);
            }           
        }

        /// <summary>
        /// Answers the start request with the instrument's identity and a parameter count.
        /// </summary>
        public class InstrumentData_1_StartOfData_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header;
            /// <summary>
            /// The attribute names UInt32 as the length type for this string, and SerialNumber
            /// below does the same; the constructor sets both strings to "" so neither starts out
            /// null.
            /// </summary>
            [ProtocolField(Order = 1, EnumeratorLengthType = typeof(UInt32))]
            public string InstrumentType;
            [ProtocolField(Order = 2, EnumeratorLengthType = typeof(UInt32))]
            public string SerialNumber;
            [ProtocolField(Order = 3)]
            public UInt16 ParameterCount;

            public InstrumentData_1_StartOfData_Response()
            {
                Header = new MsgHeader();
                Header.SetName(CMDInstrumentData_1_StartOfData);
                InstrumentType = "";
                SerialNumber = "";

            }
        }

        /// <summary>
        /// Requests one data frame; like the other requests, it holds only a header.
        /// </summary>
        public class InstrumentData_1_DataFrame_Requset
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header;

            public InstrumentData_1_DataFrame_Requset()
            {
                Header = new MsgHeader();
                Header.SetName(CMDInstrumentData_1_DataFrame);
            }
        }
        
        /// <summary>
        /// Carries the running acquisition counters for one frame, followed by the per-category
        /// summaries.
        /// </summary>
        public class InstrumentData_1_DataFrame_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header;
             [ProtocolField(Order = 1)]
            public DWORD PackageHeader;/* 0x55555555 */
            [ProtocolField(Order = 2)]
            public DWORD PackageID; /* 1st is 0, each new one has sequential increasing values */
             [ProtocolField(Order = 3)]
            public DWORD Enable;  /* enables each field that is valid */
             [ProtocolField(Order = 4)]
            public DWORD ValidCount;/* valid events count, i.e. so far this run */
             [ProtocolField(Order = 5)]
            public DWORD DacqCount;/* validcount + abortcount */
             [ProtocolField(Order = 6)]
            public DWORD AbortCount;/* does not include DacqAbort's */
             [ProtocolField(Order = 7)]
            public float AcqRate;
             [ProtocolField(Order = 8)]
            public float AcqAbortScale;
             [ProtocolField(Order = 9)]
            public DWORD AcqTotal;/* Overall Accqurisition so far:  bezsel total acquired */
             [ProtocolField(Order =10)]
            public DWORD AcqDacqTotal;/* Overall Accqurisition so far:  dacq total */
             [ProtocolField(Order =11)]
            public DWORD AcqAbortTotal; /* Overall Accqurisition so far:  dacq aborted */
             [ProtocolField(Order =12)]
            public SortedEventSummary[] Stream; /* ended with ENDOFDATA_SENTINEL */

            public InstrumentData_1_DataFrame_Response()
            {
                Header = new MsgHeader();
                Header.SetName(CMDInstrumentData_1_DataFrame);
                PackageHeader = 0x55555555;
                PackageID = 0;  
                // A 32-bit mask set to 0xffff, which turns on only bits 0 to 15, so any enable bit
                // from 16 upward starts cleared.
                Enable = 0xffff;
                ValidCount = 0;
                DacqCount = 0; 
                AbortCount = 0;
                AcqRate = 0;
                AcqAbortScale = 0;
                AcqTotal = 0;   
                AcqDacqTotal = 0;
                AcqAbortTotal = 0;
                // This allocates five slots, but each slot holds null until a SortedEventSummary
                // is assigned, so callers must fill every slot before they read or send the frame.
                Stream = new SortedEventSummary[5];
            }
        }

        /// <summary>
        /// Requests the end of the data run and, like the other requests, carries only its header.
        /// </summary>
        public class InstrumentData_1_EndOfData_Requset
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header;

            public InstrumentData_1_EndOfData_Requset()
            {
                Header = new MsgHeader();
                Header.SetName(CMDInstrumentData_1_EndOfData);
            }
        }

        /// <summary>
        /// Closes a run with its total event count, its hard-abort and soft-abort counts, and a
        /// terminal code.
        /// </summary>
        public class InstrumentData_1_EndOfData_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header;

            [ProtocolField(Order = 1)]
            public DWORD TotalEventsCount;
            [ProtocolField(Order = 2)]
            public DWORD NumberOfHardAbortEvents;
            [ProtocolField(Order = 3)]
            public DWORD NumberOfSoftAbortEvents;
            [ProtocolField(Order = 4)]
            public DWORD TerminalCode;

            public InstrumentData_1_EndOfData_Response()
            {
                Header = new MsgHeader();
                Header.SetName(CMDInstrumentData_1_EndOfData);
                // Unlike the other counters, TotalEventsCount defaults to 0xee (238) rather than
                // zero, so a response built but never filled in reports 238 events.
                TotalEventsCount = 0xee;
                NumberOfHardAbortEvents = 0x0;
                NumberOfSoftAbortEvents = 0x0;
                TerminalCode = 0x0;
            }
        }

        #endregion 
    }
}
