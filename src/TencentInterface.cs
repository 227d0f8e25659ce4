/*
 * Wraps ManageLiteAV SDK data objects in classes that expose them through plain int, uint, string
 * and nested-wrapper properties. Each wrapper keeps one SDK object in a private field; where an
 * internal Instance property exists, it returns that same object, so values set here reach SDK
 * calls by reference. Dispose mostly just drops that reference, after which getters return fixed
 * defaults and setters do nothing; only the screen-capture source list releases an SDK interface.
 * Nested wrappers for rectangles, image buffers and statistics arrays are built lazily and cached,
 * and they share the underlying SDK objects rather than copying them.
 */
using System;
using System.Collections.Generic;
using ManageLiteAV;

namespace Rain.Tencent
{
    //摄像头设备信息
    public class TencentDeviceInfo
    {
        /// <summary>
        /// Both values are set only by the internal constructor and have no setters, so a device
        /// entry cannot change after it is built.
        /// </summary>
        string _id;
        string _name;
        private TencentDeviceInfo()
        { }

        internal TencentDeviceInfo(string id, string name)
        {
            this._id = id;
            this._name = name;
        }

        public string Id
        {
            get { return _id; }
        }

        public string Name
        {
            get { return _name; }
        }
    }

    //宽高
    public class TencentSIZE : IDisposable
    {
        /// <summary>
        /// The wrapped SDK object; null after Dispose, at which point CX and CY read 0 and ignore
        /// writes.
        /// </summary>
        SIZE _size = null;
        /// <summary>
        /// Returns the wrapped object itself rather than a copy, so later CX/CY writes still change
        /// what an SDK call was given.
        /// </summary>
        internal SIZE Instance
        {
            get { return _size; }
        }
        /// <summary>
        /// Wraps an existing SDK object without copying it; passing null yields a wrapper that
        /// behaves as if already disposed.
        /// </summary>
        internal TencentSIZE(SIZE size)
        {
            this._size = size;
        }
        public TencentSIZE()
        {
            _size = new SIZE();
            _size.cx = _size.cy = 0;
        }
        public TencentSIZE(int cx, int cy)
        {
            _size = new SIZE();
            _size.cx = cx;
            _size.cy = cy;
        }
        /// <summary>
        /// No native resource is freed here; the reference is only dropped, and Instance returns
        /// null from then on.
        /// </summary>
        public void Dispose()
        {
            _size = null;
        }
        public int CX
        {
            get { return (_size != null) ? _size.cx : 0; }
            set { if (_size != null) _size.cx = value; }
        }
        public int CY
        {
            get { return (_size != null) ? _size.cy : 0; }
            set { if (_size != null) _size.cy = value; }
        }
    }

    //矩形区域
    public class TencentRECT : IDisposable
    {
        /// <summary>
        /// The wrapped SDK rectangle; null after Dispose, which makes every edge read 0 and every
        /// write a no-op.
        /// </summary>
        RECT _rect = null;

        /// <summary>
        /// Returns the same RECT object, so edge edits made through this wrapper reach whatever
        /// holds Instance.
        /// </summary>
        internal RECT Instance
        {
            get { return _rect; }
        }

        /// <summary>
        /// Shares the given RECT, which is how TencentRTCMixUser.Rect hands out a wrapper whose
        /// edits change the mix user directly.
        /// </summary>
        internal TencentRECT(RECT rect)
        {
            this._rect = rect;
        }

        public TencentRECT()
        {
            _rect = new RECT();
            _rect.left = _rect.top = _rect.right = _rect.bottom = 0;
        }

        /// <summary>
        /// Arguments are edges in left, top, right, bottom order, not a size; for example (0, 0,
        /// 640, 360) describes a 640 by 360 area. No check is made that right is at least left or
        /// bottom at least top.
        /// </summary>
        public TencentRECT(int l, int t, int r, int b)
        {
            _rect = new RECT();
            _rect.left = l;
            _rect.top = t;
            _rect.right = r;
            _rect.bottom = b;
        }

        /// <summary>
        /// Only the reference is dropped; a mix user that shares this RECT keeps it.
        /// </summary>
        public void Dispose()
        {
            _rect = null;
        }

        public int Left
        {
            get { return (_rect != null) ? _rect.left : 0; }
            set { if (_rect != null) _rect.left = value; }
        }

        public int Top
        {
            get { return (_rect != null) ? _rect.top : 0; }
            set { if (_rect != null) _rect.top = value; }
        }

        public int Right
        {
            get { return (_rect != null) ? _rect.right : 0; }
            set { if (_rect != null) _rect.right = value; }
        }

