/*
 * Plain holder pairing a client GUID with a name.
 */
using System;

namespace CommunicationAPI
{
    public class ClientInfo
    {
        public Guid GUID;

        public string Name;

    }
}
