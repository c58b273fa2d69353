// Stand-in for the SafeNet/Sentinel HASP API (Aladdin.HASP), which is vendor-only and Windows-only.
// It acts as a machine with no key attached: every login, session query and update fails,
// and no call ever answers StatusOk. Only the members that AuthorizedInfo calls are here.
using System;

namespace Aladdin.HASP
{
    public enum HaspStatus
    {
        StatusOk = 0,
        TooManyUsers = 10,
        ContainerNotFound = 7
    }

    public struct HaspFeature
    {
        private readonly int feature;

        private HaspFeature(int feature)
        {
            this.feature = feature;
        }

        public static HaspFeature Default
        {
            get { return new HaspFeature(0); }
        }

        public static HaspFeature FromFeature(int feature)
        {
            return new HaspFeature(feature);
        }

        public bool IsDefault
        {
            get { return feature == 0; }
        }
    }

    public class Hasp : IDisposable
    {
        public const string KeyInfo = "<haspformat format=\"keyinfo\"/>";

        public Hasp(HaspFeature feature)
        {
            Feature = feature;
        }

        public HaspFeature Feature { get; private set; }

        /// <summary>No key is attached: the login always fails.</summary>
        public HaspStatus Login(string vendorCode, string scope)
        {
            return HaspStatus.ContainerNotFound;
        }

        public bool IsLoggedIn()
        {
            return false;
        }

        public HaspStatus GetSessionInfo(string format, ref string info)
        {
            return HaspStatus.ContainerNotFound;
        }

        public static HaspStatus Update(string updateData, ref string acknowledgeData)
        {
            return HaspStatus.ContainerNotFound;
        }

        public void Dispose()
        {
        }
    }
}
