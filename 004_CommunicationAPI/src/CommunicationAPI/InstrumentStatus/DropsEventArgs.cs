/*
 * Event data for a drops NIOS state change. The constructor copies the given errors into its own
 * list, so a null or empty error list leaves DropsStateErrors empty, never null.
 */
using System;
using System.Collections.Generic;
using CommunicationAPI.Errors;

namespace CommunicationAPI.InstrumentStatus
{
    public class DropsEventArgs : EventArgs
    {
        public DropsNIOSStates DropsState;
        public List<InstrumentError> DropsStateErrors = new List<InstrumentError>();
        public DropsEventArgs(DropsNIOSStates status,List<InstrumentError> errors)
        {
            this.DropsState = status;
            if (errors != null && errors.Count > 0)
            {
                this.DropsStateErrors.AddRange(errors);
            }
        }
    }
}
