/*
 * Defines the command IDs of the acquisition class and one request and one response message class
 * per command. Each ID combines the class ID, method group 1 and a method number from the enum
 * below. Every message class carries a MsgHeader as its first field and names it with its
 * command's ID in the constructor, so a new instance already identifies its command. A request and
 * its response share one ID. Any payload fields follow the header at Order 1.
 */
using Kernel;
using System;

namespace Protocol_CSharp.ProtocolStruct
{
    public class AcquisitionProtocol
    {
        /// <summary>
        /// A const, so it can feed the static field initializers below.
        /// </summary>
        const Protocol_ClassID COMMANDCLASS = Protocol_ClassID.CAcquisition;

        /// <summary>
        /// These static IDs are initialized before any message constructor reads them, since the
        /// constructors access these static fields.
        /// </summary>
        public static uint CMDAcquisition_1_ReStartAcquisition = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Acquisition.ReStartAcquisition);
        public static uint CMDAcquisition_1_StartAcquisition = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Acquisition.StartAcquisition);
        public static uint CMDAcquisition_1_StopAcquisition = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Acquisition.StopAcquisition);
        public static uint CMDAcquisition_1_RecordAcquisition = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Acquisition.RecordAcquisition);

        /// <summary>
        /// Implicit numbering gives ReStartAcquisition 1, StopAcquisition 2, StartAcquisition 3,
        /// RecordAcquisition 4; the IDs take these values, not the order of the fields above.
        /// </summary>
        enum Method_1_Acquisition : int
        {
            ReStartAcquisition = 1,
            StopAcquisition,
            StartAcquisition,
            RecordAcquisition,
        };

        public class Acquisition_1_StartAcquisition_Requset
        {
            /// <summary>
            /// The field name Header matters: SorterCmdWrapper looks it up by that name to read
            /// CommandName and MessageID.
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public Acquisition_1_StartAcquisition_Requset()
            {
                Header.SetName(CMDAcquisition_1_StartAcquisition);
            }
        }

        /// <summary>
        /// The response reuses the request's ID, so the ID alone does not tell a request from a
        /// response.
        /// </summary>
        public class Acquisition_1_StartAcquisition_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public Acquisition_1_StartAcquisition_Response()
            {
                Header.SetName(CMDAcquisition_1_StartAcquisition);
            }
        }

        public class Acquisition_1_ReStartAcquisition_Requset
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public Acquisition_1_ReStartAcquisition_Requset()
            {
                Header.SetName(CMDAcquisition_1_ReStartAcquisition);
            }
        }

        public class Acquisition_1_ReStartAcquisition_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public Acquisition_1_ReStartAcquisition_Response()
            {
                Header.SetName(CMDAcquisition_1_ReStartAcquisition);
            }
        }

        public class Acquisition_1_StopAcquisition_Requset
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// A single-byte payload after the header; a new request sends 0 unless the caller sets
            /// it.
            /// </summary>
            [ProtocolField(Order = 1)]
            public Byte UnloadSample = new Byte();
            public Acquisition_1_StopAcquisition_Requset()
            {
                Header.SetName(CMDAcquisition_1_StopAcquisition);
            }
        }

        public class Acquisition_1_StopAcquisition_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            public Acquisition_1_StopAcquisition_Response()
            {
                Header.SetName(CMDAcquisition_1_StopAcquisition);
            }
        }

        public class Acquisition_1_RecordAcquisition_Requset
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// A four-byte int payload, 0 in a new request unless set.
            /// </summary>
            [ProtocolField(Order = 1)]
            public int CleanEvents = new int();
            public Acquisition_1_RecordAcquisition_Requset()
            {
                Header.SetName(CMDAcquisition_1_RecordAcquisition);
            }
        }

        public class Acquisition_1_RecordAcquisition_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// Like every constructor here, this writes the ID into the header name, so the command
            /// needs no further setup before it is sent.
            /// </summary>
            public Acquisition_1_RecordAcquisition_Response()
            {
                Header.SetName(CMDAcquisition_1_RecordAcquisition);
            }
        }
    }
}
