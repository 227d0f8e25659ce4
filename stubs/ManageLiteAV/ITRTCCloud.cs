// Stand-in for the SDK's ITRTCCloud and its callback interface. It renders nothing and reaches no
// cloud: each call keeps what it was given, so a caller can read back what reached the SDK, and
// where the SDK answers through its callbacks it calls every registered callback right away, on
// the caller's thread.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace ManageLiteAV
{
    public interface ITRTCCloudCallback
    {
        void onAudioEffectFinished(int effectId, int code);
        void onCameraDidReady();
        void onConnectionLost();
        void onConnectionRecovery();
        void onConnectOtherRoom(string userId, TXLiteAVError errCode, string errMsg);
        void onDeviceChange(string deviceId, TRTCDeviceType type, TRTCDeviceState state);
        void onDisconnectOtherRoom(TXLiteAVError errCode, string errMsg);
        void onEnterRoom(int result);
        void onError(TXLiteAVError errCode, string errMsg, IntPtr arg);
        void onExitRoom(int reason);
        void onFirstAudioFrame(string userId);
        void onFirstVideoFrame(string userId, TRTCVideoStreamType streamType, int width, int height);
        void onMicDidReady();
        void onMissCustomCmdMsg(string userId, int cmdId, int errCode, int missed);
        void onNetworkQuality(TRTCQualityInfo localQuality, TRTCQualityInfo[] remoteQuality, uint remoteQualityCount);
        void onPlayBGMBegin(TXLiteAVError errCode);
        void onPlayBGMComplete(TXLiteAVError errCode);
        void onPlayBGMProgress(uint progressMS, uint durationMS);
        void onRecvCustomCmdMsg(string userId, int cmdID, uint seq, byte[] msg, uint msgSize);
        void onRecvSEIMsg(string userId, byte[] message, uint msgSize);
        void onRemoteUserEnterRoom(string userId);
        void onRemoteUserLeaveRoom(string userId, int reason);
        void onScreenCaptureCovered();
        void onScreenCapturePaused(int reason);
        void onScreenCaptureResumed(int reason);
        void onScreenCaptureStarted();
        void onScreenCaptureStoped(int reason);
        void onSendFirstLocalAudioFrame();
        void onSendFirstLocalVideoFrame(TRTCVideoStreamType streamType);
        void onSetMixTranscodingConfig(int errCode, string errMsg);
        void onSpeedTest(TRTCSpeedTestResult currentResult, uint finishedCount, uint totalCount);
        void onStartPublishCDNStream(int errCode, string errMsg);
        void onStartPublishing(int errCode, string errMsg);
        void onStatistics(TRTCStatistics statis);
        void onStopPublishCDNStream(int errCode, string errMsg);
        void onStopPublishing(int errCode, string errMsg);
        void onSwitchRole(TXLiteAVError errCode, string errMsg);
        void onTestMicVolume(uint volume);
        void onTestSpeakerVolume(uint volume);
        void onTryToReconnect();
        void onUserAudioAvailable(string userId, bool available);
        void onUserEnter(string userId);
        void onUserExit(string userId, int reason);
        void onUserSubStreamAvailable(string userId, bool available);
        void onUserVideoAvailable(string userId, bool available);
        void onUserVoiceVolume(TRTCVolumeInfo[] userVolumes, uint userVolumesCount, uint totalVolume);
        void onWarning(TXLiteAVWarning warningCode, string warningMsg, IntPtr arg);
        void onSwitchRoom(TXLiteAVError errCode, string errMsg);
        void onAudioDeviceCaptureVolumeChanged(uint volume, bool muted);
        void onAudioDevicePlayoutVolumeChanged(uint volume, bool muted);
    }

    public interface ITRTCScreenCaptureSourceList
    {
        uint getCount();
        TRTCScreenCaptureSourceInfo getSourceInfo(uint index);
        void release();
    }

    /// <summary>
    /// The capture sources of one getScreenCaptureSources call, each with zero-filled BGRA thumb and
    /// icon buffers of the asked sizes. A second release throws, as freeing twice would fail.
    /// </summary>
    public class TRTCScreenCaptureSourceList : ITRTCScreenCaptureSourceList
    {
        List<TRTCScreenCaptureSourceInfo> _sources;

        internal TRTCScreenCaptureSourceList(IEnumerable<TRTCScreenCaptureSourceInfo> sources, SIZE thumbSize, SIZE iconSize)
        {
            this._sources = sources.Select(s => new TRTCScreenCaptureSourceInfo
            {
                type = s.type,
                sourceId = s.sourceId,
                sourceName = s.sourceName,
                thumbBGRA = NewImage(thumbSize),
                iconBGRA = NewImage(iconSize),
            }).ToList();
        }

        static TRTCImageBuffer NewImage(SIZE size)
        {
            uint length = (uint)(size.cx * size.cy * 4);
            return new TRTCImageBuffer() { buffer = new byte[length], length = length, width = (uint)size.cx, height = (uint)size.cy };
        }

        public uint getCount()
        {
            return (uint)this._sources.Count;
        }
        public TRTCScreenCaptureSourceInfo getSourceInfo(uint index)
        {
            return this._sources[(int)index];
        }
        public void release()
        {
            if (this._sources == null)
            {
                throw new InvalidOperationException("The list has been released.");
            }
            this._sources = null;
        }
    }

    public class ITRTCCloud
    {
        static ITRTCCloud _shareInstance;

        /// <summary>
        /// The windows and screens that can be captured; the example and tests add them, as opening
        /// a window would. There is none to begin with.
        /// </summary>
        public static readonly List<TRTCScreenCaptureSourceInfo> screenCaptureSources = new List<TRTCScreenCaptureSourceInfo>();

        public static ITRTCCloud getTRTCShareInstance()
        {
            if (_shareInstance == null)
            {
                _shareInstance = new ITRTCCloud();
            }
            return _shareInstance;
        }
        /// <summary>
        /// Only drops the shared reference. The old instance keeps its callbacks and state and
        /// still answers calls, and the next getTRTCShareInstance builds a new one, whereas the
        /// SDK's call destroys the singleton itself.
        /// </summary>
        public static void destroyTRTCShareInstance()
        {
            _shareInstance = null;
        }

        public List<ITRTCCloudCallback> callbacks { get; } = new List<ITRTCCloudCallback>();
        public TRTCRenderParams localRenderParams { get; private set; }
        public bool customVideoCaptureEnabled { get; private set; }
        public TRTCVideoFrame customVideoFrame { get; private set; }
        public TRTCParams roomParams { get; private set; }
        public TRTCAppScene appScene { get; private set; }
        public TRTCRoleType role { get; private set; }
        public uint audioVolumeEvaluationInterval { get; private set; }
        public TRTCAudioQuality? localAudioQuality { get; private set; }
        public IntPtr? localPreviewHwnd { get; private set; }
        public Dictionary<(string, TRTCVideoStreamType), IntPtr> remoteViews { get; } = new Dictionary<(string, TRTCVideoStreamType), IntPtr>();
        public bool localAudioMuted { get; private set; }
        public bool localVideoMuted { get; private set; }
        public Dictionary<string, bool> remoteAudioMuted { get; } = new Dictionary<string, bool>();
        public Dictionary<string, bool> remoteVideoMuted { get; } = new Dictionary<string, bool>();
        public bool allRemoteAudioMuted { get; private set; }
        public bool allRemoteVideoMuted { get; private set; }
        public bool systemAudioLoopbackStarted { get; private set; }
        public string systemAudioLoopbackPath { get; private set; }
        public uint systemAudioLoopbackVolume { get; private set; }
        public TRTCVideoEncParam videoEncoderParam { get; private set; }
        public TRTCVideoEncParam subStreamEncoderParam { get; private set; }
        public IntPtr? screenCaptureHwnd { get; private set; }
        public TRTCVideoStreamType screenCaptureStreamType { get; private set; }
        public TRTCVideoEncParam screenCaptureEncParam { get; private set; }
        public TRTCScreenCaptureSourceInfo screenCaptureSource { get; private set; }
        public RECT screenCaptureRect { get; private set; }
        public TRTCScreenCaptureProperty screenCaptureProperty { get; private set; }
        public uint subStreamMixVolume { get; private set; }
        public TRTCPublishCDNParam publishCDNParam { get; private set; }
        public string publishingStreamId { get; private set; }
        public TRTCVideoStreamType publishingStreamType { get; private set; }
        public TRTCTranscodingConfig mixTranscodingConfig { get; private set; }

        void Notify(Action<ITRTCCloudCallback> call)
        {
            foreach (var callback in this.callbacks.ToArray())
            {
                call(callback);
            }
        }

        public void addCallback(ITRTCCloudCallback callback)
        {
            this.callbacks.Add(callback);
        }
        public void removeCallback(ITRTCCloudCallback callback)
        {
            this.callbacks.Remove(callback);
        }
        public void setLocalRenderParams(ref TRTCRenderParams @params)
        {
            this.localRenderParams = @params;
        }
        public void enableCustomVideoCapture(bool enable)
        {
            this.customVideoCaptureEnabled = enable;
        }
        /// <summary>
        /// A frame is taken only while custom capture is enabled.
        /// </summary>
        public void sendCustomVideoData(TRTCVideoFrame frame)
        {
            if (this.customVideoCaptureEnabled)
            {
                this.customVideoFrame = frame;
            }
        }
        /// <summary>
        /// Entry needs the app id, user, signature and room; the result is the time entry took in
        /// milliseconds, at least 1, or the error code after onError.
        /// </summary>
        public void enterRoom(ref TRTCParams @params, TRTCAppScene scene)
        {
            var watch = Stopwatch.StartNew();
            this.roomParams = @params;
            this.appScene = scene;
            if (@params.sdkAppId == 0 || string.IsNullOrEmpty(@params.userId) || string.IsNullOrEmpty(@params.userSig) || @params.roomId == 0)
            {
                Notify(c => c.onError(TXLiteAVError.ERR_ENTER_ROOM_PARAM, "sdkAppId, userId, userSig and roomId must be set.", IntPtr.Zero));
                Notify(c => c.onEnterRoom((int)TXLiteAVError.ERR_ENTER_ROOM_PARAM));
                return;
            }
            // The value covers only the copy and the check above, so it is nearly always 1, where
            // the SDK's result is the time the room entry took.
            int elapsed = (int)watch.ElapsedMilliseconds + 1;
            Notify(c => c.onEnterRoom(elapsed));
        }
        public void exitRoom()
        {
            this.roomParams = null;
            Notify(c => c.onExitRoom(0));
        }
        public void switchRole(TRTCRoleType role)
        {
            this.role = role;
            Notify(c => c.onSwitchRole(0, ""));
        }
        public void enableAudioVolumeEvaluation(uint interval)
        {
            this.audioVolumeEvaluationInterval = interval;
        }
        public void startLocalAudio(TRTCAudioQuality quality)
        {
            this.localAudioQuality = quality;
        }
        public void stopLocalAudio()
        {
            this.localAudioQuality = null;
        }
        public void startLocalPreview(IntPtr rendHwnd)
        {
            this.localPreviewHwnd = rendHwnd;
        }
        public void stopLocalPreview()
        {
            this.localPreviewHwnd = null;
        }
        public void startRemoteView(string userId, TRTCVideoStreamType streamType, IntPtr rendView)
        {
            this.remoteViews[(userId, streamType)] = rendView;
        }
        public void stopRemoteView(string userId, TRTCVideoStreamType streamType)
        {
            this.remoteViews.Remove((userId, streamType));
        }
        public void muteLocalAudio(bool mute)
        {
            this.localAudioMuted = mute;
        }
        public void muteLocalVideo(bool mute)
        {
            this.localVideoMuted = mute;
        }
        public void muteRemoteAudio(string userId, bool mute)
        {
            this.remoteAudioMuted[userId] = mute;
        }
        public void muteRemoteVideoStream(string userId, bool mute)
        {
            this.remoteVideoMuted[userId] = mute;
        }
        public void muteAllRemoteAudio(bool mute)
        {
            this.allRemoteAudioMuted = mute;
        }
        public void muteAllRemoteVideoStreams(bool mute)
        {
            this.allRemoteVideoMuted = mute;
        }
        public void startSystemAudioLoopback(string path)
        {
            this.systemAudioLoopbackStarted = true;
            this.systemAudioLoopbackPath = path;
        }
        public void stopSystemAudioLoopback()
        {
            this.systemAudioLoopbackStarted = false;
        }
        public void setSystemAudioLoopbackVolume(uint volume)
        {
            this.systemAudioLoopbackVolume = volume;
        }
        public void setVideoEncoderParam(ref TRTCVideoEncParam @params)
        {
            this.videoEncoderParam = @params;
        }
        public void setSubStreamEncoderParam(ref TRTCVideoEncParam @params)
        {
            this.subStreamEncoderParam = @params;
        }
        public void startScreenCapture(IntPtr rendHwnd, TRTCVideoStreamType type, TRTCVideoEncParam @params)
        {
            this.screenCaptureHwnd = rendHwnd;
            this.screenCaptureStreamType = type;
            this.screenCaptureEncParam = @params;
            Notify(c => c.onScreenCaptureStarted());
        }
        public void stopScreenCapture()
        {
            this.screenCaptureHwnd = null;
            Notify(c => c.onScreenCaptureStoped(0));
        }
        public void selectScreenCaptureTarget(ref TRTCScreenCaptureSourceInfo source, ref RECT captureRect, ref TRTCScreenCaptureProperty property)
        {
            this.screenCaptureSource = source;
            this.screenCaptureRect = captureRect;
            this.screenCaptureProperty = property;
        }
        public void setSubStreamMixVolume(uint volume)
        {
            this.subStreamMixVolume = volume;
        }
        /// <summary>
        /// Lists only what the static screenCaptureSources holds at this call, where the SDK
        /// enumerates the machine's open windows and screens.
        /// </summary>
        public TRTCScreenCaptureSourceList getScreenCaptureSources(ref SIZE thumbSize, ref SIZE iconSize)
        {
            return new TRTCScreenCaptureSourceList(screenCaptureSources, thumbSize, iconSize);
        }
        public void startPublishCDNStream(ref TRTCPublishCDNParam param)
        {
            this.publishCDNParam = param;
            Notify(c => c.onStartPublishCDNStream(0, ""));
        }
        public void stopPublishCDNStream()
        {
            this.publishCDNParam = null;
            Notify(c => c.onStopPublishCDNStream(0, ""));
        }
        public void startPublishing(string streamId, TRTCVideoStreamType type)
        {
            this.publishingStreamId = streamId;
            this.publishingStreamType = type;
            Notify(c => c.onStartPublishing(0, ""));
        }
        public void stopPublishing()
        {
            this.publishingStreamId = null;
            Notify(c => c.onStopPublishing(0, ""));
        }
        public void setMixTranscodingConfig(TRTCTranscodingConfig config)
        {
            this.mixTranscodingConfig = config;
            Notify(c => c.onSetMixTranscodingConfig(0, ""));
        }
    }
}
