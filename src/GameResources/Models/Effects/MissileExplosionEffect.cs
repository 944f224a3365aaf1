/*
 * A three-frame, 48-pixel explosion with its sound at the given world point; AnimatedEffect does
 * the loading, timing and drawing.
 */
using GameResources.Repository;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace GameResources.Models.Effects
{
    public class MissileExplosionEffect : AnimatedEffect
    {
        public MissileExplosionEffect(IGameNamedContentRepository<Texture2D> textureRepository, IGameNamedContentRepository<SoundEffect> soundEffectRepository, long x, long y)
            : base(textureRepository, soundEffectRepository, @"textures\effects\missile-explosion", 3, @"soundeffects\Missile Explosion", 48, x, y)
        {
        }
    }
}