        public int Bottom
        {
            get { return (_rect != null) ? _rect.bottom : 0; }
            set { if (_rect != null) _rect.bottom = value; }
        }
    }

    //图片缓冲区
    public class TencentRTCImageBuffer : IDisposable
    {
        /// <summary>
        /// The wrapped SDK buffer; null after Dispose, after which Buffer reads null and the
        /// numeric fields read 0.
        /// </summary>
        TRTCImageBuffer _imageBuf = null;
        internal TRTCImageBuffer Instance
        {
            get { return _imageBuf; }
        }
        /// <summary>
        /// Shares the given SDK buffer; the screen-capture source info uses this to expose its
        /// thumbnail and icon without copying pixels.
        /// </summary>
        internal TencentRTCImageBuffer(TRTCImageBuffer instance)
        {
            this._imageBuf = instance;
        }
        public TencentRTCImageBuffer()
        {
            this._imageBuf = new TRTCImageBuffer();
        }
        public void Dispose()
        {
            this._imageBuf = null;
        }
        /// <summary>
        /// The array reference is stored and returned as is, with no copy; Length, Width and Height
        /// are separate fields that are not updated here, so a caller replacing the array must set
        /// them to match.
        /// </summary>
        public byte[] Buffer
        {
            get { return (_imageBuf != null) ? _imageBuf.buffer : null; }
            set { if (_imageBuf != null) _imageBuf.buffer = value; }
        }
        /// <summary>
        /// Not derived from Buffer; it stays whatever was last assigned, even if a different array
        /// is set.
        /// </summary>
        public uint Length
        {
            get { return (_imageBuf != null) ? _imageBuf.length : 0; }
            set { if (_imageBuf != null) _imageBuf.length = value; }
        }
        public uint Width
        {
            get { return (_imageBuf != null) ? _imageBuf.width : 0; }
            set { if (_imageBuf != null) _imageBuf.width = value; }
        }
        public uint Height
        {
            get { return (_imageBuf != null) ? _imageBuf.height : 0; }
            set { if (_imageBuf != null) _imageBuf.height = value; }
        }
    }

    //实时音视频上行质量统计
    public class TencentRTCLocalStatistics : IDisposable
    {
        /// <summary>
        /// Wraps SDK-supplied upstream figures read-only; every property has only a getter and
        /// falls back to 0 once disposed.
        /// </summary>
        TRTCLocalStatistics _trtcLocalStatistics = null;
        /// <summary>
        /// Instances are built inside the assembly from SDK data, for example by
        /// TencentRTCStatistics.GetLocalStatisticsArray.
        /// </summary>
        internal TencentRTCLocalStatistics(TRTCLocalStatistics trtcLocalStatistics)
        {
            this._trtcLocalStatistics = trtcLocalStatistics;
        }
        TencentRTCLocalStatistics()
        {
            this._trtcLocalStatistics = new TRTCLocalStatistics();
        }
        public void Dispose()
        {
            _trtcLocalStatistics = null;
        }
        public uint Width
        {
            get { return (_trtcLocalStatistics != null) ? _trtcLocalStatistics.width : 0; }
        }
        public uint Height
        {
            get { return (_trtcLocalStatistics != null) ? _trtcLocalStatistics.height : 0; }
        }
        public uint FrameRate
        {
            get { return (_trtcLocalStatistics != null) ? _trtcLocalStatistics.frameRate : 0; }
        }
        public uint VideoBitrate
        {
            get { return (_trtcLocalStatistics != null) ? _trtcLocalStatistics.videoBitrate : 0; }
        }
        public uint AudioSampleRate
        {
            get { return (_trtcLocalStatistics != null) ? _trtcLocalStatistics.audioSampleRate : 0; }
        }
        public uint AudioBitrate
        {
            get { return (_trtcLocalStatistics != null) ? _trtcLocalStatistics.audioBitrate : 0; }
        }
        /// <summary>
        /// The SDK enum is exposed as its integer value; the cast does not map or check it.
        /// </summary>
        public int StreamType
        {
            get { return (_trtcLocalStatistics != null) ? (int)_trtcLocalStatistics.streamType : 0; }
        }
    }

    //混流用户定义
    public class TencentRTCMixUser : IDisposable
    {
        /// <summary>
        /// The wrapped SDK mix-user entry; null after Dispose, after which each property returns
        /// its fallback.
        /// </summary>
        TRTCMixUser _trtcMixUser = null;
        /// <summary>
        /// Cached wrapper around the mix user's own RECT, created by the Rect getter and cleared
        /// when the rect is removed.
        /// </summary>
        TencentRECT _tRect = null;

