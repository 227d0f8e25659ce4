/*
 * Wraps a ManageLiteAV ITXDeviceManager to list, select, adjust and test cameras, microphones and
 * speakers. Each device kind repeats one pattern: list its devices, read the current one, set the
 * current one, and start or stop a test; microphone and speaker add volume get and set. Every
 * public method except Dispose first checks that the manager still exists and throws
 * ObjectDisposedException if not. Device collections and device info objects returned by the
 * manager are released in finally blocks. Set, test and volume calls pass their arguments straight
 * through and return the manager's int result unchanged.
 */
using ManageLiteAV;
using System;
using System.Collections.Generic;

namespace Rain.Tencent
{
    public class TencentXDeviceManager : IDisposable
    {
        /// <summary>
        /// Created in the constructor and set to null by Dispose; every other method uses that null
        /// as its disposed flag.
        /// </summary>
        private ITXDeviceManager _txDeviceMnger;

        public TencentXDeviceManager()
        {
            this._txDeviceMnger = new ITXDeviceManager();
        }

        /// <summary>
        /// The null check and the reset make repeated calls harmless. Any exception from the
        /// manager's Dispose is swallowed, so this method does not throw.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (this._txDeviceMnger != null)
                {
                    this._txDeviceMnger.Dispose();
                    this._txDeviceMnger = null;
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Returns a list of device id and name pairs, or null when the manager returns no
        /// collection or the collection is empty.
        /// </summary>
        public List<TencentDeviceInfo> GetCameraDevicesList()
        {
            if (this._txDeviceMnger == null)
            {
                throw new ObjectDisposedException("TencentXDeviceManager", "Object has been disposed.");
            }

            List<TencentDeviceInfo> cameraDevices = null;
            // The same collection supplies each id and name, by index from 0 to count minus 1.
            ITRTCDeviceCollection devices = this._txDeviceMnger.getDevicesList(TRTCDeviceType.TRTCDeviceTypeCamera);
            if (devices != null)
            {
                try
                {
                    uint count = devices.getCount();
                    if (count > 0)
                    {
                        cameraDevices = new List<TencentDeviceInfo>();
                        for (uint i = 0; i < count; i++)
                        {
                            cameraDevices.Add(new TencentDeviceInfo(devices.getDevicePID(i), devices.getDeviceName(i)));
                        }
                    }
                }
                finally
                {
                    // Runs even if reading an id or name throws, so the collection is always
                    // released once it has been obtained.
                    devices.release();
                }
            }
            return cameraDevices;
        }
        /// <summary>
        /// Returns the current camera's device id, or null when the manager reports no current
        /// device.
        /// </summary>
        public string GetCurrentCameraDevice()
        {
            if (this._txDeviceMnger == null)
            {
                throw new ObjectDisposedException("TencentXDeviceManager", "Object has been disposed.");
            }

            ITRTCDeviceInfo device = this._txDeviceMnger.getCurrentDevice(TRTCDeviceType.TRTCDeviceTypeCamera);
            string deviceId = null;
            if (device != null)
            {
                try
                {
                    deviceId = device.getDevicePID();
                }
                finally
                {
                    // Releases the device info object whether or not reading its id succeeded.
                    device.release();
                }
            }
            return deviceId;
        }

        /// <summary>
        /// The id is not checked here; whether it is valid is left to the manager, whose int result
        /// is returned.
        /// </summary>
        public int SetCurrentCameraDevice(string deviceId)
        {
            if (this._txDeviceMnger == null)
            {
                throw new ObjectDisposedException("TencentXDeviceManager", "Object has been disposed.");
            }

            return this._txDeviceMnger.setCurrentDevice(TRTCDeviceType.TRTCDeviceTypeCamera, deviceId);
        }

        /// <summary>
        /// The window handle goes to the manager unchanged, and no handle check is done here.
        /// </summary>
        public int StartCameraDeviceTest(IntPtr rendHwnd)
        {
            if (this._txDeviceMnger == null)
            {
                throw new ObjectDisposedException("TencentXDeviceManager", "Object has been disposed.");
            }

            return this._txDeviceMnger.startCameraDeviceTest(rendHwnd);
        }
        public int StopCameraDeviceTest()
        {
            if (this._txDeviceMnger == null)
            {
                throw new ObjectDisposedException("TencentXDeviceManager", "Object has been disposed.");
            }

            return this._txDeviceMnger.stopCameraDeviceTest();
        }

        /// <summary>
        /// Same list pattern as the camera list, for microphones; it returns null when there is no
        /// collection or no device.
        /// </summary>
        public List<TencentDeviceInfo> GetMicDevicesList()
        {
            if (this._txDeviceMnger == null)
            {
                throw new ObjectDisposedException("TencentXDeviceManager", "Object has been disposed.");
            }

            ITRTCDeviceCollection micDevices = this._txDeviceMnger.getDevicesList(TRTCDeviceType.TRTCDeviceTypeMic);
            List<TencentDeviceInfo> devices = null;
            if (micDevices != null)
            {
                try 
                {
                    uint count = micDevices.getCount();
                    if (count > 0)
                    {
                        devices = new List<TencentDeviceInfo>();
                        for (uint i = 0; i < count; i++)
                        {
                            devices.Add(new TencentDeviceInfo(micDevices.getDevicePID(i), micDevices.getDeviceName(i)));
                        }
                    }
                }
                finally
                {
                    micDevices.release();
                }
            }
            return devices;
        }
        /// <summary>
        /// Returns the current microphone's id, or null when there is none; the info object is
        /// released in finally.
        /// </summary>
        public string GetCurrentMicDevice()
        {
            if (this._txDeviceMnger == null)
            {
                throw new ObjectDisposedException("TencentXDeviceManager", "Object has been disposed.");
            }

            ITRTCDeviceInfo micDevice = this._txDeviceMnger.getCurrentDevice(TRTCDeviceType.TRTCDeviceTypeMic);
            string deviceId = null;
            if (micDevice != null)
            {
                try
                {
                    deviceId = micDevice.getDevicePID();
                }
                finally
                {
                    micDevice.release();
                }
            }
            return deviceId;
        }
        public int SetCurrentMicDevice(string micId)
        {
            if (this._txDeviceMnger == null)
            {
                throw new ObjectDisposedException("TencentXDeviceManager", "Object has been disposed.");
            }

            return this._txDeviceMnger.setCurrentDevice(TRTCDeviceType.TRTCDeviceTypeMic, micId);
        }
        /// <summary>
        /// The volume is passed without any range check, and the manager's status code is returned.
        /// </summary>
        public int SetCurrentMicDeviceVolume(uint volume)
        {
            if (this._txDeviceMnger == null)
            {
                throw new ObjectDisposedException("TencentXDeviceManager", "Object has been disposed.");
            }

            return this._txDeviceMnger.setCurrentDeviceVolume(TRTCDeviceType.TRTCDeviceTypeMic, volume);
        }
        public uint GetCurrentMicDeviceVolume()
        {
            if (this._txDeviceMnger == null)
            {
                throw new ObjectDisposedException("TencentXDeviceManager", "Object has been disposed.");
            }

            return this._txDeviceMnger.getCurrentDeviceVolume(TRTCDeviceType.TRTCDeviceTypeMic);
        }
        /// <summary>
        /// The interval is passed to the manager unchanged.
        /// </summary>
        public int StartMicDeviceTest(uint interval)
        {
            if (this._txDeviceMnger == null)
            {
                throw new ObjectDisposedException("TencentXDeviceManager", "Object has been disposed.");
            }

            return this._txDeviceMnger.startMicDeviceTest(interval);
        }
        public int StopMicDeviceTest()
        {
            if (this._txDeviceMnger == null)
            {
                throw new ObjectDisposedException("TencentXDeviceManager", "Object has been disposed.");
            }

            return this._txDeviceMnger.stopMicDeviceTest();
        }

        /// <summary>
        /// Same list pattern again for speakers, with the same null result when nothing is found.
        /// </summary>
        public List<TencentDeviceInfo> GetSpeakerDevicesList()
        {
            if (this._txDeviceMnger == null)
            {
                throw new ObjectDisposedException("TencentXDeviceManager", "Object has been disposed.");
            }

            List<TencentDeviceInfo> speakerDevices = null;
            ITRTCDeviceCollection devices = this._txDeviceMnger.getDevicesList(TRTCDeviceType.TRTCDeviceTypeSpeaker);
            if (devices != null)
            {
                try
                {
                    uint count = devices.getCount();
                    if (count > 0)
                    {
                        speakerDevices = new List<TencentDeviceInfo>();
                        for (uint i = 0; i < count; i++)
                        {
                            speakerDevices.Add(new TencentDeviceInfo(devices.getDevicePID(i), devices.getDeviceName(i)));
                        }
                    }
                }
                finally
                {
                    devices.release();
                }
            }
            return speakerDevices;
        }
        /// <summary>
        /// Returns the current speaker's id, or null; the info object is released even if reading
        /// the id throws.
        /// </summary>
        public string GetCurrentSpeakerDevice()
        {
            if (this._txDeviceMnger == null)
            {
                throw new ObjectDisposedException("TencentXDeviceManager", "Object has been disposed.");
            }

            ITRTCDeviceInfo speakerDevice = this._txDeviceMnger.getCurrentDevice(TRTCDeviceType.TRTCDeviceTypeSpeaker);
            string deviceId = null;
            if (speakerDevice != null)
            {
                try
                {
                    deviceId = speakerDevice.getDevicePID();
                }
                finally
                {
                    speakerDevice.release();
                }
            }
            return deviceId;
        }
        public int SetCurrentSpeakerDevice(string speakerId)
        {
            if (this._txDeviceMnger == null)
            {
                throw new ObjectDisposedException("TencentXDeviceManager", "Object has been disposed.");
            }

            return this._txDeviceMnger.setCurrentDevice(TRTCDeviceType.TRTCDeviceTypeSpeaker, speakerId);
        }
        public int SetCurrentSpeakerVolume(uint volume)
        {
            if (this._txDeviceMnger == null)
            {
                throw new ObjectDisposedException("TencentXDeviceManager", "Object has been disposed.");
            }

            return this._txDeviceMnger.setCurrentDeviceVolume(TRTCDeviceType.TRTCDeviceTypeSpeaker, volume);
        }
        /// <summary>
        /// Returns whatever volume the manager reports, unchanged.
        /// </summary>
        public uint GetCurrentSpeakerVolume()
        {
            if (this._txDeviceMnger == null)
            {
                throw new ObjectDisposedException("TencentXDeviceManager", "Object has been disposed.");
            }

            return this._txDeviceMnger.getCurrentDeviceVolume(TRTCDeviceType.TRTCDeviceTypeSpeaker);
        }
        /// <summary>
        /// The file path is passed to the manager as given, and it is not checked here for null or
        /// existence.
        /// </summary>
        public int StartSpeakerDeviceTest(string testAudioFilePath)
        {
            if (this._txDeviceMnger == null)
            {
                throw new ObjectDisposedException("TencentXDeviceManager", "Object has been disposed.");
            }

            return this._txDeviceMnger.startSpeakerDeviceTest(testAudioFilePath);
        }
        public int StopSpeakerDeviceTest()
        {
            if (this._txDeviceMnger == null)
            {
                throw new ObjectDisposedException("TencentXDeviceManager", "Object has been disposed.");
            }

            return this._txDeviceMnger.stopSpeakerDeviceTest();
        }
    }
}
