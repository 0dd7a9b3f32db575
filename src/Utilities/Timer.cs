/*
 * Countdown driven by frames: Update, called once per frame, adds Time.deltaTime and calls
 * FireDelegate once when LimitTime is reached, then stays idle until Reset.
 */
using UnityEngine;

namespace AlriLin.Utilities
{
    public class Timer
    {
        //無効にすると値の加算、発火が止まる
        private bool _isEnable = true;

        public bool IsCompleted { get; private set; }

        public float CurrentTime { get; private set; }

        public float RemainingTime { get { return LimitTime - CurrentTime; } }

        public float LimitTime { get; set; }

        public Delegate.VoidDelegate FireDelegate { get; set; }

        public bool IsEnable { get { return _isEnable; } set { _isEnable = value; } }

        /// <summary>
        /// Updateにいれて使う
        /// </summary>
        public bool Update()
        {
            // A disabled timer keeps CurrentTime, so enabling it again resumes the count; a
            // completed timer needs Reset.
            if (!IsEnable || IsCompleted) return false;

            CurrentTime += Time.deltaTime;

            if (CurrentTime >= LimitTime)
            {
                IsCompleted = true;
                // CurrentTime goes back to 0 when the timer fires, so RemainingTime then reads
                // LimitTime. For example, a limit of 1 with deltas of 0.6 and 0.5 fires on the
                // second call.
                CurrentTime = 0.0f;
                if (FireDelegate != null)
                    FireDelegate();

                return true;
            }

            return false;
        }

        public void Reset()
        {
            CurrentTime = 0.0f;
            IsCompleted = false;
        }
    }
}
