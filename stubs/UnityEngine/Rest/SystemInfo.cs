// Stand-in for Unity's SystemInfo (UnityEngine): device facts from settings, with plausible defaults.
namespace UnityEngine
{
    public static class SystemInfo
    {
        public static int systemMemorySize => int.TryParse(Engine.Setting("device.memory", null), out int mb) ? mb : 2048;
    }
}
