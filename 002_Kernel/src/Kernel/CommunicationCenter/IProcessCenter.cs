/*
 * Contract for a component that queues request handlers, tracks each until its reply arrives, and
 * passes completed handlers and unsolicited messages to a response callback.
 */
using Kernel.Interface.Protocol;

namespace Kernel.CommunicationCenter
{
    public delegate void ResponseReceivedHandler(object processHandler);

    public interface IProcessCenter
    {
        #region Function

        void SendRequest(ProcessHandler handler);

        #endregion

        #region Common

        void Open();
        void Start();
        void Stop();
        void Close();

        #endregion

        void ResponseAllMessages(ICmdWrapper response);

        ResponseReceivedHandler OnResponseReceived { get; set; }
        void HandleReceivedMessage(uint cmdName, ICmdWrapper cmd, System.Collections.Generic.List<byte> buffer, uint pkgcontext);
    }
}
