/*
 * Base for one-shot effects. The constructor loads numbered frame textures and plays a sound.
 * Update steps through the frames at a fixed interval and flags the effect expired after the last
 * one. Draw centres the current frame on a fixed world point. Subclasses only supply asset names,
 * frame count and size.
 */
using System.Collections.Generic;
using GameResources.Repository;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace GameResources.Models.Effects
{
    // A short animation played once where something happened, with a sound.
    public abstract class AnimatedEffect : IEffect
    {
        private readonly IList<Texture2D> textures;
        private readonly int size;
        private readonly long positionX;
        private readonly long positionY;
        private int activeTexture;
        private long lastAnimationUpdate;

        public bool IsExpired { get; set; }

        protected AnimatedEffect(IGameNamedContentRepository<Texture2D> textureRepository, IGameNamedContentRepository<SoundEffect> soundEffectRepository, string textureName, int frames, string soundEffectName, int size, long x, long y)
        {
            textures = new List<Texture2D>();
            // With 3 frames and the name "a", the textures "a-1", "a-2" and "a-3" are loaded.
            for (var i = 1; i <= frames; i++)
                textures.Add(textureRepository.GetContentByName(textureName + "-" + i));

            this.size = size;
            positionX = x;
            positionY = y;
            activeTexture = 0;
            lastAnimationUpdate = 0;
            IsExpired = false;

            // The sound plays as soon as the effect is built, not on its first Update.
            soundEffectRepository.GetContentByName(soundEffectName).Play();
        }

        public void Update(long ticks)
        {
            lastAnimationUpdate += ticks;

            if (lastAnimationUpdate >= 1000000) //0.1 seconds
            {
                // Resetting to zero drops the ticks that went past the interval.
                lastAnimationUpdate = 0;
                activeTexture++;

                if (activeTexture >= textures.Count)
                {
                    // With 3 frames, the third interval raises the index to 3, which is clamped
                    // back to 2 so Draw still has a texture until the expired effect is removed;
                    // the effect shows for about 0.3 seconds.
                    activeTexture = textures.Count - 1;
                    IsExpired = true;
                }
            }
        }

        public void Draw(SpriteBatch spriteBatch, long dx, long dy)
        {
            // dx and dy are the view offset. A 48-pixel effect at x 100 with dx 0 is drawn from x
            // 76.
            var destinationRectangle = new Rectangle((int)(positionX - dx - size / 2), (int)(positionY - dy - size / 2), size, size);
            spriteBatch.Draw(textures[activeTexture], destinationRectangle, Color.White);
        }
    }
}
