/*
 * Defines the command identifiers and the request and response message layouts for the parameter
 * command class. That class covers gain, delay, threshold, delta lists, channel maps, the
 * particle-size lookup table, and temperature switching and reading. Each identifier is computed
 * once, during static initialization, by passing the class constant, a fixed 1 and a method number
 * from the private enum to ProtocolUtility.GetCommandId. Every request and response type puts a
 * MsgHeader at field order 0. Its constructor stamps that header with the matching identifier
 * through SetName, so a request and its response carry the same identifier.
 */
using System;
using System.Collections.Generic;

namespace Protocol_CSharp.ProtocolStruct
{
   /// <summary>
   /// Serves as a container only: the instance constructor does nothing, and the useful members are
   /// the static identifiers and the nested message classes.
   /// </summary>
   public class ParameterProtocol
    {
        //class
        private const Protocol_ClassID COMMANDCLASS = Protocol_ClassID.CParameter;

      public ParameterProtocol()
        {

        }


        /// <summary>
        /// These numeric values, not the member names, go into GetCommandId, so renumbering a
        /// member changes the identifier written into every header of that command. Values 11 to 13
        /// are not assigned here; SetTmpSwitch jumps to 14.
        /// </summary>
        private enum Method_1_Parameter:int
        {
            SetGain = 1                   //number 1

           ,GetGain=2

           ,SetDelay=3

           ,SetThreshold=4

           ,GetActualDelay=5

           ,SetGainList=6

           ,SetDelayList=7

           ,SetDeltaList=8

           ,SetChannelMap=9

           ,SetParticleSizeLUT=10

           ,SetTmpSwitch= 14

            ,GetTmpValue=15
        }

        //--------------------------------------
        public static uint CMDParameter_1_SetGain = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Parameter.SetGain);
        /// <summary>
        /// Every identifier is built from the same three inputs: the class constant, the fixed
        /// value 1 that shows up as _1_ in each name, and the enum member. For example, GetGain
        /// passes method 2. The field order differs from the enum order, which has no effect
        /// because each field names its own enum member.
        /// </summary>
        public static uint CMDParameter_1_GetGain = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Parameter.GetGain);
        public static uint CMDParameter_1_SetDelay = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Parameter.SetDelay);
        public static uint CMDParameter_1_SetThreshold = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Parameter.SetThreshold);        //-Major/minor threshold
        public static uint CMDParameter_1_GetActualDelay = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Parameter.GetActualDelay);

        public static uint CMDParameter_1_SetDeltaList = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Parameter.SetDeltaList);        //arg:ad,value
        public static uint CMDParameter_1_SetChannelMap = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Parameter.SetChannelMap);          //-Req:channelmap(index,adid,daid)
        public static uint CMDParameter_1_SetGainList = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Parameter.SetGainList);

        public static uint CMDParameter_1_SetDelayList = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Parameter.SetDelayList);

        /// <summary>
        /// The [64] note matches the LUT array that the request constructor allocates.
        /// </summary>
        public static uint CMDParameter_1_SetParticleSizeLUT = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Parameter.SetParticleSizeLUT);          //-Request: [64]

        /// <summary>
        /// 开关命令，用来关闭由上位机触发的温度采集和保存功能
        /// </summary>
        public static uint CMDParameter_1_SetTmpSwitch = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Parameter.SetTmpSwitch);          //< cmd, para:0:on/1:off
        /// <summary>
        /// 如果开启了温度采集，这个命令会返回实时温度值；
        /// 如果没有开启温度采集，则返回0
        /// </summary>
        public static uint CMDParameter_1_GetTmpValue = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Parameter.GetTmpValue);         //< cmd, ret:int

        /// <summary>
        /// Describes one channel map entry: channel, AD and DA identifiers, laid out in that order.
        /// It has no header because here it is used only as an element of the channel map request
        /// list.
        /// </summary>
        public class Channel_AD_DA
        {
            [ProtocolField(Order = 0)]
            public int ChannelID;
            [ProtocolField(Order = 1)]
            public int ADID;
            [ProtocolField(Order = 2)]
            public int DAID;
        }
      //--------------------------------------
        public class Parameter_1_SetParticleSizeLUT_Requset
        {
            /// <summary>
            /// The header holds order 0, ahead of every payload field, in this type and in each
            /// message type below.
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// Unlike the list and dictionary payloads, this array has no EnumeratorLengthType
            /// attribute. Its size is set by the constructor instead.
            /// </summary>
            [ProtocolField(Order = 1)]
            public  Int16[] LUT;

            public Parameter_1_SetParticleSizeLUT_Requset()
            {
                // Calling SetName in the constructor means a new instance always carries the
                // SetParticleSizeLUT identifier without the caller touching the header.
                this.Header.SetName(CMDParameter_1_SetParticleSizeLUT);
                // Allocates 64 zero-valued Int16 slots. Assigning an array of another length would
                // change the number of elements the message holds.
                this.LUT = new Int16[64];
            }
        }

        public class Parameter_1_SetParticleSizeLUT_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// The response holds nothing beyond its header.
            /// </summary>
            public Parameter_1_SetParticleSizeLUT_Response()
            {
                this.Header.SetName(CMDParameter_1_SetParticleSizeLUT);
            }
        }
        //--------------------------------------
        public class Parameter_1_SetDelayList_Requset
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// Declaring byte as the length type gives the entry count a one-byte type, whose range
            /// is 0 to 255.
            /// </summary>
            [ProtocolField(Order = 1, EnumeratorLengthType = typeof(byte))]
            public  Dictionary<int, int> DelayInfo;

            public Parameter_1_SetDelayList_Requset()
            {
                this.Header.SetName(CMDParameter_1_SetDelayList);
                // Starts empty, so a request sent without adding entries holds zero pairs.
                // Dictionary.Add throws on a repeated key, so each key appears at most once.
                this.DelayInfo = new Dictionary<int, int>();
            }
        }

        public class Parameter_1_SetDelayList_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public Parameter_1_SetDelayList_Response()
            {
                this.Header.SetName(CMDParameter_1_SetDelayList);
            }
        }
