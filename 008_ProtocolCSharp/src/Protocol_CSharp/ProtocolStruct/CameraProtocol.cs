/*
 * Defines the camera command set for the message protocol and the message bodies that travel with
 * it. A private enum numbers each camera method. Static fields turn each number into a 32-bit
 * command id through ProtocolUtility.GetCommandId. Each nested message class puts a MsgHeader at
 * Order 0 and stamps it with one of those ids in its constructor, so creating an instance is
 * enough to label it. A request and its reply either share one id or split into a request id and
 * the matching report id. The classes hold no logic beyond defaults, so changing a field's type or
 * Order changes the message layout.
 */
using Protocol_CSharp.ProtocolStruct;
using Protocol_CSharp.ProtocolStruct.ErrorCode;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Protocol_CSharp.ProtocolStruct
{
    /// <summary>
    /// Serves only as a container for camera ids and message types and has no instance members. Its
    /// static id fields are filled by the type initializer the first time any of them is read. A
    /// nested class constructor calling Header.SetName with one of them is enough to trigger that,
    /// so the ids are ready before any header is named.
    /// </summary>
    public class CameraProtocol
    {
        /// <summary>
        /// A const, so every static initializer below can read it whatever their textual order.
        /// Each GetCommandId call casts it to byte and passes it first, so changing it moves the
        /// whole camera id set at once.
        /// </summary>
        private const Protocol_ClassID COMMANDCLASS = Protocol_ClassID.CCamera;
        /// <summary>
        /// Method numbers for version 1 of the camera class. They run from 7 to 39 with no gaps and
        /// no repeats, and 1 to 6 are not used here. Every id field passes the same class and the
        /// same 1, so only the method number tells them apart. Giving two members the same number
        /// would give two commands the same arguments to GetCommandId.
        /// </summary>
        private enum Method_1_Camera
        {
            /// <summary>
            /// Several numbers form a request/report pair with the report one higher: 7/8, 9/10,
            /// 11/12, 17/18, 19/20, 21/22, 23/24, 25/26 and 27/28. Other numbers, such as 13 or 31,
            /// stand alone, and both the request and reply classes use them.
            /// </summary>
            CameraImageSize = 7,
            ReportImageSize = 8,
            /// <summary>
            /// The id field built from this member is named CMDCamera_1_SnapShotForBackground, so
            /// the enum name and the field name differ. Search by value when tracing it.
            /// </summary>
            CreateBackground = 9,
            ReportBackground = 10,
            RequestPixelSize = 11, ReportPixelSize = 12,
            Connect = 13,
            CameraException = 14,
            SnapShotForOriginImage = 15, ImageError = 16,
            ReqStreamInfo = 17, ReportStreamInfo = 18,
            ReqFindLaserPos = 19, ReportLaserPos = 20,
            /// <summary>
            /// In the T2 group, ReportT2Info (23) is set by the class Camera_1_T2Info_Request, and
            /// its reply Camera_1_T2Info_Response uses AcceptT2Info (24).
            /// </summary>
            ReqT2DropDelay = 21, ReportT2DropDelay = 22, ReportT2Info = 23, AcceptT2Info = 24,            
            RequestDefaultLEDParameter = 25, ReportDefaultLEDParameter = 26,            
            RequestImageMean = 27, ReportImageMean = 28,            
            /// <summary>
            /// Set and Get are separate methods here, not a request/report pair. Each has its own
            /// request and response classes that both carry the same id.
            /// </summary>
            SetCameraExposure = 29, GetCameraExposure = 30,
            CameraStatus = 31, 
            /// <summary>
            /// GeImageInfo is spelled the same way in its id field and in both message classes, so
            /// it must be searched as written.
            /// </summary>
            GetDropImageInfo = 32, GeImageInfo = 33,
            ConnectHandShake = 34,
            CameraDamaged = 35,
            StreamStatus = 36,
            GetTopDropCenterPos = 37,
            ReportT1Info = 38,
            /// <summary>
            /// The last value. A new method would take 40 and would also need its own id field
            /// below, because nothing builds the fields from the enum.
            /// </summary>
            RecordCalibrationTopDrop = 39,
        }

        /// <summary>
        /// Each id is computed once during type initialization from three arguments: the class
        /// byte, the version 1 and the method number. For this field that means (byte)CCamera, 1
        /// and 7. The request and report fields of a pair differ only in the last argument.
        /// </summary>
        public static UInt32 CMDCamera_1_RequestImageSize = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (uint)Method_1_Camera.CameraImageSize);
        public static UInt32 CMDCamera_1_ReportImageSize = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (uint)Method_1_Camera.ReportImageSize);
        /// <summary>
        /// Built from CreateBackground (9). Camera_1_SnapShotForBackground_Request sends it, and
        /// Camera_1_Background_Respond answers with the ReportBackground id (10).
        /// </summary>
        public static UInt32 CMDCamera_1_SnapShotForBackground = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (uint)Method_1_Camera.CreateBackground);
        public static UInt32 CMDCamera_1_ReportBackground = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (uint)Method_1_Camera.ReportBackground);
        public static UInt32 CMDCamera_1_RequestPixelSize = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (uint)Method_1_Camera.RequestPixelSize);
        public static UInt32 CMDCamera_1_ReportPixelSize = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (uint)Method_1_Camera.ReportPixelSize);
        /// <summary>
        /// Used by both Camera_1_Connect_Request and Camera_1_Connect_Response, so their headers
        /// carry the same name.
        /// </summary>
        public static UInt32 CMDCamera_1_Connect = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (uint)Method_1_Camera.Connect);
        public static UInt32 CMDCamera_1_CameraException = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (uint)Method_1_Camera.CameraException);
        /// <summary>
        /// Shared by the snapshot request and its response. Each of them also carries a FrameId
        /// byte at Order 1.
        /// </summary>
        public static UInt32 CMDCamera_1_SnapShotForOriginImage = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (uint)Method_1_Camera.SnapShotForOriginImage);    //抓取原始图像
        public static UInt32 CMDCamera_1_ImageError = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (uint)Method_1_Camera.ImageError);
        public static UInt32 CMDCamera_1_RequestStreamInfo = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (uint)Method_1_Camera.ReqStreamInfo);
        public static UInt32 CMDCamera_1_ReportStreamInfo = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (uint)Method_1_Camera.ReportStreamInfo);
        public static UInt32 CMDCamera_1_RequestFindLaserPosition = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (uint)Method_1_Camera.ReqFindLaserPos);
        public static UInt32 CMDCamera_1_ReportFindLaserPosition = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (uint)Method_1_Camera.ReportLaserPos);
        /// <summary>
        /// Method 21. The request class sends a StrobePhase value with it, and the reply comes back
        /// under method 22.
        /// </summary>
        public static UInt32 CMDCamera_1_RequestT2DropDelay = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (uint)Method_1_Camera.ReqT2DropDelay);    //通知相机读取历史图像求最优t2值
        public static UInt32 CMDCamera_1_ReportT2DropDelay = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (uint)Method_1_Camera.ReportT2DropDelay);    //回复历史图像求最优t2值结果
        /// <summary>
        /// A request class, Camera_1_T2Info_Request, carries this report id. Its acknowledgement,
        /// Camera_1_T2Info_Response, uses the AcceptT2Info id in the next field.
        /// </summary>
        public static UInt32 CMDCamera_1_ReportT2Info = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (uint)Method_1_Camera.ReportT2Info);    //通知Camera控制模块粗计量获取的记录以进行更新
        public static UInt32 CMDCamera_1_AcceptT2Info = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (uint)Method_1_Camera.AcceptT2Info);
        public static UInt32 CMDCamera_1_RequestDefaultLEDParameter = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (uint)Method_1_Camera.RequestDefaultLEDParameter);
        public static UInt32 CMDCamera_1_ReportDefaultLEDParameter = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (uint)Method_1_Camera.ReportDefaultLEDParameter);    //报告驱动最大功率和最小脉冲宽度
        /// <summary>
        /// Method 27 takes a header-only request. The reply under 28 carries three float means.
        /// </summary>
        public static UInt32 CMDCamera_1_RequestImageMean = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (uint)Method_1_Camera.RequestImageMean);   //Conductor命令Monitor
        public static UInt32 CMDCamera_1_ReportImageMean = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (uint)Method_1_Camera.ReportImageMean);    //Monitor返回Conductor
        public static UInt32 CMDCamera_1_SetCameraExposure = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (uint)Method_1_Camera.SetCameraExposure);
        public static UInt32 CMDCamera_1_GetCameraExposure = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (uint)Method_1_Camera.GetCameraExposure);
        /// <summary>
        /// Both CameraStatus classes use this one id. Only the request has a payload, a single
        /// Status byte.
        /// </summary>
        public static UInt32 CMDCamera_1_CameraStatus = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (uint)Method_1_Camera.CameraStatus);
        public static UInt32 CMDCamera_1_GetDropImageInfo = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (uint)Method_1_Camera.GetDropImageInfo);
        /// <summary>
        /// Shared by Camera_1_GeImageInfo_Request and Camera_1_GeImageInfo_Respond.
        /// </summary>
        public static UInt32 CMDCamera_1_GeImageInfo = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (uint)Method_1_Camera.GeImageInfo);
        public static UInt32 CMDCamera_1_ConnectHandShake = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (uint)Method_1_Camera.ConnectHandShake);
        public static UInt32 CMDCamera_1_CameraDamaged = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (uint)Method_1_Camera.CameraDamaged);
        public static UInt32 CMDCamera_1_StreamStatus = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (uint)Method_1_Camera.StreamStatus);
        public static UInt32 CMDCamera_1_GetTopDropCenterPos = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (uint)Method_1_Camera.GetTopDropCenterPos);
        /// <summary>
        /// Only Camera_1_ReportT1Info_Request sets this id. No response class here uses it.
        /// </summary>
        public static UInt32 CMDCamera_1_ReportT1Info = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (uint)Method_1_Camera.ReportT1Info);
        /// <summary>
        /// Method 39, the highest number in use. Both calibration classes set it.
        /// </summary>
        public static UInt32 CMDCamera_1_RecordCalibrationTopDrop = ProtocolUtility.GetCommandId((byte)COMMANDCLASS, 1, (uint)Method_1_Camera.RecordCalibrationTopDrop);



        #region Conductor 和 Camera 模块交互

        /// <summary>
        /// Carries one int column value after the header. It shares its id with the response, so
        /// the header name alone does not tell the two apart.
        /// </summary>
        public class Camera_1_GetDropImageInfo_Request
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            [ProtocolField(Order = 1)]
            public int Drop_Center_Col = 0;

            public Camera_1_GetDropImageInfo_Request()
            {
                Header.SetName(CameraProtocol.CMDCamera_1_GetDropImageInfo);
            }
        };

        /// <summary>
        /// The reply holds two floats, three int mean values, the image width and height, and
        /// finally a variable-length thumbnail. It uses the same id as the request.
        /// </summary>
        public class Camera_1_GetDropImageInfo_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            [ProtocolField(Order = 1)]
            public float X1 = 0;

            [ProtocolField(Order = 2)]
            public float X2 = 0;

            [ProtocolField(Order = 3)]
            public int AvgMean = 0;

            [ProtocolField(Order = 4)]
            public int MaxMean = 0;

            [ProtocolField(Order = 5)]
            public int MinMean = 0;

            [ProtocolField(Order = 6)]
            public int Width = 0;

            [ProtocolField(Order = 7)]
            public int Height = 0;

            /// <summary>
            /// The only variable-length field in the class, and it comes last at Order 8. It is
            /// tagged with UInt32 as its EnumeratorLengthType, the same setting that ImageData uses
            /// in the snapshot response.
            /// </summary>
            [ProtocolField(Order = 8, EnumeratorLengthType = typeof(UInt32))]
            public Byte[] ThumbnailData;

            public Camera_1_GetDropImageInfo_Response()
            {

                Header.SetName(CameraProtocol.CMDCamera_1_GetDropImageInfo);


                // Starts as an empty array rather than null. A reply built without a thumbnail
                // therefore still holds an array whose Length is 0.
                ThumbnailData = new Byte[0];



            }
        };

        /// <summary>
        /// Sends one Status byte under the StreamStatus id. The matching response carries only its
        /// header.
        /// </summary>
        public class Camera_1_StreamStatus_Request
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            [ProtocolField(Order = 1)]
            public Byte Status = 0;

            public Camera_1_StreamStatus_Request()
            {
                Header.SetName(CameraProtocol.CMDCamera_1_StreamStatus);
            }
        };

        /// <summary>
        /// Header only. It acknowledges a StreamStatus request under the same id and returns no
        /// data.
        /// </summary>
        public class Camera_1_StreamStatus_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public Camera_1_StreamStatus_Response()
            {
                Header.SetName(CameraProtocol.CMDCamera_1_StreamStatus);
            }

        };

        /// <summary>
        /// Same layout as the stream status request: a header followed by one Status byte, which
        /// defaults to 0.
        /// </summary>
        public class Camera_1_CameraStatus_Request
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            [ProtocolField(Order = 1)]
            public Byte Status = 0;

            public Camera_1_CameraStatus_Request()
            {
                Header.SetName(CameraProtocol.CMDCamera_1_CameraStatus);
            }

        };

        /// <summary>
        /// Header-only reply under the CameraStatus id.
        /// </summary>
        public class Camera_1_CameraStatus_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public Camera_1_CameraStatus_Response()
            {
                Header.SetName(CameraProtocol.CMDCamera_1_CameraStatus);
            }
        };


        /// <summary>
        /// Sends both exposure values in one message, in the order Monitor then LaserPos.
        /// </summary>
        public class Camera_1_SetCameraExposure_Request
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// Both exposure floats always travel together. A caller that changes only one of them
            /// still sends the other, which is 0 unless it is set.
            /// </summary>
            [ProtocolField(Order = 1)]
            public float Exposure_Monitor_us = 0;

            [ProtocolField(Order = 2)]
            public float Exposure_LaserPos_us = 0;

            public Camera_1_SetCameraExposure_Request()
            {
                Header.SetName(CameraProtocol.CMDCamera_1_SetCameraExposure);
            }
        };

        public class Camera_1_SetCameraExposure_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// Stays 0 unless the sender sets it, so an untouched reply reads as 0.
            /// </summary>
            [ProtocolField(Order = 1)]
            public Byte SetSuccess = 0;

            public Camera_1_SetCameraExposure_Response()
            {
                Header.SetName(CameraProtocol.CMDCamera_1_SetCameraExposure);
            }
        };

        /// <summary>
        /// Header only. The reply returns the two exposure floats in the same order the set request
        /// uses, at Orders 1 and 2.
        /// </summary>
        public class Camera_1_GetCameraExposure_Request
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public Camera_1_GetCameraExposure_Request()
            {
                Header.SetName(CameraProtocol.CMDCamera_1_GetCameraExposure);
            }
        };

        public class Camera_1_GetCameraExposure_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            [ProtocolField(Order = 1)]
            public float Exposure_Monitor_us = 0;

            [ProtocolField(Order = 2)]
            public float Exposure_LaserPos_us = 0;

            public Camera_1_GetCameraExposure_Response()
            {
                Header.SetName(CameraProtocol.CMDCamera_1_GetCameraExposure);
            }
        };

        /// <summary>
        /// Stamped with RequestImageSize (7). The reply class switches to ReportImageSize (8).
        /// </summary>
        public class Camera_1_ImageSize_Request
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public Camera_1_ImageSize_Request()
            {
                Header.SetName(CameraProtocol.CMDCamera_1_RequestImageSize);
            }
        };

        /// <summary>
        /// Three unsigned 32-bit values in the order width, height, frame size. All of them are 0
        /// until the sender fills them.
        /// </summary>
        public class Camera_1_ImageSize_Respond
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            [ProtocolField(Order = 1)]
            public UInt32 Width = 0;

            [ProtocolField(Order = 2)]
            public UInt32 Height = 0;

            /// <summary>
            /// Sent as its own value. Nothing here computes it from Width and Height.
            /// </summary>
            [ProtocolField(Order = 3)]
            public UInt32 Framesize = 0;

            public Camera_1_ImageSize_Respond()
            {
                Header.SetName(CameraProtocol.CMDCamera_1_ReportImageSize);
            }
        };



        /// <summary>
        /// Header only, under the CreateBackground id (9). The reply, Camera_1_Background_Respond,
        /// is also header only and uses id 10.
        /// </summary>
        public class Camera_1_SnapShotForBackground_Request
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public Camera_1_SnapShotForBackground_Request()
            {
                Header.SetName(CameraProtocol.CMDCamera_1_SnapShotForBackground);
            }
        };

        public class Camera_1_Background_Respond
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public Camera_1_Background_Respond()
            {
                Header.SetName(CameraProtocol.CMDCamera_1_ReportBackground);
            }
        };
        #endregion

        #region 握手信号
        /// <summary>
        /// Sends the camera GUID as raw bytes after the header. The matching response is header
        /// only and uses the same id.
        /// </summary>
        public class Camera_1_ConnectHandShake_Request
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            [ProtocolField(Order = 1)]
            public Byte[] GuidBytes; //相机guid

            public Camera_1_ConnectHandShake_Request()
            {
                Header.SetName(CameraProtocol.CMDCamera_1_ConnectHandShake);
                // Marshal.SizeOf of a Guid is 16, so the array starts as 16 zero bytes.
                // Guid.ToByteArray also returns 16 bytes, so its result matches this length.
                // Unlike ThumbnailData and ImageData, this field has no EnumeratorLengthType
                // setting.
                GuidBytes = new Byte[Marshal.SizeOf(Guid.Empty)];
            }
        };

        /// <summary>
        /// Header-only reply under the ConnectHandShake id (34).
        /// </summary>
        public class Camera_1_ConnectHandShake_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public Camera_1_ConnectHandShake_Response()
            {
                Header.SetName(CameraProtocol.CMDCamera_1_ConnectHandShake);
            }
        };
        #endregion

        #region 心跳信号
        /// <summary>
        /// Header only, under CameraDamaged (35). The response class below has exactly the same
        /// shape and id.
        /// </summary>
        public class Camera_1_CameraDamaged_Request
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public Camera_1_CameraDamaged_Request()
            {
                Header.SetName(CameraProtocol.CMDCamera_1_CameraDamaged);
            }
        }

        public class Camera_1_CameraDamaged_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public Camera_1_CameraDamaged_Response()
            {
                Header.SetName(CameraProtocol.CMDCamera_1_CameraDamaged);
            }
        }
        #endregion

        /// <summary>
        /// Carries one VersionCheck byte, which defaults to 0. The Connect_Response that pairs with
        /// it is header only.
        /// </summary>
        public class Camera_1_Connect_Request
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            [ProtocolField(Order = 1)]
            public Byte VersionCheck = 0;

            public Camera_1_Connect_Request()
            {
                Header.SetName(CameraProtocol.CMDCamera_1_Connect);
            }
        };

        public class Camera_1_Connect_Response
        {

            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();


            public Camera_1_Connect_Response()
            {
                Header.SetName(CameraProtocol.CMDCamera_1_Connect);
            }
        };

        //Behavior命令
        public class Camera_1_PixelSize_Request
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// Stamped with RequestPixelSize (11) and carries no payload. The reply arrives as
            /// Camera_1_PixelSize_Respond under id 12.
            /// </summary>
            public Camera_1_PixelSize_Request()
            {
                Header.SetName(CameraProtocol.CMDCamera_1_RequestPixelSize);
            }
        };

        /// <summary>
        /// Unlike the image size reply, which uses UInt32 counts, width and height here are floats.
        /// </summary>
        public class Camera_1_PixelSize_Respond
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            [ProtocolField(Order = 1)]
            public float Width = 0;

            [ProtocolField(Order = 2)]
            public float Height = 0;

            public Camera_1_PixelSize_Respond()
            {
                Header.SetName(CameraProtocol.CMDCamera_1_ReportPixelSize);
            }
        };

        /// <summary>
        /// A header-only message under CameraException (14). No request class here pairs with it.
        /// </summary>
        public class Camera_1_Exception
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public Camera_1_Exception()
            {
                Header.SetName(CameraProtocol.CMDCamera_1_CameraException);
            }
        };

        //Conductor命令Monitor
        //一帧
        public class Camera_1_SnapShotForOriginImage_Request
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// Selects the frame with a single byte, so the values range from 0 to 255 and default
            /// to 0.
            /// </summary>
            [ProtocolField(Order = 1)]
            public Byte FrameId = 0;
            public Camera_1_SnapShotForOriginImage_Request()
            {
                Header.SetName(CameraProtocol.CMDCamera_1_SnapShotForOriginImage);
            }
        };

        //Monitor返回Conductor
        public class Camera_1_SnapShotForOriginImage_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// Sits at Order 1, the same position as the FrameId in the request.
            /// </summary>
            [ProtocolField(Order = 1)]
            public Byte FrameId = 0;

            /// <summary>
            /// A List&lt;Byte&gt;, unlike the Byte[] thumbnail. It is still tagged with a UInt32
            /// EnumeratorLengthType.
            /// </summary>
            [ProtocolField(Order = 2, EnumeratorLengthType = typeof(UInt32))]
            public List<Byte> ImageData;

            public Camera_1_SnapShotForOriginImage_Response()
            {
                Header.SetName(CameraProtocol.CMDCamera_1_SnapShotForOriginImage);
                // Starts as an empty list, so the field is never null on a new instance and Count
                // reads 0 until bytes are added.
                ImageData = new List<byte>();
            }
        };

        public class Camera_1_ImageError_Report
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// Created in the constructor, so a new report always holds an ErrorCode object instead
            /// of null.
            /// </summary>
            [ProtocolField(Order = 1)]
            public ProtocolErrorCode ErrorCode; //On Camera Manager

            public Camera_1_ImageError_Report()
            {
                Header.SetName(CameraProtocol.CMDCamera_1_ImageError);
                ErrorCode = new ProtocolErrorCode();
            }
        };


        /// <summary>
        /// Conductor请求Camera模块发送分析之后的数据帧
        /// </summary>
        public class Camera_1_StreamInfo_Request
        {
            /// <summary>
            /// A header followed by seven fields at Orders 1 to 7. They mix byte flags, an enum
            /// status and three floats.
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            //追踪调试上下文(正常调试请使用0,高光谱多波长计量请填写正值)
            //客户端会在索取的值回复里带上相同的上下文标识，客户端利用该上下文取Hold自己申请的帧
            [ProtocolField(Order = 1)]
            public UInt32 ContextID = 0;

            /// <summary>
            /// A byte flag, as is IsCheckSymmetry at Order 6. Both default to 0.
            /// </summary>
            [ProtocolField(Order = 2)]
            public Byte IsCheckSatellites = 0;
            /// <summary>
            /// Has no initializer, so it starts as IntelliMaintainStat.None (0). The enum is backed
            /// by Byte.
            /// </summary>
            [ProtocolField(Order = 3)]
            public IntelliMaintainStat CurrentStatus;
            /// <summary>
            /// Velocity, Amplitude and Frequency are plain floats that default to 0. They are sent
            /// whether or not the caller sets them.
            /// </summary>
            [ProtocolField(Order = 4)]
            public float Velocity = 0;
            [ProtocolField(Order = 5)]
            public float Amplitude = 0;
            [ProtocolField(Order = 6)]
            public Byte IsCheckSymmetry = 0;
            [ProtocolField(Order = 7)]
            public float Frequency = 0;

            public Camera_1_StreamInfo_Request()
            {
                Header.SetName(CameraProtocol.CMDCamera_1_RequestStreamInfo);
            }
        };

        //Monitor返回Conductor
        public class Camera_1_StreamInfo_Respond
        {
            /// <summary>
            /// Begins with the same ContextID as the request at Order 1, followed by fourteen
            /// analysis fields.
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            //追踪调试上下文(正常调试请使用0,高光谱多波长计量请填写正值)
            //客户端会在索取的值回复里带上相同的上下文标识，客户端利用该上下文取Hold自己申请的帧
            [ProtocolField(Order = 1)]
            public UInt32 ContextID = 0;

            [ProtocolField(Order = 2)]
            public Byte HasStream = 0;

            [ProtocolField(Order = 3)]
            public Byte HasDrops = 0;

            /// <summary>
            /// A validity byte comes before NeckArea and NeckAverageWidth. In the same way,
            /// IsValidWaveLength at Order 9 comes before ValidWaveLength.
            /// </summary>
            [ProtocolField(Order = 4)]
            public Byte IsValidNeckArea = 0;

            [ProtocolField(Order = 5)]
            public UInt32 NeckArea = 0;

            [ProtocolField(Order = 6)]
            public UInt32 NeckAverageWidth = 0;

            /// <summary>
            /// Y comes before X here. Camera_1_GetTopDropCenterPos_Response uses the opposite
            /// order, X then Y.
            /// </summary>
            [ProtocolField(Order = 7)]
            public float TopDrop_Y = 0;

            [ProtocolField(Order = 8)]
            public float TopDrop_X = 0;

            [ProtocolField(Order = 9)]
            public Byte IsValidWaveLength = 0;

            [ProtocolField(Order = 10)]
            public float ValidWaveLength = 0;

            [ProtocolField(Order = 11)]
            public UInt32 DropsNumber = 0;  //区分excess模式下的众多drop

            /// <summary>
            /// 由于过大卫星滴导致合并
            /// </summary>
            [ProtocolField(Order = 12)]
            public Byte IsSatellitesMerged = 0;

            [ProtocolField(Order = 13)]
            public Byte IsDropSymmetry = 0; //液滴是否对称

            [ProtocolField(Order = 14)]
            public float StreamWidth = 0;//避免wavelength超范围后无法从报告信息得到液滴宽度的问题

            /// <summary>
            /// The last field, a UInt32 that defaults to 0.
            /// </summary>
            [ProtocolField(Order = 15)]
            public UInt32 TimeStamp = 0;  

            public Camera_1_StreamInfo_Respond()
            {
                Header.SetName(CameraProtocol.CMDCamera_1_ReportStreamInfo);
            }
        };

        /// <summary>
        /// Header only. The reply uses the same id.
        /// </summary>
        public class Camera_1_GeImageInfo_Request
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public Camera_1_GeImageInfo_Request()
            {
                Header.SetName(CameraProtocol.CMDCamera_1_GeImageInfo);
            }
        };

        /// <summary>
        /// Has the same fields as Camera_1_StreamInfo_Respond but without ContextID, so every
        /// shared field sits one Order lower. For example, TopDrop_Y is Order 7 there and Order 6
        /// here. NeckY is added at Order 15. Code that copies between the two classes must match
        /// fields by name, not by Order.
        /// </summary>
        public class Camera_1_GeImageInfo_Respond
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            [ProtocolField(Order = 1)]
            public Byte HasStream = 0;

            [ProtocolField(Order = 2)]
            public Byte HasDrops = 0;

            [ProtocolField(Order = 3)]
            public Byte IsValidNeckArea = 0;

            [ProtocolField(Order = 4)]
            public UInt32 NeckArea = 0;

            [ProtocolField(Order = 5)]
            public UInt32 NeckAverageWidth = 0;

            [ProtocolField(Order = 6)]
            public float TopDrop_Y = 0;

            [ProtocolField(Order = 7)]
            public float TopDrop_X = 0;

            [ProtocolField(Order = 8)]
            public Byte IsValidWaveLength = 0;

            [ProtocolField(Order = 9)]
            public float ValidWaveLength = 0;

            [ProtocolField(Order = 10)]
            public UInt32 DropsNumber = 0;  //区分excess模式下的众多drop

            /// <summary>
            /// 由于过大卫星滴导致合并
            /// </summary>
            [ProtocolField(Order = 11)]
            public Byte IsSatellitesMerged = 0;

            [ProtocolField(Order = 12)]
            public Byte IsDropSymmetry = 0; //液滴是否对称

            [ProtocolField(Order = 13)]
            public float StreamWidth = 0;//避免wavelength超范围后无法从报告信息得到液滴宽度的问题

            [ProtocolField(Order = 14)]
            public UInt32 TimeStamp = 0;
            /// <summary>
            /// Present only in this reply, not in the StreamInfo reply.
            /// </summary>
            [ProtocolField(Order = 15)]
            public float NeckY = 0;   

            public Camera_1_GeImageInfo_Respond()
            {
                Header.SetName(CameraProtocol.CMDCamera_1_GeImageInfo);
            }
        };

        /// <summary>
        /// 请求贯穿线
        /// </summary>
        public class Camera_1_FindLaserPosition_Request
        {
            /// <summary>
            /// Header only, under ReqFindLaserPos (19).
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public Camera_1_FindLaserPosition_Request()
            {
                Header.SetName(CameraProtocol.CMDCamera_1_RequestFindLaserPosition);
            }
        }
        /// <summary>
        /// 回复贯穿线
        /// </summary>
        public class Camera_1_FindLaserPosition_Respond
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// A found flag byte comes before the float position. Both default to 0, so a reply
            /// that is never filled reads as not found at position 0.
            /// </summary>
            [ProtocolField(Order = 1)]
            public Byte FoundLaserPosition = 0;
            [ProtocolField(Order = 2)]
            public float LaserPosition = 0;

            public Camera_1_FindLaserPosition_Respond()
            {
                Header.SetName(CameraProtocol.CMDCamera_1_ReportFindLaserPosition);
            }
        }

        /// <summary>
        /// 发送t2相位值
        /// </summary>
        public class Camera_1_T2DropDelay_Request
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// The only payload of the request, a float that defaults to 0.
            /// </summary>
            [ProtocolField(Order = 1)]
            public float StrobePhase = 0;

            public Camera_1_T2DropDelay_Request()
            {
                Header.SetName(CameraProtocol.CMDCamera_1_RequestT2DropDelay);
            }
        }

        /// <summary>
        /// 回复t2粗计量结果
        /// </summary>
        public class Camera_1_T2DropDelay_Respond
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// A success byte at Order 1, followed by four floats at Orders 2 to 5. All of them
            /// default to 0.
            /// </summary>
            [ProtocolField(Order = 1)]
            public Byte IsGotDropDelay = 0;

            [ProtocolField(Order = 2)]
            public float NoOptimizedT2DropDelay = 0;

            [ProtocolField(Order = 3)]
            public float AverageWaveLength = 0;

            [ProtocolField(Order = 4)]
            public float AverageDropWaveLength = 0;

            [ProtocolField(Order = 5)]
            public float BreakOffPosition = 0;

            public Camera_1_T2DropDelay_Respond()
            {
                Header.SetName(CameraProtocol.CMDCamera_1_ReportT2DropDelay);
            }
        }

        /// <summary>
        /// 发送参考点信息
        /// </summary>
        public class Camera_1_T2Info_Request
        {
            /// <summary>
            /// Eight floats follow the header at Orders 1 to 8. Although this is a request, it
            /// carries the ReportT2Info id (23), and Camera_1_T2Info_Response answers with
            /// AcceptT2Info (24).
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            [ProtocolField(Order = 1)]
            public float Frequency = 0;

            [ProtocolField(Order = 2)]
            public float Amplitude = 0;

            [ProtocolField(Order = 3)]
            public float T1 = 0;

            [ProtocolField(Order = 4)]
            public float RawDropDelay = 0;

            [ProtocolField(Order = 5)]
            public float DropDelay = 0;

            [ProtocolField(Order = 6)]
            public float AverageVelocity = 0;

            [ProtocolField(Order = 7)]
            public float T1SD = 0;

            [ProtocolField(Order = 8)]
            public float xTime = 0;

            public Camera_1_T2Info_Request()
            {
                Header.SetName(CameraProtocol.CMDCamera_1_ReportT2Info);
            }
        }

        /// <summary>
        /// Header only. It acknowledges the T2 info under id 24.
        /// </summary>
        public class Camera_1_T2Info_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public Camera_1_T2Info_Response()
            {
                Header.SetName(CameraProtocol.CMDCamera_1_AcceptT2Info);
            }
        }

        /// <summary>
        /// 询问默认的输出功率和脉冲宽度用以初始化
        /// </summary>
        public class Camera_1_DefaultLEDParameter_Request
        {
            /// <summary>
            /// Header only, under id 25. The reply carries one byte.
            /// </summary>
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public Camera_1_DefaultLEDParameter_Request()
            {
                Header.SetName(CameraProtocol.CMDCamera_1_RequestDefaultLEDParameter);
            }
        }

        /// <summary>
        /// 返回默认的输出功率和脉冲宽度
        /// </summary>
        public class Camera_1_DefaultLEDParameter_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// A single byte with no initializer, so a new reply carries 0.
            /// </summary>
            [ProtocolField(Order = 1)]
            public Byte LEDPusleWidth;
            public Camera_1_DefaultLEDParameter_Response()
            {
                Header.SetName(CameraProtocol.CMDCamera_1_ReportDefaultLEDParameter);
            }
        }

        /// <summary>
        /// Header only, under id 27.
        /// </summary>
        public class Camera_1_RequestImageMean_Request
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public Camera_1_RequestImageMean_Request()
            {
                Header.SetName(CameraProtocol.CMDCamera_1_RequestImageMean);
            }
        };

        public class Camera_1_ReportImageMean_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            /// <summary>
            /// The three floats have no initializers, so each one starts at 0f.
            /// </summary>
            [ProtocolField(Order = 1)]
            public float ImageMean;
            [ProtocolField(Order = 2)]
            public float MaxRowImageMean;
            [ProtocolField(Order = 3)]
            public float MinRowImageMean;
            public Camera_1_ReportImageMean_Response()
            {
                Header.SetName(CameraProtocol.CMDCamera_1_ReportImageMean);
            }
        }

        /// <summary>
        /// Backed by Byte, so the status takes values from 0 to 255. Only 0 to 7 are named. Casting
        /// a received byte to this enum does not reject values from 8 to 255.
        /// </summary>
        public enum IntelliMaintainStat : Byte
        {
            None = 0,
            Maintain = 1,
            Monitor = 2,
            SetupMaintain = 3,
            Frequency = 4,
            StrobePhase = 5,
            Orifice = 6,
            /// <summary>
            /// An explicit member at 7, separate from None (0). None is the value that an unset
            /// CurrentStatus holds.
            /// </summary>
            Undefined = 7,
        }

        /// <summary>
        /// Header only. Its reply shares the GetTopDropCenterPos id (37).
        /// </summary>
        public class Camera_1_GetTopDropCenterPos_Request
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public Camera_1_GetTopDropCenterPos_Request()
            {
                Header.SetName(CameraProtocol.CMDCamera_1_GetTopDropCenterPos);
            }
        }

        public class Camera_1_GetTopDropCenterPos_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// X is Order 1 and Y is Order 2, the reverse of the TopDrop_Y/TopDrop_X order in the
            /// stream info replies.
            /// </summary>
            [ProtocolField(Order = 1)]
            public float topDropX;
            [ProtocolField(Order = 2)]
            public float topDropY;
            public Camera_1_GetTopDropCenterPos_Response()
            {
                Header.SetName(CameraProtocol.CMDCamera_1_GetTopDropCenterPos);
            }
        }

        public class Camera_1_ReportT1Info_Request
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();
            /// <summary>
            /// Two floats after the header, at Orders 1 and 2. No response class pairs with this
            /// id.
            /// </summary>
            [ProtocolField(Order = 1)]
            public float T1Average;
            [ProtocolField(Order = 2)]
            public float T1SD;
            public Camera_1_ReportT1Info_Request()
            {
                Header.SetName(CameraProtocol.CMDCamera_1_ReportT1Info);
            }
        }

        /// <summary>
        /// Header only. The response class has the same shape and the same id (39).
        /// </summary>
        public class Camera_1_RecordCalibrationTopDrop_Request
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public Camera_1_RecordCalibrationTopDrop_Request()
            {
                Header.SetName(CameraProtocol.CMDCamera_1_RecordCalibrationTopDrop);
            }
        };

        public class Camera_1_RecordCalibrationTopDrop_Response
        {
            [ProtocolField(Order = 0)]
            public MsgHeader Header = new MsgHeader();

            public Camera_1_RecordCalibrationTopDrop_Response()
            {
                Header.SetName(CameraProtocol.CMDCamera_1_RecordCalibrationTopDrop);
            }
        };


    }
}
