/*
 * Event data holding a field number and a value, both set once through the constructor and exposed
 * only through read-only properties.
 */
using System;

namespace GALSAZA.Core.UI.Controls
{
    public class FieldChangedEventArgs : EventArgs
    {
        private int _field;

        private int _value;

        public int Field
        {
            get { return _field; }
        }

        public int Value
        {
            get { return _value; }
        }

        public FieldChangedEventArgs(int field, int value)
        {
            _field = field;
            _value = value;
        }
    }
}
