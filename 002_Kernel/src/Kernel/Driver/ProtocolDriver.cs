/*
 * Sits between the device and the instrument handlers. Outgoing commands are serialized, framed by
 * the coder and written synchronously. Incoming bytes are accumulated, decoded, logged and
 * dispatched to the instrument registered for the command's key. In ReceiveAsResponse mode the
 * driver remembers the last command name sent, so a reply can be built against it. Initialize
 * opens the device and StartRun starts it. Each result is a 32-bit code with the module ID in the
 * high 16 bits and a DriverError in the low 16.
 */
using System;
using Kernel.Interface.Device;
using Kernel.Interface.Driver;
using Kernel.Interface.Protocol;
using System.Collections.Generic;
using Kernel.Device;

namespace Kernel.Driver
{
    /// <summary>
    /// Selects how MessageReceived builds a frame: as a request parsed from its own bytes, or as a
    /// response to the last command name sent.
    /// </summary>
    public enum DriverMode
    {
        ReceiveAsRequest,
        ReceiveAsResponse
    }

    public class ProtocolDriver : IDriverContext, IDriver
    {
        public bool IsSupportAsync { get; private set; }

        private DriverMode _mode;
        private readonly ICmdFactory _commandFactory;
        private readonly ICmdCoder _commandCoder;
        private readonly IDevice _device;
        private readonly Dictionary<ushort, InstrumentHandler> _deviceInstruments;
        /// <summary>
        /// Name of the last command written, updated only in ReceiveAsResponse mode.
        /// </summary>
        private uint _lastCommandId;
        /// <summary>
        /// Received bytes not yet decoded; chunks are appended until the coder can extract a whole
        /// frame.
        /// </summary>
        private readonly List<byte> _reciveBuffer;
        private byte _moduleId;

        public ProtocolDriver(ICmdFactory cmdFactory, ICmdCoder cmdCoder, IDevice device, bool supportAsync = true)
        {
            _commandFactory = cmdFactory;
            _commandCoder = cmdCoder;
            _device = device;
            _device.Context = this;
            _mode = DriverMode.ReceiveAsRequest;
            _moduleId = 0;
            _lastCommandId = 0;
            _deviceInstruments = new Dictionary<ushort, InstrumentHandler>();
            _reciveBuffer = new List<byte>();
            EngineLog = null;

            IsSupportAsync = supportAsync;
        }

        public ICmdFactory CommandFactory
        {
            get { return _commandFactory; }
        }

        #region IEngineLog Interface

        public IEngineLog EngineLog { get; set; }

        #endregion

        #region IDriverContext Interface

        /// <summary>
        /// Appends the chunk and tries to decode one frame. If decoding fails with nothing left to
        /// read, the buffer is dropped and CRCError returned. If bytes are still expected, the
        /// device is asked for nLeftLen more, the buffer is kept and ByteNotEnough returned. On
        /// success the frame is dispatched and the whole buffer cleared.
        /// </summary>
        public uint MessageReceived(byte[] buffer)
        {
            DriverError errCode = DriverError.Driver_SUCCESS;
            var nLeftLen = 0;
            uint lastCmdId = _lastCommandId;
            ICmdWrapper cmdSent = null;
            uint pkgContext = 0;
            // Null input returns ByteNotEnough and leaves the accumulated bytes untouched.
            if (buffer == null)
            {
                Console.WriteLine("input is null!");
                return GetErrorCode(DriverError.Driver_ByteNotEnough);
            }
            
            _reciveBuffer.AddRange(buffer);
            var output = new List<byte>();
            if (!_commandCoder.Decode(_reciveBuffer, ref output, ref nLeftLen, out pkgContext))
            {
                if (nLeftLen == 0)
                {
                    _reciveBuffer.Clear();
                    return GetErrorCode(DriverError.Driver_CRCError);
                }
                else
                {
                    _device.AsyncRead(nLeftLen);
                    // Partial data is logged only when there are at least two bytes and the second
                    // is non-zero.
                    if (_reciveBuffer.Count > 1 && _reciveBuffer[1] > 0)
                    {
                        LogMessage(MsgDirect.MsgDirectRecv, 0,  new List<byte>(_reciveBuffer));
                    }
                    return GetErrorCode(DriverError.Driver_ByteNotEnough);
                }
            }

            LogMessage(MsgDirect.MsgDirectRecv, pkgContext, new List<byte>(output));
                
            // The name is read from the frame, except in ReceiveAsResponse mode after a send, when
            // the last sent name is used; async support always reads it from the frame.
            if (!(_mode == DriverMode.ReceiveAsResponse && _lastCommandId != 0) || IsSupportAsync)
            {
                lastCmdId = CommandFactory.GetCmdName(output);
            }

            // The key selects the instrument. A frame whose key has no instrument is logged but
            // otherwise dropped, and success is returned.
            ushort commandKey = CommandFactory.GetKey(lastCmdId);
            if (_deviceInstruments.ContainsKey(commandKey))
            {
                InstrumentHandler instrument = _deviceInstruments[commandKey];
                // Names the instrument has no delegate for reach CmdForwardHandler as a copy of
                // the raw bytes.
                if (!instrument.IsCmdRegist(lastCmdId))
                {
                    instrument.CmdForwardHandler(new List<byte>(output), pkgContext);
                }
                else
                {
                    cmdSent = _mode == DriverMode.ReceiveAsRequest
                        ? CommandFactory.BuildCmdWrapper(output, Direct.REQUEST)
                        : CommandFactory.BuildCmdWrapper(output, lastCmdId, Direct.RESPONSE);
                    // If the factory cannot build the wrapper, a fixed substitute response is
                    // dispatched and CommandFormatError is returned.
                    if (cmdSent == null)
                    {
                        cmdSent = CommandFactory.BuildCmdWrapper(8388870u, Direct.RESPONSE);
                        errCode = DriverError.Driver_CommandFormatError;
                    }
                    
                    instrument.ExecuteHandler(lastCmdId, cmdSent, new List<byte>(output), pkgContext);
                }
            }

            if (cmdSent!=null)
            {
                cmdSent.Clear();
            }
            _reciveBuffer.Clear();
            return GetErrorCode(errCode);
        }

