/*
 * Holds five integer drawing settings and a texture string for a geometry, with each integer
 * defaulting to 1 and the texture to empty.
 */
namespace BrideBex.Common.GeometryHandler
{
    public class Style
    {
        public int Color { get; set; } = 1;
        public int Pen { get; set; } = 1;
        public int Face { get; set; } = 1;
        public int Stroke { get; set; } = 1;
        public int Layer { get; set; } = 1;
        public string Texture { get; set; } = "";

        public Style()
        {
        }

        /// <summary>
        /// Values are stored as given, with no range check.
        /// </summary>
        public Style(int color, int pen, int face, int stroke, int layer, string texture)
        {
            this.Color = color;
            this.Pen = pen;
            this.Face = face;
            this.Stroke = stroke;
            this.Layer = layer;
            this.Texture = texture;
        }
    }
}
