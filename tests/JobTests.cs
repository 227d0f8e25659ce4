using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using ManageLiteAV;
using Rain.Tencent;
using Xunit;

namespace Rain.Tencent.Tests
{
    /// <summary>
    /// One test for each job of the library, through its public API against the stand-in.
    /// </summary>
    public class JobTests : CloudTest
    {
        [Fact]
        public void StartAndTearDown()
        {
            // localRenderParams is a class that stays null until setLocalRenderParams is called,
            // so reading fillMode at all proves that Initialize sent render params. Fit is enum
            // value 0, so the value alone would prove less.
            Assert.Equal(TRTCVideoFillMode.TRTCVideoFillMode_Fit, this.Sdk.localRenderParams.fillMode);
            // Exactly one registration is expected, so Initialize must add the callback once and
            // never twice.
            Assert.Equal(new[] { this.Callback }, this.Sdk.callbacks);
            var exits = 0;
            this.Callback.OnExitRoom += reason => exits++;
            this.Cloud.ExitRoom();
            Assert.Equal(1, exits);

            // Dispose must remove the callback and destroy the shared SDK instance, and the
            // wrapper must refuse later calls.
            this.Cloud.Dispose();
            Assert.Empty(this.Sdk.callbacks);
            // After destroyTRTCShareInstance, getTRTCShareInstance builds a new object, so NotSame
            // shows that Dispose destroyed the instance this test captured.
            Assert.NotSame(this.Sdk, ITRTCCloud.getTRTCShareInstance());
            Assert.Throws<ObjectDisposedException>(() => this.Cloud.ExitRoom());
        }

        [Fact]
        public void EnterAndLeaveRoom()
        {
            int entered = 0;
            int? exited = null;
            this.Callback.OnEnterRoom += result => entered = result;
            this.Callback.OnExitRoom += reason => exited = reason;
            var @params = new TencentRTCParams() { SDKAppId = 1400000001, UserId = "alice", UserSig = "sig", RoomId = 42 };

            this.Cloud.EnterRoom(ref @params, 1);
            Assert.Equal((42u, "alice"), (this.Sdk.roomParams.roomId, this.Sdk.roomParams.userId));
            Assert.Equal((TRTCAppScene)1, this.Sdk.appScene);
            Assert.True(entered > 0);
            this.Cloud.ExitRoom();
            Assert.Equal(0, exited);

            TencentRTCParams none = null;
            Assert.Throws<ArgumentNullException>(() => this.Cloud.EnterRoom(ref none, 1));
        }

        [Fact]
        public void SwitchRole()
        {
            int? error = null;
            this.Callback.OnSwitchRole += (errCode, errMsg) => error = errCode;
            this.Cloud.SwitchRole(21);
            Assert.Equal((TRTCRoleType)21, this.Sdk.role);
            Assert.Equal(0, error);
        }

        [Fact]
        public void LocalAudio()
        {
            // StartLocalAudio takes no quality argument, and the assertion below shows that it
            // sends TRTCAudioQualityDefault.
            this.Cloud.StartLocalAudio();
            this.Cloud.MuteLocalAudio(true);
            this.Cloud.EnableAudioVolumeEvaluation(300);
            Assert.Equal(TRTCAudioQuality.TRTCAudioQualityDefault, this.Sdk.localAudioQuality);
            Assert.True(this.Sdk.localAudioMuted);
            Assert.Equal(300u, this.Sdk.audioVolumeEvaluationInterval);
            this.Cloud.StopLocalAudio();
            Assert.Null(this.Sdk.localAudioQuality);
        }

        [Fact]
        public void LocalVideo()
        {
            this.Cloud.StartLocalPreview((IntPtr)7);
            this.Cloud.MuteLocalVideo(true);
            Assert.Equal((IntPtr)7, this.Sdk.localPreviewHwnd);
            Assert.True(this.Sdk.localVideoMuted);
            this.Cloud.StopLocalPreview();
            Assert.Null(this.Sdk.localPreviewHwnd);
        }

