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
            string name1 = "";
            string name2 = "";

            if (!idSpace.IsNull)
            {
                name1 = standard.Classification(idSpace.Database).GetClassificationName(idSpace);
                if(name1 == "StreetFrontage")
                    name1 = "Exterior";
            }

            if (!idAdjSpace.IsNull)
            {
                name2 = standard.Classification(idAdjSpace.Database).GetClassificationName(idAdjSpace);
                if (name2 == "StreetFrontage")
                    name2 = "Exterior";
            }

            if( 
                (name1 == "MVP" && name2 == "MVP") ||
                (name1 == "FCA" && name2 == "FCA") ||
                ((name1 == "Office" || name1 == "Store" || name1 == "BCA") 
                 && 
                  (name2 == "Office" || name2 == "Store" || name2 == "BCA"))
               )
            {
                return new AecSpaceOffsetInfo(AecSpaceOffsetType.WallCenterline);
            }
            else if (((name1 == "Store" && name2 == "Exterior") || (name1 == "MVP" && (name2 == "Office" || name2 == "Store" || name2 == "FCA" || name2 == "BCA")) ||
                      (name1 == "FCA" && (name2 == "Office" || name2 == "Store" || name2 == "BCA"))))
            {
                return new AecSpaceOffsetInfo(AecSpaceOffsetType.Exterior);
            }

            return new AecSpaceOffsetInfo(AecSpaceOffsetType.WallFinish);
		}
	}
}
