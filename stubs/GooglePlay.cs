// Stand-in declarations for Google Play Games and Google Play services (a sign-in service and a native
// library, not rebuilt): only the types that the interfaces in src/ name, so they compile. No game code
// calls them, and no behaviour is asked of them.
using System;
using System.Runtime.InteropServices;

namespace GooglePlayGames
{
    public interface TokenClient { }
}

namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration { }
    public enum CommonStatusCodes { Success = 0 }
    public class PlayerStats { }
    public enum ResponseStatus { Success = 1 }
}

namespace GooglePlayGames.BasicApi.Events
{
    public interface IEvent { }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Invitation { }
}

namespace GooglePlayGames.Native.Cwrapper
{
    public static class CommonErrorStatus
    {
        public enum ResponseStatus { VALID = 1 }
    }

    public static class VideoManager
    {
        public static void VideoManager_GetCaptureCapabilitiesResponse_Dispose(HandleRef self) { }
        public static CommonErrorStatus.ResponseStatus VideoManager_GetCaptureCapabilitiesResponse_GetStatus(HandleRef self) => default;
        public static IntPtr VideoManager_GetCaptureCapabilitiesResponse_GetVideocapabilities(HandleRef self) => IntPtr.Zero;
    }
}

namespace GooglePlayGames.Native.PInvoke
{
    public class PlatformConfiguration { }

    public abstract class BaseReferenceHolder
    {
        readonly IntPtr self;
        protected BaseReferenceHolder(IntPtr pointer) { self = pointer; }
        protected abstract void CallDispose(HandleRef selfPointer);
        protected HandleRef SelfPtr() => new HandleRef(this, self);
    }

    public class NativeVideoCapabilities
    {
        public static NativeVideoCapabilities FromPointer(IntPtr pointer) => null;
    }
}

namespace Com.Google.Android.Gms.Common.Api
{
    public class Status { }
    public class PendingResult<R> { }
    public class GoogleApiClient { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public class PlayerStats { }
    public class Stats_LoadPlayerStatsResultObject { }
}
