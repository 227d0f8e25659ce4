// Stand-in for the SDK's ManageLiteAV data types and enums: only the members that Rain.Tencent uses,
// as plain classes with public fields, so the library builds and runs without the Windows-only SDK.
using System;

namespace ManageLiteAV
{
    public enum TRTCAppScene { }
    public enum TRTCAudioQuality { TRTCAudioQualityDefault }
    public enum TRTCDeviceState { }
    public enum TRTCDeviceType { TRTCDeviceTypeCamera, TRTCDeviceTypeMic, TRTCDeviceTypeSpeaker }
    /// <summary>
    /// Only the anchor role is named. The SDK also defines the audience role as 21, which appears
    /// here only as a cast, as in the tests.
    /// </summary>
    public enum TRTCRoleType { TRTCRoleAnchor = 0x14 }
    public enum TRTCScreenCaptureSourceType { }
    public enum TRTCTranscodingConfigMode { TRTCTranscodingConfigMode_Unknown }
    public enum TRTCVideoBufferType { TRTCVideoBufferType_Buffer }
    public enum TRTCVideoFillMode { TRTCVideoFillMode_Fit }
    public enum TRTCVideoMirrorType { TRTCVideoMirrorType_Disable }
    public enum TRTCVideoPixelFormat { TRTCVideoPixelFormat_I420 }
    public enum TRTCVideoResolution { TRTCVideoResolution_640_360 }
    public enum TRTCVideoResolutionMode { TRTCVideoResolutionModeLandscape }
    public enum TRTCVideoRotation { TRTCVideoRotation0 }
    /// <summary>
    /// Only the big stream is named. The SDK also defines the small stream as 1 and the sub stream
    /// as 2, which appear here only as casts.
    /// </summary>
    public enum TRTCVideoStreamType { TRTCVideoStreamTypeBig = 0 }
    public enum TXLiteAVWarning { }

    /// <summary>
    /// The stand-in's own error codes: a room entry without app id, user, signature or room, and
    /// a device PID it does not hold.
    /// </summary>
    public enum TXLiteAVError { ERR_ENTER_ROOM_PARAM = -1, ERR_DEVICE_NOT_FOUND = -2 }

    public class SIZE
    {
        public int cx, cy;
    }

    public class RECT
    {
        public int left, top, right, bottom;
    }

    public class TRTCImageBuffer
    {
        public byte[] buffer;
        public uint length, width, height;
    }

    public class TRTCLocalStatistics
    {
        public uint width, height, frameRate, videoBitrate, audioSampleRate, audioBitrate;
        public TRTCVideoStreamType streamType;
    }

    public class TRTCRemoteStatistics
    {
        public string userId;
        public uint finalLoss, width, height, frameRate, videoBitrate, audioSampleRate, audioBitrate;
        public TRTCVideoStreamType streamType;
    }

    public class TRTCStatistics
    {
        public uint upLoss, downLoss, appCpu, systemCpu, rtt, receivedBytes, sentBytes;
        public TRTCLocalStatistics[] localStatisticsArray;
        public uint localStatisticsArraySize;
        public TRTCRemoteStatistics[] remoteStatisticsArray;
        public uint remoteStatisticsArraySize;
    }

    public class TRTCMixUser
    {
        public string userId, roomId;
        public RECT rect;
        public int zOrder;
        public bool pureAudio;
        public TRTCVideoStreamType streamType;
    }

    public class TRTCParams
    {
        public uint sdkAppId, roomId;
        public string userId, userSig, streamId, userDefineRecordId, privateMapKey, businessInfo;
        public TRTCRoleType role;
    }

    public class TRTCQualityInfo
    {
        public string userId;
        public int quality;
    }

    public class TRTCSpeedTestResult
    {
        public string ip;
        public int quality, rtt;
        public float upLostRate, downLostRate;
    }

    public class TRTCVolumeInfo
    {
        public string userId;
        public uint volume;
    }

    public class TRTCScreenCaptureProperty
    {
        public bool enableCaptureMouse, enableHighLight, enableHighPerformance;
        public int highLightColor, highLightWidth;
    }

    public class TRTCScreenCaptureSourceInfo
    {
        public TRTCScreenCaptureSourceType type;
        public IntPtr sourceId;
        public string sourceName;
        public TRTCImageBuffer thumbBGRA, iconBGRA;
    }

    public class TRTCTranscodingConfig
    {
        public TRTCTranscodingConfigMode mode;
        public uint appId, bizId, videoWidth, videoHeight, videoBitrate, videoFramerate, videoGOP, backgroundColor;
        public string backgroundImage;
        public uint audioSampleRate, audioBitrate, audioChannels;
        public TRTCMixUser[] mixUsersArray;
        public uint mixUsersArraySize;
    }

    public class TRTCVideoEncParam
    {
        public TRTCVideoResolution videoResolution;
        public TRTCVideoResolutionMode resMode;
        public uint videoFps, videoBitrate, minVideoBitrate;
        public bool enableAdjustRes;
    }

    public class TRTCVideoFrame
    {
        public TRTCVideoPixelFormat videoFormat;
        public TRTCVideoBufferType bufferType;
        public byte[] data;
        public uint length, width, height, textureId;
        public ulong timestamp;
        public TRTCVideoRotation rotation;
    }

    public class TRTCRenderParams
    {
        public TRTCVideoFillMode fillMode;
        public TRTCVideoMirrorType mirrorType;
        public TRTCVideoRotation rotation;
    }

    public class TRTCPublishCDNParam
    {
        public uint appId, bizId;
        public string url;
    }
}
