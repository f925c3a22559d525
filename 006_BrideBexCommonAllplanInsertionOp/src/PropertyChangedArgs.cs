/*
 * Holds one shared, read-only PropertyChangedEventArgs per property name. InsertionOptions and
 * InsertionOptionsView pass these to RaisePropertyChanged instead of allocating new args on each
 * change.
 */
using System.ComponentModel;

namespace BrideBex.Common.Allplan.InsertionOptions
{
    /// <summary>
    /// Each string must match its property name exactly, because listeners compare the name, and a
    /// mismatch leaves bound targets stale.
    /// </summary>
    internal static class PropertyChangedArgs
    {
        internal static readonly PropertyChangedEventArgs FrontDropButtonType = new PropertyChangedEventArgs("FrontDropButtonType");
        internal static readonly PropertyChangedEventArgs FrontDropPoint = new PropertyChangedEventArgs("FrontDropPoint");
        internal static readonly PropertyChangedEventArgs FrontDropPointInt = new PropertyChangedEventArgs("FrontDropPointInt");
        internal static readonly PropertyChangedEventArgs FrontTranslation = new PropertyChangedEventArgs("FrontTranslation");
        internal static readonly PropertyChangedEventArgs InsertionData = new PropertyChangedEventArgs("InsertionData");
        internal static readonly PropertyChangedEventArgs SideDropButtonType = new PropertyChangedEventArgs("SideDropButtonType");
        internal static readonly PropertyChangedEventArgs SideDropPoint = new PropertyChangedEventArgs("SideDropPoint");
        internal static readonly PropertyChangedEventArgs SideDropPointInt = new PropertyChangedEventArgs("SideDropPointInt");
        internal static readonly PropertyChangedEventArgs SideTranslation = new PropertyChangedEventArgs("SideTranslation");
    }
}
