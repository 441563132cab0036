/*
 * Checks that an effect event name splits into a name without its prefix, a tag and a start or
 * stop type, and that asking for the same name again gives back the same info object.
 */
using Xunit;

namespace Game.Tests
{
    // Animation events named "effect_<tag>[_start|_stop]" start and stop a model's effects by tag.
    public class EffectEventRegistryTests
    {
        [Fact]
        public void EffectEventNameSplitsIntoTagAndType()
        {
            EffectEventInfo start = EffectEventRegistry.Get("effect_fire_start");
            Assert.Equal("fire_start", start.Name);
            Assert.Equal("fire", start.Tag);
            Assert.Equal(EffectEventType.Start, start.Type);

            EffectEventInfo stop = EffectEventRegistry.Get("effect_fire_stop");
            Assert.Equal("fire", stop.Tag);
            Assert.Equal(EffectEventType.Stop, stop.Type);

            // A repeat lookup must return the identical instance, not merely an equal one.
            Assert.Same(start, EffectEventRegistry.Get("effect_fire_start"));
        }
    }
}
