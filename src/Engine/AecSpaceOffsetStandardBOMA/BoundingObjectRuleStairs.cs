/*
 * Registered for the Stair type, this rule opens the object read-only and returns false when it is
 * a Stair and true otherwise.
 */
using Autodesk.Aec.SpaceOffsetRulesManager;
using Autodesk.Aec.Structural.DatabaseServices;
using Autodesk.Aec.Arch.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;

namespace AecSpaceOffsetStandardBOMA
{
	public class BoundingObjectRuleStairs : AecBoundingObjectRule
    {
        public BoundingObjectRuleStairs() : base()
        {
			RegisterType(typeof(Stair));
		}
		
		public override bool Apply(ObjectId idSpace, ObjectId idObject)
		{
			bool rc = true;

			Database searchDb = idObject.Database;
			using (Transaction searchTrans = searchDb.TransactionManager.StartTransaction())
			{
				// Check for stair
				Stair searchStair = 
				   searchTrans.GetObject(idObject, OpenMode.ForRead) as Stair;
					
				// Any object that is not a Stair keeps the default true.
				if (searchStair != null)
				{
                    rc = false;
				}

				searchTrans.Commit();
			}

			return rc;
		}
	}
}
