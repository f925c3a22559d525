/*
 * Turns insertion settings into the insertion options used to place a product and reports the
 * resulting offset. SetModelOptions first replaces the options with a fresh instance. It then
 * fills the valid point sets only when exactly three point lists are present, and finally derives
 * the front and side drop points from the default pair. GetInsertionOffset passes the settings'
 * bounding box to the current options and wraps the result in a Point3D.
 */
using System.Collections.Generic;
using System.ComponentModel;
using BrideBex.Common.Allplan.InsertionOptions;
using BrideBex.Common.GeometryHandler;
using BrideBex.Daldazo.Produktkatalog.Geometry;

namespace BrideBex.Daldazo.Produktkatalog.Model
{
  public class InsertionModel : INotifyPropertyChanged
  {
    public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Normal insertion options for placements.
    /// </summary>
    public InsertionOptions ObjectInsertionOptions
    {
      get => objectInsertionOptions;
      set
      {
        if (Equals(objectInsertionOptions, value))
          return;

        objectInsertionOptions = value;
        RaisePropertyChanged(new PropertyChangedEventArgs(nameof(ObjectInsertionOptions)));
      }
    }
    private InsertionOptions objectInsertionOptions = new InsertionOptions();

    /// <summary>
    /// Sets the insertion model.
    /// </summary>
    /// <param name="insertionSettings">The insertion settings.</param>
    public void SetModelOptions(InsertionSettings insertionSettings)
    {
      // The reset comes before every early return, so null or malformed settings leave default
      // options instead of stale ones from an earlier call.
      ObjectInsertionOptions = new InsertionOptions();

      if (insertionSettings == null)
        return;

      if (insertionSettings.AvaliblePoints == null || insertionSettings.AvaliblePoints.Count != 3)
        return;

      Dictionary<int, HashSet<int>> dictSet = new Dictionary<int, HashSet<int>>();
      // Each list becomes a set keyed by its index 0 to 2, so duplicate point numbers collapse.
      for (int i = 0; i < insertionSettings.AvaliblePoints.Count; i++)
        dictSet[i] = new HashSet<int>(insertionSettings.AvaliblePoints[i]);
      ObjectInsertionOptions.SetAllValidPoints(dictSet);

      // Without two default points, the points chosen from the valid sets stay.
      if (insertionSettings.Default == null || insertionSettings.Default.Count < 2)
        return;

      // Points are numbered from 1 in groups of three. For Default[1] = 5, group = (5 - 1) / 3 = 1
      // and offset = 1 * 3 + 1 = 4, so Default[0] = 2 gives side point 6.
      ObjectInsertionOptions.FrontDropPointInt = insertionSettings.Default[1];
      int group = (insertionSettings.Default[1] - 1) / 3;
      int offsetOfPreviousGroups = group * 3 + 1;
      ObjectInsertionOptions.SideDropPointInt = offsetOfPreviousGroups + insertionSettings.Default[0];
    }

    /// <summary>
    /// Gets the insertion offset.
    /// </summary>
    public Point3D GetInsertionOffset(InsertionSettings insertionSettings)
    {
      // insertionSettings must not be null, because its BoundingBox is read directly.
      return new Point3D(ObjectInsertionOptions.GetInsertionOffset(insertionSettings.BoundingBox));
    }

    protected void RaisePropertyChanged(PropertyChangedEventArgs eventArgs)
    {
      PropertyChanged?.Invoke(this, eventArgs);
    }
  }
}
