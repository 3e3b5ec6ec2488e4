/*
 * Bit flags selecting automatically tracked app events; ALL ORs the bits 1, 2, 16 and 32.
 */
using System;

namespace ThinkingAnalytics
{
    [Flags]
    public enum AUTO_TRACK_EVENTS
    {
        NONE = 0,
        APP_START = 1 << 0,
        APP_END = 1 << 1,
        APP_CRASH = 1 << 4,
        APP_INSTALL = 1 << 5,
        ALL = APP_START | APP_END | APP_INSTALL | APP_CRASH,
    }
}
