/*
 * Holds the stream, a fixed read buffer and a growing MemoryStream that collect the chunks of one
 * pipe message across successive asynchronous reads.
 */
using System.IO;
using System.IO.Pipes;

namespace CommunicationAPI.ServiceTool.Pipe
{
    internal class PipeClientState
    {
        public PipeClientState(NamedPipeClientStream pipeClientStream)
            : this(pipeClientStream, new byte[BufferSize])
        {

        }

        public PipeClientState(NamedPipeClientStream pipeClientStream, byte[] buffer)
        {

            PipeClientStream = pipeClientStream;
            Buffer = buffer;
            Message = new MemoryStream();
        }

        public byte[] Buffer { get; private set; }
        public NamedPipeClientStream PipeClientStream { get; private set; }
        public MemoryStream Message { get; private set; }
        /// <summary>
        /// Bytes per read. Longer messages are collected over several reads before the pipe reports
        /// them complete.
        /// </summary>
        public const int BufferSize = 8192;
    }
}
