/*
 * Wraps a ManageLiteAV TRTCTranscodingConfig in a class that can be disposed and exposes its
 * fields as public properties. The constructor fills every field with a default, and each property
 * then reads or writes the wrapped object directly. After Dispose drops the wrapped object,
 * getters return fixed fallback values and setters store nothing. Four setters check their value's
 * range first and throw. The mix-user list is turned into a wrapped array and a matching size
 * field, and back into a list.
 */
using ManageLiteAV;
using System;
using System.Collections.Generic;

namespace Rain.Tencent
{
    public class TencentRTCTranscodingConfig : IDisposable
    {
        /// <summary>
        /// Holds the wrapped config for the object's lifetime; it becomes null only in Dispose, and
        /// every member tests it before touching it.
        /// </summary>
        private TRTCTranscodingConfig _trtcTranscodingConfig;
        /// <summary>
        /// Hands the live wrapped object to code in this assembly, so values set through the
        /// properties are already in it; it returns null after Dispose.
        /// </summary>
        internal TRTCTranscodingConfig Instance
        {
            get { return _trtcTranscodingConfig; }
        }

        public TencentRTCTranscodingConfig()
        {
            // The defaults are: unknown mode, 360x640 video at bitrate 0, 15 fps, GOP 2,
            // background 0, 48000 Hz, audio bitrate 64, one channel, and no mix users (null array,
            // size 0).
            _trtcTranscodingConfig = new TRTCTranscodingConfig {
                mode = TRTCTranscodingConfigMode.TRTCTranscodingConfigMode_Unknown,
                appId = 0,
                bizId = 0,
                videoWidth = 360,
                videoHeight = 640,
                videoBitrate = 0,
                videoFramerate = 15,
                videoGOP = 2,
                backgroundColor = 0,
                audioSampleRate = 48000,
                audioBitrate = 64,
                audioChannels = 1,
                mixUsersArray = null,
                mixUsersArraySize = 0
            };
        }

        public void Dispose()
        {
            // Only drops the reference and frees nothing itself; afterwards the getters fall back
            // to constants and the setters without range checks do nothing.
            _trtcTranscodingConfig = null;
        }

        public int Mode
        {
            // Casts straight between int and the enum with no range check, so any int is stored as
            // given.
            get { return _trtcTranscodingConfig != null ? (int)_trtcTranscodingConfig.mode : (int)TRTCTranscodingConfigMode.TRTCTranscodingConfigMode_Unknown; }
            set { if (_trtcTranscodingConfig != null) { _trtcTranscodingConfig.mode = (TRTCTranscodingConfigMode)value; }}
        }

        public uint AppId
        {
            get { return _trtcTranscodingConfig != null ? _trtcTranscodingConfig.appId : 0; }
            set { if (_trtcTranscodingConfig != null) { _trtcTranscodingConfig.appId = value; }}   
        }

        public uint BizId
        {
            get { return _trtcTranscodingConfig != null ? _trtcTranscodingConfig.bizId : 0; }
            set { if (_trtcTranscodingConfig != null) { _trtcTranscodingConfig.bizId = value; } }
        }

        public uint VideoWidth
        {
            // Once disposed, the getter falls back to 0 rather than the constructor's 360.
            get { return _trtcTranscodingConfig != null ? _trtcTranscodingConfig.videoWidth : 0; }
            set { if (_trtcTranscodingConfig != null) { _trtcTranscodingConfig.videoWidth = value; } }
        }

        public uint VideoHeight
        {
            get { return _trtcTranscodingConfig != null ? _trtcTranscodingConfig.videoHeight : 0; }
            set { if (_trtcTranscodingConfig != null) { _trtcTranscodingConfig.videoHeight = value; } }
        }

        public uint VideoBitrate
        {
            get { return _trtcTranscodingConfig != null ? _trtcTranscodingConfig.videoBitrate : 0; }
            set { if (_trtcTranscodingConfig != null) { _trtcTranscodingConfig.videoBitrate = value; } }
        }

        public uint VideoFramerate
        {
            get { return _trtcTranscodingConfig != null ? _trtcTranscodingConfig.videoFramerate : 15; }
            set
            {
                // Because value is unsigned, the lower test only rejects 0, so 1 to 30 is
                // accepted; 31 throws. The check runs before the null test, so a bad value still
                // throws after Dispose.
                if (value <= 0 || value > 30)
                {
                    throw new ArgumentOutOfRangeException("value",value,"(0,30]");
                }

                if (_trtcTranscodingConfig != null) 
                { 
                    _trtcTranscodingConfig.videoFramerate = value; 
                }
            }
        }

