/*
 * Sets the usable-area offset for windows and window assemblies on a boundary between an interior
 * side and an exterior side. A side counts as exterior when its space id is null or classified
 * Exterior, and only mixed pairs are examined further. The interior space's ceiling height is read
 * in the opening's transaction, or in a separate one when the space is in another database. An
 * opening at least half that tall gets SillOffset for a Window or SpandrelOffest for a
 * WindowAssembly; every other case gets None.
 */
using Autodesk.Aec.SpaceOffsetRulesManager;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.Aec.Arch.DatabaseServices;

namespace AecSpaceOffsetStandardBOMA
{
	public class BoundingOpeningRuleUsable : AecBoundingOpeningRule
    {
        AecSpaceOffsetStandardBOMA standard;

		public BoundingOpeningRuleUsable(AecSpaceOffsetStandardBOMA standardBOMA) : base()
        {
            standard = standardBOMA;
            this.RegisterType(typeof(Window));
            this.RegisterType(typeof(WindowAssembly));
        }

        public override AecSpaceOffsetOpeningInfo Apply(ObjectId idSpace, ObjectId idAdjSpace, ObjectId idObject, ObjectId idOpening)
		{
            bool isExterior = false;
            bool isAdjExterior = false;

            if (idSpace.IsNull)
                isExterior = true;
            else if (standard.Classification(idSpace.Database).IsClassified(idSpace, "Exterior"))
                isExterior = true;

            if (idAdjSpace.IsNull)
                isAdjExterior = true;
            else if (standard.Classification(idAdjSpace.Database).IsClassified(idAdjSpace, "Exterior"))
                isAdjExterior = true;

            // Two exterior sides or two interior sides yield None before any object is opened.
            if (isExterior == isAdjExterior)
                return new AecSpaceOffsetOpeningInfo(AecSpaceOffsetOpeningType.None);

            // Whichever side is not exterior supplies the ceiling height.
            ObjectId interiorId = isExterior ? idAdjSpace : idSpace;
            AecSpaceOffsetOpeningInfo info = null;

            // Check to see whether to use the sill or head offset
            bool foundCeilingHeight = false;
            double ceilingHeight = 0.0;
            Autodesk.AutoCAD.DatabaseServices.Transaction trans = null;
            Autodesk.AutoCAD.DatabaseServices.Transaction interiorTrans = null;
            // When the interior space lives in a different database from the opening, a separate
            // transaction reads it there and is closed before the opening's transaction starts.
            if (idOpening.Database != interiorId.Database)
            {
                // Open the external database (should be a space - not opening or any other object)
                Space space = null;
                interiorTrans = interiorId.Database.TransactionManager.StartTransaction();
                if (interiorTrans != null)
                {
                    // If the interior id is not a Space, foundCeilingHeight stays false and the
                    // result is None.
                    space = interiorTrans.GetObject(interiorId, OpenMode.ForRead) as Space;
                    if (space != null)
                    {
                        ceilingHeight = space.CeilingHeight;
                        foundCeilingHeight = true;
                    }
                    interiorTrans.Commit();
                    interiorTrans.Dispose();
                }
                trans = idOpening.Database.TransactionManager.StartTransaction();
            }
            else
            {
                Space  space = null;
                // Here one transaction serves both the space read and the later opening read; it
                // is closed near the end of the method.
                trans = idOpening.Database.TransactionManager.StartTransaction();
                if (trans != null)
                {
                    space = trans.GetObject(interiorId, OpenMode.ForRead) as Space;
                    if (space != null)
                    {
                        ceilingHeight = space.CeilingHeight;
                        foundCeilingHeight = true;
                    }
                }
            }

            if (foundCeilingHeight)
            {
                Window window = trans.GetObject(idOpening, OpenMode.ForRead) as Window;
                if (window != null)
                {
                    // Example: a ceiling of 3.0 and a window height of 1.6 gives 1.6 >= 1.5, so
                    // SillOffset, while a 1.2 window gives None. A ceiling height of 0 lets any
                    // non-negative height qualify.
                    if (window.Height >= 0.5*ceilingHeight)
                    {
                        info = new AecSpaceOffsetOpeningInfo(AecSpaceOffsetOpeningType.SillOffset);
                    }
                }
                else
                {
                    // Tried only when the opening is not a Window, using the same half-ceiling
                    // threshold.
                    WindowAssembly windowAssembly = trans.GetObject(idOpening, OpenMode.ForRead) as WindowAssembly;
                    if (windowAssembly != null)
                    {
                        if (windowAssembly.Height >= 0.5*ceilingHeight)
                        {
                            info = new AecSpaceOffsetOpeningInfo(AecSpaceOffsetOpeningType.SpandrelOffest);
                        }
                    }
                }
            }

            // Commits and disposes the opening's transaction on both the same-database and the
            // other-database path.
            if (trans != null)
            {
                trans.Commit();
                trans.Dispose();
            }

            // A short opening, an opening of another type or a missing ceiling height all end here
            // as None.
            if (info == null)
            {
                info = new AecSpaceOffsetOpeningInfo(AecSpaceOffsetOpeningType.None);
            }
            return info;
        }
    }
}
