/*
 * Tells why a file is added to the sync queue; values start at 0.
 */
using Microsoft.Extensions.Logging;
using System.Collections.Concurrent;

namespace MeldaLin.Connect.Sync
{
    public enum AddToQueueReason
    {
        InitialTraverseExistingFile=0,
        FileIsChanged
    }
}
