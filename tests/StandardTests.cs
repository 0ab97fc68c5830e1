/*
 * Checks what the BOMA standard holds once it is loaded against an open drawing, and what its
 * rules answer for spaces classified under "SpaceType_BOMA". Each test instance builds its own
 * drawing and loads a fresh standard in the constructor. The tests then assert the rule names in
 * each set, and that each drawing gets its own classification definition, replaced after the
 * drawing is disposed. They also check the offset types the adjacency and opening rules return,
 * which objects bound a space, and the removal types of the void rules. AddSpace creates the
 * spaces the rules read, with a null type giving the default id that means no adjacent space.
 */
using Autodesk.Aec.Arch.DatabaseServices;
using Autodesk.Aec.DatabaseServices;
using Autodesk.Aec.Geometry;
using Autodesk.Aec.SpaceOffsetRulesManager;
using Autodesk.Aec.Structural.DatabaseServices;
using Autodesk.AutoCAD.DatabaseServices;
using Xunit;
using Standard = AecSpaceOffsetStandardBOMA.AecSpaceOffsetStandardBOMA;

namespace AecSpaceOffsetStandardBOMA.Tests
{
    // Each test loads the standard as the host does, with a drawing open, and runs the rules it holds
    public class StandardTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so no drawing, space or classification is
        /// shared between tests.
        /// </summary>
        private readonly Database drawing = new Database();
        private readonly Standard standard = new Standard();

        public StandardTests()
        {
            // The rule sets are read only after Load has run InitRules and InitDatabase for this
            // drawing.
            standard.Load(drawing);
        }

        // A space of 3.0 ceiling height classified under the BOMA definition; "" unclassified, null no space
        private ObjectId AddSpace(string type)
        {
            // The default ObjectId has a null Database, so IsNull is true; it is passed where no
            // adjacent space exists.
            if (type == null)
                return default;
            Space space = new Space { CeilingHeight = 3.0 };
            // An empty type adds no classification entry, so GetClassificationName yields "" for
            // this space.
            if (type != "")
                space.Classifications["SpaceType_BOMA"] = type;
            return drawing.Add(space);
        }

        /// <summary>
        /// Joins the rule class names with spaces in append order, so a whole set can be compared
        /// as one string.
        /// </summary>
        private static string RuleNames(AecSpaceOffsetRuleSet rules)
        {
            return string.Join(" ", rules.Rules.Select(r => r.GetType().Name));
        }

        [Fact]
        public void LoadingNamesTheStandardAndAppendsItsRules()
        {
            Assert.Equal("BOMA", standard.Name);
            // The gross set is expected to hold two void rules, two bounding object rules (one of
            // them for stairs) and the gross adjacency rule, in that order.
            Assert.Equal("RemoveSpaceVoidsAcadRule RemoveSpaceVoidsFreestandingWallRule BoundingObjectRule BoundingObjectRuleStairs BoundingAdjacencyRuleGross",
                         RuleNames(standard.GrossRules()));
            // The usable set is expected to have no stairs rule, and to end with its adjacency
            // rule and then its opening rule.
            Assert.Equal("RemoveSpaceVoidsAcadRule RemoveSpaceVoidsFreestandingWallRule BoundingObjectRule BoundingAdjacencyRuleUsable BoundingOpeningRuleUsable",
                         RuleNames(standard.UsableRules()));
            // The net set is expected to hold only its adjacency rule, so it has no void rules.
            Assert.Equal("BoundingAdjacencyRuleNet", RuleNames(standard.NetRules()));
        }

        [Fact]
        public void EachDrawingGetsItsOwnClassificationUntilClosed()
        {
            ObjectId idDefinition = standard.Classification(drawing).ClassificationDefinitionID;
            using (Transaction trans = drawing.TransactionManager.StartTransaction())
            {
                ClassificationDefinition definition = (ClassificationDefinition)trans.GetObject(idDefinition, OpenMode.ForRead);
                Assert.Equal("SpaceType_BOMA", definition.Name);
                Assert.Equal("BOMA Space Type", definition.DisplayName);
                // The definition is expected to list seven classifications; Init reads them from
                // the keys of a resource set and returns false when there are none.
                Assert.Equal(7, definition.Classifications.Count);
            }
            Assert.True(standard.IsStyleOfStandard(idDefinition));
            // Only the definition the standard added counts as its style, not just any
            // ClassificationDefinition in the drawing.
            Assert.False(standard.IsStyleOfStandard(drawing.Add(new ClassificationDefinition())));

            // This drawing was never passed to Load, yet a classification is expected for it, with
            // its definition stored in that drawing.
            Database other = new Database();
            AecSpaceOffsetClassification classification = standard.Classification(other);
            Assert.Equal(other, classification.ClassificationDefinitionID.Database);
            // Asking twice for the same open drawing is expected to return the same instance.
            Assert.Same(classification, standard.Classification(other));
            // Dispose raises DatabaseToBeDestroyed, after which a new classification is expected
            // rather than the old one.
            other.Dispose();
            Assert.NotSame(classification, standard.Classification(other));
        }