        [Fact]
        public void RemoteUsers()
        {
            this.Cloud.StartRemoteView("bob", 1, (IntPtr)9);
            this.Cloud.StartRemoteView("bob", 0, (IntPtr)8);
            this.Cloud.MuteRemoteAudio("bob", true);
            this.Cloud.MuteRemoteVideoStream("carol", true);
            this.Cloud.MuteAllRemoteAudio(true);
            this.Cloud.MuteAllRemoteVideoStreams(true);
            Assert.Equal((IntPtr)9, this.Sdk.remoteViews[("bob", (TRTCVideoStreamType)1)]);
            Assert.True(this.Sdk.remoteAudioMuted["bob"] && this.Sdk.remoteVideoMuted["carol"]);
            Assert.True(this.Sdk.allRemoteAudioMuted && this.Sdk.allRemoteVideoMuted);

            this.Cloud.StopRemoteView("bob", 1);
            Assert.Equal(("bob", TRTCVideoStreamType.TRTCVideoStreamTypeBig), this.Sdk.remoteViews.Keys.Single());
        }

        [Fact]
        public void CustomVideoCapture()
        {
            this.Cloud.EnableCustomVideoCapture(true);
            // An I420 frame of 4x2 pixels needs 8 luma bytes plus 2 bytes each for U and V, 12 in
            // all, which is 4 * 2 * 3 / 2.
            var data = new byte[4 * 2 * 3 / 2];
            this.Cloud.SendCustomVideoData(data, 4, 2);
            var frame = this.Sdk.customVideoFrame;
            Assert.Equal((TRTCVideoPixelFormat.TRTCVideoPixelFormat_I420, 4u, 2u, 12u), (frame.videoFormat, frame.width, frame.height, frame.length));
            // Same rather than Equal: the wrapper passes the caller's array through without
            // copying it.
            Assert.Same(data, frame.data);

            this.Cloud.SendCustomVideoData(new byte[0], 4, 2);
            this.Cloud.SendCustomVideoData(null, 4, 2);
            this.Cloud.SendCustomVideoData(data, 0, 2);
            this.Cloud.SendCustomVideoData(data, 4, 0);
            Assert.Same(frame, this.Sdk.customVideoFrame);
        }

        [Fact]
        public void SystemAudioLoopback()
        {
            this.Cloud.StartSystemAudioLoopback("player.exe");
            this.Cloud.SetSystemAudioLoopbackVolume(80);
            Assert.True(this.Sdk.systemAudioLoopbackStarted);
            Assert.Equal(("player.exe", 80u), (this.Sdk.systemAudioLoopbackPath, this.Sdk.systemAudioLoopbackVolume));
            this.Cloud.StopSystemAudioLoopback();
            Assert.False(this.Sdk.systemAudioLoopbackStarted);
        }

        [Fact]
        public void EncoderSettings()
        {
            // Only the fields that are set are checked, which shows that each wrapper property
            // lands in the matching SDK field.
            var main = new TencentRTCVideoEncParam() { VideoFps = 20, VideoBitrate = 900, EnableAdjustRes = true };
            var sub = new TencentRTCVideoEncParam() { VideoFps = 10 };
            this.Cloud.SetVideoEncoderParam(ref main);
            this.Cloud.SetSubStreamEncoderParam(ref sub);
            Assert.Equal((20u, 900u, true), (this.Sdk.videoEncoderParam.videoFps, this.Sdk.videoEncoderParam.videoBitrate, this.Sdk.videoEncoderParam.enableAdjustRes));
            Assert.Equal(10u, this.Sdk.subStreamEncoderParam.videoFps);
        }

