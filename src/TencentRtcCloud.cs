/*
 * Wraps the ManageLiteAV real-time audio/video SDK in two classes that expose plain ints and
 * wrapper types in place of the SDK's enums and structs. TencentRtcCloud holds the SDK object
 * obtained from getTRTCShareInstance and forwards each call to it, and every forwarding method
 * first throws ObjectDisposedException once that object is gone. TencentRtcCloudCallback
 * implements the SDK's callback interface and re-raises each SDK notification as a C# event. The
 * expected order is: get an instance through GetTRTCShareInstance, call Initialize with a
 * callback, use the room, capture and publishing methods, then Dispose. Dispose unregisters the
 * callback before it destroys the SDK instance.
 */
#pragma warning disable 1591

namespace Rain.Tencent
{
    using System;
    using ManageLiteAV;

    /// <summary>
    /// Turns each SDK callback into a public event and casts enum arguments to int, so subscribers
    /// never touch SDK enum types. The TRTCCloud it holds is the SDK object it is registered with,
    /// and Dispose uses it to unregister.
    /// </summary>
    public class TencentRtcCloudCallback : IDisposable, ITRTCCloudCallback
    {
        /// <summary>
        /// Set either by the internal constructor or by TencentRtcCloud.Initialize after it calls
        /// addCallback. It stays null for an instance built with the public constructor until
        /// Initialize runs, and in that state Dispose does nothing.
        /// </summary>
        internal ITRTCCloud TRTCCloud { get; set; }

        /// <summary>
        /// Registers itself with the given SDK object at once. A null argument leaves the instance
        /// unregistered, just as the public constructor does.
        /// </summary>
        internal TencentRtcCloudCallback(ITRTCCloud trtcCloud)
        {
            TRTCCloud = trtcCloud;
            if (TRTCCloud != null)
            {
                TRTCCloud.addCallback(this);
            }
        }
        /// <summary>
        /// Builds a detached callback. TencentRtcCloud.Initialize later registers it and fills
        /// TRTCCloud.
        /// </summary>
        public TencentRtcCloudCallback()
        {
            TRTCCloud = null;
        }

