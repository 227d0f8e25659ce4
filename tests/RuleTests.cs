/*
 * Tests drive the wrapper types against the SDK-side objects reached through the CloudTest base
 * (Cloud, Sdk, Callback). They check range checks on setters, what getters and setters do after
 * Dispose, and whether values passed in are shared with or copied into the SDK structures. Several
 * tests first hand a wrapper to Cloud, through SetMixTranscodingConfig or
 * SelectScreenCaptureTarget, and then read the matching Sdk field, so that call must come before
 * the reads. Static lists on ITRTCCloud and ITXDeviceManager seed the source and device data that
 * the wrappers later read back.
 */
using System;
using System.Collections.Generic;
using ManageLiteAV;
using Rain.Tencent;
using Xunit;

namespace Rain.Tencent.Tests
{
    /// <summary>
    /// The rules, branches and error paths that the jobs rest on.
    /// </summary>
    public class RuleTests : CloudTest
    {
        [Fact]
        public void TranscodingConfigRangesHoldAtBothEdges()
        {
            // The initializer sets every property to its lower edge, and the next four lines set
            // the upper edges. The accepted ranges are frame rate 1 to 30, GOP 1 to 8, audio
            // bitrate 32 to 192 and channels 1 to 2.
            var config = new TencentRTCTranscodingConfig() { VideoFramerate = 1, VideoGOP = 1, AudioBitrate = 32, AudioChannels = 1 };
            config.VideoFramerate = 30;
            config.VideoGOP = 8;
            config.AudioBitrate = 192;
            config.AudioChannels = 2;
            Assert.Throws<ArgumentOutOfRangeException>(() => config.VideoFramerate = 0);
            Assert.Throws<ArgumentOutOfRangeException>(() => config.VideoFramerate = 31);
            Assert.Throws<ArgumentOutOfRangeException>(() => config.VideoGOP = 0);
            Assert.Throws<ArgumentOutOfRangeException>(() => config.VideoGOP = 9);
            Assert.Throws<ArgumentOutOfRangeException>(() => config.AudioBitrate = 31);
            Assert.Throws<ArgumentOutOfRangeException>(() => config.AudioBitrate = 193);
            Assert.Throws<ArgumentOutOfRangeException>(() => config.AudioChannels = 0);
            Assert.Throws<ArgumentOutOfRangeException>(() => config.AudioChannels = 3);
            // Each rejected assignment leaves the stored value as it was, so all four upper-edge
            // values are still present.
            Assert.Equal((30u, 8u, 192u, 2u), (config.VideoFramerate, config.VideoGOP, config.AudioBitrate, config.AudioChannels));
        }

        [Fact]
        public void DisposedTranscodingConfigReadsDefaultsAndIgnoresWrites()
        {
            var config = new TencentRTCTranscodingConfig();
            // After Dispose, writes are dropped without an error, and the getters return the fixed
            // defaults 15, 2, 48000, 64, 1 and 0.
            config.Dispose();
            config.VideoFramerate = 30;
            config.AppId = 9;
            config.SetMixUsersArray(new List<TencentRTCMixUser>() { new TencentRTCMixUser() });
            Assert.Equal((15u, 2u, 48000u, 64u, 1u, 0u), (config.VideoFramerate, config.VideoGOP, config.AudioSampleRate, config.AudioBitrate, config.AudioChannels, config.AppId));
            Assert.Equal((int)TRTCTranscodingConfigMode.TRTCTranscodingConfigMode_Unknown, config.Mode);
            Assert.Null(config.GetMixUsersArray());
            // The range check still runs on a disposed config, so 8, which is below 32, throws
            // instead of being ignored.
            Assert.Throws<ArgumentOutOfRangeException>(() => config.AudioBitrate = 8);
        }

