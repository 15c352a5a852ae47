/*
 * Effect quality levels, ordered from High at 0 down to Fastest at 3.
 */
namespace FxProNS
{
    public enum EffectsQuality
    {
        High,
        Normal,
        Fast,
        Fastest
    }
}
