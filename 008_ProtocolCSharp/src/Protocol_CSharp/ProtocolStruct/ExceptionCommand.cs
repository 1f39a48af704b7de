/*
 * Builds the reply messages of the exception command class, one nested message type per exception.
 * Each type pairs a message header with a command id computed from the class id, a method number
 * (1 or 2) and an exception code. Each constructor writes that id into the header through SetName,
 * so a new instance is ready to serialize. Fields marked ProtocolField are laid out by their Order
 * value. Only the two InternalError messages carry anything after the header: a list of error
 * codes.
 */
using Protocol_CSharp.ProtocolStruct.ErrorCode;
using System.Collections.Generic;

namespace Protocol_CSharp.ProtocolStruct
{
    public class ExceptionCommand
    {
        /// <summary>
        /// Every command id in this class passes this class id as the first argument of
        /// GetCommandId, so changing it shifts all of the ids together.
        /// </summary>
        const Protocol_ClassID COMMANDCLASS = Protocol_ClassID.CException;

        /// <summary>
        /// Exception codes for method 1. Each numeric value becomes the third argument of
        /// GetCommandId and so becomes part of a command id. Renumbering a member changes the id
        /// that its message carries.
        /// </summary>
        enum Method_1_Exception
        {
            Ok = 0,
            CytometerDown = 1,
            InternalError = 2,
            InvalidClass = 3,
            InvalidInstance = 4,
            InvalidMethod = 5,
            InvalidParameters = 6,
            InvalidCRC = 7
        }

        /// <summary>
        /// Static field initializers run before any nested constructor can read these ids. This one
        /// combines method 1 with code 0, the same value as Ok.
        /// </summary>
        public static uint CMDException_1_OK = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, 0);

        public class Exception_1_OK
        {
            /// <summary>
            /// Order 0 places the header first in the serialized layout, and every message type in
            /// this class follows that layout.
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header;

            public Exception_1_OK()
            {
                Header = new MsgHeader();
                Header.SetName(CMDException_1_OK);
            }
        }

        /// <summary>
        /// Method 2 uses the same code numbering, but its codes are written as literals rather than
        /// taken from the enum.
        /// </summary>
        public static uint CMDException_2_OK = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 2, 0);

        public class Exception_2_OK
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header;

            public Exception_2_OK()
            {
                Header = new MsgHeader();
                Header.SetName(CMDException_2_OK);
            }
        }

        public static uint CMDException_1_InternalError = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Exception.InternalError);

        public class Exception_1_InternalError
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header;

            /// <summary>
            /// The attribute names byte as the type of the list's length, so the count stored ahead
            /// of the entries has to fit in a byte: at most 255 error codes.
            /// </summary>
            [ProtocolField(Order = 1, EnumeratorLengthType = typeof(byte))]
            public List<ProtocolErrorCode> ErrorList;

            public Exception_1_InternalError()
            {
                Header = new MsgHeader();
                // The list starts empty rather than null, so a message built without adding any
                // errors still holds a valid, empty list.
                ErrorList = new List<ProtocolErrorCode>();
                Header.SetName(CMDException_1_InternalError);
            }
        }

        /// <summary>
        /// The literal 2 equals Method_1_Exception.InternalError. If the enum is renumbered, this
        /// id will no longer match its method 1 counterpart.
        /// </summary>
        public static uint CMDException_2_InternalError = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 2, 2);

        public class Exception_2_InternalError
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header;

            [ProtocolField(Order = 1, EnumeratorLengthType = typeof(byte))]
            public List<ProtocolErrorCode> ErrorList;

            public Exception_2_InternalError()
            {
                Header = new MsgHeader();
                ErrorList = new List<ProtocolErrorCode>();
                Header.SetName(CMDException_2_InternalError);
            }
        }

        public static uint CMDException_1_InvalidClass = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Exception.InvalidClass);

        public class Exception_1_InvalidClass
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header;
            public Exception_1_InvalidClass()
            {
                Header = new MsgHeader();
                Header.SetName(CMDException_1_InvalidClass);
            }
        }

        public static uint CMDException_1_InvalidInstance = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Exception.InvalidInstance);

        /**
         * @brief The instance id is invalid for the current class.
         *
         */

        public class Exception_1_InvalidInstance
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header;

            public Exception_1_InvalidInstance()
            {
                Header = new MsgHeader();
                Header.SetName(CMDException_1_InvalidInstance);
            }
        }

        public static uint CMDException_1_InvalidParameters = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Exception.InvalidParameters);
        public class Exception_1_InvalidParameters
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header;

            public Exception_1_InvalidParameters()
            {
                Header = new MsgHeader();
                Header.SetName(CMDException_1_InvalidParameters);
            }
        }

        public static uint CMDException_1_InvalidMethod = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Exception.InvalidMethod);

        public class Exception_1_InvalidMethod
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header;

            public Exception_1_InvalidMethod()
            {
                Header = new MsgHeader();
                Header.SetName(CMDException_1_InvalidMethod);
            }
        }

        public static uint CMDException_1_InvalidCRC = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Exception.InvalidCRC);

        public class Exception_1_InvalidCRC
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header;

            public Exception_1_InvalidCRC()
            {
                Header = new MsgHeader();
                Header.SetName(CMDException_1_InvalidCRC);
            }
        }

        /// <summary>
        /// This id is declared last but uses code 1. Each id depends only on its enum value, not on
        /// where it is declared.
        /// </summary>
        public static uint CMDException_1_CytometerDown = ProtocolUtility.GetCommandId((uint)COMMANDCLASS, 1, (uint)Method_1_Exception.CytometerDown);

        public class Exception_1_CytometerDown
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header;
            public Exception_1_CytometerDown()
            {
                Header = new MsgHeader();

                Header.SetName(CMDException_1_CytometerDown);
            }
        }
    }
}
