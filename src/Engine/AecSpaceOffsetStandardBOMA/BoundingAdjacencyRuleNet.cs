/*
 * Gives WallFinish for every net-area boundary between spaces, whatever ids are passed in; the
 * constructor registers the Space type with the base rule.
 */
using Autodesk.Aec.SpaceOffsetRulesManager;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.Aec.Arch.DatabaseServices;

namespace AecSpaceOffsetStandardBOMA
{
	public class BoundingAdjacencyRuleNet : AecBoundingAdjacencyRule
    {
        AecSpaceOffsetStandardBOMA standard;

        public BoundingAdjacencyRuleNet(AecSpaceOffsetStandardBOMA standardBOMA) : base()
        {
            standard = standardBOMA;
            this.RegisterType(typeof(Space));
        }

        public override AecSpaceOffsetInfo Apply(ObjectId idSpace, ObjectId idObject, ObjectId idAdjSpace)
        {
            return new AecSpaceOffsetInfo(AecSpaceOffsetType.WallFinish);
        }
	}
}