        public uint VideoGOP
        {
            get { return _trtcTranscodingConfig != null ? _trtcTranscodingConfig.videoGOP : 2; }
            set 
            {
                // Accepts 1 to 8 inclusive; 0 or 9 throws even after Dispose.
                if (value < 1 || value > 8)
                {
                    throw new ArgumentOutOfRangeException("value",value,"[1,8]");
                }

                if (_trtcTranscodingConfig != null) 
                {
                    _trtcTranscodingConfig.videoGOP = value; 
                } 
            }
        }

        public uint BackgroundColor
        {
            get { return _trtcTranscodingConfig != null ? _trtcTranscodingConfig.backgroundColor : 0; }
            set { if (_trtcTranscodingConfig != null) { _trtcTranscodingConfig.backgroundColor = value; } }
        }

        public string BackgroundImage
        {
            get { return _trtcTranscodingConfig != null ? _trtcTranscodingConfig.backgroundImage : null; }
            set { if (_trtcTranscodingConfig != null) { _trtcTranscodingConfig.backgroundImage = value; } }
        }

        public uint AudioSampleRate
        {
            get { return _trtcTranscodingConfig != null ? _trtcTranscodingConfig.audioSampleRate : 48000; }
            set { if (_trtcTranscodingConfig != null) { _trtcTranscodingConfig.audioSampleRate = value; } }
        }

        public uint AudioBitrate
        {
            get { return _trtcTranscodingConfig != null ? _trtcTranscodingConfig.audioBitrate : 64; }
            set 
            {
                // Accepts 32 to 192 inclusive, so 31 throws and 128 is stored.
                if (value < 32 || value > 192)
                {
                    throw new ArgumentOutOfRangeException("value",value,"[32，192]");
                }

                if (_trtcTranscodingConfig != null) 
                { 
                    _trtcTranscodingConfig.audioBitrate = value; 
                } 
            }
        }

        public uint AudioChannels
        {
            get { return _trtcTranscodingConfig != null ? _trtcTranscodingConfig.audioChannels : 1;}
            set 
            {
                // Only 1 or 2 passes; 0 or 3 throws.
                if (value < 1 || value > 2)
                {
                    throw new ArgumentOutOfRangeException("value",value,"[1,2]");
                }

                if (_trtcTranscodingConfig != null) 
                { 
                    _trtcTranscodingConfig.audioChannels = value; 
                } 
            }
        }

        /// <summary>
        /// Builds a new list of wrappers from the stored array. It returns null, not an empty list,
        /// when disposed or when there are no mix users.
        /// </summary>
        public List<TencentRTCMixUser> GetMixUsersArray()
        {
            List<TencentRTCMixUser> mixUsers = null;
            
            // Both the size field and the array must show entries. The loop then follows the
            // array's own Length, so the size field only gates whether the list is built.
            if (_trtcTranscodingConfig != null && _trtcTranscodingConfig.mixUsersArraySize > 0 && _trtcTranscodingConfig.mixUsersArray != null && _trtcTranscodingConfig.mixUsersArray.Length > 0)
            {
                mixUsers = new List<TencentRTCMixUser>();
                for (int i = 0; i < _trtcTranscodingConfig.mixUsersArray.Length; i++)
                {
                    mixUsers.Add(new TencentRTCMixUser(_trtcTranscodingConfig.mixUsersArray[i]));
                }
            }
            return mixUsers;
        }

        /// <summary>
        /// Replaces both the array and the size field together, so the two stay in step. It does
        /// nothing after Dispose.
        /// </summary>
        public void SetMixUsersArray(List<TencentRTCMixUser> mixUsers)
        {
            if(_trtcTranscodingConfig != null)
            {
                if (mixUsers != null && mixUsers.Count > 0)
                {
                    // Takes each wrapper's Instance. For example, three users give an array of
                    // length 3 and a size of 3, and the list itself is not kept.
                    TRTCMixUser[] mixUsersArray = new TRTCMixUser[mixUsers.Count];
                    for (int i = 0; i < mixUsers.Count; i++)
                    {
                        mixUsersArray[i] = mixUsers[i].Instance;
                    }
                    _trtcTranscodingConfig.mixUsersArray = mixUsersArray;
                    _trtcTranscodingConfig.mixUsersArraySize = (uint)mixUsers.Count;
                }
                else
                {
                    // A null or empty list clears the config to size 0 and a null array, which
                    // GetMixUsersArray then reports as null.
                    _trtcTranscodingConfig.mixUsersArraySize = 0;
                    _trtcTranscodingConfig.mixUsersArray = null;
                }
            }
        }
    }
}