        [Fact]
        public void ScreenSharing()
        {
            ITRTCCloud.screenCaptureSources.Add(new TRTCScreenCaptureSourceInfo() { sourceId = (IntPtr)5, sourceName = "Editor" });
            // Passing null sizes asks the wrapper for its defaults. It writes them back through
            // ref, which is why thumb and icon can be read after the call.
            TencentSIZE thumb = null, icon = null;
            using (var defaults = this.Cloud.GetScreenCaptureSources(ref thumb, ref icon))
            {
                var info = defaults.GetSourceInfo(0);
                Assert.Equal((120, 70, 20, 20), (thumb.CX, thumb.CY, icon.CX, icon.CY));
                // Thumbnails are BGRA at 4 bytes per pixel, so 120x70 gives 33600 bytes.
                Assert.Equal((120u, 70u, 120u * 70 * 4), (info.ThumbBGRA.Width, info.ThumbBGRA.Height, (uint)info.ThumbBGRA.Buffer.Length));
                Assert.Equal((20u, 20u * 20 * 4), (info.IconBGRA.Height, info.IconBGRA.Length));
            }
            // Only thumb is replaced; icon still holds the 20x20 written back by the first call,
            // so this call is no longer a defaults case for the icon.
            thumb = new TencentSIZE(160, 90);
            var sources = this.Cloud.GetScreenCaptureSources(ref thumb, ref icon);
            var source = sources.GetSourceInfo(0);
            Assert.Equal((1u, "Editor", (IntPtr)5, 160u * 90 * 4), (sources.GetCount(), source.SourceName, source.SourceId, source.ThumbBGRA.Length));

            TencentRECT rect = null;
            TencentRTCScreenCaptureProperty property = null;
            this.Cloud.SelectScreenCaptureTarget(ref source, ref rect, ref property);
            Assert.Equal("Editor", this.Sdk.screenCaptureSource.sourceName);
            Assert.Equal((0, 0, 0, 0), (this.Sdk.screenCaptureRect.left, this.Sdk.screenCaptureRect.top, this.Sdk.screenCaptureRect.right, this.Sdk.screenCaptureRect.bottom));
            var sent = this.Sdk.screenCaptureProperty;
            Assert.Equal((true, true, true, 9223974, 0), (sent.enableCaptureMouse, sent.enableHighLight, sent.enableHighPerformance, sent.highLightColor, sent.highLightWidth));
            Assert.Equal((0, 9223974), (rect.Right, property.HighLightColor));
            TencentRTCScreenCaptureSourceInfo none = null;
            // A null source is rejected by the wrapper, while null rect and property are filled
            // in.
            Assert.Throws<ArgumentNullException>(() => this.Cloud.SelectScreenCaptureTarget(ref none, ref rect, ref property));

            var events = new List<string>();
            this.Callback.OnScreenCaptureStarted += () => events.Add("started");
            this.Callback.OnScreenCaptureStoped += reason => events.Add("stopped");
            // A null encoder param is accepted here, and 2 reaches the SDK as a cast stream type.
            this.Cloud.StartScreenCapture((IntPtr)3, 2, null);
            this.Cloud.SetSubStreamMixVolume(50);
            Assert.Equal(((IntPtr?)(IntPtr)3, (TRTCVideoStreamType)2, 50u), (this.Sdk.screenCaptureHwnd, this.Sdk.screenCaptureStreamType, this.Sdk.subStreamMixVolume));
            this.Cloud.StopScreenCapture();
            Assert.Equal(new[] { "started", "stopped" }, events);
            sources.Dispose();
        }

        [Fact]
        public void CdnPublishing()
        {
            var events = new List<string>();
            this.Callback.OnStartPublishing += (errCode, errMsg) => events.Add("publishing " + errCode);
            this.Callback.OnStopPublishing += (errCode, errMsg) => events.Add("stopped publishing " + errCode);
            this.Callback.OnStartPublishCDNStream += (errCode, errMsg) => events.Add("cdn " + errCode);
            this.Callback.OnStopPublishCDNStream += (errCode, errMsg) => events.Add("stopped cdn " + errCode);

            this.Cloud.StartPublishing("stream-1", 2);
            Assert.Equal(("stream-1", (TRTCVideoStreamType)2), (this.Sdk.publishingStreamId, this.Sdk.publishingStreamType));
            this.Cloud.StopPublishing();
            Assert.Null(this.Sdk.publishingStreamId);
            // The wrapper takes app id, biz id and url as separate arguments and builds the SDK's
            // TRTCPublishCDNParam from them.
            this.Cloud.StartPublishCDNStream(1400, 77, "rtmp://cdn.test/live/1");
            Assert.Equal((1400u, 77u, "rtmp://cdn.test/live/1"), (this.Sdk.publishCDNParam.appId, this.Sdk.publishCDNParam.bizId, this.Sdk.publishCDNParam.url));
            this.Cloud.StopPublishCDNStream();
            Assert.Null(this.Sdk.publishCDNParam);
            Assert.Equal(new[] { "publishing 0", "stopped publishing 0", "cdn 0", "stopped cdn 0" }, events);
        }

        [Fact]
        public void StreamMixing()
        {
            var config = new TencentRTCTranscodingConfig() { AppId = 3, VideoWidth = 1280, VideoHeight = 720 };
            config.SetMixUsersArray(new List<TencentRTCMixUser>()
            {
                new TencentRTCMixUser() { UserId = "alice", Rect = new TencentRECT(0, 0, 640, 720) },
                new TencentRTCMixUser() { UserId = "bob", Rect = new TencentRECT(640, 0, 1280, 720), ZOrder = 2 },
            });
            // GetMixUsersArray returns the users in the order they were set.
            Assert.Equal(new[] { 0, 640 }, config.GetMixUsersArray().Select(u => u.Rect.Left));
            int? result = null;
            this.Callback.OnSetMixTranscodingConfig += (errCode, errMsg) => result = errCode;

            this.Cloud.SetMixTranscodingConfig(config);
            var sent = this.Sdk.mixTranscodingConfig;
            // mixUsersArraySize must match the number of users set, 2 here.
            Assert.Equal((3u, 1280u, 2u), (sent.appId, sent.videoWidth, sent.mixUsersArraySize));
            Assert.Equal(("bob", 640, 1280, 2), (sent.mixUsersArray[1].userId, sent.mixUsersArray[1].rect.left, sent.mixUsersArray[1].rect.right, sent.mixUsersArray[1].zOrder));
            Assert.Equal(0, result);
            Assert.Throws<ArgumentNullException>(() => this.Cloud.SetMixTranscodingConfig(null));
        }