        internal TRTCMixUser Instance
        {
            get { return _trtcMixUser; }
        }

        internal TencentRTCMixUser(TRTCMixUser trtcMixUser)
        {
            this._trtcMixUser = trtcMixUser;
        }
        /// <summary>
        /// Defaults: no user or room, an empty RECT, layer 1, video included and the big stream;
        /// the ZOrder getter's disposed fallback of 1 matches this default.
        /// </summary>
        public TencentRTCMixUser()
        {
            this._trtcMixUser = new TRTCMixUser();
            _trtcMixUser.userId = null;
            _trtcMixUser.roomId = null;
            _trtcMixUser.rect = new RECT();
            _trtcMixUser.zOrder = 1;
            _trtcMixUser.pureAudio = false;
            _trtcMixUser.streamType = TRTCVideoStreamType.TRTCVideoStreamTypeBig;
        }
        public void Dispose()
        {
            _trtcMixUser = null;
        }
        public string UserId
        {
            get { return (_trtcMixUser != null) ? _trtcMixUser.userId : null; }
            set { if (_trtcMixUser != null) _trtcMixUser.userId = value; }
        }
        public string RoomId
        {
            get { return (_trtcMixUser != null) ? _trtcMixUser.roomId : null; }
            set { if (_trtcMixUser != null) _trtcMixUser.roomId = value; }
        }
        public TencentRECT Rect
        {
            get 
            {
                // Built once and reused; the wrapper shares the mix user's RECT, so writing Left
                // or Top on the returned object moves this user in the layout without calling the
                // setter. Returns null while no RECT is present.
                if (_tRect == null && _trtcMixUser != null && _trtcMixUser.rect != null)
                    _tRect = new TencentRECT(_trtcMixUser.rect);
                
                return _tRect;
            }
            set 
            {
                if(_trtcMixUser != null)
                {
                    // The four edges are copied into this user's own RECT instead of storing the
                    // caller's object. For example, assigning a rect of (10, 20, 330, 260) stores
                    // those numbers, and changing the caller's Left to 50 afterwards leaves this
                    // user at 10. Copying also keeps an already cached _tRect pointing at the live
                    // RECT.
                    if (value != null && value.Instance != null)
                    {
                        // Needed after a previous null assignment or when the wrapped entry came
                        // without a rect; _tRect is null in both cases, so the next get wraps this
                        // new RECT.
                        if (_trtcMixUser.rect == null)
                            _trtcMixUser.rect = new RECT();

                        _trtcMixUser.rect.left = value.Left;
                        _trtcMixUser.rect.top = value.Top;
                        _trtcMixUser.rect.right = value.Right;
                        _trtcMixUser.rect.bottom = value.Bottom;
                    }
                    else
                    {
                        // A null or disposed value removes the rect, and the cache is cleared with
                        // it so the getter returns null rather than a wrapper around the removed
                        // RECT.
                        if (_trtcMixUser.rect != null)
                        {
                            _trtcMixUser.rect = null;
                            _tRect = null;
                        }
                    }
                }
            }
        }
        public int ZOrder
        {
            get { return (_trtcMixUser != null) ? _trtcMixUser.zOrder : 1; }
            set { if (_trtcMixUser != null) _trtcMixUser.zOrder = value; }
        }
        public bool PureAudio
        {
            get { return (_trtcMixUser != null) ? _trtcMixUser.pureAudio : false; }
            set { if (_trtcMixUser != null) _trtcMixUser.pureAudio = value; }
        }
        /// <summary>
        /// Any integer is accepted and cast to the SDK enum without range checking.
        /// </summary>
        public int StreamType
        {
            get { return (_trtcMixUser != null) ? (int)_trtcMixUser.streamType : 0; }
            set { if (_trtcMixUser != null) _trtcMixUser.streamType = (TRTCVideoStreamType)value; }
        }
    }

    //进房参数
    public class TencentRTCParams : IDisposable
    {
        /// <summary>
        /// The wrapped SDK room-entry parameters; Instance hands this same object to the SDK, so
        /// all setters must run before it is used.
        /// </summary>
        TRTCParams _trtcParams = null;
        internal TRTCParams Instance
        {
            get { return _trtcParams; }
        }

