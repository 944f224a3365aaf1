/*
 * Motion behaviors. EnemyRepository gives each one its own motion class, and None gets no motion.
 */
namespace RawResources.Models
{
    public enum EnemyMotionType
    {
        None,
        Flying,
        FastFlying,
        WobblyFlying,
        Hop,
        FastHop,
        Jumper,
        Seeker,
        SlowSeeker,
        Missile,
        CounterClockWiseCrawling
    }
}