        [Fact]
        public void EverySdkCallbackRaisesItsEvent()
        {
            var raised = new List<string>();
            // Each public event gets a handler compiled for its exact delegate type. The handler
            // ignores its arguments and records the event's name, which lets one loop cover every
            // signature.
            foreach (var e in typeof(TencentRtcCloudCallback).GetEvents())
            {
                var parameters = e.EventHandlerType.GetMethod("Invoke").GetParameters().Select(p => Expression.Parameter(p.ParameterType)).ToArray();
                var add = Expression.Call(Expression.Constant(raised), typeof(List<string>).GetMethod("Add"), Expression.Constant(e.Name));
                e.AddEventHandler(this.Callback, Expression.Lambda(e.EventHandlerType, add, parameters).Compile());
            }
            var methods = typeof(ITRTCCloudCallback).GetMethods();
            foreach (var method in methods)
            {
                // Every SDK callback is invoked with zeros and nulls for all arguments. Null
                // arrays and null structs included, each one must be handled without throwing, or
                // Invoke would throw.
                method.Invoke(this.Callback, DefaultArgs(method));
            }
            // "onEnterRoom" maps to "OnEnterRoom" by replacing the first letter. Comparing the
            // sorted lists means each SDK callback raises exactly one event named after it, with
            // no event left over and none raised twice.
            Assert.Equal(methods.Select(m => "O" + m.Name.Substring(1)).OrderBy(n => n), raised.OrderBy(n => n));
        }

        [Fact]
        public void SdkStructsComeOutAsWrappers()
        {
            TencentRTCQualityInfo local = null;
            TencentRTCQualityInfo[] remote = null;
            TencentRTCVolumeInfo[] volumes = null;
            TencentRTCStatistics statistics = null;
            TencentRTCSpeedTestResult speed = null;
            int? deviceType = null, error = null;
            this.Callback.OnNetworkQuality += (l, r, count) => { local = l; remote = r; };
            this.Callback.OnUserVoiceVolume += (v, count, total) => volumes = v;
            this.Callback.OnStatistics += s => statistics = s;
            this.Callback.OnSpeedTest += (result, finished, total) => speed = result;
            this.Callback.OnDeviceChange += (id, type, state) => deviceType = type;
            this.Callback.OnError += (errCode, errMsg, arg) => error = errCode;

            // The SDK callbacks are called directly with SDK structs. The handlers above capture
            // the wrapper objects the events hand out.
            this.Callback.onNetworkQuality(new TRTCQualityInfo() { userId = "me", quality = 1 }, new[] { new TRTCQualityInfo() { userId = "bob", quality = 3 } }, 1);
            this.Callback.onUserVoiceVolume(new[] { new TRTCVolumeInfo() { userId = "bob", volume = 60 } }, 1, 60);
            this.Callback.onStatistics(new TRTCStatistics()
            {
                rtt = 40,
                localStatisticsArray = new[] { new TRTCLocalStatistics() { width = 640, streamType = (TRTCVideoStreamType)2 } },
                localStatisticsArraySize = 1,
                remoteStatisticsArray = new[] { new TRTCRemoteStatistics() { userId = "bob", finalLoss = 3 } },
                remoteStatisticsArraySize = 1,
            });
            this.Callback.onSpeedTest(new TRTCSpeedTestResult() { ip = "127.0.0.1", quality = 2, upLostRate = 0.5f, rtt = 30 }, 1, 3);
            this.Callback.onDeviceChange("mic-1", TRTCDeviceType.TRTCDeviceTypeMic, (TRTCDeviceState)1);
            this.Callback.onError((TXLiteAVError)(-1308), "", IntPtr.Zero);

            Assert.Equal(("me", 1, "bob", 3), (local.UserId, local.Quality, remote.Single().UserId, remote[0].Quality));
            Assert.Equal(("bob", 60u), (volumes.Single().UserId, volumes[0].Volume));
            Assert.Equal((40u, 640u, 2), (statistics.RTT, statistics.GetLocalStatisticsArray().Single().Width, statistics.GetLocalStatisticsArray()[0].StreamType));
            Assert.Equal(("bob", 3u), (statistics.GetRemoteStatisticsArray().Single().UserId, statistics.GetRemoteStatisticsArray()[0].FinalLoss));
            Assert.Equal(("127.0.0.1", 2, 0.5f, 30), (speed.IP, speed.Quality, speed.UpLostRate, speed.RTT));
            // The device type comes out as an int, equal to the enum's value.
            Assert.Equal(((int)TRTCDeviceType.TRTCDeviceTypeMic, -1308), (deviceType, error));
        }

