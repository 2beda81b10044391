using System;

namespace Core.PELRATOR
{
    /// <summary>
    /// Marks a MasterOrderState member with the AppOrderState the app is shown for it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class ConvertStateAttribute : Attribute
    {
        public AppOrderState State { get; private set; }

        public ConvertStateAttribute(AppOrderState state)
        {
            State = state;
        }
    }
}