        /// <summary>
        /// Starts with zero app and room ids, null strings and the anchor role; nothing here
        /// validates that the required fields are filled in later.
        /// </summary>
        public TencentRTCParams()
        {
            this._trtcParams = new TRTCParams();
            _trtcParams.sdkAppId = 0;
            _trtcParams.userId = null;
            _trtcParams.userSig = null;
            _trtcParams.roomId = 0;
            _trtcParams.role = TRTCRoleType.TRTCRoleAnchor;
            _trtcParams.streamId = null;
            _trtcParams.userDefineRecordId = null;
            _trtcParams.privateMapKey = null;
            _trtcParams.businessInfo = null;
        }
        public void Dispose()
        {
            this._trtcParams = null;
        }
        public uint SDKAppId
        {
            get { return (_trtcParams != null) ? _trtcParams.sdkAppId : 0; }
            set { if (_trtcParams != null) _trtcParams.sdkAppId = value; }
        }
        public string UserId
        {
            get { return (_trtcParams != null) ? _trtcParams.userId : null; }
            set { if (_trtcParams != null) _trtcParams.userId = value; }
        }
        public string UserSig
        {
            get { return (_trtcParams != null) ? _trtcParams.userSig : null; }
            set { if (_trtcParams != null) _trtcParams.userSig = value; }
        }
        public uint RoomId
        {
            get { return (_trtcParams != null) ? _trtcParams.roomId : 0; }
            set { if (_trtcParams != null) _trtcParams.roomId = value; }
        }
        public int Role
        {
            // After Dispose this returns the anchor role, the constructor default, while the other
            // numeric fields fall back to 0.
            get { return (_trtcParams != null) ? (int)_trtcParams.role : (int)TRTCRoleType.TRTCRoleAnchor; }
            // The integer is cast to the SDK role enum without any range check.
            set { if (_trtcParams != null) _trtcParams.role = (TRTCRoleType)value; }
        }
        public string StreamId
        {
            get { return (_trtcParams != null) ? _trtcParams.streamId : null; }
            set { if (_trtcParams != null) _trtcParams.streamId = value; }
        }
        public string UserDefineRecordId
        {
            get { return (_trtcParams != null) ? _trtcParams.userDefineRecordId : null; }
            set { if (_trtcParams != null) _trtcParams.userDefineRecordId = value; }
        }
        public string PrivateMapKey
        {
            get { return (_trtcParams != null) ? _trtcParams.privateMapKey : null; }
            set { if (_trtcParams != null) _trtcParams.privateMapKey = value; }
        }
        public string BusinessInfo
        {
            get { return (_trtcParams != null) ? _trtcParams.businessInfo : null; }
            set { if (_trtcParams != null) _trtcParams.businessInfo = value; }
        }
    }

    //视频质量
    public class TencentRTCQualityInfo : IDisposable
    {
        /// <summary>
        /// Wraps an SDK quality report read-only; values cannot be changed through this wrapper.
        /// </summary>
        TRTCQualityInfo _trtcQualityInfo = null;
        internal TencentRTCQualityInfo(TRTCQualityInfo trtcQualityInfo)
        {
            this._trtcQualityInfo = trtcQualityInfo;
        }
        TencentRTCQualityInfo()
        {
            this._trtcQualityInfo = new TRTCQualityInfo();
        }
        public void Dispose()
        {
            _trtcQualityInfo = null;
        }
        public string UserId
        {
            get { return (_trtcQualityInfo != null) ? _trtcQualityInfo.userId : null; }
        }
        /// <summary>
        /// The SDK quality enum is returned as its integer value, or 0 once disposed.
        /// </summary>
        public int Quality
        {
            get { return (_trtcQualityInfo != null) ? (int)_trtcQualityInfo.quality : 0; }
        }
    }

