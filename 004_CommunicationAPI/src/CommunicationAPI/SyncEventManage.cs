/*
 * Manages a fixed pool of ManualResetEvent objects that callers borrow and return. Each event
 * starts signaled and is marked usable. GetResetEvent hands out the lowest free one.
 * ReturnResetEvent marks it free again and signals it.
 */
using System.Linq;
using System.Threading;

namespace CommunicationAPI
{
    class SyncEventManage
    {
        private readonly uint _syncEventsCount;
        private readonly ManualResetEvent[] _resetEventCollection;
        private readonly bool[] _useable;
        internal SyncEventManage(uint count)
        {
            _syncEventsCount = count;
            _resetEventCollection = new ManualResetEvent[_syncEventsCount];
            _useable = new bool[_syncEventsCount];
            for (int i = 0; i < _syncEventsCount; i++)
            {
                _resetEventCollection[i] = new ManualResetEvent(false);
                // Events start signaled, so a borrower gets a signaled event and resets it itself
                // if needed.
                _resetEventCollection[i].Set();
                _useable[i] = true;
            }
        }
        internal void Dispose()
        {
            lock (this)
            {
                for (int i = 0; i < _syncEventsCount; i++)
                {
                    _resetEventCollection[i].Close();
                    _resetEventCollection[i] = null;
                }
            }
        }
        internal ManualResetEvent GetResetEvent()
        {
            lock (this)
            {
                int index = -1;
                for (int i = 0; i < _syncEventsCount; i++)
                {
                    if (_useable[i])
                    {
                        index = i;
                        break;
                    }
                }

                // Returns null when every event is lent out; a pool built with count 0 always
                // returns null.
                if (index == -1)
                    return null;
                _useable[index] = false;
                return _resetEventCollection[index];
            }
        }

        internal void ReturnResetEvent(ManualResetEvent resetEvent)
        {
            lock (this)
            {
                // The event is found by reference. An event not from this pool gives -1;
                // Debug.Assert checks this only in debug builds, and indexing with -1 throws.
                var index = _resetEventCollection.ToList().FindIndex(e => e == resetEvent);
                System.Diagnostics.Debug.Assert(index >= 0);
                _useable[index] = true;
                // It is signaled again on return, so the next borrower gets an event in the same
                // state as a new one.
                resetEvent.Set();
            }
        }
    }
}
