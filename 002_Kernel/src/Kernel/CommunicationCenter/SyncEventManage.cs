/*
 * Keeps a fixed pool of manual-reset events that callers borrow and return. Every event starts
 * signalled and marked usable. GetResetEvent hands out the first usable event and marks it taken;
 * ReturnResetEvent marks it usable again and signals it. All three operations lock the instance,
 * so concurrent borrowers never receive the same event.
 */
using System.Threading;
using System.Linq;
using System.Diagnostics;


namespace Kernel.CommunicationCenter
{
    public class SyncEventManage
    {
        private readonly uint _syncEventsCount;
        private readonly ManualResetEvent[] _resetEventCollection;
        private readonly bool[] _useable;
        
        public SyncEventManage(uint count)
        {
            _syncEventsCount = count;
            _resetEventCollection = new ManualResetEvent[_syncEventsCount];
            _useable = new bool[_syncEventsCount];

            for (var i = 0; i < _syncEventsCount; i++)
            {
                _resetEventCollection[i] = new ManualResetEvent(false); ;
                _resetEventCollection[i].Set();
                _useable[i] = true;
            }
        }

        public void Dispose()
        {
            lock (this)
            {
                for (var i = 0; i < _syncEventsCount; i++)
                {
                    _resetEventCollection[i].Close();
                    _resetEventCollection[i] = null;
                }
            }
        }

        /// <summary>
        /// Returns null when every event is borrowed, and always when the pool was built with a
        /// count of zero. The event is handed out in whatever state its last user left it, which
        /// after a return is signalled.
        /// </summary>
        public ManualResetEvent GetResetEvent()
        {
            lock (this)
            {
                var index = -1;
                for (var i = 0; i < _syncEventsCount; i++)
                {
                    if (_useable[i])
                    {
                        index = i;
                        break;
                    }
                }

                if (index == -1)
                {
                    return null;
                }

                _useable[index] = false;
                return _resetEventCollection[index];
            }
        }

        public void ReturnResetEvent(ManualResetEvent resetEvent)
        {
            lock (this)
            {
                // Finds the slot by reference equality, so only events obtained from GetResetEvent
                // map to a slot.
                var itemIndex = _resetEventCollection.ToList().FindIndex(e => e == resetEvent);
                Debug.Assert((itemIndex >= 0));

                _useable[itemIndex] = true;
                resetEvent.Set();
            }
        }
    }
}
