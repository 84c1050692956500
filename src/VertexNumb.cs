/*
 * Adds an AutoCAD command that asks the user to pick a lightweight polyline, reports its vertex
 * count and asks for a text height. For each vertex, it prints the coordinates and places a text
 * with the 1-based vertex number at that point in model space. All texts are created in one
 * transaction and committed together, and any exception is reported only as a message.
 */
using System;
using Autodesk.AutoCAD.Runtime;
using AcAp = Autodesk.AutoCAD.ApplicationServices.Core.Application;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;

namespace VertexNumb
{
    /// <summary>
    /// The load and unload hooks do no work.
    /// </summary>
    public class MyPlugin : IExtensionApplication
    {
        void IExtensionApplication.Initialize()
        {
        }

        void IExtensionApplication.Terminate()
        {
        }
    }

    public class MyCommands
    {

        private Editor ed;
        private Database db;

        public MyCommands()
        {
            // Editor and database come from the document active when the instance is created, and
            // the command reuses them.
            this.ed = AcAp.DocumentManager.MdiActiveDocument.Editor;
            this.db = AcAp.DocumentManager.MdiActiveDocument.Database;
        }

        [CommandMethod("VertexNumb")]
        public void VertexNumb()
        {
            try
            {
                //SELEKCE KŘIVKY
                PromptEntityOptions peo = new PromptEntityOptions("\nVyberte křivku:");
                // AutoCAD requires the reject message to be set before AddAllowedClass is called.
                peo.SetRejectMessage("\nNebyla vybrána křivka!");
                // Passing true means an exact match, so only Polyline is accepted and Polyline2d
                // or Polyline3d are rejected.
                peo.AddAllowedClass(typeof(Polyline), true);
                PromptEntityResult entity = ed.GetEntity(peo);
                // Cancelling stops the command before any transaction is opened.
                if (entity.Status != PromptStatus.OK) return;

                //Zahájení transakce a zápis do databáze//
                using (Transaction trans = db.TransactionManager.StartTransaction())
                {
                    //Blocktable a Blocktablerecord pro kreslení textu
                    BlockTable bt = trans.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                    // Model space is opened for write because every number text is appended to it.
                    BlockTableRecord btr = trans.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
                    //Převod vybrané křivky na objekt
                    Polyline linka = trans.GetObject(entity.ObjectId, OpenMode.ForRead) as Polyline;

                    //VÝPIS DO KONZOLE
                    ed.WriteMessage("\nPočet vrcholů: " + linka.NumberOfVertices.ToString());
                    ed.WriteMessage("\n");

                    //Nastavení velikosti textu
                    PromptDoubleOptions pdo = new PromptDoubleOptions("\nZadejte velikost textu:");
                    pdo.AllowNegative = false;
                    pdo.AllowZero = false;
                    pdo.DefaultValue = 150d;
                    PromptDoubleResult pdr = ed.GetDouble(pdo);
                    // Returning here disposes the transaction without a commit, so nothing is
                    // drawn.
                    if (pdr.Status != PromptStatus.OK) return;

                    //FOR CYKLUS PRO VYPIS SOUŘADNIC VRCHOLU A VYKRESLENÍ ČÍSLA
                    for (int i = 0; i < linka.NumberOfVertices; i++)
                    {
                        //vytvoreni point3d vrcholu
                        Point3d point = linka.GetClosestPointTo(linka.GetPoint3dAt(i), true);
                        //vypis bodu do konzole
                        WriteVertexInfo(i + 1, point);
                        //Text
                        DBText text = GetText((i + 1), point, pdr.Value);
                        // The new text is added to model space and handed to the transaction; a
                        // polyline with 4 vertices gets texts 1 to 4.
                        btr.AppendEntity(text);
                        trans.AddNewlyCreatedDBObject(text, true);
                    }
                    // The single commit at the end means an exception partway through leaves none
                    // of the texts in the drawing.
                    trans.Commit();
                }
            }
            catch (System.Exception ex)
            {
                this.ed.WriteMessage(ex.Message);
            }
        }

        private void WriteVertexInfo(int numb, Point3d point)
        {
            ed.WriteMessage(string.Format("\nBod č.{0} : ({1}, {2}, {3})", numb, point.X, point.Y, point.Z));
        }

        /// <summary>
        /// The text uses the drawing's current text style and the positive height entered at the
        /// prompt.
        /// </summary>
        private DBText GetText(int numb, Point3d point, double height)
        {
            DBText text = new DBText();
            text.Position = point;
            text.TextString = Convert.ToString(numb);
            text.TextStyleId = this.db.Textstyle;
            text.Height = height;
            return text;
        }
    }
}
