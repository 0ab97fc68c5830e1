/*
 * Provides a space offset standard that fills its gross, usable and net rule sets in InitRules and
 * keeps one classification object per drawing database. Each database gets its classification in
 * one of two ways: when the base class calls InitDatabase, or on demand the first time
 * Classification is asked for it. Both paths go through initClassification, which also hooks the
 * database's DatabaseToBeDestroyed event so the entry is dropped when that database goes away. The
 * adjacency and opening rules receive this instance and call Classification to decide offsets.
 * IsStandardStyle uses the same table to recognise the classification definition.
 */
using Autodesk.Aec.SpaceOffsetRulesManager;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using System.Collections.Generic;
using System.Globalization;
using System.Resources;
using System.Reflection;

namespace AecSpaceOffsetStandardBOMA
{
    public class AecSpaceOffsetStandardBOMA : AecSpaceOffsetStandard
    {
        /// <summary>
        /// Reads the standard's name and the classification label from the embedded properties
        /// resources; it is created in the constructor, so it exists before any classification is
        /// initialised.
        /// </summary>
        private ResourceManager resourceManager;
        /// <summary>
        /// Culture built from the host product's language id; used for every resource lookup and
        /// passed to each classification Init.
        /// </summary>
        private CultureInfo cultureInfo;

        // The classification table
        private Dictionary<Database, AecSpaceOffsetClassification> classifications
            = new Dictionary<Database, AecSpaceOffsetClassification>();

        // This is the classification object accessible to other BOMA rules
        public AecSpaceOffsetClassification Classification(Database database)
        {
            // A database seen here for the first time is initialised as if it were current,
            // because this caller has no isCurrent flag to pass on.
            if (!classifications.ContainsKey(database))
                initClassification(database, true);

            return classifications[database];
        }

        // The classification translator
        private Autodesk.Aec.DatabaseServices.DictionaryRecordAlternateNameTranslator classificationTranslator = null;

        // the function to handle Database destroy event handlers
        private System.EventHandler mDatabaseToBeDestroyedEventHandler;

        // Performs the classification related initialization
        // This gets called for the current database at startup
        // and for each new database after that
        private void initClassification(Database database, bool isCurrent)
        {
            // The early return keeps a database from being initialised or subscribed twice,
            // whichever of InitDatabase or Classification reaches it first.
            if (classifications.ContainsKey(database))
                return;

            AecSpaceOffsetClassification classification = new AecSpaceOffsetClassification();

            // Init receives the embedded classification resources, the space type name and the
            // localised label, and the entry is stored only when Init returns true. The translator
            // is passed by reference, so whatever Init leaves in it is handed to the next
            // database's Init.
            if (classification.Init(database,
                                    Assembly.GetExecutingAssembly(),
                                    cultureInfo,
                                    "AecSpaceOffsetStandardBOMA.AecSpaceOffsetStandardBOMAClassifications",
                                    "SpaceType_BOMA",
                                    resourceManager.GetString("Classification", cultureInfo),
                                    ref classificationTranslator,
                                    isCurrent)
                                    )
                classifications.Add(database, classification);

            // The database is registered with the base standard whether or not its classification
            // was stored.
            base.AddDatabase(database);

            // One delegate instance is created once and attached to every database, all routing to
            // DatabaseToBeDestroyed.
            if (mDatabaseToBeDestroyedEventHandler == null)
                mDatabaseToBeDestroyedEventHandler = new System.EventHandler(DatabaseToBeDestroyed);

            database.DatabaseToBeDestroyed += mDatabaseToBeDestroyedEventHandler;
        }

        private void removeClassification(Database database)
        {
            // A database that was never stored, for example because its Init returned false, is
            // left alone here.
            if (classifications.ContainsKey(database))
            {
                classifications.Remove(database);
            }
        }

        /// <summary>
        /// Creates a standard instance
        /// </summary>
        public AecSpaceOffsetStandardBOMA() : base()
        {
            // Get the AutoCAD culture info in order to extract the resources
            cultureInfo = new CultureInfo(Autodesk.AutoCAD.Runtime.SystemObjects.DynamicLinker.ProductLcid, true);
            resourceManager = new ResourceManager("AecSpaceOffsetStandardBOMA.AecSpaceOffsetStandardBOMAProperties",
                                                                    Assembly.GetExecutingAssembly());

            // Set the name of the standard
            base.SetName(resourceManager.GetString("Name", cultureInfo));

            // Initialize the translator
            classificationTranslator = null;
        }

        /// <summary>
        /// Gross and usable share the two void rules and the generic bounding object rule. Only
        /// gross adds the stair rule, only usable adds the window opening rule, and net has a
        /// single adjacency rule. The adjacency and opening rules take this instance so they can
        /// query classifications.
        /// </summary>
        protected override void InitRules()
        {
            // Gross Rules
            GrossRules().AppendSpaceVoidRule(new RemoveSpaceVoidsAcadRule());
            GrossRules().AppendSpaceVoidRule(new RemoveSpaceVoidsFreestandingWallRule());
            GrossRules().AppendBoundingObjectRule(new BoundingObjectRule());
            GrossRules().AppendBoundingObjectRule(new BoundingObjectRuleStairs());
            GrossRules().AppendBoundingAdjacencyRule(new BoundingAdjacencyRuleGross(this));

            // Usable Rules
            UsableRules().AppendSpaceVoidRule(new RemoveSpaceVoidsAcadRule());
            UsableRules().AppendSpaceVoidRule(new RemoveSpaceVoidsFreestandingWallRule());
            UsableRules().AppendBoundingObjectRule(new BoundingObjectRule());
            UsableRules().AppendBoundingAdjacencyRule(new BoundingAdjacencyRuleUsable(this));
            UsableRules().AppendBoundingOpeningRule(new BoundingOpeningRuleUsable(this));

            // Net Rules
            NetRules().AppendBoundingAdjacencyRule(new BoundingAdjacencyRuleNet(this));
        }

        /// <summary>
        /// Called by the base standard for each database; it delegates to initClassification so
        /// both entry points fill the same table.
        /// </summary>
        protected override void InitDatabase(Database database, bool isCurrent)
        {
            initClassification(database, isCurrent);
        }

        private void DatabaseToBeDestroyed(object sender, System.EventArgs e)
        {
            // The sender is the database being destroyed; its entry is removed so the table keeps
            // no classification for it.
            Database db = (Database)sender;
            removeClassification(db);
        }

        protected override bool IsStandardStyle(ObjectId idStyle)
        {
            // A style counts as standard only when it is the classification definition of its own
            // database; asking for the classification here initialises that database if needed.
            return (idStyle == Classification(idStyle.Database).ClassificationDefinitionID);
        }
    }
}
