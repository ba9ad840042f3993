// Stand-in for Unity's Font: a named font asset (no glyphs are rasterised here).
namespace UnityEngine
{
    public class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }

        public bool dynamic => true;
        public int fontSize { get; set; }
    }
}