    //实时音视频下行质量统计
    public class TencentRTCRemoteStatistics : IDisposable
    {
        /// <summary>
        /// Wraps SDK-supplied downstream figures for one remote user read-only, all falling back to
        /// 0 or null after Dispose.
        /// </summary>
        TRTCRemoteStatistics _trtcRemoteStatistics = null;
        internal TencentRTCRemoteStatistics(TRTCRemoteStatistics trtcRemoteStatistics)
        {
            this._trtcRemoteStatistics = trtcRemoteStatistics;
        }
        TencentRTCRemoteStatistics()
        {
            this._trtcRemoteStatistics = new TRTCRemoteStatistics();
        }
        public void Dispose()
        {
            _trtcRemoteStatistics = null;
        }
        /// <summary>
        /// Identifies which remote user these figures belong to; null once disposed.
        /// </summary>
        public string UserId
        {
            get { return (_trtcRemoteStatistics != null) ? _trtcRemoteStatistics.userId : null; }
        }
        public uint FinalLoss
        {
            get { return (_trtcRemoteStatistics != null) ? _trtcRemoteStatistics.finalLoss : 0; }
        }
        public uint Width
        {
            get { return (_trtcRemoteStatistics != null) ? _trtcRemoteStatistics.width : 0; }
        }
        public uint Height
        {
            get { return (_trtcRemoteStatistics != null) ? _trtcRemoteStatistics.height : 0; }
        }
        public uint FrameRate
        {
            get { return (_trtcRemoteStatistics != null) ? _trtcRemoteStatistics.frameRate : 0; }
        }
        public uint VideoBitrate
        {
            get { return (_trtcRemoteStatistics != null) ? _trtcRemoteStatistics.videoBitrate : 0; }
        }
        public uint AudioSampleRate
        {
            get { return (_trtcRemoteStatistics != null) ? _trtcRemoteStatistics.audioSampleRate : 0; }
        }
        public uint AudioBitrate
        {
            get { return (_trtcRemoteStatistics != null) ? _trtcRemoteStatistics.audioBitrate : 0; }
        }
        public int StreamType
        {
            get { return (_trtcRemoteStatistics != null) ? (int)_trtcRemoteStatistics.streamType : 0; }
        }
    }

    //屏幕分享目标参数
    public class TencentRTCScreenCaptureProperty : IDisposable
    {
        /// <summary>
        /// The wrapped SDK screen-capture settings; the disposed fallbacks of the getters below
        /// equal the default constructor's values.
        /// </summary>
        TRTCScreenCaptureProperty _screenCaptureProperty = null;
        internal TRTCScreenCaptureProperty Instance
        {
            get { return _screenCaptureProperty; }
        }

        /// <summary>
        /// Default settings: mouse captured, highlighting on, high-performance capture on, the
        /// shown highlight colour value and a highlight width of 0.
        /// </summary>
        public TencentRTCScreenCaptureProperty()
        {
            this._screenCaptureProperty = new TRTCScreenCaptureProperty();
            _screenCaptureProperty.enableCaptureMouse = true;
            _screenCaptureProperty.enableHighLight = true;
            _screenCaptureProperty.enableHighPerformance = true;
            _screenCaptureProperty.highLightColor = 9223974;
            _screenCaptureProperty.highLightWidth = 0;
        }
        /// <summary>
        /// Unlike the HighLightWidth setter, this constructor stores highLightWidth without
        /// clamping: passing 80 here keeps 80, while setting the property to 80 stores 50.
        /// </summary>
        public TencentRTCScreenCaptureProperty(bool enableCaptureMouse, bool enableHighLight, bool enableHighPerformance,
                                       int highLightColor = 9223974,
                                       int highLightWidth = 0)
        {
            this._screenCaptureProperty = new TRTCScreenCaptureProperty();
            _screenCaptureProperty.enableCaptureMouse = enableCaptureMouse;
            _screenCaptureProperty.enableHighLight = enableHighLight;
            _screenCaptureProperty.enableHighPerformance = enableHighPerformance;
            _screenCaptureProperty.highLightColor = highLightColor;
            _screenCaptureProperty.highLightWidth = highLightWidth;
        }
        public void Dispose()
        {
            this._screenCaptureProperty = null;
        }
        public bool EnableCaptureMouse
        {
            get { return (_screenCaptureProperty != null) ? _screenCaptureProperty.enableCaptureMouse : true; }
            set { if (_screenCaptureProperty != null) _screenCaptureProperty.enableCaptureMouse = value; }
        }
        public bool EnableHighLight
        {
            get { return (_screenCaptureProperty != null) ? _screenCaptureProperty.enableHighLight : true; }
            set { if (_screenCaptureProperty != null) _screenCaptureProperty.enableHighLight = value; }
        }
        public bool EnableHighPerformance
        {
            get { return (_screenCaptureProperty != null) ? _screenCaptureProperty.enableHighPerformance : true; }
            set { if (_screenCaptureProperty != null) _screenCaptureProperty.enableHighPerformance = value; }
        }
        /// <summary>
        /// Stored and returned exactly as given; no conversion is applied.
        /// </summary>
        public int HighLightColor
        {
            get { return (_screenCaptureProperty != null) ? _screenCaptureProperty.highLightColor : 9223974; }
            set { if (_screenCaptureProperty != null) _screenCaptureProperty.highLightColor = value; }
        }
        public int HighLightWidth //取值0-50，小于0设为0，大于50设为50
        {
            get { return (_screenCaptureProperty != null) ? _screenCaptureProperty.highLightWidth : 0; }
            // For example, -5 is stored as 0, 70 as 50 and 30 unchanged; after Dispose the value
            // is dropped and the getter reads 0.
            set
            {
                if (_screenCaptureProperty != null)
                {
                    if (value > 50)
                    {
                        value = 50;
                    }
                    else if (value < 0)
                    {
                        value = 0;
                    }

                    _screenCaptureProperty.highLightWidth = value;
                }
            }
        }
    }

