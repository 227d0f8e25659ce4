// The library joined up as an app would, against the ManageLiteAV stand-in: devices, a room, a
// stream mix and teardown, printing what comes back.
using System;
using System.Collections.Generic;
using ManageLiteAV;
using Rain.Tencent;

if (args.Length < 4)
{
    Console.WriteLine("usage: dotnet run --project example -- <sdkAppId> <roomId> <userId> <userSig>");
    return 1;
}

// The stand-in has no hardware, so a camera and a microphone are plugged in first.
ITXDeviceManager.devices.Add((TRTCDeviceType.TRTCDeviceTypeCamera, "camera-0", "USB Camera"));
ITXDeviceManager.devices.Add((TRTCDeviceType.TRTCDeviceTypeMic, "mic-0", "Headset Microphone"));

var deviceManager = new TencentXDeviceManager();
foreach (var camera in deviceManager.GetCameraDevicesList())
{
    Console.WriteLine($"camera: {camera.Id} ({camera.Name}), select: {deviceManager.SetCurrentCameraDevice(camera.Id)}");
}
foreach (var mic in deviceManager.GetMicDevicesList())
{
    Console.WriteLine($"microphone: {mic.Id} ({mic.Name}), select: {deviceManager.SetCurrentMicDevice(mic.Id)}");
}

var cloud = TencentRtcCloud.GetTRTCShareInstance();
var callback = new TencentRtcCloudCallback();
callback.OnError += (errCode, errMsg, arg) => Console.WriteLine($"error {errCode}: {errMsg}");
callback.OnEnterRoom += result => Console.WriteLine(result > 0 ? $"entered room {args[1]} in {result} ms" : $"room refused entry: {result}");
callback.OnSetMixTranscodingConfig += (errCode, errMsg) => Console.WriteLine($"mix config result: {errCode}");
callback.OnExitRoom += reason => Console.WriteLine($"exited room, reason {reason}");
cloud.Initialize(callback);

var roomParams = new TencentRTCParams()
{
    SDKAppId = uint.Parse(args[0]),
    RoomId = uint.Parse(args[1]),
    UserId = args[2],
    UserSig = args[3],
};
cloud.EnterRoom(ref roomParams, 0);
cloud.StartLocalAudio();
cloud.StartLocalPreview(IntPtr.Zero);

// Two users side by side in a 1280x720 mix.
var config = new TencentRTCTranscodingConfig() { VideoWidth = 1280, VideoHeight = 720 };
config.SetMixUsersArray(new List<TencentRTCMixUser>()
{
    new TencentRTCMixUser() { UserId = args[2], RoomId = args[1], Rect = new TencentRECT(0, 0, 640, 720) },
    new TencentRTCMixUser() { UserId = "guest", RoomId = args[1], Rect = new TencentRECT(640, 0, 1280, 720) },
});
cloud.SetMixTranscodingConfig(config);

cloud.ExitRoom();
cloud.Dispose();
deviceManager.Dispose();
return 0;
