/*
 * Returns the stored bool once, then the fixed switching value on every later read until Value is
 * set again.
 */
using AlriLin.Utilities.Attribute;

namespace AlriLin.Utilities
{
    /// <summary>
    ///     一瞬のみ普段とは異なるboolを返すためのクラス
    /// </summary>
    public sealed class BoolSwitch
    {
        private bool _value;

        private readonly bool _switching;

        private BoolSwitch()
        {
        }

        public BoolSwitch(bool defaultBool, bool switchingBool)
        {
            Value = defaultBool;
            _switching = switchingBool;
        }

        public bool Value
        {
            get
            {
                // With (false, true), the first read returns false and every later read returns
                // true.
                var value = _value;
                _value = _switching;
                return value;
            }
            set { _value = value; }
        }
    }
}
