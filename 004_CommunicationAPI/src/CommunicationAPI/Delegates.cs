namespace CommunicationAPI
{
    /// <summary>
    /// Delegate to fetch return values from a command
    /// </summary>
    /// <param name="callback"></param>
    /// <param name="commandResult"></param>
    public delegate void AsyncCmdCallBackDelegate(System.Action<CmdResult> callback, CmdResult commandResult);
}
