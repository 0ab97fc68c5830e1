// Stand-in for AutoCAD's Autodesk.AutoCAD.Runtime: only the product's language, taken from the machine's UI culture
using System.Globalization;

namespace Autodesk.AutoCAD.Runtime
{
    public static class SystemObjects
    {
        public static DynamicLinker DynamicLinker { get; } = new DynamicLinker();
    }

    public class DynamicLinker
    {
        public int ProductLcid => CultureInfo.CurrentUICulture.LCID;
    }
}
