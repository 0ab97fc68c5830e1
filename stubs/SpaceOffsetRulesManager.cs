// Stand-in for AutoCAD Architecture's Space Offset Rules Manager (Autodesk.Aec.SpaceOffsetRulesManager):
// the bases a standard and its rules derive from, the host's calls into a standard, and space classification
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Resources;
using Autodesk.Aec.Arch.DatabaseServices;
using Autodesk.Aec.DatabaseServices;
using Autodesk.Aec.Geometry;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.Aec.SpaceOffsetRulesManager
{
    public enum AecSpaceOffsetType
    {
        Exterior,
        WallCenterline,
        WallFinish
    }

    public enum AecSpaceOffsetOpeningType
    {
        None,
        SillOffset,
        SpandrelOffest
    }

    public enum AecSpaceOffsetVoidType
    {
        RemoveSpaceVoidACAD,
        RemoveSpaceVoidFreestandingWall
    }

    public record AecSpaceOffsetInfo(AecSpaceOffsetType Type);

    public record AecSpaceOffsetOpeningInfo(AecSpaceOffsetOpeningType Type);

    public record AecSpaceOffsetVoidInfo(AecSpaceOffsetVoidType Type);

    // Registered by a rule that applies to every object
    public sealed class kAllTypes
    {
    }

    public abstract class AecSpaceOffsetRule
    {
        public List<Type> RegisteredTypes { get; } = new List<Type>();

        protected void RegisterType(Type type)
        {
            RegisteredTypes.Add(type);
        }

        // Whether the host runs the rule on an object: none registered, kAllTypes, or a registered type
        public bool AppliesTo(DBObject obj)
        {
            return RegisteredTypes.Count == 0 || RegisteredTypes.Exists(t => t == typeof(kAllTypes) || t.IsInstanceOfType(obj));
        }
    }

    public abstract class AecSpaceVoidRule : AecSpaceOffsetRule
    {
        public abstract AecSpaceOffsetVoidInfo Apply(ObjectId idSpace, Ring ring);
    }

    public abstract class AecBoundingObjectRule : AecSpaceOffsetRule
    {
        public abstract bool Apply(ObjectId idSpace, ObjectId idObject);
    }

    public abstract class AecBoundingAdjacencyRule : AecSpaceOffsetRule
    {
        public abstract AecSpaceOffsetInfo Apply(ObjectId idSpace, ObjectId idObject, ObjectId idAdjSpace);
    }

    public abstract class AecBoundingOpeningRule : AecSpaceOffsetRule
    {
        public abstract AecSpaceOffsetOpeningInfo Apply(ObjectId idSpace, ObjectId idAdjSpace, ObjectId idObject, ObjectId idOpening);
    }

    // The rules of one boundary (gross, usable or net), in the order they were appended
    public class AecSpaceOffsetRuleSet
    {
        public List<AecSpaceOffsetRule> Rules { get; } = new List<AecSpaceOffsetRule>();

        public void AppendSpaceVoidRule(AecSpaceVoidRule rule) => Rules.Add(rule);

        public void AppendBoundingObjectRule(AecBoundingObjectRule rule) => Rules.Add(rule);

        public void AppendBoundingAdjacencyRule(AecBoundingAdjacencyRule rule) => Rules.Add(rule);

        public void AppendBoundingOpeningRule(AecBoundingOpeningRule rule) => Rules.Add(rule);
    }

    public abstract class AecSpaceOffsetStandard
    {
        private readonly AecSpaceOffsetRuleSet grossRules = new AecSpaceOffsetRuleSet();
        private readonly AecSpaceOffsetRuleSet usableRules = new AecSpaceOffsetRuleSet();
        private readonly AecSpaceOffsetRuleSet netRules = new AecSpaceOffsetRuleSet();

        public string Name { get; private set; }

        protected void SetName(string name)
        {
            Name = name;
        }

        // The host follows the drawings a standard serves; nothing here reads them
        protected void AddDatabase(Database database)
        {
        }

        public AecSpaceOffsetRuleSet GrossRules() => grossRules;

        public AecSpaceOffsetRuleSet UsableRules() => usableRules;

        public AecSpaceOffsetRuleSet NetRules() => netRules;

        protected abstract void InitRules();

        protected abstract void InitDatabase(Database database, bool isCurrent);

        protected abstract bool IsStandardStyle(ObjectId idStyle);

        // The host's calls: load the standard with the current drawing open, ask about a style
        public void Load(Database current)
        {
            InitRules();
            InitDatabase(current, true);
        }

        public bool IsStyleOfStandard(ObjectId idStyle) => IsStandardStyle(idStyle);
    }

    // A drawing's classification definition, and the classifications of its spaces under it
    public class AecSpaceOffsetClassification
    {
        private ClassificationDefinition definition;

        public ObjectId ClassificationDefinitionID { get; private set; }

        // Adds to the drawing a definition that lists the classifications of the resource set
        public bool Init(Database database, Assembly assembly, CultureInfo culture, string resourceName, string name,
                         string displayName, ref DictionaryRecordAlternateNameTranslator translator, bool isCurrent)
        {
            List<string> names = new List<string>();
            foreach (DictionaryEntry entry in new ResourceManager(resourceName, assembly).GetResourceSet(culture, true, true))
                names.Add((string)entry.Key);
            if (names.Count == 0)
                return false;

            definition = new ClassificationDefinition { Name = name, DisplayName = displayName, Classifications = names };
            ClassificationDefinitionID = database.Add(definition);
            return true;
        }

        // The space's classification under the definition, "" when it has none the definition lists
        public string GetClassificationName(ObjectId idSpace)
        {
            using (Transaction trans = idSpace.Database.TransactionManager.StartTransaction())
            {
                Space space = trans.GetObject(idSpace, OpenMode.ForRead) as Space;
                if (space != null && space.Classifications.TryGetValue(definition.Name, out string name)
                    && definition.Classifications.Contains(name))
                    return name;
            }
            return "";
        }

        public bool IsClassified(ObjectId idSpace, string name) => GetClassificationName(idSpace) == name;
    }
}
