using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Core.Setting
{
    /// <summary>
    /// Gives every property of a view model a "&lt;Property&gt;Changed" event raised from
    /// PropertyChanged. Mono's simple binding (Control.DataBindings) follows a model only through
    /// such events, where .NET's listens to PropertyChanged itself.
    /// </summary>
    internal class ViewModelTypeDescriptionProvider : TypeDescriptionProvider
    {
        public ViewModelTypeDescriptionProvider() : base(TypeDescriptor.GetProvider(typeof(object))) { }

        public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
        {
            return new ViewModelTypeDescriptor(base.GetTypeDescriptor(objectType, instance), objectType);
        }

        private class ViewModelTypeDescriptor : CustomTypeDescriptor
        {
            private readonly Type _type;

            public ViewModelTypeDescriptor(ICustomTypeDescriptor parent, Type type) : base(parent)
            {
                _type = type;
            }

            public override EventDescriptorCollection GetEvents()
            {
                return AddChangedEvents(base.GetEvents());
            }

            public override EventDescriptorCollection GetEvents(Attribute[] attributes)
            {
                return AddChangedEvents(base.GetEvents(attributes));
            }

            private EventDescriptorCollection AddChangedEvents(EventDescriptorCollection events)
            {
                List<EventDescriptor> all = events.Cast<EventDescriptor>().ToList();
                foreach (PropertyDescriptor property in GetProperties())
                {
                    string name = property.Name + "Changed";
                    if (events.Find(name, false) == null)
                        all.Add(new PropertyChangedEventDescriptor(_type, property.Name, name));
                }
                return new EventDescriptorCollection(all.ToArray());
            }
        }

        private class PropertyChangedEventDescriptor : EventDescriptor
        {
            private static readonly ConditionalWeakTable<Delegate, PropertyChangedEventHandler> _handlers =
                new ConditionalWeakTable<Delegate, PropertyChangedEventHandler>();
            private readonly Type _componentType;
            private readonly string _property;

            public PropertyChangedEventDescriptor(Type componentType, string property, string name) : base(name, null)
            {
                _componentType = componentType;
                _property = property;
            }

            public override Type ComponentType => _componentType;
            public override Type EventType => typeof(EventHandler);
            public override bool IsMulticast => true;

            public override void AddEventHandler(object component, Delegate value)
            {
                EventHandler handler = (EventHandler)value;
                PropertyChangedEventHandler changed = (s, e) =>
                {
                    if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == _property)
                        handler(s, EventArgs.Empty);
                };
                _handlers.Remove(value);
                _handlers.Add(value, changed);
                ((INotifyPropertyChanged)component).PropertyChanged += changed;
            }

            public override void RemoveEventHandler(object component, Delegate value)
            {
                if (_handlers.TryGetValue(value, out PropertyChangedEventHandler changed))
                    ((INotifyPropertyChanged)component).PropertyChanged -= changed;
            }
        }
    }
}
