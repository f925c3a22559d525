/*
 * Code-behind for a WPF user control that carries an InsertionOptions instance and two strings,
 * FrontTranslation and SideTranslation, as dependency properties. The two strings default to
 * "FrontDropPoint" and "SideDropPoint". Each CLR setter skips unchanged values, stores the value
 * through SetValue and raises the control's own PropertyChanged.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace BrideBex.Common.Allplan.InsertionOptions
{
    public partial class InsertionOptionsView : UserControl, INotifyPropertyChanged
    {
        public InsertionOptions InsertionData
        {
            get => GetValue(InsertionDataProperty) as InsertionOptions;
            set
            {
                // Equals compares references here, since InsertionOptions does not override it.
                // This setter, with its notifications, runs only for assignments made through the
                // property, not for bindings or XAML that call SetValue directly.
                if (Equals(InsertionData, value)) return;
                SetValue(InsertionDataProperty, value);
                // PropertyChanged for InsertionData is raised twice, once by caller name and once
                // with the cached args.
                NotifyProperty();
                RaisePropertyChanged(PropertyChangedArgs.InsertionData);
            }
        }

        public InsertionOptionsView()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Inside this static initializer GetCurrentMethod is the type initializer, so the owner
        /// type is InsertionOptionsView. The change callback is empty, so values set by bindings
        /// raise no PropertyChanged.
        /// </summary>
        public static readonly DependencyProperty InsertionDataProperty = DependencyProperty.Register(
                    "InsertionData",
                    typeof(InsertionOptions),
                    MethodBase.GetCurrentMethod().DeclaringType,
                    new PropertyMetadata((DependencyObject s, DependencyPropertyChangedEventArgs e) =>
                    {
                    }));
        public string FrontTranslation
        {
            get => (string)GetValue(FrontTranslationProperty);
            set
            {
                if (string.Equals(FrontTranslation, value, StringComparison.Ordinal)) return;
                SetValue(FrontTranslationProperty, value);
                NotifyProperty();
            }
        }
        public static readonly DependencyProperty FrontTranslationProperty = DependencyProperty.Register(
                    "FrontTranslation",
                    typeof(string),
                    typeof(InsertionOptionsView),
                    new PropertyMetadata("FrontDropPoint")
        );
        public string SideTranslation
        {
            get => (string)GetValue(SideTranslationProperty);
            set
            {
                if (string.Equals(SideTranslation, value, StringComparison.Ordinal)) return;
                SetValue(SideTranslationProperty, value);
                NotifyProperty();
            }
        }
        public static readonly DependencyProperty SideTranslationProperty = DependencyProperty.Register(
                    "SideTranslation",
                    typeof(string),
                    typeof(InsertionOptionsView),
                    new PropertyMetadata("SideDropPoint")
        );
        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyProperty([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void RaisePropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            PropertyChanged?.Invoke(this, eventArgs);
        }
    }
}
