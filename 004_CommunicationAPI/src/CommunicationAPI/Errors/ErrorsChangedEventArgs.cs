/*
 * Copies the given list into a new one, so later changes to the caller's list never reach
 * handlers.
 */
using System;
using System.Collections.Generic;

namespace CommunicationAPI.Errors
{
    public class ErrorsChangedEventArgs : EventArgs
    {
        public ErrorsChangedEventArgs(List<InstrumentError> errors)
        {
            Errors = new List<InstrumentError>();
            Errors.AddRange(errors);
        }
        public List<InstrumentError> Errors;
    }
}
