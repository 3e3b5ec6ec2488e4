// Stand-in for UnityEngine.Profiling.Profiler: the memory figure is the managed heap's.
namespace UnityEngine.Profiling
{
    public static class Profiler
    {
        /// <summary>Bytes currently allocated.</summary>
        public static long GetTotalAllocatedMemoryLong()
        {
            return System.GC.GetTotalMemory(false);
        }
    }
}
