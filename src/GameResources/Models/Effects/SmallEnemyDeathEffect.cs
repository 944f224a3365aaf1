/*
 * A three-frame, 32-pixel death animation with its sound at the given point; AnimatedEffect does
 * the timing and drawing.
 */
using GameResources.Repository;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace GameResources.Models.Effects
{
    public class SmallEnemyDeathEffect : AnimatedEffect
    {
        public SmallEnemyDeathEffect(IGameNamedContentRepository<Texture2D> textureRepository, IGameNamedContentRepository<SoundEffect> soundEffectRepository, long x, long y)
            : base(textureRepository, soundEffectRepository, @"textures\effects\small-enemy-death", 3, @"soundeffects\Enemy Death", 32, x, y)
        {
        }
    }
}
