/*
 * Runs the vertex-numbering command with typed console answers and checks the texts it leaves in
 * model space. Each run puts in a new active document, so entities from earlier runs don't carry
 * over through the static document manager.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using VertexNumb;
using Xunit;

public class VertexNumbTests
{
    private static readonly Point3d[] Vertices = { new Point3d(0, 0, 0), new Point3d(100, 0, 0), new Point3d(100, 50, 0) };

    // Runs the command on a new drawing that holds one polyline.
    private static DBText[] Run(string answers)
    {
        Application.DocumentManager.MdiActiveDocument = new Document();
        BlockTableRecord space = Application.DocumentManager.MdiActiveDocument.Database.ModelSpace;
        Polyline line = new Polyline();
        Array.ForEach(Vertices, vertex => line.AddVertexAt(line.NumberOfVertices, vertex));
        space.AppendEntity(line);
        // Answers go one per line: the entity number, then the height.
        Console.SetIn(new StringReader(answers));
        new MyCommands().VertexNumb();
        return space.Entities.OfType<DBText>().ToArray();
    }

    [Fact]
    public void LabelsEachVertexWithItsNumber()
    {
        DBText[] texts = Run("1\n25\n");
        Assert.Equal(new[] { "1", "2", "3" }, texts.Select(t => t.TextString));
        Assert.Equal(Vertices, texts.Select(t => t.Position));
        Assert.All(texts, t => Assert.Equal(25, t.Height));
    }

    [Fact]
    public void CancelledHeightLeavesNoText()
    {
        // With only the entity answered, the height prompt reads end of input and cancels.
        Assert.Empty(Run("1\n"));
    }
}
