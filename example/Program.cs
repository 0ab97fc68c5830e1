// Does AutoCAD Architecture's part through the stand-in in stubs/: makes a drawing, loads the BOMA standard,
// runs each of its rules on the drawing's items of the types the rule registered, and prints the answers
using Autodesk.Aec.Arch.DatabaseServices;
using Autodesk.Aec.DatabaseServices;
using Autodesk.Aec.Geometry;
using Autodesk.Aec.SpaceOffsetRulesManager;
using Autodesk.Aec.Structural.DatabaseServices;
using Autodesk.AutoCAD.DatabaseServices;
using Standard = AecSpaceOffsetStandardBOMA.AecSpaceOffsetStandardBOMA;

// The drawing: spaces of each BOMA type and one unclassified, walls, other objects and openings
Database drawing = new Database();
// Spaces are keyed by their BOMA type name, and the space with the empty type is keyed
// "Unclassified", so later lookups such as spaces["Office"] or spaces[p.Item1] need these exact
// keys.
Dictionary<string, ObjectId> spaces = new Dictionary<string, ObjectId>();
foreach (string type in new[] { "Office", "Store", "BCA", "FCA", "MVP", "Exterior", "StreetFrontage", "" })
{
    Space space = new Space { CeilingHeight = 3.0 };
    // Only a classified space gets an entry under "SpaceType_BOMA", so GetClassificationName
    // returns "" for the unclassified one.
    if (type != "")
        space.Classifications["SpaceType_BOMA"] = type;
    // Add returns an id whose handle is the object count after adding, so the eight spaces get
    // handles 1 to 8 in this loop's order.
    spaces[type == "" ? "Unclassified" : type] = drawing.Add(space);
}
// This one wall is the bounding object in every adjacency and opening call below, and it is also
// the freestanding-wall case for the void rules.
ObjectId wall = drawing.Add(new Wall());
Dictionary<string, ObjectId> objects = new Dictionary<string, ObjectId>
{
    ["wall"] = wall,
    ["column"] = drawing.Add(new Member { MemberType = MemberType.Column }),
    ["beam"] = drawing.Add(new Member { MemberType = MemberType.Beam }),
    ["mass element"] = drawing.Add(new MassElement()),
    ["multi-view block"] = drawing.Add(new MultiViewBlockReference()),
    ["stair"] = drawing.Add(new Stair()),
    ["AutoCAD object"] = drawing.Add(new DBObject())
};
Dictionary<string, ObjectId> openings = new Dictionary<string, ObjectId>
{
    ["window 2.0"] = drawing.Add(new Window { Height = 2.0 }),
    ["window 1.0"] = drawing.Add(new Window { Height = 1.0 }),
    ["window assembly 2.5"] = drawing.Add(new WindowAssembly { Height = 2.5 })
};

// A second drawing holding a window, as an attached drawing would
Database attached = new Database();
// The window lives in a second database and its id carries that database, so Open starts its
// transaction there; the drawing's transaction would throw.
openings["attached drawing's window 2.0"] = attached.Add(new Window { Height = 2.0 });

Standard standard = new Standard();
// Load runs InitRules and then InitDatabase with this drawing as the current one, as the host
// would; the rule sets below are read only after this.
standard.Load(drawing);
Console.WriteLine($"Standard: {standard.Name}");

(string, string)[] pairs =
{
    ("Office", "Store"), ("Office", "Exterior"), ("Exterior", "Office"), ("Exterior", "Exterior"), ("MVP", "MVP"),
    ("MVP", "FCA"), ("Store", "StreetFrontage"), ("Unclassified", "Office"), ("Office", null)
};
(string, string)[] openingPairs = openings.Keys.Select(n => ("Exterior", n)).Append(("Store", "window 2.0")).ToArray();

// The label names the rule set in each printed line, and the three sets are walked in gross,
// usable, net order.
foreach ((string list, AecSpaceOffsetRuleSet rules) in new[] { ("Gross", standard.GrossRules()), ("Usable", standard.UsableRules()), ("Net", standard.NetRules()) })
{
    foreach (AecSpaceOffsetRule rule in rules.Rules)
    {
        // Gives labels such as "Gross BoundingAdjacencyRuleGross".
        string name = $"{list} {rule.GetType().Name}";
        // Each rule base class has its own Apply signature, so the rule is dispatched on its type
        // before it is called.
        if (rule is AecBoundingAdjacencyRule adjacency)
        {
            // Only pairs whose first space the rule applies to are run, and a null adjacent name
            // passes a default ObjectId, whose IsNull is true.
            foreach ((string space, string adjSpace) in pairs.Where(p => rule.AppliesTo(Open(spaces[p.Item1]))))
                Console.WriteLine($"{name}: {space} | {adjSpace ?? "no space"} -> " +
                                  adjacency.Apply(spaces[space], wall, adjSpace == null ? default : spaces[adjSpace]).Type);
        }
        else if (rule is AecBoundingObjectRule bounding)
        {
            // Every bounding object rule is tried against the Office space, and only objects whose
            // type the rule registered are printed.
            foreach ((string obj, ObjectId id) in objects.Where(o => rule.AppliesTo(Open(o.Value))))
                Console.WriteLine($"{name}: {obj} bounds a space -> {bounding.Apply(spaces["Office"], id)}");
        }
        else if (rule is AecBoundingOpeningRule opening)
        {
            // The filter tests the opening's type, and openingPairs was built after the attached
            // window was added, so that window is paired with Exterior too.
            foreach ((string space, string window) in openingPairs.Where(p => rule.AppliesTo(Open(openings[p.Item2]))))
                Console.WriteLine($"{name}: {window} between {space} | Office -> " +
                                  opening.Apply(spaces[space], spaces["Office"], wall, openings[window]).Type);
        }
        else if (rule is AecSpaceVoidRule voidRule)
        {
            // The void rules are filtered on the wall and on a plain DBObject, and each rule is
            // applied once for every object that passes, with an empty Ring.
            foreach ((string obj, _) in new[] { ("freestanding wall", wall), ("plain AutoCAD object", objects["AutoCAD object"]) }
                                        .Where(v => rule.AppliesTo(Open(v.Item2))))
                Console.WriteLine($"{name}: void left by a {obj} -> {voidRule.Apply(spaces["Office"], new Ring()).Type}");
        }
    }
}

// Compares the drawing's classification definition id with the standard's own style check.
Console.WriteLine($"Classification definition is the standard's style: {standard.IsStyleOfStandard(standard.Classification(drawing).ClassificationDefinitionID)}");
Console.WriteLine($"Wall is the standard's style: {standard.IsStyleOfStandard(wall)}");
// Dispose only raises DatabaseToBeDestroyed, so any listener on each drawing hears of its closing.
attached.Dispose();
drawing.Dispose();

// Opens the object through its id's own database, so objects from both drawings can be opened;
// Transaction.Dispose does nothing, so the returned object stays readable after the using block.
static DBObject Open(ObjectId id)
{
    using (Transaction trans = id.Database.TransactionManager.StartTransaction())
        return trans.GetObject(id, OpenMode.ForRead);
}