        /// <summary>
        /// Unregisters from the SDK and clears TRTCCloud, so a second call finds null and returns.
        /// Any exception thrown by removeCallback is swallowed, and the field is not cleared when
        /// that happens.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (TRTCCloud != null)
                {
                    TRTCCloud.removeCallback(this);
                    TRTCCloud = null;
                }
            }
            catch
            {
            }
        }

        #region -- Delegates/Events
        /// <summary>
        /// The enum-typed SDK values such as error codes, device types and stream types reach these
        /// handlers as int. Subscribers compare them against the numeric values of the SDK enums.
        /// </summary>
        public delegate void AudioEffectFinishedEventHandler(int effectId, int code);
        public delegate void ConnectOtherRoomEventHandler(string userId, int errCode, string errMsg);
        public delegate void DeviceChangeEventHandler(string deviceId, int type, int state);
        public delegate void EnterRoomEventHandler(int result);
        public delegate void ErrorCodeEventHandler(int errCode);
        public delegate void ErrorEventHandler(int errCode, string errMsg, System.IntPtr arg);
        public delegate void ErrorMsgEventHandler(int errCode, string errMsg);
        public delegate void FirstVideoFrameEventHandler(string userId, int streamType, int width, int height);
        public delegate void IntErrorMsgEventHandler(int errCode, string errMsg);
        public delegate void MissCustomCmdMsgEventHandler(string userId, int cmdId, int errCode, int missed);
        public delegate void NetworkQualityEventHandler(TencentRTCQualityInfo localQuality, TencentRTCQualityInfo[] remoteQuality, uint remoteQualityCount);
        public delegate void PlayBGMProgressEventHandler(uint progressMS, uint durationMS);
        public delegate void ReasonEventHandler(int reason);
        public delegate void RecvCustomCmdMsgEventHandler(string userId, int cmdID, uint seq, byte[] msg, uint msgSize);
        public delegate void RecvSEIMsgEventHandler(string userId, byte[] message, uint msgSize);
        public delegate void SendFirstLocalVideoFrameEventHandler(int streamType);
        public delegate void SpeedTestEventHandler(TencentRTCSpeedTestResult currentResult, uint finishedCount, uint totalCount);
        public delegate void StatisticsEventHandler(TencentRTCStatistics statis);
        public delegate void UserAvailableEventHandler(string userId, bool available);
        public delegate void UserIdEventHandler(string userId);
        public delegate void UserReasonEventHandler(string userId, int reason);
        public delegate void UserVoiceVolumeEventHandler(TencentRTCVolumeInfo[] userVolumes, uint userVolumesCount, uint totalVolume);
        public delegate void VoidEventHandler();
        public delegate void VolumeEventHandler(uint volume);
        public delegate void WarningEventHandler(int warningCode, string warningMsg, System.IntPtr arg);

        public delegate void AudioDeviceVolumeChangedEventHandler(uint volume, bool muted);

        /// <summary>
        /// Each event is raised directly from the matching SDK callback method below, on whatever
        /// thread the SDK calls it from. With no subscriber, the callback does nothing.
        /// </summary>
        public event AudioEffectFinishedEventHandler OnAudioEffectFinished;
        public event VoidEventHandler OnCameraDidReady;
        public event VoidEventHandler OnConnectionLost;
        public event VoidEventHandler OnConnectionRecovery;
        public event ConnectOtherRoomEventHandler OnConnectOtherRoom;
        public event DeviceChangeEventHandler OnDeviceChange;
        public event ErrorMsgEventHandler OnDisconnectOtherRoom;
        public event EnterRoomEventHandler OnEnterRoom;
        public event ErrorEventHandler OnError;
        public event ReasonEventHandler OnExitRoom;
        public event UserIdEventHandler OnFirstAudioFrame;
        public event FirstVideoFrameEventHandler OnFirstVideoFrame;
        public event VoidEventHandler OnMicDidReady;
        public event MissCustomCmdMsgEventHandler OnMissCustomCmdMsg;
        public event NetworkQualityEventHandler OnNetworkQuality;
        public event ErrorCodeEventHandler OnPlayBGMBegin;
        public event ErrorCodeEventHandler OnPlayBGMComplete;
        public event PlayBGMProgressEventHandler OnPlayBGMProgress;
        public event RecvCustomCmdMsgEventHandler OnRecvCustomCmdMsg;
        public event RecvSEIMsgEventHandler OnRecvSEIMsg;
        public event UserIdEventHandler OnRemoteUserEnterRoom;
        public event UserReasonEventHandler OnRemoteUserLeaveRoom;
        public event VoidEventHandler OnScreenCaptureCovered;
        public event ReasonEventHandler OnScreenCapturePaused;
        public event ReasonEventHandler OnScreenCaptureResumed;
        public event VoidEventHandler OnScreenCaptureStarted;
        public event ReasonEventHandler OnScreenCaptureStoped;
        public event VoidEventHandler OnSendFirstLocalAudioFrame;
        public event SendFirstLocalVideoFrameEventHandler OnSendFirstLocalVideoFrame;
        public event IntErrorMsgEventHandler OnSetMixTranscodingConfig;
        public event SpeedTestEventHandler OnSpeedTest;
        public event IntErrorMsgEventHandler OnStartPublishCDNStream;
        public event IntErrorMsgEventHandler OnStartPublishing;
        public event StatisticsEventHandler OnStatistics;
        public event IntErrorMsgEventHandler OnStopPublishCDNStream;
        public event IntErrorMsgEventHandler OnStopPublishing;
        public event ErrorMsgEventHandler OnSwitchRole;
        public event VolumeEventHandler OnTestMicVolume;
        public event VolumeEventHandler OnTestSpeakerVolume;
        public event VoidEventHandler OnTryToReconnect;
        public event UserAvailableEventHandler OnUserAudioAvailable;
        public event UserAvailableEventHandler OnUserSubStreamAvailable;
        public event UserAvailableEventHandler OnUserVideoAvailable;
        public event UserVoiceVolumeEventHandler OnUserVoiceVolume;
        public event WarningEventHandler OnWarning;
        public event UserIdEventHandler OnUserEnter;
        public event UserReasonEventHandler OnUserExit;
        public event ErrorMsgEventHandler OnSwitchRoom;
        public event AudioDeviceVolumeChangedEventHandler OnAudioDeviceCaptureVolumeChanged;
        public event AudioDeviceVolumeChangedEventHandler OnAudioDevicePlayoutVolumeChanged;
        #endregion

        #region -- ITRTCCloudCallback/Methods
        /// <summary>
        /// The callbacks from here on use ?.Invoke, which skips the whole call, arguments included,
        /// when no handler is attached.
        /// </summary>
        public void onAudioEffectFinished(int effectId, int code)
        {
            OnAudioEffectFinished?.Invoke(effectId, code);
        }
        public void onCameraDidReady()
        {
            OnCameraDidReady?.Invoke();
        }
        public void onConnectionLost()
        {
            OnConnectionLost?.Invoke();
        }
        public void onConnectionRecovery()
        {
            OnConnectionRecovery?.Invoke();
        }
        /// <summary>
        /// The cast (int)errCode keeps the numeric SDK error code, so a value outside the named
        /// members still arrives unchanged.
        /// </summary>
        public void onConnectOtherRoom(string userId, TXLiteAVError errCode, string errMsg)
        {
            OnConnectOtherRoom?.Invoke(userId, (int)errCode, errMsg);
        }
        public void onDeviceChange(string deviceId, TRTCDeviceType type, TRTCDeviceState state)
        {
            OnDeviceChange?.Invoke(deviceId, (int)type, (int)state);
        }
        public void onDisconnectOtherRoom(TXLiteAVError errCode, string errMsg)
        {
            OnDisconnectOtherRoom?.Invoke((int)errCode, errMsg);
        }
        public void onEnterRoom(int result)
        {
            OnEnterRoom?.Invoke(result);
        }
        public void onError(TXLiteAVError errCode, string errMsg, IntPtr arg)
        {
            OnError?.Invoke((int)errCode, errMsg, arg);
        }
        public void onExitRoom(int reason)
        {
            OnExitRoom?.Invoke(reason);
        }
        public void onFirstAudioFrame(string userId)
        {
            OnFirstAudioFrame?.Invoke(userId);
        }
        public void onFirstVideoFrame(string userId, TRTCVideoStreamType streamType, int width, int height)
        {
            OnFirstVideoFrame?.Invoke(userId, (int)streamType, width, height);
        }
        public void onMicDidReady()
        {
            OnMicDidReady?.Invoke();
        }
        public void onMissCustomCmdMsg(string userId, int cmdId, int errCode, int missed)
        {
            OnMissCustomCmdMsg?.Invoke(userId, cmdId, errCode, missed);
        }
        /// <summary>
        /// Turns the SDK quality structs into TencentRTCQualityInfo wrappers before raising the
        /// event. It does this work only when someone is subscribed.
        /// </summary>
        public void onNetworkQuality(TRTCQualityInfo localQuality, TRTCQualityInfo[] remoteQuality, uint remoteQualityCount) 
        {
            // Copying the delegate to a local means a handler removed on another thread after the
            // null check cannot turn the final call into a null invocation.
            var onNetworkQuality = OnNetworkQuality;
            if (onNetworkQuality != null)
            {
                var local = new TencentRTCQualityInfo(localQuality);
                // The count argument sets the array length, and the loop reads that many entries
                // from remoteQuality. With a count of 0 the handler still runs, getting the local
                // quality and an empty array.
                var remote = new TencentRTCQualityInfo[remoteQualityCount];
                for(var i = 0; i < remoteQualityCount; i++)
                {
                    remote[i] = new TencentRTCQualityInfo(remoteQuality[i]);
                }
                // The handler receives the count unchanged alongside the array, so remote.Length
                // always equals remoteQualityCount.
                onNetworkQuality(local, remote, remoteQualityCount);
            }
        }
        public void onPlayBGMBegin(TXLiteAVError errCode)
        {
            OnPlayBGMBegin?.Invoke((int)errCode);
        }
        public void onPlayBGMComplete(TXLiteAVError errCode)
        {
            OnPlayBGMComplete?.Invoke((int)errCode);
        }
        public void onPlayBGMProgress(uint progressMS, uint durationMS)
        {
            OnPlayBGMProgress?.Invoke(progressMS, durationMS);
        }
        public void onRecvCustomCmdMsg(string userId, int cmdID, uint seq, byte[] msg, uint msgSize)
        {
            OnRecvCustomCmdMsg?.Invoke(userId, cmdID, seq, msg, msgSize);
        }
        public void onRecvSEIMsg(string userId, byte[] message, uint msgSize)
        {
            OnRecvSEIMsg?.Invoke(userId, message, msgSize);
        }
        public void onRemoteUserEnterRoom(string userId)
        {
            OnRemoteUserEnterRoom?.Invoke(userId);
        }
        public void onRemoteUserLeaveRoom(string userId, int reason)
        {
            OnRemoteUserLeaveRoom?.Invoke(userId, reason);
        }
        public void onScreenCaptureCovered()
        {
            OnScreenCaptureCovered?.Invoke();
        }
        public void onScreenCapturePaused(int reason)
        {
            OnScreenCapturePaused?.Invoke(reason);
        }
        public void onScreenCaptureResumed(int reason)
        {
            OnScreenCaptureResumed?.Invoke(reason);
        }
        public void onScreenCaptureStarted()
        {
            OnScreenCaptureStarted?.Invoke();
        }
        public void onScreenCaptureStoped(int reason)
        {
            OnScreenCaptureStoped?.Invoke(reason);
        }
        public void onSendFirstLocalAudioFrame()
        {
            OnSendFirstLocalAudioFrame?.Invoke();
        }
        public void onSendFirstLocalVideoFrame(TRTCVideoStreamType streamType)
        {
            OnSendFirstLocalVideoFrame?.Invoke((int)streamType);
        }
        public void onSetMixTranscodingConfig(int errCode, string errMsg)
        {
            OnSetMixTranscodingConfig?.Invoke(errCode, errMsg);
        }
        /// <summary>
        /// The result is wrapped in a new TencentRTCSpeedTestResult on each call. Because of
        /// ?.Invoke, the wrapper is built only when a handler exists.
        /// </summary>
        public void onSpeedTest(TRTCSpeedTestResult currentResult, uint finishedCount, uint totalCount)
        {
            OnSpeedTest?.Invoke(new TencentRTCSpeedTestResult(currentResult), finishedCount, totalCount);
        }
        public void onStartPublishCDNStream(int errCode, string errMsg)
        {
            OnStartPublishCDNStream?.Invoke(errCode, errMsg);
        }
        public void onStartPublishing(int errCode, string errMsg)
        {
            OnStartPublishing?.Invoke(errCode, errMsg);
        }
        /// <summary>
        /// Each statistics report gets a fresh TencentRTCStatistics wrapper, built only while
        /// OnStatistics has subscribers.
        /// </summary>
        public void onStatistics(TRTCStatistics statis)
        {
            OnStatistics?.Invoke(new TencentRTCStatistics(statis));
        }
        public void onStopPublishCDNStream(int errCode, string errMsg)
        {
            OnStopPublishCDNStream?.Invoke(errCode, errMsg);
        }
        public void onStopPublishing(int errCode, string errMsg)
        {
            OnStopPublishing?.Invoke(errCode, errMsg);
        }
        public void onSwitchRole(TXLiteAVError errCode, string errMsg)
        {
            OnSwitchRole?.Invoke((int)errCode, errMsg);
        }
        public void onTestMicVolume(uint volume)
        {
            OnTestMicVolume?.Invoke(volume);
        }
        public void onTestSpeakerVolume(uint volume)
        {
            OnTestSpeakerVolume?.Invoke(volume);
        }
        public void onTryToReconnect()
        {
            OnTryToReconnect?.Invoke();
        }
        public void onUserAudioAvailable(string userId, bool available)
        {
            OnUserAudioAvailable?.Invoke(userId, available);
        }
        public void onUserEnter(string userId)
        {
            OnUserEnter?.Invoke(userId);
        }
        public void onUserExit(string userId, int reason)
        {
            OnUserExit?.Invoke(userId, reason);
        }
        public void onUserSubStreamAvailable(string userId, bool available)
        {
            OnUserSubStreamAvailable?.Invoke(userId, available);
        }
        public void onUserVideoAvailable(string userId, bool available)
        {
            OnUserVideoAvailable?.Invoke(userId, available);
        }
        /// <summary>
        /// Works the same way as onNetworkQuality. It builds userVolumesCount TencentRTCVolumeInfo
        /// wrappers from the SDK array, then passes them on with the count and the total volume.
        /// </summary>
        public void onUserVoiceVolume(TRTCVolumeInfo[] userVolumes, uint userVolumesCount, uint totalVolume)
        {
            var onUserVoiceVolume = OnUserVoiceVolume;
            if (onUserVoiceVolume != null)
            {
                // For example, with userVolumesCount 3 the handler gets a 3-element array built
                // from userVolumes[0..2]. With 0, it gets an empty array and totalVolume.
                var volume = new TencentRTCVolumeInfo[userVolumesCount];
                for(var i = 0; i < userVolumesCount; i++)
                {
                    volume[i] = new TencentRTCVolumeInfo(userVolumes[i]);
                }
                onUserVoiceVolume(volume, userVolumesCount, totalVolume);
            }
        }
        public void onWarning(TXLiteAVWarning warningCode, string warningMsg, IntPtr arg)
        {
            OnWarning?.Invoke((int)warningCode, warningMsg, arg);
        }
        public void onSwitchRoom(TXLiteAVError errCode, string errMsg)
        {
            OnSwitchRoom?.Invoke((int)errCode, errMsg);
        }
        public void onAudioDeviceCaptureVolumeChanged(uint volume, bool muted)
        {
            OnAudioDeviceCaptureVolumeChanged?.Invoke(volume, muted);
        }
        public void onAudioDevicePlayoutVolumeChanged(uint volume, bool muted)
        {
            OnAudioDevicePlayoutVolumeChanged?.Invoke(volume, muted);
        }
        #endregion
    }
    /// <summary>
    /// A facade over the SDK object. Each public method checks _trtcCloud, turns ints and wrapper
    /// types into SDK enums and structs, and forwards the call.
    /// </summary>
    public class TencentRtcCloud : IDisposable
    {
        /// <summary>
        /// A null value here means either Dispose has run or the constructor failed to get the SDK
        /// object. In both cases every method throws ObjectDisposedException.
        /// </summary>
        private ITRTCCloud _trtcCloud;
        /// <summary>
        /// The callback registered by Initialize. Dispose releases it before the SDK object is
        /// destroyed.
        /// </summary>
        private TencentRtcCloudCallback _trtcCloudCallback;
        /// <summary>
        /// Created on the first Initialize call and passed by ref to setLocalRenderParams on every
        /// call after that.
        /// </summary>
        private TRTCRenderParams _trtcRenderParams;
        /// <summary>
        /// The scene cast from the int given to EnterRoom and stored before the SDK call.
        /// </summary>
        private TRTCAppScene _curScene;
        /// <summary>
        /// The audio quality StartLocalAudio always passes. It is readonly, so this class never
        /// changes it.
        /// </summary>
        private readonly TRTCAudioQuality _trtcAudioQuality = TRTCAudioQuality.TRTCAudioQualityDefault;

        /// <summary>
        /// Private, so instances come only from GetTRTCShareInstance.
        /// </summary>
        private TencentRtcCloud()
        {
            try
            {
                _trtcCloud = ITRTCCloud.getTRTCShareInstance();
            }
            catch
            {
                // A failure to get the SDK instance is not reported here. It shows up later as
                // ObjectDisposedException on the first method call.
                _trtcCloud = null;
            }
        }
        /// <summary>
        /// Builds a new wrapper on every call. Each wrapper gets its SDK object from
        /// getTRTCShareInstance.
        /// </summary>
        public static TencentRtcCloud GetTRTCShareInstance()
        {
            return new TencentRtcCloud();
        }
        /// <summary>
        /// Releases in a fixed order. First the callback, which calls removeCallback while the SDK
        /// object still exists, then destroyTRTCShareInstance. Each field is set to null, so
        /// repeated calls are no-ops, and exceptions are swallowed.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (_trtcCloudCallback != null)
                {
                    _trtcCloudCallback.Dispose();
                    _trtcCloudCallback = null;
                }
                if (_trtcCloud != null)
                {
                    ITRTCCloud.destroyTRTCShareInstance();
                    _trtcCloud = null;
                }
            }
            catch
            {
            }
        }

        #region -- Methods
        /// <summary>
        /// Must run before the other calls that rely on local render settings or events. It applies
        /// the fit, no-mirror, no-rotation render parameters and, if a callback is given, registers
        /// it.
        /// </summary>
        public void Initialize(TencentRtcCloudCallback trtcCloudCallback)
        {
            if (_trtcCloud == null)
            {
                throw new ObjectDisposedException("TencentRtcCloud", "Object has been disposed.");
            }
            // Only the first call builds the defaults. Later calls reapply the same object,
            // including any changes the SDK wrote back through the ref.
            if (_trtcRenderParams == null)
            {
                _trtcRenderParams = new TRTCRenderParams()
                {
                    fillMode = TRTCVideoFillMode.TRTCVideoFillMode_Fit,
                    mirrorType = TRTCVideoMirrorType.TRTCVideoMirrorType_Disable,
                    rotation = TRTCVideoRotation.TRTCVideoRotation0,
                };
            }
            _trtcCloud.setLocalRenderParams(ref _trtcRenderParams);

            // A null callback leaves any callback registered earlier in place.
            if (trtcCloudCallback != null)
            {
                _trtcCloudCallback = trtcCloudCallback;
                _trtcCloud.addCallback(_trtcCloudCallback);
                // Giving the callback the SDK object after addCallback is what lets its own
                // Dispose call removeCallback later.
                _trtcCloudCallback.TRTCCloud = _trtcCloud;
            }
        }
        /// <summary>
        /// Switches the SDK to frames supplied through SendCustomVideoData. The enable flag is
        /// forwarded as-is.
        /// </summary>
        public void EnableCustomVideoCapture(bool enable)
        {
            if (_trtcCloud == null)
            {
                throw new ObjectDisposedException("TencentRtcCloud", "Object has been disposed.");
            }
            _trtcCloud.enableCustomVideoCapture(enable);
        }
        /// <summary>
        /// Wraps raw bytes as one I420 frame held in a memory buffer, with timestamp 0 and no
        /// rotation, and hands it to the SDK.
        /// </summary>
        public void SendCustomVideoData(byte[] data, uint width, uint height)
        {
            if (_trtcCloud == null)
            {
                throw new ObjectDisposedException("TencentRtcCloud", "Object has been disposed.");
            }
            // The width and height are uint, so the <= 0 tests only catch zero. A null or empty
            // buffer or a zero dimension returns silently rather than throwing.
            if (data == null || data.Length == 0 || width <= 0 || height <= 0)
            {
                return;
            }
            // The length is taken from data.Length and is not checked against width and height.
            // For I420, a 640x480 frame takes 640*480*3/2 = 460800 bytes.
            var frame = new TRTCVideoFrame()
            {
                videoFormat = TRTCVideoPixelFormat.TRTCVideoPixelFormat_I420,
                bufferType = TRTCVideoBufferType.TRTCVideoBufferType_Buffer,
                data = data,
                length = (uint)data.Length,
                width = width,
                height = height,
                timestamp = 0L,
                rotation = TRTCVideoRotation.TRTCVideoRotation0,
                textureId = 0,
            };
            _trtcCloud.sendCustomVideoData(frame);
        }
        public void EnterRoom(ref TencentRTCParams @params, int scene)
        {
            if (_trtcCloud == null)
            {
                throw new ObjectDisposedException("TencentRtcCloud", "Object has been disposed.");
            }
            // Rejects both a null wrapper and a wrapper whose Instance is null, before any state
            // changes.
            if (@params == null || @params.Instance == null)
            {
                throw new ArgumentNullException("@params", "Argument is null.");
            }
            // _curScene is updated before enterRoom runs, so it holds the new scene even if the
            // SDK call throws.
            _curScene = (TRTCAppScene)scene;
            TRTCParams param = @params.Instance;
            _trtcCloud.enterRoom(ref param, _curScene);
        }
        public void ExitRoom()
        {
            if (_trtcCloud == null)
            {
                throw new ObjectDisposedException("TencentRtcCloud", "Object has been disposed.");
            }
            _trtcCloud.exitRoom();
        }
        /// <summary>
        /// The role int is cast to TRTCRoleType unchecked and passed straight through.
        /// </summary>
        public void SwitchRole(int role)
        {
            if (_trtcCloud == null)
            {
                throw new ObjectDisposedException("TencentRtcCloud", "Object has been disposed.");
            }
            _trtcCloud.switchRole((TRTCRoleType)role);
        }
        /// <summary>
        /// The interval is forwarded unchanged. Volume reports arrive through the callback's
        /// OnUserVoiceVolume event.
        /// </summary>
        public void EnableAudioVolumeEvaluation(uint interval)
        {
            if (_trtcCloud == null)
            {
                throw new ObjectDisposedException("TencentRtcCloud", "Object has been disposed.");
            }
            _trtcCloud.enableAudioVolumeEvaluation(interval);
        }
        /// <summary>
        /// Always uses _trtcAudioQuality, so callers cannot choose a quality here.
        /// </summary>
        public void StartLocalAudio()
        {
            if (_trtcCloud == null)
            {
                throw new ObjectDisposedException("TencentRtcCloud", "Object has been disposed.");
            }
            _trtcCloud.startLocalAudio(_trtcAudioQuality);
        }
        public void StopLocalAudio()
        {
            if (_trtcCloud == null)
            {
                throw new ObjectDisposedException("TencentRtcCloud", "Object has been disposed.");
            }
            _trtcCloud.stopLocalAudio();
        }
        /// <summary>
        /// rendHwnd is a native window handle the SDK renders the preview into.
        /// </summary>
        public void StartLocalPreview(IntPtr rendHwnd)
        {
            if (_trtcCloud == null)
            {
                throw new ObjectDisposedException("TencentRtcCloud", "Object has been disposed.");
            }
            _trtcCloud.startLocalPreview(rendHwnd);
        }
        public void StopLocalPreview()
        {
            if (_trtcCloud == null)
            {
                throw new ObjectDisposedException("TencentRtcCloud", "Object has been disposed.");
            }
            _trtcCloud.stopLocalPreview();
        }
        /// <summary>
        /// streamType is cast to TRTCVideoStreamType unchecked, and the same stream type must be
        /// given to StopRemoteView.
        /// </summary>
        public void StartRemoteView(string userId, int streamType, IntPtr rendView)
        {
            if (_trtcCloud == null)
            {
                throw new ObjectDisposedException("TencentRtcCloud", "Object has been disposed.");
            }
            _trtcCloud.startRemoteView(userId, (TRTCVideoStreamType)streamType, rendView);
        }
        public void StopRemoteView(string userId, int streamType)
        {
            if (_trtcCloud == null)
            {
                throw new ObjectDisposedException("TencentRtcCloud", "Object has been disposed.");
            }
            _trtcCloud.stopRemoteView(userId, (TRTCVideoStreamType)streamType);
        }
        /// <summary>
        /// The mute methods below each forward their flag unchanged, differing only in which SDK
        /// mute call they make.
        /// </summary>
        public void MuteLocalAudio(bool mute)
        {
            if (_trtcCloud == null)
            {
                throw new ObjectDisposedException("TencentRtcCloud", "Object has been disposed.");
            }
            _trtcCloud.muteLocalAudio(mute);
        }
        public void MuteLocalVideo(bool mute)
        {
            if (_trtcCloud == null)
            {
                throw new ObjectDisposedException("TencentRtcCloud", "Object has been disposed.");
            }
            _trtcCloud.muteLocalVideo(mute);
        }
        public void MuteRemoteAudio(string userId, bool mute)
        {
            if (_trtcCloud == null)
            {
                throw new ObjectDisposedException("TencentRtcCloud", "Object has been disposed.");
            }
            _trtcCloud.muteRemoteAudio(userId, mute);
        }
        public void MuteRemoteVideoStream(string userId, bool mute)
        {
            if (_trtcCloud == null)
            {
                throw new ObjectDisposedException("TencentRtcCloud", "Object has been disposed.");
            }
            _trtcCloud.muteRemoteVideoStream(userId, mute);
        }
        public void MuteAllRemoteAudio(bool mute)
        {
            if (_trtcCloud == null)
            {
                throw new ObjectDisposedException("TencentRtcCloud", "Object has been disposed.");
            }
            _trtcCloud.muteAllRemoteAudio(mute);
        }
        public void MuteAllRemoteVideoStreams(bool mute)
        {
            if (_trtcCloud == null)
            {
                throw new ObjectDisposedException("TencentRtcCloud", "Object has been disposed.");
            }
            _trtcCloud.muteAllRemoteVideoStreams(mute);
        }
        /// <summary>
        /// The path is forwarded as given, including null.
        /// </summary>
        public void StartSystemAudioLoopback(string path)
        {
            if (_trtcCloud == null)
            {
                throw new ObjectDisposedException("TencentRtcCloud", "Object has been disposed.");
            }
            _trtcCloud.startSystemAudioLoopback(path);
        }
        public void StopSystemAudioLoopback()
        {
            if (_trtcCloud == null)
            {
                throw new ObjectDisposedException("TencentRtcCloud", "Object has been disposed.");
            }
            _trtcCloud.stopSystemAudioLoopback();
        }
        public void SetVideoEncoderParam(ref TencentRTCVideoEncParam @params)
        {
            if (_trtcCloud == null)
            {
                throw new ObjectDisposedException("TencentRtcCloud", "Object has been disposed.");
            }
            TRTCVideoEncParam param = null;
            if (@params != null && @params.Instance != null)
            {
                param = @params.Instance;
            }
            _trtcCloud.setVideoEncoderParam(ref param);
        }
        /// <summary>
        /// Handles nulls the same way as SetVideoEncoderParam, but applies the settings to the sub
        /// stream.
        /// </summary>
        public void SetSubStreamEncoderParam(ref TencentRTCVideoEncParam @params)
        {
            if (_trtcCloud == null)
            {
                throw new ObjectDisposedException("TencentRtcCloud", "Object has been disposed.");
            }
            TRTCVideoEncParam param = null;
            if (@params != null && @params.Instance != null)
            {
                param = @params.Instance;
            }
            _trtcCloud.setSubStreamEncoderParam(ref param);
        }
        /// <summary>
        /// The type int selects the TRTCVideoStreamType that carries the capture. A missing encoder
        /// parameter is forwarded as null.
        /// </summary>
        public void StartScreenCapture(IntPtr rendHwnd, int type, TencentRTCVideoEncParam @params)
        {
            if (_trtcCloud == null)
            {
                throw new ObjectDisposedException("TencentRtcCloud", "Object has been disposed.");
            }
            TRTCVideoEncParam param = null;
            if (@params != null && @params.Instance != null)
            {
                param = @params.Instance;
            }
            _trtcCloud.startScreenCapture(rendHwnd, (TRTCVideoStreamType)type, param);
        }
        public void StopScreenCapture()
        {
            if (_trtcCloud == null)
            {
                throw new ObjectDisposedException("TencentRtcCloud", "Object has been disposed.");
            }
            _trtcCloud.stopScreenCapture();
        }
        /// <summary>
        /// Only source is required. A missing rect or property is replaced with a default, and
        /// because they are passed by ref, the caller's variables end up holding those new
        /// defaults.
        /// </summary>
        public void SelectScreenCaptureTarget(ref TencentRTCScreenCaptureSourceInfo source, ref TencentRECT captureRect, ref TencentRTCScreenCaptureProperty property)
        {
            if (_trtcCloud == null)
            {
                throw new ObjectDisposedException("TencentRtcCloud", "Object has been disposed.");
            }
            // Throws ArgumentNullException before any default is written to captureRect or
            // property.
            if (source == null || source.Instance == null)
            {
                throw new ArgumentNullException("source", "Argument is null.");
            }
            TRTCScreenCaptureSourceInfo sourceInfo = source.Instance;

            if (captureRect == null || captureRect.Instance == null)
            {
                // Without a usable rect, an all-zero TencentRECT is sent.
                captureRect = new TencentRECT(0, 0, 0, 0);
            }
            RECT rect = captureRect.Instance;

            if (property == null || property.Instance == null)
            { 
                // The default property turns on mouse capture, highlight and high-performance
                // mode, with highLightWidth 0.
                property = new TencentRTCScreenCaptureProperty(
                    enableCaptureMouse: true, 
                    enableHighLight: true, 
                    enableHighPerformance: true,
                    highLightColor: 9223974, 
                    highLightWidth: 0
                );
            }
            // The SDK may write to the three locals through ref, but the caller's wrappers are not
            // updated from them.
            TRTCScreenCaptureProperty captureProperty = property.Instance;
            _trtcCloud.selectScreenCaptureTarget(ref sourceInfo, ref rect, ref captureProperty);
        }
        public void SetSubStreamMixVolume(uint volume)
        {
            if (_trtcCloud == null)
            {
                throw new ObjectDisposedException("TencentRtcCloud", "Object has been disposed.");
            }
            _trtcCloud.setSubStreamMixVolume(volume);
        }
        public void SetSystemAudioLoopbackVolume(uint volume)
        {
            if (_trtcCloud == null)
            {
                throw new ObjectDisposedException("TencentRtcCloud", "Object has been disposed.");
            }
            _trtcCloud.setSystemAudioLoopbackVolume(volume);
        }
        /// <summary>
        /// Fills in a default thumbnail size of 120x70 and an icon size of 20x20 when they are
        /// missing. The SDK's source list comes back wrapped in TencentRTCScreenCaptureSourceList.
        /// </summary>
        public TencentRTCScreenCaptureSourceList GetScreenCaptureSources(ref TencentSIZE thumbSize, ref TencentSIZE iconSize)
        {
            if (_trtcCloud == null)
            {
                throw new ObjectDisposedException("TencentRtcCloud", "Object has been disposed.");
            }
            if (thumbSize == null || thumbSize.Instance == null)
            {
                // Because thumbSize is passed by ref, the caller's variable is replaced with the
                // default wrapper. iconSize below works the same way.
                thumbSize = new TencentSIZE()
                {
                    CX = 120,
                    CY = 70
                };
            }
            if (iconSize == null || iconSize.Instance == null)
            {
                iconSize = new TencentSIZE()
                {
                    CX = 20,
                    CY = 20
                };
            }
            SIZE thumb = thumbSize.Instance;
            SIZE icon = iconSize.Instance;
            return new TencentRTCScreenCaptureSourceList(_trtcCloud.getScreenCaptureSources(ref thumb, ref icon));
        }
        /// <summary>
        /// Builds a TRTCPublishCDNParam from the three values as given, with no checks. The result
        /// arrives through the OnStartPublishCDNStream event.
        /// </summary>
        public void StartPublishCDNStream(uint appId, uint bizId, string url)
        {
            if (_trtcCloud == null)
            {
                throw new ObjectDisposedException("TencentRtcCloud", "Object has been disposed.");
            }
            TRTCPublishCDNParam param = new TRTCPublishCDNParam()
            {
                appId = appId,
                bizId = bizId,
                url = url,
            };
            _trtcCloud.startPublishCDNStream(ref param);
        }
        /// <summary>
        /// The type int becomes the TRTCVideoStreamType to publish under streamId. Completion is
        /// reported through OnStartPublishing.
        /// </summary>
        public void StartPublishing(string streamId, int type)
        {
            if (_trtcCloud == null)
            {
                throw new ObjectDisposedException("TencentRtcCloud", "Object has been disposed.");
            }
            _trtcCloud.startPublishing(streamId, (TRTCVideoStreamType)type);
        }
        public void StopPublishCDNStream()
        {
            if (_trtcCloud == null)
            {
                throw new ObjectDisposedException("TencentRtcCloud", "Object has been disposed.");
            }
            _trtcCloud.stopPublishCDNStream();
        }
        public void StopPublishing()
        {
            if (_trtcCloud == null)
            {
                throw new ObjectDisposedException("TencentRtcCloud", "Object has been disposed.");
            }
            _trtcCloud.stopPublishing();
        }
        /// <summary>
        /// Unlike the encoder setters, a missing config is rejected, not passed on as null.
        /// </summary>
        public void SetMixTranscodingConfig(TencentRTCTranscodingConfig config)
        {
            if (_trtcCloud == null)
            {
                throw new ObjectDisposedException("TencentRtcCloud", "Object has been disposed.");
            }
            if (config == null || config.Instance == null)
            {
                throw new ArgumentNullException("config", "Argument is null.");
            }
            _trtcCloud.setMixTranscodingConfig(config.Instance);
        }
        #endregion
    }
}

#pragma warning restore 1591