//--------------------------------------
        public class Parameter_1_SetGainList_Requset
    {
        [ProtocolField(Order = 0)]
        public MsgHeader Header = new MsgHeader();
        /// <summary>
        /// Uses the same byte length type and the same key/value shape as the delay list request.
        /// </summary>
        [ProtocolField(Order = 1, EnumeratorLengthType = typeof(byte))]
        public  Dictionary< int, int> GainListInfo;

        public Parameter_1_SetGainList_Requset()
        {
            this.Header.SetName(CMDParameter_1_SetGainList);
            // Starts empty, with the same repeated-key rule as the delay list.
            this.GainListInfo = new Dictionary<int, int>();
        }
    }

    public class Parameter_1_SetGainList_Response
    {
        [ProtocolField(Order = 0)]
        public MsgHeader Header = new MsgHeader();

        public Parameter_1_SetGainList_Response()
        {
            this.Header.SetName(CMDParameter_1_SetGainList);
        }
    }
    //--------------------------------------
public class Parameter_1_SetChannelMap_Requset
    {
        [ProtocolField(Order = 0)]
        public MsgHeader Header = new MsgHeader();
        /// <summary>
        /// The byte length type here applies to a list of Channel_AD_DA entries, each of which
        /// contributes three int fields in its own order.
        /// </summary>
        [ProtocolField(Order = 1, EnumeratorLengthType = typeof(byte))]
        public  List<Channel_AD_DA> ChannelInfo;

        public Parameter_1_SetChannelMap_Requset()
        {
            this.Header.SetName(CMDParameter_1_SetChannelMap);
            // Unlike the dictionary payloads, a List keeps insertion order and accepts repeated
            // channel IDs.
            this.ChannelInfo = new List<Channel_AD_DA>();
        }
    }

    public class Parameter_1_SetChannelMap_Response
    {
        [ProtocolField(Order = 0)]
        public MsgHeader Header = new MsgHeader();

        public Parameter_1_SetChannelMap_Response()
        {
            this.Header.SetName(CMDParameter_1_SetChannelMap);
        }
    }
    //--------------------------------------
