using System;
using System.Linq;
using System.Reflection;
using ManageLiteAV;
using Rain.Tencent;
using Xunit;

// The tests share the stand-in's process-wide SDK instance and device list, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Rain.Tencent.Tests
{
    /// <summary>
    /// Joins the library as an app does: the shared cloud, initialized with a callback; Sdk is the
    /// stand-in instance it reaches. Everything is torn down after each test.
    /// </summary>
    public abstract class CloudTest : IDisposable
    {
        protected readonly TencentRtcCloud Cloud = TencentRtcCloud.GetTRTCShareInstance();
        protected readonly TencentRtcCloudCallback Callback = new TencentRtcCloudCallback();
        protected readonly ITRTCCloud Sdk = ITRTCCloud.getTRTCShareInstance();

        protected CloudTest()
        {
            this.Cloud.Initialize(this.Callback);
        }

        public void Dispose()
        {
            this.Cloud.Dispose();
            ITRTCCloud.destroyTRTCShareInstance();
            ITRTCCloud.screenCaptureSources.Clear();
            ITXDeviceManager.devices.Clear();
        }

        /// <summary>
        /// Zero or null for each parameter of the method, by-ref ones included.
        /// </summary>
        protected static object[] DefaultArgs(MethodInfo method)
        {
            return method.GetParameters().Select(p =>
            {
                var type = p.ParameterType.IsByRef ? p.ParameterType.GetElementType() : p.ParameterType;
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }).ToArray();
        }

        protected static void AssertEveryMethodThrowsDisposed(object target)
        {
            var methods = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).Where(m => m.Name != "Dispose").ToList();
            Assert.NotEmpty(methods);
            foreach (var method in methods)
            {
                var e = Assert.Throws<TargetInvocationException>(() => method.Invoke(target, DefaultArgs(method)));
                Assert.IsType<ObjectDisposedException>(e.InnerException);
            }
        }
    }
}