        [Fact]
        public void NullOrEmptyMixUsersClearTheList()
        {
            var config = new TencentRTCTranscodingConfig();
            // Both null and an empty list are tried, and each pass first loads one user so the
            // clearing is actually observed.
            foreach (var cleared in new[] { null, new List<TencentRTCMixUser>() })
            {
                config.SetMixUsersArray(new List<TencentRTCMixUser>() { new TencentRTCMixUser() });
                config.SetMixUsersArray(cleared);
                // Sending the config shows that the cleared state reaches the SDK side as size 0
                // with a null array.
                this.Cloud.SetMixTranscodingConfig(config);
                Assert.Null(config.GetMixUsersArray());
                Assert.Equal(0u, this.Sdk.mixTranscodingConfig.mixUsersArraySize);
                Assert.Null(this.Sdk.mixTranscodingConfig.mixUsersArray);
            }
        }

        [Fact]
        public void MixUserRectCopiesEdgesAndNullRemovesIt()
        {
            var user = new TencentRTCMixUser();
            var config = new TencentRTCTranscodingConfig();
            config.SetMixUsersArray(new List<TencentRTCMixUser>() { user });
            this.Cloud.SetMixTranscodingConfig(config);
            // sent is the SDK-side entry made for user when the config was sent, and later edits
            // to user show up in it.
            var sent = this.Sdk.mixTranscodingConfig.mixUsersArray[0];
            // view is read before any rect is set, yet it later shows left edge 1, so it follows
            // the user's current rect.
            var view = user.Rect;
            var given = new TencentRECT(1, 2, 3, 4);
            user.Rect = given;
            // Changing given after the assignment does not reach sent or view, because the setter
            // copied the edges.
            given.Left = 99;
            Assert.Equal((1, 2, 3, 4), (sent.rect.left, sent.rect.top, sent.rect.right, sent.rect.bottom));
            Assert.Equal(1, view.Left);

            // Setting null removes the rect on both the wrapper and the SDK entry.
            user.Rect = null;
            Assert.Null(sent.rect);
            Assert.Null(user.Rect);
            // A rect set after null is again passed through to the SDK entry.
            user.Rect = new TencentRECT(5, 6, 7, 8);
            Assert.Equal((5, 8), (user.Rect.Left, sent.rect.bottom));
        }

        [Fact]
        public void HighLightWidthIsClampedToZeroToFifty()
        {
            var property = new TencentRTCScreenCaptureProperty();
            var widths = new List<int>();
            // Widths of -3 and 80 are clamped to 0 and 50, while 0, 25 and 50 pass through
            // unchanged.
            foreach (var width in new[] { -3, 0, 25, 50, 80 })
            {
                property.HighLightWidth = width;
                widths.Add(property.HighLightWidth);
            }
            Assert.Equal(new[] { 0, 0, 25, 50, 50 }, widths);
        }

        [Fact]
        public void SourceImagesShareFirstCopyLaterAndDetachOnNull()
        {
            var info = new TencentRTCScreenCaptureSourceInfo();
            TencentRECT rect = null;
            TencentRTCScreenCaptureProperty property = null;
            this.Cloud.SelectScreenCaptureTarget(ref info, ref rect, ref property);
            var sent = this.Sdk.screenCaptureSource;
            // The same checks run once for the thumbnail and once for the icon, each given as a
            // getter, a setter and an SDK-field reader.
            foreach (var image in new (Func<TencentRTCImageBuffer> get, Action<TencentRTCImageBuffer> set, Func<TRTCImageBuffer> sdk)[]
            {
                (() => info.ThumbBGRA, b => info.ThumbBGRA = b, () => sent.thumbBGRA),
                (() => info.IconBGRA, b => info.IconBGRA = b, () => sent.iconBGRA),
            })
            {
                var first = new TencentRTCImageBuffer() { Width = 4 };
                image.set(first);
                // Height is changed after the first assignment and still reaches the SDK buffer,
                // so the first buffer is shared rather than copied.
                first.Height = 2;
                var shared = image.sdk();
                Assert.Equal((4u, 2u), (shared.width, shared.height));
                Assert.Same(first, image.get());

                var later = new TencentRTCImageBuffer() { Width = 8, Buffer = new byte[3] };
                image.set(later);
                // A later assignment copies into the SDK buffer already in place: the Width of 16
                // set afterwards never arrives, and width stays 8.
                later.Width = 16;
                Assert.Same(shared, image.sdk());
                Assert.Equal((8u, 3), (shared.width, image.get().Buffer.Length));

                // Assigning null clears both the SDK field and the getter.
                image.set(null);
                Assert.Null(image.sdk());
                Assert.Null(image.get());
            }
        }