public class Parameter_1_SetThreshold_Requset
    {
        [ProtocolField(Order = 0)]
        public MsgHeader Header = new MsgHeader();
        /// <summary>
        /// The seven fields are laid out as the major group (AD id, mode, threshold), then the
        /// minor group in the same pattern, then Logic. Order values 1 to 7 fix that sequence.
        /// </summary>
        [ProtocolField(Order = 1)]
        public  int MajorADId;
        [ProtocolField(Order = 2)]
        public  int MajorMode;
        [ProtocolField(Order = 3)]
        public  int MajorThreshold;
        [ProtocolField(Order = 4)]
        public  int MinorADId;
        [ProtocolField(Order = 5)]
        public  int MinorMode;
        [ProtocolField(Order = 6)]
        public  int MinorThreshold;
        [ProtocolField(Order = 7)]
        public  int Logic;

        public Parameter_1_SetThreshold_Requset()
        {
            // This request fills only the header. The seven threshold fields stay at 0 until the
            // caller assigns them.
            this.Header.SetName(CMDParameter_1_SetThreshold);
        }
    }

    public class Parameter_1_SetThreshold_Response
    {
        [ProtocolField(Order = 0)]
        public MsgHeader Header = new MsgHeader();

        public Parameter_1_SetThreshold_Response()
        {
            this.Header.SetName(CMDParameter_1_SetThreshold);
        }
    }
//--------------------------------------
public class Parameter_1_SetDeltaList_Requset
    {
        [ProtocolField(Order = 0)]
        public MsgHeader Header = new MsgHeader();
        /// <summary>
        /// Follows the same byte-length dictionary layout as the delay and gain lists.
        /// </summary>
        [ProtocolField(Order = 1, EnumeratorLengthType = typeof(byte))]
        public  Dictionary<int, int> DeltaInfo;

        public Parameter_1_SetDeltaList_Requset()
        {
            this.Header.SetName(CMDParameter_1_SetDeltaList);
            // Starts empty. A repeated key passed to Add throws rather than overwriting the entry.
            this.DeltaInfo = new Dictionary<int, int>();
        }
    }

    public class Parameter_1_SetDeltaList_Response
    {
        [ProtocolField(Order = 0)]
        public MsgHeader Header = new MsgHeader();

        public Parameter_1_SetDeltaList_Response()
        {
            this.Header.SetName(CMDParameter_1_SetDeltaList);
        }
    }
    //--------------------------------------
public class Parameter_1_GetActualDelay_Requset
    {
        /// <summary>
        /// The request has no payload: the header identifier alone makes up the query.
        /// </summary>
        [ProtocolField(Order = 0)]
        public MsgHeader Header = new MsgHeader();

        public Parameter_1_GetActualDelay_Requset()
        {
            this.Header.SetName(CMDParameter_1_GetActualDelay);
        }
    }

    public class Parameter_1_GetActualDelay_Response
    {
        [ProtocolField(Order = 0)]
        public MsgHeader Header = new MsgHeader();
        /// <summary>
        /// Mirrors the delay list request's payload shape, with the same byte length type.
        /// </summary>
        [ProtocolField(Order = 1, EnumeratorLengthType = typeof(byte))]
        public  Dictionary<int, int> DelayInfo;

        public Parameter_1_GetActualDelay_Response()
        {
            // Unlike the request types, this constructor does not create the dictionary. DelayInfo
            // stays null until something assigns it.
            this.Header.SetName(CMDParameter_1_GetActualDelay);
        }
    }
    //--------------------------------------
