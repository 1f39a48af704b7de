/*
 * Implements the camera, configuration and generic-command requests of CommandDriver. Most methods
 * follow one pattern: build a request with _sortCmdFactory, send it through
 * _commandSender.SyncSendCmd, stop on any non-Success state, cast the reply to the expected
 * response type, and copy its fields into out parameters. The original-image snapshot takes a
 * separate path: it sends frame requests over _udpClientDriver in a loop, writes the returned
 * bytes into the shared _buffer4OriginImage grid, then paints that grid into the shared
 * _bitmapOriginImage as gray pixels. The generic-command methods turn a text description of
 * parameters into a raw byte command and return reply fields as strings found by reflection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Reflection;
using CommunicationAPI.Errors;
using CommunicationAPI.Log;
using Kernel;
using Kernel.Driver;
using Kernel.Interface.Protocol;
using Protocol_CSharp;
using Protocol_CSharp.ProtocolStruct;
using static Protocol_CSharp.ProtocolStruct.CameraProtocol;
using static Protocol_CSharp.ProtocolStruct.ConfigurationProtocol;

namespace CommunicationAPI
{
    internal partial class CommandDriver : ICommandDriver
    {
        public CmdResult GetImageGray(out float avgGray, out float maxRowGray, out float minRowGray)
        {
			// The outs get defaults before anything is sent, so every early return leaves them
			// defined: 255 for max, 128 for average and 0 for min.
			maxRowGray = 255;
			avgGray = 128;
			minRowGray = 0;

            //Send request
            var request = this._sortCmdFactory.BuildCmdWrapper(CameraProtocol.CMDCamera_1_RequestImageMean);
            var result = this._commandSender.SyncSendCmd(request, out var reply);

            // A transport or protocol failure is returned unchanged, so its state and errors reach
            // the caller as SyncSendCmd reported them.
            if (result.CommandState != CmdState.Success)
            {
                return result;
            }

            // A reply of any other type makes the cast yield null, and that is reported as Failed
            // while keeping the errors already in result.
            var cmdObject = reply.GetCmd() as Camera_1_ReportImageMean_Response;
            if (cmdObject == null)
            {
                result.CommandState = CmdState.Failed;
                return result;
            }

            // The outs are overwritten only after the reply type is confirmed, so a caller sees
            // either the defaults or all three measured values.
            avgGray = cmdObject.ImageMean;
            maxRowGray = cmdObject.MaxRowImageMean;
            minRowGray = cmdObject.MinRowImageMean;

            return result;
        }

        public CmdResult TakeBackground()
        {
            //Send request
            var request = this._sortCmdFactory.BuildCmdWrapper(CameraProtocol.CMDCamera_1_SnapShotForBackground);
            var result = this._commandSender.SyncSendCmd(request, out var reply);
            if (result.CommandState != CmdState.Success)
            {
                return result;
            }
            // The response carries no data used here, so its type is the only thing checked before
            // returning success.
            var cmdObject = reply.GetCmd() as Camera_1_Background_Respond;
            if (cmdObject == null)
            {
                result.CommandState = CmdState.Failed;
                return result;
            }
            return result;
        }

        public CmdResult GetDropImageInfo(out float x1, out float x2, out int avgMean, out int maxMean, out int minMean, out int width, out int height, out byte[] thumbnailData)
        {
            // Zeroing every out, and setting thumbnailData to null, means a failed call returns
            // zeros and a null thumbnail, not partial data.
            width = height = 0;
            x1 = x2 = 0;
            minMean = maxMean = avgMean = 0;
            thumbnailData = null;

            //Send request
            var request = this._sortCmdFactory.BuildCmdWrapper(CameraProtocol.CMDCamera_1_GetDropImageInfo);
            var result = this._commandSender.SyncSendCmd(request, out var reply);
            if (result.CommandState != CmdState.Success)
            {
                return result;
            }

            var response = reply.GetCmd() as Camera_1_GetDropImageInfo_Response;
            if (response == null)
            {
                // Unlike the sibling methods, this branch does not return at once; it falls
                // through to the shared return with Failed set and the outs still zero.
                result.CommandState = CmdState.Failed;
            }
            else
            {
                x1 = response.X1;
                x2 = response.X2;
                avgMean = response.AvgMean;
                maxMean = response.MaxMean;
                minMean = response.MinMean;
                width = response.Width;
                height = response.Height;
                // The thumbnail array is passed through as the response holds it; its layout
                // follows from Width and Height, which this method does not check.
                thumbnailData = response.ThumbnailData;
            }

            return result;
        }

        public CmdResult SnapShotOriginImageData(out byte[,] buffer4OriginImageData)
        {
            // The lock serializes snapshots because the socket setup, _bitmapOriginImage and
            // _buffer4OriginImage are instance fields that every call rebuilds and fills.
            lock(this)
            {
                buffer4OriginImageData = null;

                // This setup must come first because SnapShotForOriginImage sends through
                // _udpClientDriver and reads the buffer's dimensions.
                ConstructSocketAndServerEndPoint4CameraImageTrans();

                // The bitmap is built into the shared field before the frame loop, and
                // SnapShotForOriginImage reads the size of _buffer4OriginImage, so both must be
                // ready first; a failure here is returned before any frame is requested.
                var resultConstructBitmap = ConstructBitmapAndBuffer4OriginImage(out _bitmapOriginImage);
                if (resultConstructBitmap.CommandState != CmdState.Success)
                {
                    return resultConstructBitmap;
                }

                var result =  SnapShotForOriginImage(_bitmapOriginImage);
                if (result.CommandState == CmdState.Success)
                {
                    // The caller receives the field's own array, not a copy, so the next snapshot
                    // writes into the same array; on failure the out stays null.
                    buffer4OriginImageData = _buffer4OriginImage;
                    return result;
                }

                return result;
            }
        }

        public CmdResult GetImageInfo(out uint? neckArea, out float? topDropY, out float? neckY)
        {
            // Nullable outs let a caller tell "no reply data" (null) from a real zero value.
            neckArea = null;
            topDropY = null;
            neckY = null;
            //Send request
            var request = this._sortCmdFactory.BuildCmdWrapper(CameraProtocol.CMDCamera_1_GeImageInfo);
            var result = this._commandSender.SyncSendCmd(request, out var reply);
            if (result.CommandState != CmdState.Success)
            {
                return result;
            }

            var cmdObject = reply.GetCmd() as Camera_1_GeImageInfo_Respond;
            if (cmdObject == null)
            {
                result.CommandState = CmdState.Failed;
                return result;
            }

            neckArea = cmdObject.NeckArea;
            topDropY = cmdObject.TopDrop_Y;
            neckY = cmdObject.NeckY;
            return result;
        }

        public CmdResult GetTopDropCenterPos(out float topDropX, out float topDropY)
        {
            // NaN is the failure marker for the coordinates, so a caller can test for it with
            // float.IsNaN instead of mistaking 0 for a position.
            topDropX = float.NaN;
            topDropY = float.NaN;
            //Send request
            var request = this._sortCmdFactory.BuildCmdWrapper(CameraProtocol.CMDCamera_1_GetTopDropCenterPos);
            var result = this._commandSender.SyncSendCmd(request, out var reply);
            if (result.CommandState != CmdState.Success)
            {
                return result;
            }

            var response = reply.GetCmd() as Camera_1_GetTopDropCenterPos_Response;
            if (response == null)
            {
                result.CommandState = CmdState.Failed;
                return result;
            }

            topDropX = response.topDropX;
            topDropY = response.topDropY;
            return result;
        }

        /// <summary>
        /// Returns whole milliseconds elapsed since the Unix epoch built below. The subtraction
        /// ignores DateTimeKind, so a local time is measured as if it were UTC. Times before the
        /// epoch give a negative span, which Math.Max turns into 0. The cast then drops fractions:
        /// a time 1.5005 s after the epoch gives 1500.
        /// </summary>
        internal long WriteTimestamp(DateTime timestamp)
        {
            var epoch = new DateTime(1970, 1, 1, 0, 0, 0, 0);
            var span = timestamp - epoch;
            return (long)Math.Max(0, span.TotalMilliseconds);
        }

        /// <summary>
        /// Sends one command over the UDP driver and waits synchronously. Only the low 16 bits of
        /// the value from SyncResponseHandle decide the outcome: zero means success and any other
        /// value means SocketError.
        /// </summary>
        private CmdResult SendCameraCmd(ICmdWrapper command, out ICmdWrapper reply)
        {
            reply = null;
            // The handler is created before SendCommand, so a reply can land in it while this
            // method waits; on success its ResponseCmdWrapper becomes the reply.
            var receiverHandle = new CameraDeviceHandler(_udpClientDriver, 11);
            _udpClientDriver.SendCommand(command, 0);
            CmdResult result = new CmdResult();
            var message = _udpClientDriver.SyncResponseHandle();
            if((message & 0x0000ffffL) != 0)
            {
                result.CommandState = CmdState.SocketError;
                result.Errors.Add(CytExpertErrors.SendCommandSocketError);
            }
            else
            {
                result.CommandState = CmdState.Success;
                reply = receiverHandle.ResponseCmdWrapper;
            }
            return result;
        }
        /// <summary>
        /// Asks for the image frame by frame and assembles it into _buffer4OriginImage. x and y
        /// keep their values across frames, so each frame continues where the last one stopped. The
        /// loop ends only when y reaches the buffer height. Any exception thrown here is logged and
        /// returned as Failed. This includes Convert.ToByte overflowing past frame 255, a frame
        /// that writes past the last row, and an unsupported bitmap pixel format.
        /// </summary>
        private CmdResult SnapShotForOriginImage(Bitmap image)
        {
            //Send request
            try
            {
            var x = 0;
            var y = 0;
            int height = _buffer4OriginImage.GetLength(1);
            var frameId = 0;
            CmdResult result = new CmdResult();

                while (true)
                {
                    var request = this._sortCmdFactory.BuildCmdWrapper(CameraProtocol.CMDCamera_1_SnapShotForOriginImage);
                    // The factory's object is edited in place to set FrameId; a different type
                    // means the request cannot be numbered, reported as CommandFormatError.
                    var request2SortCmd = request.GetCmd() as Camera_1_SnapShotForOriginImage_Request;
                    if (request2SortCmd == null)
                    {
                        result.CommandState = CmdState.CommandFormatError;
                        result.Errors.Add(CytExpertErrors.MessageFormatError);
                        return result;
                    }

                    // Frame numbers start at 0 and count up by one per accepted response, so the
                    // device is asked for frames in order.
                    request2SortCmd.FrameId = Convert.ToByte(frameId);
                    result = SendCameraCmd(request, out var reply);
                    if (result.CommandState != CmdState.Success)
                    {
                        return result;
                    }
                    System.Diagnostics.Debug.Assert(reply != null);

                    var parseReply = reply.GetCmd();
                    if (parseReply is Camera_1_SnapShotForOriginImage_Response response)
                    {
                        var originImageData = response.ImageData;
                        ExtractOriginImageDataFromBytes(ref x, ref y, originImageData);
                        frameId++;
                        // The test is exact equality because ExtractOriginImageDataFromBytes
                        // raises y by one per completed row. For example, width 4 and height 2
                        // with frames of 6 and 2 bytes: after frame 0, x=2 and y=1; frame 1
                        // finishes row 1, so y=2 and the loop ends.
                        if (y == height)
                        {
                            break;
                        }
                    }
                    else if (parseReply is Camera_1_ImageError_Report errorCode)
                    {
                        // A device error report maps the protocol error code to an instrument
                        // error, so the caller gets a specific error and not just Failed.
                        CmdResult res = new CmdResult();
                        res.CommandState = CmdState.Failed;
                        res.Errors.Add(ErrorCodeCommon.GetInstrumentErrorByProtocolError(errorCode.ErrorCode));
                        return res;
                    }
                    else
                    {
                        return new CmdResult { CommandState = CmdState.Failed };
                    }
                }

                // Painting runs only after every row is filled; the returned result is the
                // CmdResult from the last frame's send.
                ConvertRawDataTo24BitBitmap(image);
                return result;
            }
            catch(Exception ex)
            {
                this.Log.FileLogError(ex.Message);
                return new CmdResult { CommandState = CmdState.Failed };
            }
        }

        /// <summary>
        /// Copies the gray grid into the bitmap, one pixel per buffer cell. The buffer is indexed
        /// [x, y], so dimension 0 is width and dimension 1 is height. Only 24bpp RGB bitmaps are
        /// accepted, since the pixel writer assumes 3 bytes per pixel.
        /// </summary>
        private void ConvertRawDataTo24BitBitmap(Bitmap image)
        {
            int width = _buffer4OriginImage.GetLength(0);
            int height = _buffer4OriginImage.GetLength(1);

            if (image.PixelFormat != PixelFormat.Format24bppRgb)
            {
                throw new NotSupportedException("don't support pixel format");
            }

            // LockBits gives direct pointer access to the whole image; UnlockBits must follow so
            // the pixel data is committed and the bitmap can be used again.
            BitmapData bitmapData = image.LockBits(new Rectangle(new Point(0, 0), image.Size),
                                                   ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
            for(int xLoop = 0; xLoop < width; xLoop++)
            {
                for (int yLoop = 0; yLoop < height; yLoop++)
                {
                    Set24BitBitmapPixelByGrayValue(bitmapData, xLoop, yLoop, _buffer4OriginImage[xLoop, yLoop]);
                }
            }

            image.UnlockBits(bitmapData);
        }

        /// <summary>
        /// Fills the grid row by row, moving x along the row and wrapping to the next row when x
        /// reaches the width. x and y are ref so the position carries over between frames. For
        /// example, width 4 with x=3, y=0 and two bytes writes [3,0], wraps, then writes [0,1],
        /// leaving x=1 and y=1.
        /// </summary>
        private void ExtractOriginImageDataFromBytes(ref int x, ref int y, List<byte> imageData)
        {
            int width = _buffer4OriginImage.GetLength(0);
            foreach(var data in imageData)
            {
                _buffer4OriginImage[x++, y] = data;
                if (x == width)
                {
                    x = 0;
                    ++y;
                }
            }
        }

        /// <summary>
        /// Writes one gray value into all three color bytes so the pixel shows as neutral gray. The
        /// offset uses Stride, not width*3, because bitmap rows can carry padding. With Stride 12,
        /// the pixel at x=2, y=1 starts at byte 12 + 6 = 18.
        /// </summary>
        private unsafe static void Set24BitBitmapPixelByGrayValue(BitmapData data, int x, int y, byte gray)
        {
            byte* p = (byte*)data.Scan0 + data.Stride * y + x * 3;
            p[0] = gray;
            p[1] = gray;
            p[2] = gray;
        }

        public CmdResult RecordCalibrationTopDrop()
        {
            var request = this._sortCmdFactory.BuildCmdWrapper(CameraProtocol.CMDCamera_1_RecordCalibrationTopDrop);
            // The request is sent without changes; the assert only checks in debug builds that the
            // factory produced the expected request type.
            var cmdRequestObject = request.GetCmd() as Camera_1_RecordCalibrationTopDrop_Request;
            System.Diagnostics.Debug.Assert(cmdRequestObject != null);

            //Send request
            var result = this._commandSender.SyncSendCmd(request, out var reply);
            if (result.CommandState != CmdState.Success)
            {
                return result;
            }

            var cmdObject = reply.GetCmd() as Camera_1_RecordCalibrationTopDrop_Response;
            if (cmdObject == null)
            {
                result.CommandState = CmdState.Failed;
                return result;
            }

            return result;
        }

        /// <summary>
        /// Sends any command described by class, instance and method ids plus text parameters, and
        /// returns the reply's fields as strings. Bad parameter text or an unknown command throws
        /// ArgumentException instead of returning a CmdResult. outParam stays null when sending
        /// fails.
        /// </summary>
        public CmdResult SyncSendCommonCommand(byte classId, byte instanceId, byte methodId, string inParamInfo, string outParamTypeInfo, out List<string> outParam)
        {
            outParam = null;
            if (!ParseInParameters(inParamInfo, out var inParamList))
            {
                throw new ArgumentException("Communication command input parameter is incorrect.");
            }

            var request = BuildCommand(classId, instanceId, methodId, inParamList);
            var result = this._commandSender.SyncSendCmd(request, out var reply);
            if (result.CommandState != CmdState.Success)
            {
                return result;
            }

            // Output extraction happens only after a successful send, so a reply with a wrong
            // field count throws here, not during sending.
            outParam = ExtractOutParameters(reply, outParamTypeInfo);
            return result;
        }

        /// <summary>
        /// Same parsing and building as the synchronous form, but the result goes to callback and
        /// no output parameters are extracted.
        /// </summary>
        public void AsyncSendCommonCommand(byte classId, byte instanceId, byte methodId, string inParamInfo, Action<CmdResult> callback)
        {
            List<ParameterInfo> inParamList = null;
            if (!ParseInParameters(inParamInfo, out inParamList))
            {
                throw new ArgumentException("Communication command input parameter is incorrect.");
            }

            var request = BuildCommand(classId, instanceId, methodId, inParamList);
            this._commandSender.AsyncSendCmd(request, callback);
        }

        /// <summary>
        /// Lays out the raw command as class id, instance id and method id, a two-byte length field
        /// left at 0, then the parameters in order. For example, ids 3, 1, 2 with one U8 value 5
        /// give [3, 1, 2, 0, 0, 5].
        /// </summary>
        private ICmdWrapper BuildCommand(byte classId, byte instanceId, byte methodId, List<ParameterInfo> inParamInfo)
        {
            List<byte> dataList = new List<byte>();
            dataList.Add(classId);
            dataList.Add(instanceId);
            dataList.Add(methodId);
            ushort dataLen = 0;
            dataList.AddRange(BitConverter.GetBytes(dataLen));

            foreach (var param in inParamInfo)
            {
                // List parameters write every element through BitConverter.GetBytes, so element
                // width and byte order follow that call and the platform.
                if (param.IsListType)
                {
                    foreach (var p in param.Value)
                    {
                        dataList.AddRange(BitConverter.GetBytes(p));
                    }
                }
                else
                {
                    // U8 and Bool take exactly one byte; BitConverter would write a different
                    // width for them.
                    if (param.TypeName == "U8" || param.TypeName == "Bool")
                    {
                        dataList.Add(param.Value);
                    }
                    else
                    {
                        dataList.AddRange(BitConverter.GetBytes(param.Value));
                    }
                }
            }

            // The factory returns null when no known command matches the bytes, and that becomes
            // an ArgumentException naming the command as nonexistent.
            var request = _sortCmdFactory.BuildCmdWrapper(dataList);
            if (request == null)
            {
                throw new ArgumentException("This communication command does not exist.");
            }

            return request;
        }

        /// <summary>
        /// Turns text into a list of parameters; null, empty or whitespace-only input means no
        /// parameters and succeeds. Tokens are split on single spaces, so two spaces in a row give
        /// an empty token, which has no colon and fails. Each token must split on ':' into exactly
        /// two parts, so "a:b:c" fails. ParameterInfo.Parse decides whether the two parts are
        /// valid. The first bad token stops parsing with false.
        /// </summary>
        private bool ParseInParameters(string parameters, out List<ParameterInfo> parameterList)
        {
            parameterList = new List<ParameterInfo>();

            //无参数
            if (parameters == null)
            {
                return true;
            }

            var input = parameters.Trim();
            if (input.Length == 0)
            {
                return true;
            }

            var paramLines = input.Split(' ');
            foreach (var param in paramLines)
            {
                var paramValue = param.Split(':');
                if (paramValue.Length != 2)
                {
                    return false;
                }

                if (paramValue[0] == null || paramValue[1] == null)
                {
                    return false;
                }

                ParameterInfo paramInfo = new ParameterInfo();
                if (!paramInfo.Parse(paramValue[0], paramValue[1]))
                {
                    return false;
                }

                parameterList.Add(paramInfo);
            }

            return true;
        }

        /// <summary>
        /// Reads every public instance field declared on the reply's own type and skips those of
        /// type MsgHeader. The count check assumes exactly one such header field. The type tokens
        /// are only counted and are not used to convert values. For example, "U8 Float" needs a
        /// reply with three fields: the header and two values.
        /// </summary>
        private List<string> ExtractOutParameters(ICmdWrapper reply, string outParamTypeInfo)
        {
            var replyCmd = reply.GetCmd();
            var members = replyCmd.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);

            // A null type description is only valid for replies with no payload, meaning at most
            // one field; such replies return null, not an empty list.
            if (outParamTypeInfo == null)
            {
                if (members.Length > 1)
                {
                    throw new ArgumentException("The number of communication command returns is incorrect.");
                }
                return null;
            }

            var tokens = outParamTypeInfo.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (members.Length - 1 != tokens.Length)
            {
                throw new ArgumentException("The number of communication command returns is incorrect.");
            }

            List<string> outParam = new List<string>();
            foreach (var member in members)
            {
                if (member.FieldType == typeof(MsgHeader))
                {
                    continue;
                }

                outParam.Add(member.GetValue(replyCmd).ToString());
            }

            return outParam;
        }

        /// <summary>
        /// datas is copied into a new list before being attached to the request, so the caller's
        /// array is not shared with it; a null datas makes AddRange throw ArgumentNullException.
        /// resCode is null when sending fails, otherwise the device's response code.
        /// </summary>
        public CmdResult SetHardwareConfiguration(out byte? resCode, byte[] datas)
        {
            ICmdWrapper reply = null;
            var result = new CmdResult();
            var request = _sortCmdFactory.BuildCmdWrapper(ConfigurationProtocol.CMDConfiguration_0_SetHardwareConfiguration);
            var requestCmd = request.GetCmd() as Configuration_0_SetHardwareConfiguration_Requset;
            var dataList = new List<byte>();
            dataList.AddRange(datas);
            System.Diagnostics.Debug.Assert(requestCmd != null);
            requestCmd.HardwareConfiguration = dataList;

            //Send request
            result = this._commandSender.SyncSendCmd(request, out reply);
            if (result.CommandState != CmdState.Success)
            {
                resCode = null;
                return result;
            }

            var replyCmd = reply.GetCmd() as Configuration_0_SetHardwareConfiguration_Response;
            System.Diagnostics.Debug.Assert(replyCmd != null);

            // The assert above only runs in debug builds; in release, a reply of another type
            // leaves replyCmd null here.
            resCode = replyCmd.ResCode;
            return result;
        }

        /// <summary>
        /// Any array the caller passes in is thrown away: datas is set to null first and replaced
        /// only with a new array built from the reply's StringValue.
        /// </summary>
        public CmdResult GetHardwareConfiguration(out byte? resCode, ref byte[] datas)
        {
            resCode = null;
            datas = null;
            ICmdWrapper reply = null;
            var request = _sortCmdFactory.BuildCmdWrapper(ConfigurationProtocol.CMDConfiguration_0_GetHardwareConfiguration);

            //Send request
            var result = this._commandSender.SyncSendCmd(request, out reply);
            if (result.CommandState != CmdState.Success)
            {
                return result;
            }

            var replyCmd = reply.GetCmd() as Configuration_0_GetHardwareConfiguration_Response;
            System.Diagnostics.Debug.Assert(replyCmd != null);

            resCode = replyCmd.ResCode;
            datas = replyCmd.StringValue.ToArray();
            return result;
        }

        public CmdResult SetDeviceSetting(out byte? resCode, byte[] datas)
        {
            ICmdWrapper reply = null;
            var result = new CmdResult();
            var request = _sortCmdFactory.BuildCmdWrapper(ConfigurationProtocol.CMDConfiguration_0_SetDeviceSetting);
            var requestCmd = request.GetCmd() as Configuration_0_SetDeviceSetting_Requset;
            var dataList = new List<byte>();
            dataList.AddRange(datas);
            System.Diagnostics.Debug.Assert(requestCmd != null);
            // The device-setting request stores its payload in a field named
            // HardwareConfiguration, which is written the same way as in SetHardwareConfiguration.
            requestCmd.HardwareConfiguration = dataList;

            //Send request
            result = this._commandSender.SyncSendCmd(request, out reply);
            if (result.CommandState != CmdState.Success)
            {
                resCode = null;
                return result;
            }

            var replyCmd = reply.GetCmd() as Configuration_0_SetDeviceSetting_Response;
            System.Diagnostics.Debug.Assert(replyCmd != null);

            resCode = replyCmd.ResCode;
            return result;
        }

        /// <summary>
        /// Same flow as GetHardwareConfiguration: datas ends up null on failure, otherwise a new
        /// array copied from the reply's StringValue.
        /// </summary>
        public CmdResult GetDeviceSetting(out byte? resCode, ref byte[] datas)
        {
            resCode = null;
            datas = null;
            ICmdWrapper reply = null;
            var request = _sortCmdFactory.BuildCmdWrapper(ConfigurationProtocol.CMDConfiguration_0_GetDeviceSetting);

            //Send request
            var result = this._commandSender.SyncSendCmd(request, out reply);
            if (result.CommandState != CmdState.Success)
            {
                return result;
            }

            var replyCmd = reply.GetCmd() as Configuration_0_GetDeviceSetting_Response;
            System.Diagnostics.Debug.Assert(replyCmd != null);

            resCode = replyCmd.ResCode;
            datas = replyCmd.StringValue.ToArray();
            return result;
        }

        public CmdResult GetCommunicationInfoConfiguration(out string cytoMeterIp, out string cytoMeterPort)
        {
            // Empty strings, not null, are what a failed call leaves in both outs.
            cytoMeterIp = string.Empty;
            cytoMeterPort = string.Empty;
            ICmdWrapper reply = null;
            var request = _sortCmdFactory.BuildCmdWrapper(ConfigurationProtocol.CMDConfiguration_0_GetCommunicationInfoConfiguration);

            //Send request
            var result = this._commandSender.SyncSendCmd(request, out reply);
            if (result.CommandState != CmdState.Success)
            {
                return result;
            }

            var replyCmd = reply.GetCmd() as Configuration_0_GetCommunicationInfoConfiguration_Response;
            System.Diagnostics.Debug.Assert(replyCmd != null);

            cytoMeterIp = replyCmd.CytometryIp;
            // The port is returned as text produced by ToString on the reply's numeric field, so a
            // caller needs to parse it to get a number back.
            cytoMeterPort = replyCmd.CytometryPort.ToString();
            return result;
        }
    }
}
