/*
 * Holds a command's outcome state, which starts as Success, and the instrument errors it reported.
 */
using System.Collections.Generic;

using CommunicationAPI.Errors;

namespace CommunicationAPI
{
    public class CmdResult
    {
        public CmdState CommandState
        {
            get => _commandState;
            set => _commandState = value;
        }

        public List<InstrumentError> Errors
        {
            get => _errors;
            // Replaces the contents in place, so anyone holding the list returned by the getter
            // sees the new errors.
            set
            {
                _errors.Clear();
                _errors.AddRange(value);
            }
        }

        /// <summary>
        /// True for Timeout, CommandFormatError or SocketError, and false for Success or any other
        /// state.
        /// </summary>
        public bool IsCommandExecuteError()
        {
            return !(CommandState != CmdState.Timeout && CommandState != CmdState.CommandFormatError) ||
                   CommandState == CmdState.SocketError;
        }

        private CmdState _commandState = CmdState.Success;
        private readonly List<InstrumentError> _errors = new List<InstrumentError>();
    }
}
