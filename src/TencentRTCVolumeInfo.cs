/*
 * Gives read-only access to one ManageLiteAV TRTCVolumeInfo, a user id and a volume. It returns
 * null or 0 once Dispose has dropped the wrapped object.
 */
using System;

namespace Rain.Tencent
{
    public class TencentRTCVolumeInfo : IDisposable
    {
        private ManageLiteAV.TRTCVolumeInfo _trtcVolumeInfo;
        /// <summary>
        /// Only code in this assembly can create one, by wrapping an object it already has.
        /// </summary>
        internal TencentRTCVolumeInfo(ManageLiteAV.TRTCVolumeInfo trtcVolumeInfo)
        {
            this._trtcVolumeInfo = trtcVolumeInfo;
        }

        private TencentRTCVolumeInfo()
        {
            this._trtcVolumeInfo = new ManageLiteAV.TRTCVolumeInfo();
        }

        public void Dispose()
        {
            this._trtcVolumeInfo = null;
        }

        public string UserId
        {
            get 
            {
                return this._trtcVolumeInfo != null ? this._trtcVolumeInfo.userId : null;
            }
        }

        public uint Volume
        {
            get 
            {
                return this._trtcVolumeInfo != null ? this._trtcVolumeInfo.volume : 0;
            }
        }
    }
}
