/*
 * Loads every sprite sliced from one texture at a Resources path, then picks one by name, by index
 * or at random.
 */
using UnityEngine;

namespace AlriLin.Utilities.Texture
{
    /// <summary>
    /// １つのテクスチャに複数スプライトが切られている画像を扱う時に使います。
    /// </summary>
    public class MultipleSpriter
    {
        /// <summary>
        /// Resources配下のファイル名をしていすると読み込みます。
        /// </summary>
        public Sprite[] GetSprite(string resourceFileName)
        {
            return Resources.LoadAll<Sprite>(resourceFileName);
        }

        /// <summary>
        /// Spriteから一致するスプライトを探して返します。
        /// </summary>
        public Sprite EqualSprite(Sprite[] sprites, string spriteName)
        {
            // Returns the first exact name match, or null when nothing matches.
            return System.Array.Find(sprites, sprite => sprite.name.Equals(spriteName));
        }

        /// <summary>
        /// index番目のスプライトを返します。
        /// </summary>
        public Sprite AtIndex(Sprite[] sprites, int index)
        {
            // An index out of range throws IndexOutOfRangeException.
            return sprites[index];
        }

        /// <summary>
        /// ランダムで１つのスプライトを返します。
        /// </summary>
        public Sprite RandomSprite(Sprite[] sprites)
        {
            if (sprites == null || sprites.Length == 0)
            {
                return null;
            }

            // The integer overload of Range excludes its maximum, so the index is always from 0 to
            // Length - 1.
            var randIndex = Random.Range(0, sprites.Length);
            return sprites[randIndex];
        }
    }
}
