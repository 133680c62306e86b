/*
 * Wraps a native capture-capabilities response handle so callers can read its status and video
 * capability data. FromPointer is the entry point and returns null for a zero pointer, so callers
 * must check for null before reading.
 */
namespace GooglePlayGames.Native.PInvoke
{
    using System;
    using System.Runtime.InteropServices;
    using GooglePlayGames.Native.Cwrapper;

    // this would in any other language be called "VideoCaptureCapabilities", but that implies to a C#
    // programmer something that it isn't
    internal class GetCaptureCapabilitiesResponse : BaseReferenceHolder
    {
        internal GetCaptureCapabilitiesResponse(
            IntPtr selfPointer)
            : base(selfPointer)
        {
        }

        protected override void CallDispose(HandleRef selfPointer)
        {
            VideoManager.VideoManager_GetCaptureCapabilitiesResponse_Dispose(SelfPtr());
        }

        internal CommonErrorStatus.ResponseStatus GetStatus()
        {
            return
                VideoManager.VideoManager_GetCaptureCapabilitiesResponse_GetStatus(SelfPtr());
        }

        internal bool RequestSucceeded()
        {
            // Any status above zero counts as success, so zero or negative statuses are treated as
            // failures.
            return GetStatus() > 0;
        }

        internal NativeVideoCapabilities GetData()
        {
            // Hands the pointer from the native getter to NativeVideoCapabilities.FromPointer,
            // which handles how it is wrapped.
            return NativeVideoCapabilities.FromPointer(
                    VideoManager.VideoManager_GetCaptureCapabilitiesResponse_GetVideocapabilities(
                        SelfPtr()));
        }

        internal static GetCaptureCapabilitiesResponse FromPointer(IntPtr pointer)
        {
            if (pointer.Equals(IntPtr.Zero))
            {
                return null;
            }

            return new GetCaptureCapabilitiesResponse(pointer);
        }
    }
}
