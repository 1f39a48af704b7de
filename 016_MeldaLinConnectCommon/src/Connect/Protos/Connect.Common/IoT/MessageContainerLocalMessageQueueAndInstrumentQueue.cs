/*
 * Thread-safe string queues for messages. MessageContainer keeps notification and RSU messages in
 * two separate queues.
 */
using System.Collections.Concurrent;

namespace MeldaLin.Connect.Common.IoT;

//  std::queue<std::string> 과 유사하게 구현된 ConcurrentQueue
public class LocalMessageQueue : ConcurrentQueue<string>
{
}

public class MessageContainer
{
    public ConcurrentQueue<string> MessagesNotification = new();
    public ConcurrentQueue<string> MessagesRSU = new();
}