        /// <summary>
        /// Each row gives the rule set, the space type, the adjacent type (null for none) and the
        /// expected offset; for example, a gross Exterior space with no neighbour expects Exterior.
        /// </summary>
        [Theory]
        [InlineData("Gross", "Exterior", "Exterior", AecSpaceOffsetType.WallCenterline)]
        [InlineData("Gross", "Exterior", null, AecSpaceOffsetType.Exterior)]
        [InlineData("Gross", "Office", "Exterior", AecSpaceOffsetType.Exterior)]
        [InlineData("Gross", "Exterior", "Office", AecSpaceOffsetType.WallFinish)]
        [InlineData("Gross", "Office", "Store", AecSpaceOffsetType.WallCenterline)]
        [InlineData("Usable", "MVP", "MVP", AecSpaceOffsetType.WallCenterline)]
        [InlineData("Usable", "FCA", "FCA", AecSpaceOffsetType.WallCenterline)]
        [InlineData("Usable", "Office", "BCA", AecSpaceOffsetType.WallCenterline)]
        [InlineData("Usable", "Store", "StreetFrontage", AecSpaceOffsetType.Exterior)]
        [InlineData("Usable", "MVP", "FCA", AecSpaceOffsetType.Exterior)]
        [InlineData("Usable", "FCA", "Office", AecSpaceOffsetType.Exterior)]
        [InlineData("Usable", "", "Office", AecSpaceOffsetType.WallFinish)]
        [InlineData("Net", "Office", "Store", AecSpaceOffsetType.WallFinish)]
        public void AdjacencyRulesOffsetNeighbouringSpaces(string list, string space, string adjSpace, AecSpaceOffsetType expected)
        {
            // Any name other than "Gross" or "Usable" selects the net set.
            AecSpaceOffsetRuleSet rules = list == "Gross" ? standard.GrossRules() : list == "Usable" ? standard.UsableRules() : standard.NetRules();
            // Single throws unless the set holds exactly one adjacency rule, so this also checks
            // that count.
            AecBoundingAdjacencyRule rule = rules.Rules.OfType<AecBoundingAdjacencyRule>().Single();
            // Each row adds a fresh wall and spaces, and a null adjacent type passes the default
            // id.
            Assert.Equal(expected, rule.Apply(AddSpace(space), drawing.Add(new Wall()), AddSpace(adjSpace)).Type);
        }

        /// <summary>
        /// Each row gives the space type, the adjacent type, the opening height, whether the
        /// opening is an assembly, whether it lies in another drawing, and the expected opening
        /// offset.
        /// </summary>
        [Theory]
        [InlineData("Exterior", "Office", 1.5, false, false, AecSpaceOffsetOpeningType.SillOffset)]
        [InlineData("Store", "Exterior", 2.0, true, false, AecSpaceOffsetOpeningType.SpandrelOffest)]
        [InlineData("Exterior", "Office", 1.0, false, false, AecSpaceOffsetOpeningType.None)]
        [InlineData("Office", "Store", 2.0, false, false, AecSpaceOffsetOpeningType.None)]
        [InlineData("Exterior", "Office", 2.0, false, true, AecSpaceOffsetOpeningType.SillOffset)]
        public void UsableOpeningsBetweenExteriorAndInterior(string space, string adjSpace, double height, bool assembly,
                                                             bool inOtherDrawing, AecSpaceOffsetOpeningType expected)
        {
            // Window and WindowAssembly are unrelated types, so which rule is picked depends on
            // the types each rule registered.
            DBObject opening = assembly ? new WindowAssembly { Height = height } : new Window { Height = height };
            // The other-drawing case puts the opening in a new database, so idOpening carries that
            // database and not the drawing.
            ObjectId idOpening = (inOtherDrawing ? new Database() : drawing).Add(opening);
            // Exactly one usable opening rule must apply to the opening's type, or Single throws.
            AecBoundingOpeningRule rule = standard.UsableRules().Rules.OfType<AecBoundingOpeningRule>().Single(r => r.AppliesTo(opening));
            Assert.Equal(expected, rule.Apply(AddSpace(space), AddSpace(adjSpace), drawing.Add(new Wall()), idOpening).Type);
        }

        [Theory]
        [InlineData("beam", false)]
        [InlineData("mass", false)]
        [InlineData("block", false)]
        [InlineData("column", true)]
        [InlineData("wall", true)]
        [InlineData("stair", false)]
        public void BoundingObjectsBoundASpace(string kind, bool bounds)
        {
            // Any kind not listed, "wall" among them, produces a Wall.
            DBObject obj = kind switch
            {
                "beam" => new Member { MemberType = MemberType.Beam },
                "column" => new Member { MemberType = MemberType.Column },
                "mass" => new MassElement(),
                "block" => new MultiViewBlockReference(),
                "stair" => new Stair(),
                _ => new Wall()
            };
            ObjectId idObject = drawing.Add(obj);
            ObjectId idSpace = AddSpace("Office");
            // All over an empty sequence is true, so a kind that no gross bounding object rule
            // applies to would count as bounding; the stair row expects false.
            Assert.Equal(bounds, standard.GrossRules().Rules.OfType<AecBoundingObjectRule>()
                                         .Where(r => r.AppliesTo(obj)).All(r => r.Apply(idSpace, idObject)));
        }

        [Fact]
        public void VoidRulesAnswerTheirRemovalType()
        {
            // The net set is left out because it holds no void rules.
            foreach (AecSpaceOffsetRuleSet rules in new[] { standard.GrossRules(), standard.UsableRules() })
            {
                // The rules are indexed in append order, which puts the ACAD void rule first and
                // the freestanding-wall rule second in both sets.
                AecSpaceVoidRule[] voidRules = rules.Rules.OfType<AecSpaceVoidRule>().ToArray();
                Assert.Equal(AecSpaceOffsetVoidType.RemoveSpaceVoidACAD, voidRules[0].Apply(AddSpace("Office"), new Ring()).Type);
                Assert.Equal(AecSpaceOffsetVoidType.RemoveSpaceVoidFreestandingWall, voidRules[1].Apply(AddSpace("Office"), new Ring()).Type);
            }
        }
    }
}
