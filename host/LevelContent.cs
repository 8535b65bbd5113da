// Per-scene content of level scenes: enemies, hazards, tutorials, intros and outros.
namespace Host
{
    public static class LevelContent
    {
        public static void Build(LevelRig rig)
        {
        }
    }
}
