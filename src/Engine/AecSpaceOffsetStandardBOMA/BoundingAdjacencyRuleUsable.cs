/*
 * Picks the usable-area offset from the classification names of the space and its neighbour,
 * reading StreetFrontage as Exterior. Matching pairs share the wall centreline, some pairs take
 * the exterior offset, and all others use the wall finish.
 */
using Autodesk.Aec.SpaceOffsetRulesManager;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;

namespace AecSpaceOffsetStandardBOMA
{
	public class BoundingAdjacencyRuleUsable : AecBoundingAdjacencyRule
    {
        AecSpaceOffsetStandardBOMA standard;

		public BoundingAdjacencyRuleUsable(AecSpaceOffsetStandardBOMA standardBOMA) : base()
        {
            standard = standardBOMA;
        }
		
		public override AecSpaceOffsetInfo Apply(ObjectId idSpace, ObjectId idObject, ObjectId idAdjSpace)
		{
            // Get the current space
            string spaceType = "";
            string adjSpaceType = "";

            if (!idSpace.IsNull)
            {
                spaceType = standard.Classification(idSpace.Database).GetClassificationName(idSpace);
                if(spaceType == "StreetFrontage")
                    spaceType = "Exterior";
            }

            if (!idAdjSpace.IsNull)
            {
                adjSpaceType = standard.Classification(idAdjSpace.Database).GetClassificationName(idAdjSpace);
                if (adjSpaceType == "StreetFrontage")
                    adjSpaceType = "Exterior";
            }

            // Same-kind pairs share the wall centreline: MVP with MVP, FCA with FCA, or any two of
            // Office, Store and BCA, for example Office beside Store.
            if( 
                (spaceType == "MVP" && adjSpaceType == "MVP") ||
                (spaceType == "FCA" && adjSpaceType == "FCA") ||
                ((spaceType == "Office" || spaceType == "Store" || spaceType == "BCA") 
                 && 
                  (adjSpaceType == "Office" || adjSpaceType == "Store" || adjSpaceType == "BCA"))
               )
            {
                return new AecSpaceOffsetInfo(AecSpaceOffsetType.WallCenterline);
            }
            else if (((spaceType == "Store" && adjSpaceType == "Exterior") || (spaceType == "MVP" && (adjSpaceType == "Office" || adjSpaceType == "Store" || adjSpaceType == "FCA" || adjSpaceType == "BCA")) ||
                      (spaceType == "FCA" && (adjSpaceType == "Office" || adjSpaceType == "Store" || adjSpaceType == "BCA"))))
            {
                // These cases are one-sided. MVP beside Office gives Exterior, but Office beside
                // MVP falls through to WallFinish. A Store beside Exterior or StreetFrontage also
                // gives Exterior.
                return new AecSpaceOffsetInfo(AecSpaceOffsetType.Exterior);
            }

            // Every other pair, including an Exterior space on either side apart from the Store
            // case, gets WallFinish.
            return new AecSpaceOffsetInfo(AecSpaceOffsetType.WallFinish);
		}
	}
}
