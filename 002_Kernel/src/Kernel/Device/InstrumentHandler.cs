/*
 * Base class for a handler that owns one command class key and dispatches decoded commands by
 * name. The constructor registers the instance with the driver under its key, then calls
 * RegisterClassFunction, where subclasses map names to delegates through RegisterFunction.
 * ProtocolDriver sends incoming commands to ExecuteHandler when the name is registered and to
 * CmdForwardHandler otherwise.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Kernel.Interface.Driver;
using Kernel.Interface.Protocol;
using Kernel.Driver;

namespace Kernel.Device
{
    public abstract class InstrumentHandler : IHandler
    {
        #region Delegate Definition

        public delegate void CommandProcessDelegate(ICmdWrapper cmd, List<byte> buffer, uint pkgContext);
        #endregion

        #region Attribute

        protected IDriver _driver;
        protected ICmdFactory _cmdFactory;

        private readonly Dictionary<uint, CommandProcessDelegate> _commandProcessMap =
            new Dictionary<uint, CommandProcessDelegate>();

        #endregion

        #region Initialize_Function

        /// <summary>
        /// The driver must be a ProtocolDriver, because the command factory is read through that
        /// cast. RegisterClassFunction is a virtual call made here, so a subclass override runs
        /// before the subclass constructor body.
        /// </summary>
        protected InstrumentHandler(IDriver ownerDriver, byte classID)
        {
            this.Key = classID;
            _driver = ownerDriver;
            _cmdFactory = ((ProtocolDriver) ownerDriver).CommandFactory;
            _driver.RegisterHandler(this);
            RegisterClassFunction();
        }

        #endregion

        #region IHandler Interface

        public byte Key { get; set; }

        public abstract void CmdForwardHandler(List<byte> buffer, uint pkgContext);
        #endregion


        #region function

        protected uint SendCommand(ICmdWrapper pCmd, uint pkgContext) 
        {
            return _driver.SendCommand(pCmd, pkgContext);
        }

        /// <summary>
        /// Registering a name again replaces its earlier delegate.
        /// </summary>
        protected void RegisterFunction(uint cmdName, CommandProcessDelegate func)
        {
            Debug.Assert(func != null, "function cannot be null.");
            if (_commandProcessMap.ContainsKey(cmdName))
            {
                _commandProcessMap[cmdName] = func;
            }
            else
            {
                _commandProcessMap.Add(cmdName, func);
            }
        }

        protected virtual void RegisterClassFunction()
        {
        }

        public virtual bool IsCmdRegist(uint cmdName)
        {
            return _commandProcessMap.ContainsKey(cmdName);
        }

        /// <summary>
        /// Names with no registered delegate return without any effect.
        /// </summary>
        public virtual void ExecuteHandler(uint cmdName, ICmdWrapper cmd, List<byte> buffer, uint pkgContext)
        {
            if (!_commandProcessMap.ContainsKey(cmdName))
            {
                return;
            }

            var exectueDelegate = _commandProcessMap[cmdName];

            exectueDelegate(cmd, buffer, pkgContext);
        }

        #endregion
    }
}
