/*
 * Exposes gRPC calls that forward client text to an IoT hub through IIoTHubService and stream
 * queued hub messages back to callers. The send calls pass request.Message straight to the hub
 * service and answer with a fixed confirmation. The receive calls poll two queues on the injected
 * MessageContainer, one per stream type, until the client cancels. StartDownload does not call the
 * hub; it puts a JSON trigger on the RSU queue, so the trigger reaches a client only through a
 * GetRSUInformationFromIoTHub stream. OS details come from an OSInfoService that each instance
 * creates for itself.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using Grpc.Core;
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.Logging;

namespace MeldaLin.Connect.Common.IoT
{
    public class ConnectService : Connect.ConnectService.ConnectServiceBase
    {
        /// <summary>
        /// Delay in milliseconds after each queue check, so a receive stream sends at most one
        /// message per 5 s. With three messages queued, the first goes out at once, the second
        /// after about 5 s and the third after about 10 s.
        /// </summary>
        public const int ReceiveMessageInterval = 5000;

        private readonly ILogger<ConnectService> _logger;
        private IIoTHubService _iotHubService;
        private MessageContainer _messageContainer;
        private readonly IOSInfoService _osInfoService = new OSInfoService();

        public ConnectService(ILoggerFactory loggerFactory, IIoTHubService iotHubService, MessageContainer messageContainer)
        {
            _logger = loggerFactory.CreateLogger<ConnectService>();
            _iotHubService = iotHubService;
            _messageContainer = messageContainer;
        }

        public override Task<HelloReply> SayHello(HelloRequest request, ServerCallContext context)
        {
            // UrlEncode keeps the client's name on one log line, so "Ann Lee" is logged as
            // "Ann+Lee". The reply below still uses the raw name.
            _logger.LogInformation("Sending hello to " + WebUtility.UrlEncode(request.Name));

            return Task.FromResult(new HelloReply
            {
                Message = "Hello " + request.Name
            });
        }

        public override async Task SayHellos(
        HelloRequest request,
        IServerStreamWriter<HelloReply> responseStream,
        ServerCallContext context)
        {
            // Writes about ten replies per second until the client cancels the call.
            while (!context.CancellationToken.IsCancellationRequested)
            {
                string message = "Hello world!";
                await responseStream.WriteAsync(new HelloReply
                {
                    Message = message
                });
                await Task.Delay(100);
            }
        }

        [Authorize]
        public override async Task<IoTHubReply> SendMessageToIoTHub(IoTHubRequest request, ServerCallContext context)
        {
            _logger.LogInformation("SendMessageToIoTHub: " + WebUtility.UrlEncode(request.Message));
            // A failed hub send is only logged, with the exception message alone, and the caller
            // still receives "Ok".
            try { await _iotHubService.SendMessageToIoTHubAsync(request.Message); } catch (Exception ex) { _logger.LogError(ex.Message); }

            IoTHubReply reply = new IoTHubReply { Message = "Ok" };
            return reply;
        }

        [Authorize]
        public override async Task ReceiveMessageFromIoTHub(
            IoTHubRequest request,
            IServerStreamWriter<IoTHubReply> responseStream,
            ServerCallContext context)
        {
            while (!context.CancellationToken.IsCancellationRequested)
            {
                // When the queue is empty, TryDequeue returns false and nothing is written. A
                // dequeued message is removed from the queue, so only one open stream gets it.
                if (_messageContainer.MessagesNotification.TryDequeue(out string? message))
                {
                    if(message != null)
                        await responseStream.WriteAsync(new IoTHubReply
                        {
                            Message = message
                        });
                }
               
                // The wait runs after every check, including one that wrote a message.
                await Task.Delay(ReceiveMessageInterval);
            }
        }

        [Authorize]
        public override async Task GetRSUInformationFromIoTHub(
            IoTHubRequest request,
            IServerStreamWriter<IoTHubReply> responseStream,
            ServerCallContext context)
        {
            _logger.LogInformation("GetRSUInformationFromIoTHub: " + WebUtility.UrlEncode(request.Message));
            while (!context.CancellationToken.IsCancellationRequested)
            {
                // This is the same queue StartDownload feeds, so download triggers arrive here
                // along with the other RSU messages.
                if (_messageContainer.MessagesRSU.TryDequeue(out string? message))
                {
                     if(message != null)
                        await responseStream.WriteAsync(new IoTHubReply
                        {
                            Message = message
                        });
                }
               
                await Task.Delay(ReceiveMessageInterval);
            }
        }

        [Authorize]
        public override async Task SendSystemInformationToIoTHub(
            IoTHubRequest request,
            IServerStreamWriter<IoTHubReply> responseStream,
            ServerCallContext context)
        {
            _logger.LogInformation("SendSystemInformationToIoTHub: " + WebUtility.UrlEncode(request.Message));
            // There is no catch here, so a send exception leaves the method and the confirmation
            // below is never written.
            await _iotHubService.SendMessageToIoTHubAsync(request.Message);

            // Exactly one reply is written, and returning then ends the server stream.
            await responseStream.WriteAsync(new IoTHubReply
            {
                Message = "System information sent"
            });
        }

        [Authorize]
        public override async Task SendPatchStatusToIoTHub(
            IoTHubRequest request,
            IServerStreamWriter<IoTHubReply> responseStream,
            ServerCallContext context)
        {
            _logger.LogInformation("SendPatchStatusToIoTHub: " + WebUtility.UrlEncode(request.Message));
            // Works like SendSystemInformationToIoTHub and differs only in the log label and the
            // confirmation text.
            await _iotHubService.SendMessageToIoTHubAsync(request.Message);

            await responseStream.WriteAsync(new IoTHubReply
            {
                Message = "Patch status sent"
            });
        }

        [Authorize]
        public override async Task SendPatchLogsToIoTHub(
            IoTHubRequest request,
            IServerStreamWriter<IoTHubReply> responseStream,
            ServerCallContext context)
        {
            _logger.LogInformation("SendPatchLogsToIoTHub: " + WebUtility.UrlEncode(request.Message));
            // Same pattern again, so an exception from the hub send also skips the confirmation.
            await _iotHubService.SendMessageToIoTHubAsync(request.Message);

            await responseStream.WriteAsync(new IoTHubReply
            {
                Message = "Patch logs sent"
            });
        }

        [Authorize]
        public override Task<OSInfoReply> GetOSInformation(OSInfoRequest request, ServerCallContext context)
        {
            _logger.LogInformation("GetOSInformation called (unary)");
            try
            {
                // Each null field below becomes "" because protobuf string properties reject null.
                var osInfo = _osInfoService.GetOSInfo();
                var reply = new OSInfoReply
                {
                    OsName = osInfo.OSName ?? "",
                    OsVersion = osInfo.OSVersion ?? "",
                    OsArchitecture = osInfo.OSArchitecture ?? "",
                    OsEdition = osInfo.OSEdition ?? "",
                    OsProductName = osInfo.OSProductName ?? "",
                    OsLicenseChannel = osInfo.OSLicenseChannel ?? "",
                    OsSerialNumber = osInfo.OSSerialNumber ?? "",
                    OsLicenseStatus = osInfo.OSLicenseStatus ?? "",
                    OsInstallDate = osInfo.OSInstallDate ?? "",
                    OsVersionDetails = osInfo.OSVersionDetails ?? ""
                };
                
                _logger.LogInformation($"Returned OSInfo: Name={reply.OsName}, Version={reply.OsVersion}, Details={reply.OsVersionDetails}");
                
                return Task.FromResult(reply);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error in GetOSInformation (unary)");
                // On any failure every field is left empty, so a caller cannot tell an error from
                // missing data; only the log records it.
                return Task.FromResult(new OSInfoReply { });
            }
        }

        [Authorize]
        public override async Task<DownloadReply> StartDownload(DownloadRequest request, ServerCallContext context)
        {
            _logger.LogInformation("StartDownload called. Reason: " + request.Reason);
            try
            {
                // The trigger is only queued, so Success means it was enqueued, not delivered. It
                // waits until the next poll of an RSU stream, up to 5 s later, or stays queued if
                // no stream is open.
                var triggerMsg = "{ \"tag\": \"triggerAutoDownload\" }";
                _messageContainer.MessagesRSU.Enqueue(triggerMsg);
                _logger.LogInformation("Patch download trigger JSON message enqueued for client (MessagesRSU).");
                return new DownloadReply
                {
                    Success = true,
                    Message = "Patch download trigger sent to client (RSU)."
                };
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error in StartDownload");
                return new DownloadReply
                {
                    Success = false,
                    Message = "Failed to trigger patch download: " + ex.Message
                };
            }
        }
    }
}