        public void ClearBuffer()
        {
            _reciveBuffer.Clear();
        }

        /// <summary>
        /// Does a blocking device read; on success it returns the device's last error value,
        /// otherwise a TimeOut code carrying the module ID.
        /// </summary>
        public long SyncResponseHandle()
        {
            if (_device.SyncRead(0))
            {
                return _device.GetLastError();
            }

            return GetErrorCode(DriverError.Driver_TimeOut);
        }

        #endregion

        #region IDriver Interface

        public bool StartRun()
        {
            if (_device == null)
            {
                return false;
            }

            _reciveBuffer.Clear();
            _device.Run();
            return true;
        }

        public bool EndRun()
        {
            if (_device == null)
            {
                return false;
            }

            _device.Stop();
            return true;
        }

        /// <summary>
        /// In ReceiveAsResponse mode the name is recorded before serialization, so it stays
        /// recorded even when serialization then fails.
        /// </summary>
        public uint SendCommand(ICmdWrapper cmd, uint pkgcontext)
        {
            if (cmd == null)
            {
                return GetErrorCode(DriverError.Driver_CommandFormatError);
            }

            if (_mode == DriverMode.ReceiveAsResponse)
            {
                _lastCommandId = cmd.CommandName;
            }

            var output = new List<byte>();
            if (!cmd.Serialize(ref output))
            {
                return GetErrorCode(DriverError.Driver_CommandFormatError);
            }

            return SendCommand(output, pkgcontext);
        }

        /// <summary>
        /// Encodes the payload with the package context and writes the frame synchronously. A
        /// failed write returns Disconnect and is not logged.
        /// </summary>
        public uint SendCommand(List<byte> buffer, uint pkgcontext)
        {
            if (buffer == null || buffer.Count == 0)
            {
                return GetErrorCode(DriverError.Driver_CommandFormatError);
            }

            byte[] sendingBuffer;
            if (!_commandCoder.Encode(buffer, pkgcontext, out sendingBuffer))
            {
                return GetErrorCode(DriverError.Driver_CommandFormatError);
            }

            if (_mode == DriverMode.ReceiveAsResponse)
            {
                _lastCommandId = _commandFactory.GetCmdName(buffer);
            }
            
            bool syncWriteResult = _device.SyncWrite(sendingBuffer);
            if (syncWriteResult)
            {
                LogMessage(MsgDirect.MsgDirectSend, pkgcontext, new List<byte>(buffer));
            }
            return GetErrorCode(syncWriteResult ? DriverError.Driver_SUCCESS : DriverError.Driver_Disconnect);
        }

        /// <summary>
        /// Instruments are keyed by their byte Key; registering the same key again replaces the
        /// earlier instrument.
        /// </summary>
        public void RegisterHandler(InstrumentHandler instrument)
        {
            bool containsInstrumnet = _deviceInstruments.ContainsKey(instrument.Key);
            if (containsInstrumnet)
            {
                _deviceInstruments[instrument.Key] = instrument;
            }
            else
            {
                _deviceInstruments.Add(instrument.Key, instrument);
            }
        }

        #endregion

        #region function

        public void SetMode(DriverMode mode)
        {
            _mode = mode;
        }

        public void SetModuleID(byte moduleId)
        {
            _moduleId = moduleId;
        }

        /// <summary>
        /// Returns false without side effects if any collaborator is missing; otherwise opens the
        /// device and returns true whatever Open reports.
        /// </summary>
        public bool Initialize()
        {
            if (_commandFactory == null)
            {
                return false;
            }

            if (_commandCoder == null)
            {
                return false;
            }

            if (_device == null)
            {
                return false;
            }

            _device.Open();

            return true;
        }

        public bool UnInitialize()
        {
            if (_device == null)
            {
                return false;
            }

            _device.Close();
            return true;
        }

        /// <summary>
        /// Example: module ID 3 with CRCError (1) gives 0x00030001, and module ID 0 with success
        /// gives 0.
        /// </summary>
        private uint GetErrorCode(DriverError error)
        {
            uint errorCode = _moduleId;
            errorCode <<= 16;
            errorCode |= (ushort) error;
            return errorCode;
        }

        #endregion

        #region log

        /// <summary>
        /// Logging exceptions are swallowed, so a failing log never interrupts send or receive.
        /// </summary>
        private void LogMessage(MsgDirect msgDir, uint pkgContext, List<byte> buff)
        {
            try
            {
                if (EngineLog != null)
                {
                    EngineLog.MessageLog(msgDir, pkgContext, buff);
                }
            }
            catch
            {
            }
        }

        private void LogError(MsgDirect msgDir, uint errorCode)
        {
            try
            {
                if (EngineLog != null)
                {
                    EngineLog.ErrorLog(msgDir, errorCode);
                }
            }
            catch
            {
            }
        }

        #endregion
    }
}
