/*
 * Pairs a value of type T with the label a combo box shows for it, and raises change notifications
 * through the base whenever either one is set. Because the setters are protected, only the
 * constructors or subclasses can change them.
 */
using ExtLib.Enum;
using System;

namespace Core.Setting
{
    public class ComboBoxModelExt<T> : AViewModelBase
    {
        public string Display
        {
            get { return _display; }
            protected set
            {
                _display = value;
                OnPropertyChanged("Display");
            }
        }
        private string _display = "";
        private T _value;
        public T Value
        {
            get { return _value; }
            protected set
            {
                _value = value;
                OnPropertyChanged("Value");
            }
        }

        /// <summary>
        /// The label comes from the enum description when T is an enum, and from the value's
        /// ToString otherwise.
        /// </summary>
        public ComboBoxModelExt(T value)
        {
            _display = "";
            Value = value;
            if (typeof(T).IsEnum)
                Display = EnumExtension.GetEnumDescription(this.Value as Enum);
            else
                Display = value.ToString();
        }

        /// <summary>
        /// Caller-supplied text is used as the label as given, with no label derived from the
        /// value.
        /// </summary>
        public ComboBoxModelExt(string text, T value)
        {
            Value = value;
            Display = text;
        }
    }
}
