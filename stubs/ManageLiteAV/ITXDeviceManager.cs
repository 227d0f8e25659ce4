// Stand-in for the SDK's device manager. It drives no hardware: it lists the devices that its static
// list holds, keeps the chosen device and the volume of each type, and keeps what each device test
// was started with.
using System;
using System.Collections.Generic;
using System.Linq;

namespace ManageLiteAV
{
    public interface ITRTCDeviceInfo
    {
        string getDevicePID();
        void release();
    }

    public interface ITRTCDeviceCollection
    {
        uint getCount();
        string getDevicePID(uint index);
        string getDeviceName(uint index);
        void release();
    }

    public class ITXDeviceManager : IDisposable
    {
        /// <summary>
        /// The plugged-in cameras, microphones and speakers; the example and tests add them, as
        /// plugging in a device would. There is none to begin with.
        /// </summary>
        public static readonly List<(TRTCDeviceType type, string pid, string name)> devices = new List<(TRTCDeviceType type, string pid, string name)>();

        readonly Dictionary<TRTCDeviceType, string> _currentDevices = new Dictionary<TRTCDeviceType, string>();
        readonly Dictionary<TRTCDeviceType, uint> _volumes = new Dictionary<TRTCDeviceType, uint>();

        /// <summary>
        /// What the device tests run with, on the machine's devices; null while none runs.
        /// </summary>
        public static IntPtr? cameraTestHwnd { get; private set; }
        public static uint? micTestInterval { get; private set; }
        public static string speakerTestFile { get; private set; }

        /// <summary>
        /// Stops any device test still running.
        /// </summary>
        public void Dispose()
        {
            stopCameraDeviceTest();
            stopMicDeviceTest();
            stopSpeakerDeviceTest();
        }

        static List<(TRTCDeviceType type, string pid, string name)> DevicesOf(TRTCDeviceType type)
        {
            return devices.Where(d => d.type == type).ToList();
        }

        public ITRTCDeviceCollection getDevicesList(TRTCDeviceType type)
        {
            return new DeviceCollection(DevicesOf(type));
        }
        /// <summary>
        /// The chosen device of that type while it is plugged in, else the first one; null when
        /// there is none.
        /// </summary>
        public ITRTCDeviceInfo getCurrentDevice(TRTCDeviceType type)
        {
            var list = DevicesOf(type);
            if (list.Count == 0)
            {
                return null;
            }
            string pid;
            this._currentDevices.TryGetValue(type, out pid);
            return new DeviceInfo(list.Any(d => d.pid == pid) ? pid : list[0].pid);
        }
        public int setCurrentDevice(TRTCDeviceType type, string deviceId)
        {
            if (!DevicesOf(type).Any(d => d.pid == deviceId))
            {
                return (int)TXLiteAVError.ERR_DEVICE_NOT_FOUND;
            }
            this._currentDevices[type] = deviceId;
            return 0;
        }
        public int setCurrentDeviceVolume(TRTCDeviceType type, uint volume)
        {
            this._volumes[type] = volume;
            return 0;
        }
        public uint getCurrentDeviceVolume(TRTCDeviceType type)
        {
            uint volume;
            this._volumes.TryGetValue(type, out volume);
            return volume;
        }
        public int startCameraDeviceTest(IntPtr rendHwnd)
        {
            cameraTestHwnd = rendHwnd;
            return 0;
        }
        public int stopCameraDeviceTest()
        {
            cameraTestHwnd = null;
            return 0;
        }
        public int startMicDeviceTest(uint interval)
        {
            micTestInterval = interval;
            return 0;
        }
        public int stopMicDeviceTest()
        {
            micTestInterval = null;
            return 0;
        }
        public int startSpeakerDeviceTest(string testAudioFilePath)
        {
            speakerTestFile = testAudioFilePath;
            return 0;
        }
        public int stopSpeakerDeviceTest()
        {
            speakerTestFile = null;
            return 0;
        }

        /// <summary>
        /// Managed data only, so release frees nothing.
        /// </summary>
        class DeviceCollection : ITRTCDeviceCollection
        {
            readonly List<(TRTCDeviceType type, string pid, string name)> _devices;

            internal DeviceCollection(List<(TRTCDeviceType type, string pid, string name)> devices)
            {
                this._devices = devices;
            }
            public uint getCount()
            {
                return (uint)this._devices.Count;
            }
            public string getDevicePID(uint index)
            {
                return this._devices[(int)index].pid;
            }
            public string getDeviceName(uint index)
            {
                return this._devices[(int)index].name;
            }
            public void release()
            {
            }
        }

        class DeviceInfo : ITRTCDeviceInfo
        {
            readonly string _pid;

            internal DeviceInfo(string pid)
            {
                this._pid = pid;
            }
            public string getDevicePID()
            {
                return this._pid;
            }
            public void release()
            {
            }
        }
    }
}
