using BrideBex.Common.GeometryHandler;
using GalmeDex.Produktkatalog.Geometry;
using DaldazoInsertionSettings = BrideBex.Daldazo.Produktkatalog.Geometry.InsertionSettings;

namespace GalmeDex.Produktkatalog.Model
{
  /// <summary>
  /// The Daldazo insertion model's rules over the GalmeDex insertion settings, which have the same
  /// shape.
  /// </summary>
  public class InsertionModel : BrideBex.Daldazo.Produktkatalog.Model.InsertionModel
  {
    /// <summary>
    /// Sets the insertion model.
    /// </summary>
    public void SetModelOptions(InsertionSettings insertionSettings)
    {
      SetModelOptions(ToDaldazo(insertionSettings));
    }

    /// <summary>
    /// Gets the insertion offset.
    /// </summary>
    public Point3D GetInsertionOffset(InsertionSettings insertionSettings)
    {
      return GetInsertionOffset(ToDaldazo(insertionSettings));
    }

    private static DaldazoInsertionSettings ToDaldazo(InsertionSettings insertionSettings)
    {
      if (insertionSettings == null)
        return null;

      return new DaldazoInsertionSettings
      {
        Default = insertionSettings.Default,
        AvaliblePoints = insertionSettings.AvaliblePoints,
        BoundingBox = insertionSettings.BoundingBox,
      };
    }
  }
}
