/*
 * Wraps a ManageLiteAV TRTCVideoEncParam so that callers can set encoder resolution, orientation,
 * frame rate and bitrates through public properties. The constructor sets a default for each
 * field. Each property reads or writes the wrapped object. After Dispose, getters return fallback
 * values and setters do nothing.
 */
using ManageLiteAV;
using System;

namespace Rain.Tencent
{
    public class TencentRTCVideoEncParam : IDisposable
    {
        /// <summary>
        /// Becomes null only in Dispose; every property tests it first.
        /// </summary>
        private TRTCVideoEncParam _trtcVideoEncParam;
        internal TRTCVideoEncParam Instance
        {
            get { return _trtcVideoEncParam; }
        }

        public TencentRTCVideoEncParam()
        {
            // The defaults are 640x360 landscape at 15 fps, 500 video bitrate, minimum bitrate 0,
            // and no resolution adjustment.
            _trtcVideoEncParam = new TRTCVideoEncParam 
            {
                videoResolution = TRTCVideoResolution.TRTCVideoResolution_640_360,
                resMode = TRTCVideoResolutionMode.TRTCVideoResolutionModeLandscape,
                videoFps = 15,
                videoBitrate = 500,
                minVideoBitrate = 0,
                enableAdjustRes = false
            };
        }

        public void Dispose()
        {
            _trtcVideoEncParam = null;
        }

        public int VideoResolution
        {
            // The enum is exposed as an int, and the setter casts any int back without checking
            // it.
            get { return _trtcVideoEncParam != null ? (int)_trtcVideoEncParam.videoResolution : (int)TRTCVideoResolution.TRTCVideoResolution_640_360; }
            set 
            { 
                if(_trtcVideoEncParam != null) 
                { 
                    _trtcVideoEncParam.videoResolution = (TRTCVideoResolution)value; 
                } 
            }
        }

        public int ResMode
        {
            get { return _trtcVideoEncParam != null ? (int)_trtcVideoEncParam.resMode : (int)TRTCVideoResolutionMode.TRTCVideoResolutionModeLandscape; }
            set { if(_trtcVideoEncParam != null) { _trtcVideoEncParam.resMode = (TRTCVideoResolutionMode)value; } }
        }

        public uint VideoFps
        {
            // None of these setters checks a range. Once disposed, this getter falls back to 0,
            // not the constructor's 15.
            get { return _trtcVideoEncParam != null ? _trtcVideoEncParam.videoFps : 0; }
            set { if(_trtcVideoEncParam != null) { _trtcVideoEncParam.videoFps = value; } }
        }

        public uint VideoBitrate
        {
            get { return _trtcVideoEncParam != null ? _trtcVideoEncParam.videoBitrate : 0; }
            set { if(_trtcVideoEncParam != null) { _trtcVideoEncParam.videoBitrate = value; }}
        }

        public uint MinVideoBitrate
        {
            get { return _trtcVideoEncParam != null ? _trtcVideoEncParam.minVideoBitrate : 0; }
            set { if(_trtcVideoEncParam != null) { _trtcVideoEncParam.minVideoBitrate = value; } }
        }

        public bool EnableAdjustRes
        {
            get { return _trtcVideoEncParam != null ? _trtcVideoEncParam.enableAdjustRes : false; }
            set { if(_trtcVideoEncParam != null) { _trtcVideoEncParam.enableAdjustRes = value; } }
        }
    }
}