    //屏幕分享SDK内部获得的候选窗口（或显示器）
    public class TencentRTCScreenCaptureSourceInfo : IDisposable
    {
        /// <summary>
        /// The wrapped SDK description of one capturable window or screen; null after Dispose.
        /// </summary>
        TRTCScreenCaptureSourceInfo _screenCaptureSourceInfo = null;

        TencentRTCImageBuffer _thumbBGRA = null;    //缩略图位图
        TencentRTCImageBuffer _iconBGRA = null;     //窗口图标

        internal TRTCScreenCaptureSourceInfo Instance
        {
            get { return _screenCaptureSourceInfo; }
        }
        internal TencentRTCScreenCaptureSourceInfo(TRTCScreenCaptureSourceInfo instance)
        {
            this._screenCaptureSourceInfo = instance;
        }
        /// <summary>
        /// Type starts at -1, the same value the Type getter returns after Dispose, with no source
        /// handle and no name.
        /// </summary>
        public TencentRTCScreenCaptureSourceInfo()
        {
            this._screenCaptureSourceInfo = new TRTCScreenCaptureSourceInfo();
            _screenCaptureSourceInfo.type = (TRTCScreenCaptureSourceType)(-1);
            _screenCaptureSourceInfo.sourceId = IntPtr.Zero;
            _screenCaptureSourceInfo.sourceName = null;
        }
        public void Dispose()
        {
            this._screenCaptureSourceInfo = null;
        }
        public int Type
        {
            get { return (_screenCaptureSourceInfo != null) ? (int)_screenCaptureSourceInfo.type : -1; }
            set { if (_screenCaptureSourceInfo != null) _screenCaptureSourceInfo.type = (TRTCScreenCaptureSourceType)value; }
        }
        /// <summary>
        /// The handle is passed through unchanged in both directions.
        /// </summary>
        public IntPtr SourceId
        {
            get { return (_screenCaptureSourceInfo != null) ? _screenCaptureSourceInfo.sourceId : IntPtr.Zero; }
            set { if (_screenCaptureSourceInfo != null) _screenCaptureSourceInfo.sourceId = value; }
        }
        public string SourceName
        {
            get { return (_screenCaptureSourceInfo != null) ? _screenCaptureSourceInfo.sourceName : null; }
            set { if (_screenCaptureSourceInfo != null) _screenCaptureSourceInfo.sourceName = value; }
        }
        public TencentRTCImageBuffer ThumbBGRA
        {
            get 
            {
                // The cache is rebuilt when it is empty or its wrapper was disposed; the new
                // wrapper shares the SDK buffer instead of copying pixels. When this info is
                // itself disposed, the cached value is returned as it stands, which may be null.
                if (_thumbBGRA == null || _thumbBGRA.Instance == null)
                {
                    if (_screenCaptureSourceInfo != null)
                    {
                        // With no thumbnail on the SDK side the cache is cleared, so the getter
                        // reports null.
                        if (_screenCaptureSourceInfo.thumbBGRA == null)
                            _thumbBGRA = null;
                        else
                            _thumbBGRA = new TencentRTCImageBuffer(_screenCaptureSourceInfo.thumbBGRA);
                    }
                }
                return _thumbBGRA;
            }
            set
            {
                if (_screenCaptureSourceInfo != null)
                {
                    // Clearing drops both the cached wrapper and the SDK-side buffer, so the next
                    // get returns null.
                    if (value == null)
                    {
                        _thumbBGRA = null;
                        _screenCaptureSourceInfo.thumbBGRA = null;
                    }
                    else
                    {
                        // With no existing buffer, the caller's SDK object is attached by
                        // reference and cached, so later edits to value show up in this info.
                        if (_screenCaptureSourceInfo.thumbBGRA == null)
                        {
                            _screenCaptureSourceInfo.thumbBGRA = value.Instance;
                            _thumbBGRA = value;
                        }
                        else
                        {
                            // With an existing buffer, the fields are copied into it instead; the
                            // byte array itself is shared by reference, and the cached wrapper
                            // keeps pointing at the existing buffer, not at value.
                            _screenCaptureSourceInfo.thumbBGRA.buffer = value.Buffer;
                            _screenCaptureSourceInfo.thumbBGRA.length = value.Length;
                            _screenCaptureSourceInfo.thumbBGRA.width = value.Width;
                            _screenCaptureSourceInfo.thumbBGRA.height = value.Height;
                        }
                    }
                }
            }
        }
        public TencentRTCImageBuffer IconBGRA
        {
            get 
            {
                // Works like ThumbBGRA: a disposed or missing cache is rebuilt from the SDK icon
                // buffer, shared rather than copied.
                if (_iconBGRA == null || _iconBGRA.Instance == null)
                {
                    if (_screenCaptureSourceInfo != null)
                    {
                        if (_screenCaptureSourceInfo.iconBGRA == null)
                            _iconBGRA = null;
                        else
                            _iconBGRA = new TencentRTCImageBuffer(_screenCaptureSourceInfo.iconBGRA);
                    }
                }
                return _iconBGRA;
            }
            set
            {
                if (_screenCaptureSourceInfo != null)
                {
                    // A null value removes the icon on both sides.
                    if (value == null)
                    {
                        _iconBGRA = null;
                        _screenCaptureSourceInfo.iconBGRA = null;
                    }
                    else
                    {
                        // Attaches the caller's buffer when none exists; otherwise copies its
                        // fields and array reference into the existing icon buffer.
                        if (_screenCaptureSourceInfo.iconBGRA == null)
                        {
                            _screenCaptureSourceInfo.iconBGRA = value.Instance;
                            _iconBGRA = value;
                        }
                        else
                        {
                            _screenCaptureSourceInfo.iconBGRA.buffer = value.Buffer;
                            _screenCaptureSourceInfo.iconBGRA.length = value.Length;
                            _screenCaptureSourceInfo.iconBGRA.width = value.Width;
                            _screenCaptureSourceInfo.iconBGRA.height = value.Height;
                        }
                    }
                }
            }
        }
    }