        [Fact]
        public void Cameras()
        {
            using (var devices = PlugInAndChoose(TRTCDeviceType.TRTCDeviceTypeCamera, m => m.GetCameraDevicesList(), m => m.GetCurrentCameraDevice(), (m, id) => m.SetCurrentCameraDevice(id)))
            {
                // The test's own state lives in ITXDeviceManager's static properties, which is why
                // it is read from the class. The using block ensures Dispose stops any test left
                // running.
                Assert.Equal(0, devices.StartCameraDeviceTest((IntPtr)3));
                Assert.Equal((IntPtr)3, ITXDeviceManager.cameraTestHwnd);
                Assert.Equal(0, devices.StopCameraDeviceTest());
                Assert.Null(ITXDeviceManager.cameraTestHwnd);
            }
        }

        [Fact]
        public void Microphones()
        {
            using (var devices = PlugInAndChoose(TRTCDeviceType.TRTCDeviceTypeMic, m => m.GetMicDevicesList(), m => m.GetCurrentMicDevice(), (m, id) => m.SetCurrentMicDevice(id)))
            {
                // Volume is stored per device type, so the microphone volume reads back unchanged.
                Assert.Equal(0, devices.SetCurrentMicDeviceVolume(70));
                Assert.Equal(70u, devices.GetCurrentMicDeviceVolume());
                Assert.Equal(0, devices.StartMicDeviceTest(200));
                Assert.Equal(200u, ITXDeviceManager.micTestInterval);
                Assert.Equal(0, devices.StopMicDeviceTest());
                Assert.Null(ITXDeviceManager.micTestInterval);
            }
        }

        [Fact]
        public void Speakers()
        {
            using (var devices = PlugInAndChoose(TRTCDeviceType.TRTCDeviceTypeSpeaker, m => m.GetSpeakerDevicesList(), m => m.GetCurrentSpeakerDevice(), (m, id) => m.SetCurrentSpeakerDevice(id)))
            {
                Assert.Equal(0, devices.SetCurrentSpeakerVolume(35));
                Assert.Equal(35u, devices.GetCurrentSpeakerVolume());
                Assert.Equal(0, devices.StartSpeakerDeviceTest("ring.wav"));
                Assert.Equal("ring.wav", ITXDeviceManager.speakerTestFile);
                Assert.Equal(0, devices.StopSpeakerDeviceTest());
                Assert.Null(ITXDeviceManager.speakerTestFile);
            }
        }

        /// <summary>
        /// Plugs in two devices of the type beside one of another type, checks that only the two are
        /// listed with PID and name, that the first is current, and that the second can be chosen.
        /// </summary>
        static TencentXDeviceManager PlugInAndChoose(TRTCDeviceType type, Func<TencentXDeviceManager, List<TencentDeviceInfo>> list, Func<TencentXDeviceManager, string> current, Func<TencentXDeviceManager, string, int> choose)
        {
            ITXDeviceManager.devices.Add((type, "pid-1", "First"));
            ITXDeviceManager.devices.Add(((TRTCDeviceType)(((int)type + 1) % 3), "other", "Other"));
            ITXDeviceManager.devices.Add((type, "pid-2", "Second"));
            var devices = new TencentXDeviceManager();
            Assert.Equal(new[] { ("pid-1", "First"), ("pid-2", "Second") }, list(devices).Select(d => (d.Id, d.Name)));
            // Nothing has been chosen yet, so the first plugged-in device of the type is current.
            Assert.Equal("pid-1", current(devices));
            // pid-2 is plugged in, so choosing it returns 0 instead of ERR_DEVICE_NOT_FOUND.
            Assert.Equal(0, choose(devices, "pid-2"));
            Assert.Equal("pid-2", current(devices));
            return devices;
        }
    }
}