public class Parameter_1_GetGain_Requset
    {
        [ProtocolField(Order = 0)]
        public MsgHeader Header = new MsgHeader();
        /// <summary>
        /// Initialized to 0, so a request built without setting it carries DAID 0.
        /// </summary>
        [ProtocolField(Order = 1)]
        public  int DAID = 0;

        public Parameter_1_GetGain_Requset()
        {
            this.Header.SetName(CMDParameter_1_GetGain);
        }
    }

    public class Parameter_1_GetGain_Response
    {
        [ProtocolField(Order = 0)]
        public MsgHeader Header = new MsgHeader();
        /// <summary>
        /// Not initialized explicitly, so it reads 0 until assigned.
        /// </summary>
        [ProtocolField(Order = 1)]
        public  int Gain;

        public Parameter_1_GetGain_Response()
        {
            this.Header.SetName(CMDParameter_1_GetGain);
        }
    }
    //--------------------------------------
public class Parameter_1_SetGain_Requset
    {
        [ProtocolField(Order = 0)]
        public MsgHeader Header = new MsgHeader();
        /// <summary>
        /// DAID comes before Gain (orders 1 and 2). Both default to 0.
        /// </summary>
        [ProtocolField(Order = 1)]
        public  int DAID = 0;
        [ProtocolField(Order = 2)]
        public  int Gain = 0;

        public Parameter_1_SetGain_Requset()
        {
            this.Header.SetName(CMDParameter_1_SetGain);
        }
    }

    public class Parameter_1_SetGain_Response
    {
        [ProtocolField(Order = 0)]
        public MsgHeader Header = new MsgHeader();

        public Parameter_1_SetGain_Response()
        {
            this.Header.SetName(CMDParameter_1_SetGain);
        }
    }
    //--------------------------------------
public class Parameter_1_SetDelay_Requset
    {
        [ProtocolField(Order = 0)]
        public MsgHeader Header = new MsgHeader();
        /// <summary>
        /// ADID and Delay have no initializers and hold 0 until set. ADID is laid out before Delay.
        /// </summary>
        [ProtocolField(Order = 1)]
        public  int ADID;
        [ProtocolField(Order = 2)]
        public  int Delay;

        public Parameter_1_SetDelay_Requset()
        {
            this.Header.SetName(CMDParameter_1_SetDelay);
        }
    }

    public class Parameter_1_SetDelay_Response
    {
        [ProtocolField(Order = 0)]
        public MsgHeader Header = new MsgHeader();

        public Parameter_1_SetDelay_Response()
        {
            this.Header.SetName(CMDParameter_1_SetDelay);
        }
    }
    //--------------------------------------

    public class Parameter_1_SetTmpSwitch_Requset
    {
        [ProtocolField(Order = 0)]
        public MsgHeader Header = new MsgHeader();
        /// <summary>
        /// Declared uint, unlike the int fields of the other requests. It defaults to 0 when left
        /// unassigned.
        /// </summary>
        [ProtocolField(Order = 1)]
        public uint Switch;

        public Parameter_1_SetTmpSwitch_Requset()
        {
            this.Header.SetName(CMDParameter_1_SetTmpSwitch);
        }
    }

    public class Parameter_1_SetTmpSwitch_Response
    {
        [ProtocolField(Order = 0)]
        public MsgHeader Header = new MsgHeader();

        public Parameter_1_SetTmpSwitch_Response()
        {
            this.Header.SetName(CMDParameter_1_SetTmpSwitch);
        }
    }
    //--------------------------------------

    public class Parameter_1_GetTmpValue_Requset
    {
        [ProtocolField(Order = 0)]
        public MsgHeader Header = new MsgHeader();

        public Parameter_1_GetTmpValue_Requset()
        {
            // The request carries only the header, like the GetActualDelay query.
            this.Header.SetName(CMDParameter_1_GetTmpValue);
        }
    }

    public class Parameter_1_GetTmpValue_Response
    {
        [ProtocolField(Order = 0)]
        public MsgHeader Header = new MsgHeader();
        /// <summary>
        /// Declared uint, so the reading is held as an unsigned 32-bit value placed right after the
        /// header.
        /// </summary>
        [ProtocolField(Order = 1)]
        public uint Temperature;

        public Parameter_1_GetTmpValue_Response()
        {
            this.Header.SetName(CMDParameter_1_GetTmpValue);
        }
    }
    //--------------------------------------

}
}
