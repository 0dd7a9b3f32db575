/*
 * Draws items from a pool of T keyed to int values; ProbabilityCalclator makes the picks and
 * Xorshift drives Shuffle. The constructor copies the pool. Draw and Sellection remove what they
 * pick, so repeated calls use up the pool, while the Duplicate methods leave it as it is. Every
 * list method starts its result with the caller's hits and then fills the rest up to drawCount.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlriLin.Utilities.Extends;
using AlriLin.Utilities.Randomize;

namespace AlriLin.Utilities
{
    /// <summary>
    /// 抽選ボックスのように1回ごと要素を入れ替える。
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class RaffleDraw<T>
    {
        private readonly Dictionary<T, int> _dictionary;

        public readonly Xorshift Xorshift;

        private ProbabilityCalclator _calclator;

        public RaffleDraw(IDictionary<T, int> dic, uint seed)
        {
            // Copies the input, so later removals never touch the caller's dictionary.
            _dictionary = new Dictionary<T, int>(dic);
            _calclator = new ProbabilityCalclator(seed);
            Xorshift = new Xorshift(seed);
        }

        public void ChangeSeed(uint seed)
        {
            // Only the picker is reseeded; Xorshift, which Shuffle uses, keeps the seed it got in
            // the constructor.
            _calclator = new ProbabilityCalclator(seed);
        }

        /// <summary>
        /// 候補から抽選する
        /// </summary>
        public T Draw(Dictionary<T, int> dictionary)
        {
            var result = _calclator.DetermineFromDict(dictionary);
            // Removes the pick from the internal pool, not from the dictionary passed in, unless
            // both are the same instance, as in Sellection.
            _dictionary.Remove(result);
            return result;
        }

        /// <summary>
        /// 候補から抽選する。値が無くなることはない。
        /// </summary>
        public T DuplicateDraw(Dictionary<T, int> dictionary)
        {
            var result = _calclator.DetermineFromDict(dictionary);
            return result;
        }

        /// <summary>
        /// 候補から抽選する
        /// </summary>
        public IList<T> Sellection(int drawCount, IList<T> hits)
        {
            // Throws when there are more hits than drawCount; when hits equals drawCount, the
            // result is a copy of hits with no draws.
            if (hits.Count > drawCount)
            {
                throw new ArgumentException("drawCountよりhitsが多いです");
            }

            var result = new List<T>(hits);

            foreach (var hit in hits)
            {
                // Hits leave the pool first so later draws cannot repeat them; these removals last
                // beyond this call.
                _dictionary.Remove(hit);
            }

            // The loop starts at the hit count, so drawCount 5 with 2 hits makes 3 draws.
            for (var i = result.Count; i < drawCount; i++)
            {
                var draw = Draw(_dictionary);
                result.Add(draw);
            }

            return result;
        }

        /// <summary>
        /// 候補から抽選する
        /// 指定したい値が既にDicに含まれていない場合は除外が効かない
        /// </summary>
        public IList<T> DrawDuplicateList(int drawCount, IList<T> hits, IList<T> exclusion = null)
        {
            if (hits.Count > drawCount)
            {
                throw new ArgumentException("drawCountよりhitsが多いです");
            }

            var result = new List<T>(hits);
            // Works on a copy, so the shared pool stays unchanged and only the copy shrinks below.
            var newDictionary = new Dictionary<T, int>(_dictionary);

            if (exclusion != null)
            {
                foreach (var t in exclusion)
                {
                    // Remove ignores exclusions that are not in the pool.
                    newDictionary.Remove(t);
                }
            }

            for (var i = result.Count; i < drawCount; i++)
            {
                // Stops early when the copy is empty, so the result can be shorter than drawCount.
                if (newDictionary.Count == 0)
                {
                    break;
                }

                var draw = DuplicateDraw(newDictionary);
                // Removing each pick keeps draws distinct within this call; hits are not removed
                // from the copy, so a hit can still be drawn again.
                newDictionary.Remove(draw);
                result.Add(draw);
            }

            return result;
        }

        /// <summary>
        /// 候補から抽選する。値がなくなる事はない。
        /// </summary>
        public IList<T> DuplicateSellection(int drawCount, IList<T> hits)
        {
            if (hits.Count > drawCount)
            {
                throw new ArgumentException("drawCountよりhitsが多いです");
            }

            var result = new List<T>(hits);

            for (var i = result.Count; i < drawCount; i++)
            {
                // Picks from the live pool without removing anything, so the same item can appear
                // many times.
                var draw = DuplicateDraw(_dictionary);
                result.Add(draw);
            }

            return result;
        }

        /// <summary>
        /// 新しい配列にして返す。
        /// </summary>
        public IList<T> Shuffle(IList<T> list, int count)
        {
            var newList = list;
            count.Times(i =>
            {
                // Each pass orders the elements by a fresh random key and builds a new List;
                // OrderBy leaves the input list unmodified.
                newList = newList.OrderBy(_ => Xorshift.ValueNative()).ToList();
            });
            return newList;
        }
    }
}
