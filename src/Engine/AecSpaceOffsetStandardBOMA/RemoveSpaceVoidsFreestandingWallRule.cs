/*
 * Registers the Wall type in its constructor and answers every call with
 * RemoveSpaceVoidFreestandingWall, whatever space or ring is passed in.
 */
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.Aec.SpaceOffsetRulesManager;
using Autodesk.Aec.Geometry;
using Autodesk.Aec.Arch.DatabaseServices;

namespace AecSpaceOffsetStandardBOMA
{
	public class RemoveSpaceVoidsFreestandingWallRule : AecSpaceVoidRule
    {	
		public RemoveSpaceVoidsFreestandingWallRule() : base()
		{
			RegisterType(typeof(Wall));
		}
		
		public override AecSpaceOffsetVoidInfo Apply(ObjectId idSpace, Ring ring)
		{
			return new AecSpaceOffsetVoidInfo(AecSpaceOffsetVoidType.RemoveSpaceVoidFreestandingWall);
		}
	}
}
