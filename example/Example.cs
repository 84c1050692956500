/*
 * Builds polylines from the arguments in the stub drawing's model space, then calls Initialize,
 * the command and Terminate in that order, and prints every text the command left with its
 * position and height; the command's prompts read the console, where the first polyline is picked
 * as 1.
 */
#:project ../src/VertexNumb.csproj
// The start: does AutoCAD's part for the plug-in. Each argument is a polyline, "x,y x,y ...".
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using VertexNumb;

BlockTableRecord space = Application.DocumentManager.MdiActiveDocument.Database.ModelSpace;
foreach (string arg in args)
{
    Polyline line = new Polyline();
    foreach (string pair in arg.Split(' ', StringSplitOptions.RemoveEmptyEntries))
    {
        string[] xy = pair.Split(',');
        // Each vertex goes at index NumberOfVertices, which is the end, so vertices keep the
        // argument's order.
        line.AddVertexAt(line.NumberOfVertices, new Point3d(double.Parse(xy[0]), double.Parse(xy[1]), 0));
    }
    space.AppendEntity(line);
}
IExtensionApplication plugin = new MyPlugin();
plugin.Initialize();
new MyCommands().VertexNumb();
plugin.Terminate();
Console.WriteLine();
foreach (DBText text in space.Entities.OfType<DBText>())
{
    Console.WriteLine($"Text {text.TextString} at {text.Position}, height {text.Height}");
}
