/*
 * Event data for a maintain state transition, carrying the new state, the previous state, the
 * change type and a copied list of errors.
 */
using System;
using System.Collections.Generic;
using CommunicationAPI.Errors;

namespace CommunicationAPI.InstrumentStatus
{
    public class MaintainEventArgs : EventArgs
    {
        public MaintainStateEnum NewMaintainState;
        public MaintainStateEnum PreMaintainState;
        public MaintianStateChangeType ChangeType;
        public List<InstrumentError> MaintainStateErrors = new List<InstrumentError>();
        public MaintainEventArgs(MaintainStateEnum newStatus, MaintainStateEnum preMaintainState,List<InstrumentError> errors, MaintianStateChangeType changeType)
        {
            this.NewMaintainState = newStatus;
            this.PreMaintainState = preMaintainState;
            this.ChangeType = changeType;
            // Errors are copied rather than stored by reference, so later changes to the caller's
            // list do not affect this event. A null list leaves MaintainStateErrors empty.
            if (errors != null && errors.Count > 0)
            {
                this.MaintainStateErrors.AddRange(errors);
            }
        }
    }
}
