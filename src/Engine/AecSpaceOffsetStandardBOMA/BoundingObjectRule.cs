/*
 * Decides, for objects of any type, whether they count in bounding a space. It opens the object
 * read-only and returns false for a structural beam, a mass element or a multi-view block
 * reference, and true for anything else.
 */
using Autodesk.Aec.SpaceOffsetRulesManager;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.Aec.Structural.DatabaseServices;
using Autodesk.Aec.DatabaseServices;

namespace AecSpaceOffsetStandardBOMA
{
    public class BoundingObjectRule : AecBoundingObjectRule
    {
        public BoundingObjectRule() : base()
        {
            RegisterType(typeof(kAllTypes));
        }

        /// <summary>
        /// Each later check runs only while rc is still true, so the object is read again for each
        /// type test until one matches.
        /// </summary>
        public override bool Apply(ObjectId idSpace, ObjectId idObject)
        {
            bool rc = true;

            Database searchDb = idObject.Database;
            using (Transaction searchTrans = searchDb.TransactionManager.StartTransaction())
            {
                // Check for structural member
                Autodesk.Aec.Structural.DatabaseServices.Member searchMember =
                   searchTrans.GetObject(idObject, OpenMode.ForRead) as Member;

                // Members of any type other than Beam keep rc true.
                if (searchMember != null)
                {
                    MemberType searchType = searchMember.MemberType;
                    if (searchType == MemberType.Beam)
                        rc = false;
                }

                // Check for mass element
                if (rc)
                {
                    MassElement searchMass =
                        searchTrans.GetObject(idObject, OpenMode.ForRead) as MassElement;

                    if (searchMass != null)
                        rc = false;
                }

                // Check for multi-view block
                if (rc)
                {
                    MultiViewBlockReference searchMVB =
                           searchTrans.GetObject(idObject, OpenMode.ForRead) as MultiViewBlockReference;

                    if (searchMVB != null)
                        rc = false;
                }
                // The transaction only reads, so committing it ends it without changing the
                // drawing.
                searchTrans.Commit();
            }
            return rc;
        }
    }
}
