// Stand-in for AutoCAD Architecture's objects (Autodesk.Aec.*): only the types and properties the plug-in reads
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.Aec.DatabaseServices
{
    public class MassElement : DBObject
    {
    }

    public class MultiViewBlockReference : DBObject
    {
    }

    public class DictionaryRecordAlternateNameTranslator
    {
    }

    // The classifications that objects of a drawing may be classified under
    public class ClassificationDefinition : DBObject
    {
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public List<string> Classifications { get; set; } = new List<string>();
    }
}

namespace Autodesk.Aec.Arch.DatabaseServices
{
    public class Space : DBObject
    {
        public double CeilingHeight { get; set; }

        // The space's classification under each classification definition, by the definition's name
        public Dictionary<string, string> Classifications { get; } = new Dictionary<string, string>();
    }

    public class Stair : DBObject
    {
    }

    public class Wall : DBObject
    {
    }

    public class Window : DBObject
    {
        public double Height { get; set; }
    }

    public class WindowAssembly : DBObject
    {
        public double Height { get; set; }
    }
}

namespace Autodesk.Aec.Structural.DatabaseServices
{
    public enum MemberType
    {
        Beam,
        Column
    }

    public class Member : DBObject
    {
        public MemberType MemberType { get; set; }
    }
}

namespace Autodesk.Aec.Geometry
{
    public class Ring
    {
    }
}
