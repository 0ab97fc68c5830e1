/*
 * Answers every space void ring with RemoveSpaceVoidACAD, whatever the space; the constructor
 * registers no object type.
 */
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.Aec.SpaceOffsetRulesManager;
using Autodesk.Aec.Geometry;

namespace AecSpaceOffsetStandardBOMA
{
	public class RemoveSpaceVoidsAcadRule : AecSpaceVoidRule
    {	
		public RemoveSpaceVoidsAcadRule() : base()
		{
		}
		
		public override AecSpaceOffsetVoidInfo Apply(ObjectId idSpace, Ring ring)
		{
            return new AecSpaceOffsetVoidInfo(AecSpaceOffsetVoidType.RemoveSpaceVoidACAD);
		}
	}
}
