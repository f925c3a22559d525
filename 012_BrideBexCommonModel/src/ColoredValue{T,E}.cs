using System;
using System.Runtime.CompilerServices;
using System.Windows.Media;

namespace BrideBex.Common.Model
{
    /// <summary>
    /// Holds a value of type T with a state of type E and a background brush, and raises
    /// PropertyChanged from each setter. Changes made through Value also raise separate events
    /// before and after the change.
    /// </summary>
    public class ColoredValue<T, E> : System.ComponentModel.INotifyPropertyChanged
    {
        public event Action<ColoredValue<T, E>, T> ValueChanged;
        public event Action<ColoredValue<T, E>, T> BeforeValueChanged;
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        private T defaultValue;
        private E defaultState;
        private E state;
        /// <summary>
        /// While this is true, the Value setter skips BeforeValueChanged and ValueChanged but still
        /// raises PropertyChanged. Only UpdateValue sets it.
        /// </summary>
        private bool ignoreUpdate;

        private T value;
        private bool isEnabled = true;
        public ColoredValue(T defaultValue, SolidColorBrush backgroundColor, E defaultState)
	    {
            this.value = defaultValue;
            this.defaultValue = defaultValue;
            this.state = defaultState;
            this.defaultState = defaultState;
            this.backgroundColor = backgroundColor;
        }
        public E State
        {
            get { return state; }
            set { state = value; NotifyProperty(); }
        }
        public bool IsEnabled
        {
            get { return isEnabled; }
            set { isEnabled = value; NotifyProperty(); }
        }
        private object valueLock = new object();
        public T Value
        {
            get { return value; }
            set
            {
                // The static Equals handles null on either side; an equal value returns before any
                // event fires.
                if (Equals(value, this.value))
                {
                    return;
                }
                if (!ignoreUpdate)
                {
                    // Handlers get the new value while this.value still holds the old one, so they
                    // can compare the two.
                    BeforeValueChanged?.Invoke(this, value);
                }
                this.value = value; NotifyProperty(); 
                if (!ignoreUpdate)
                {
                    ValueChanged?.Invoke(this, value);
                }
            }
        }

        /// <summary>
        /// Converts through Convert.ChangeType, so a string value "42" read as int yields 42.
        /// </summary>
        public O ValueAs<O>() => (O)Convert.ChangeType(value, typeof(O));

        public void UpdateValue(T newValue, SolidColorBrush backgroundColor = null)
        {
            // The flag is restored to its earlier value rather than to false, so a call made while
            // updates are already ignored keeps ignoring them.
            bool wasIgnoringUpdates = ignoreUpdate;
            this.ignoreUpdate = true;
            Value = newValue;
            // Without a brush the current background stays.
            if (backgroundColor != null)
            {
                BackgroundColor = backgroundColor;
            }
            this.ignoreUpdate = wasIgnoringUpdates;
        }

        public void Reset()
        {
            // Goes through the Value setter, so the before and after events fire unless the value
            // is already the default. BackgroundColor is left unchanged.
            Value = defaultValue;
            State = defaultState;
        }

        private SolidColorBrush backgroundColor = new SolidColorBrush();
        public SolidColorBrush BackgroundColor 
        {
            get 
            {
                return backgroundColor;
            }
            set 
            {
                backgroundColor = value;
                NotifyProperty();
            }
        }
        /// <summary>
        /// CallerMemberName supplies the calling property's name, e.g. "State" from the State
        /// setter.
        /// </summary>
        private void NotifyProperty([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
