// Stand-in for the NDI library's tally call: there is no NDI network here, so no tally arrives.
using System;

namespace NewTek
{
    public static class NDIlib
    {
        public struct tally_t
        {
        }

        /// <summary>
        /// Returns whether the tally changed within the timeout; with no receivers it never does.
        /// </summary>
        public static bool send_get_tally(IntPtr p_instance, ref tally_t p_tally, uint timeout_in_ms)
        {
            return false;
        }
    }
}