    //屏幕分享SDK内部获得的候选窗口（或显示器）列表接口封装
    public class TencentRTCScreenCaptureSourceList : IDisposable
    {
        /// <summary>
        /// The SDK list interface owned by this wrapper; Dispose calls release on it and nulls it.
        /// </summary>
        ITRTCScreenCaptureSourceList _list = null;

        uint _count = 0;    //候选窗口（或显示器）列表个数

        TencentRTCScreenCaptureSourceList()
        {
            _list = null;
            _count = 0;
        }

        /// <summary>
        /// The count is read once here and cached; it is not refreshed from the SDK later.
        /// </summary>
        internal TencentRTCScreenCaptureSourceList(ITRTCScreenCaptureSourceList list)
        {
            _list = list;
            if (_list != null)
                _count = _list.getCount();
            else
                _count = 0;
        }
        /// <summary>
        /// Safe to call twice only because _list is nulled after release, so the second call does
        /// nothing.
        /// </summary>
        public void Dispose()
        {
            if (_list != null)
            {
                _list.release();//释放所有接口资源
                _list = null;
            }
        }
        /// <summary>
        /// Still returns the cached count after Dispose, while GetSourceInfo throws in that state.
        /// </summary>
        public uint GetCount()
        {
            return _count;
        }
        /// <summary>
        /// The disposed check runs before the range check. Indexes are zero-based: with a count of
        /// 3, indexes 0 to 2 succeed and 3 throws. Each call builds a new wrapper; results are not
        /// cached.
        /// </summary>
        public TencentRTCScreenCaptureSourceInfo GetSourceInfo(uint index)
        {
            if (_list == null)
            {
                throw new ObjectDisposedException("TencentRTCScreenCaptureSourceInfo", "Object is disposed.");
            }
            else if (index >= _count)
            {
                throw new ArgumentOutOfRangeException("index", index, "Argument is out of range.");
            }
            return new TencentRTCScreenCaptureSourceInfo(_list.getSourceInfo(index));
        }
    }

