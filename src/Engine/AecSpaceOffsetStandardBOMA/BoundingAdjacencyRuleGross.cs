/*
 * Chooses the gross-area offset for a boundary between a space and its neighbour. A missing space
 * id or an Exterior classification marks a side as exterior, and the two exterior flags are then
 * mapped to an offset type.
 */
using Autodesk.Aec.SpaceOffsetRulesManager;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;

namespace AecSpaceOffsetStandardBOMA
{
	public class BoundingAdjacencyRuleGross : AecBoundingAdjacencyRule
    {
        AecSpaceOffsetStandardBOMA standard;

		public BoundingAdjacencyRuleGross(AecSpaceOffsetStandardBOMA standardBOMA) : base()
        {
            standard = standardBOMA;
        }
		
		public override AecSpaceOffsetInfo Apply(ObjectId idSpace, ObjectId idObject, ObjectId idAdjSpace)
		{
            bool isExterior = false;
            bool isAdjExterior = false;

            // A null id means there is no space on that side, which is treated the same as an
            // Exterior-classified space.
            if(idSpace.IsNull)
                isExterior = true;
            else if(standard.Classification(idSpace.Database).IsClassified(idSpace, "Exterior"))
                isExterior = true;

            if(idAdjSpace.IsNull)
                isAdjExterior = true;
            else if(standard.Classification(idAdjSpace.Database).IsClassified(idAdjSpace, "Exterior"))
                isAdjExterior = true;

            // Worked cases: no neighbour gives Exterior; an interior space beside an
            // Exterior-classified neighbour gives Exterior; an Exterior space beside an interior
            // one gives WallFinish; two interior spaces, or two Exterior-classified spaces, give
            // WallCenterline.
            if(isExterior && isAdjExterior)
            {
                if(idAdjSpace.IsNull)
                    return new AecSpaceOffsetInfo(AecSpaceOffsetType.Exterior);
                else
                    return new AecSpaceOffsetInfo(AecSpaceOffsetType.WallCenterline);
            }
            else if (isAdjExterior)
            {
                return new AecSpaceOffsetInfo(AecSpaceOffsetType.Exterior);
            }
            else if (isExterior)
            {
                return new AecSpaceOffsetInfo(AecSpaceOffsetType.WallFinish);
            }
            else
            {
                return new AecSpaceOffsetInfo(AecSpaceOffsetType.WallCenterline);
            }
		}
	}
}
