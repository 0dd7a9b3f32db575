/*
 * Each call draws one number from a seeded Xorshift and maps it onto the weights in the
 * dictionary's enumeration order.
 */
using System.Collections.Generic;
using System.Linq;

namespace AlriLin.Utilities.Randomize
{
    /// <summary>
    /// Picks a key with a chance in proportion to its weight.
    /// </summary>
    public class ProbabilityCalclator
    {
        private readonly Xorshift _xorshift;

        public ProbabilityCalclator(uint seed)
        {
            _xorshift = new Xorshift(seed);
        }

        public T DetermineFromDict<T>(Dictionary<T, int> dictionary)
        {
            // uint % int yields a long, so the subtraction can go below zero. For weights {A:1,
            // B:3} and a draw of 6: 6 % 4 = 2, A leaves 1, B leaves −2, so B wins. A zero total,
            // as with an empty dictionary, throws DivideByZeroException.
            var value = _xorshift.ValueNative() % dictionary.Values.Sum();
            foreach (var pair in dictionary)
            {
                value -= pair.Value;
                if (value < 0)
                {
                    return pair.Key;
                }
            }

            return default(T);
        }
    }
}
