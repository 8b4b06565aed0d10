/*
 * Holds six public static integer codes, numbered 1000 through 1005, grouped under one static
 * class.
 */
namespace Belsavel.Game
{
    public static class AppBuyAllItemsChangeEventSource
    {
        public static int EXPANSION = 1000;
        public static int COOKING = 1001;
        public static int MIXING = 1002;
        public static int GROCER_REPAIR = 1003;
        public static int GROCER_UPGRADE = 1004;
        public static int STORAGE_UPGRADE = 1005;
    }
}
