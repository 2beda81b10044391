/*
 * Wraps one struct value so that every assignment, even of an equal value, raises a Value change
 * notification.
 */
namespace Core.Setting
{
    /// <summary>
    /// 結構內容
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class StructContent<T> : AViewModelBase where T : struct
    {
        private T _value;
        public T Value
        {
            get { return _value; }
            set
            {
                _value = value;
                OnPropertyChanged("Value");
            }
        }
    }
}