        [Fact]
        public void SourceListGuardsIndexAndDisposal()
        {
            // Only one source is seeded, so index 1 is out of range.
            ITRTCCloud.screenCaptureSources.Add(new TRTCScreenCaptureSourceInfo() { sourceName = "Desktop" });
            TencentSIZE thumb = null, icon = null;
            var sources = this.Cloud.GetScreenCaptureSources(ref thumb, ref icon);
            Assert.Throws<ArgumentOutOfRangeException>(() => sources.GetSourceInfo(1));
            sources.Dispose();
            // A second Dispose does not throw.
            sources.Dispose();
            Assert.Throws<ObjectDisposedException>(() => sources.GetSourceInfo(0));
            // GetCount still returns the count after Dispose, while GetSourceInfo throws.
            Assert.Equal(1u, sources.GetCount());
        }

        [Fact]
        public void StatisticsArraysAreCachedCopiedAndGoneAfterDispose()
        {
            var local = new[] { new TRTCLocalStatistics() { width = 320 } };
            var remote = new[] { new TRTCRemoteStatistics() { userId = "bob" } };
            // The declared local size is 2 but the array holds one element, and the first read
            // yields a single entry.
            var sdk = new TRTCStatistics() { localStatisticsArray = local, localStatisticsArraySize = 2, remoteStatisticsArray = remote, remoteStatisticsArraySize = 1 };
            TencentRTCStatistics statistics = null;
            this.Callback.OnStatistics += s => statistics = s;
            // Calling the callback directly raises OnStatistics with the wrapper.
            this.Callback.onStatistics(sdk);

            var firstLocal = statistics.GetLocalStatisticsArray();
            var firstRemote = statistics.GetRemoteStatisticsArray();
            // Changing the SDK struct after the first read does not change later reads. Each call
            // returns a new array, but it holds the same cached element objects.
            sdk.localStatisticsArray = new TRTCLocalStatistics[0];
            sdk.remoteStatisticsArraySize = 0;
            var againLocal = statistics.GetLocalStatisticsArray();
            var againRemote = statistics.GetRemoteStatisticsArray();
            Assert.Single(firstLocal);
            Assert.NotSame(firstLocal, againLocal);
            Assert.Same(firstLocal[0], againLocal[0]);
            Assert.NotSame(firstRemote, againRemote);
            Assert.Same(firstRemote[0], againRemote[0]);

            // After Dispose, both getters return null.
            statistics.Dispose();
            Assert.Null(statistics.GetLocalStatisticsArray());
            Assert.Null(statistics.GetRemoteStatisticsArray());
        }

        [Fact]
        public void CloudMethodsThrowAfterDispose()
        {
            this.Cloud.Dispose();
            AssertEveryMethodThrowsDisposed(this.Cloud);
        }

        [Fact]
        public void DeviceManagerWithoutDevicesAndAfterDispose()
        {
            // Only a microphone is seeded, so the camera and speaker lists and their current
            // devices read null.
            ITXDeviceManager.devices.Add((TRTCDeviceType.TRTCDeviceTypeMic, "mic-1", "Microphone"));
            var devices = new TencentXDeviceManager();
            Assert.Null(devices.GetCameraDevicesList());
            Assert.Null(devices.GetCurrentCameraDevice());
            Assert.Null(devices.GetSpeakerDevicesList());
            Assert.Null(devices.GetCurrentSpeakerDevice());
            // An unknown id returns the not-found code as an int and leaves the current microphone
            // as mic-1.
            Assert.Equal((int)TXLiteAVError.ERR_DEVICE_NOT_FOUND, devices.SetCurrentMicDevice("mic-9"));
            Assert.Equal("mic-1", devices.GetCurrentMicDevice());

            devices.Dispose();
            AssertEveryMethodThrowsDisposed(devices);
        }
    }
}