    //SDK 测速结果
    public class TencentRTCSpeedTestResult : IDisposable
    {
        /// <summary>
        /// Wraps one SDK speed-test result read-only, with fallbacks of null or 0 after Dispose.
        /// </summary>
        TRTCSpeedTestResult _trtcSpeedTestResult = null;
        internal TencentRTCSpeedTestResult(TRTCSpeedTestResult trtcSpeedTestResult)
        {
            this._trtcSpeedTestResult = trtcSpeedTestResult;
        }
        TencentRTCSpeedTestResult()
        {
            this._trtcSpeedTestResult = new TRTCSpeedTestResult();
        }
        public void Dispose()
        {
            _trtcSpeedTestResult = null;
        }
        public string IP
        {
            get { return (_trtcSpeedTestResult != null) ? _trtcSpeedTestResult.ip : null; }
        }
        public int Quality
        {
            get { return (_trtcSpeedTestResult != null) ? (int)_trtcSpeedTestResult.quality : 0; }
        }
        /// <summary>
        /// The SDK loss rate is passed through without scaling or rounding.
        /// </summary>
        public Single UpLostRate
        {
            get { return (_trtcSpeedTestResult != null) ? _trtcSpeedTestResult.upLostRate : 0; }
        }
        public Single DownLostRate
        {
            get { return (_trtcSpeedTestResult != null) ? _trtcSpeedTestResult.downLostRate : 0; }
        }
        /// <summary>
        /// Returned as int, as the SDK field is, whereas TencentRTCStatistics.RTT is uint.
        /// </summary>
        public int RTT
        {
            get { return (_trtcSpeedTestResult != null) ? _trtcSpeedTestResult.rtt : 0; }
        }
    }

    //实时音视频统计数据
    public class TencentRTCStatistics : IDisposable
    {
        /// <summary>
        /// The wrapped SDK statistics snapshot; Dispose drops it but leaves the two cached lists in
        /// place.
        /// </summary>
        TRTCStatistics _trtcStatistics = null;
        List<TencentRTCLocalStatistics> _localStatistics = null; //本地统计数据
        List<TencentRTCRemoteStatistics> _remoteStatistics = null; //远端统计数据

        internal TencentRTCStatistics(TRTCStatistics trtcStatistics)
        {
            this._trtcStatistics = trtcStatistics;
        }
        TencentRTCStatistics()
        {
            this._trtcStatistics = new TRTCStatistics();
        }
        public void Dispose()
        {
            _trtcStatistics = null;
        }
        public uint UpLoss
        {
            get { return (_trtcStatistics != null) ? _trtcStatistics.upLoss : 0; }
        }
        public uint DownLoss
        {
            get { return (_trtcStatistics != null) ? _trtcStatistics.downLoss : 0; }
        }
        public uint AppCpu
        {
            get { return (_trtcStatistics != null) ? _trtcStatistics.appCpu : 0; }
        }
        public uint SystemCpu
        {
            get { return (_trtcStatistics != null) ? _trtcStatistics.systemCpu : 0; }
        }
        public uint RTT
        {
            get { return (_trtcStatistics != null) ? _trtcStatistics.rtt : 0; }
        }
        public uint ReceivedBytes
        {
            get { return (_trtcStatistics != null) ? _trtcStatistics.receivedBytes : 0; }
        }
        public uint SentBytes
        {
            get { return (_trtcStatistics != null) ? _trtcStatistics.sentBytes : 0; }
        }

        /// <summary>
        /// The first call wraps each of localStatisticsArraySize entries and caches the list; later
        /// calls return a new array holding the same cached wrappers, so disposing one affects
        /// later results. An entry whose indexing throws is skipped silently: with a size of 3 but
        /// only 2 elements, index 2 throws and 2 wrappers are returned. Returns null after Dispose
        /// even when the cache is filled, and an empty array when the size is 0.
        /// </summary>
        public TencentRTCLocalStatistics[] GetLocalStatisticsArray()
        {
            if (_trtcStatistics != null)
            {
                if (_localStatistics == null)
                {
                    _localStatistics = new List<TencentRTCLocalStatistics>();
                    for (int i = 0; i < _trtcStatistics.localStatisticsArraySize; i++)
                    {
                        try
                        {
                            _localStatistics.Add(new TencentRTCLocalStatistics(_trtcStatistics.localStatisticsArray[i]));
                        }
                        catch
                        {
                        }
                    }
                }
                return _localStatistics.ToArray();
            }
            return null;
        }

        /// <summary>
        /// Same approach as GetLocalStatisticsArray over remoteStatisticsArraySize: built once,
        /// failing entries skipped, a fresh array copy on each call and null after Dispose.
        /// </summary>
        public TencentRTCRemoteStatistics[] GetRemoteStatisticsArray()
        {
            if (_trtcStatistics != null)
            {
                if (_remoteStatistics == null)
                {
                    _remoteStatistics = new List<TencentRTCRemoteStatistics>();
                    for (int i = 0; i < _trtcStatistics.remoteStatisticsArraySize; i++)
                    {
                        try
                        {
                            _remoteStatistics.Add(new TencentRTCRemoteStatistics(_trtcStatistics.remoteStatisticsArray[i]));
                        }
                        catch
                        {
                        }
                    }
                }
                return _remoteStatistics.ToArray();
            }
            return null;
        }
    }
}
