/*
 * Makes hidden entities in model space visible again after the user confirms in a dialog. One
 * read-only transaction first collects the model-space object ids and ends before any change. A
 * second transaction opens each id, sets hidden entities visible, commits, and reports how many
 * changed. Exceptions are caught and printed to the command line.
 */
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.Geometry;

namespace ClassLibrary
{
    public class LindClass
    {
        public static List<ObjectId> GetIdsInModelSpace(Database db)
        {
            List<ObjectId> ids = new List<ObjectId>();
            // This transaction is never committed, so disposing it aborts it, which is harmless
            // because nothing is modified.
            using (Transaction acTrans = db.TransactionManager.StartTransaction())
            {
                using (BlockTable acBlkTbl = (BlockTable)acTrans.GetObject(db.BlockTableId, OpenMode.ForRead))
                {
                    using (BlockTableRecord acBlkTblRec = (BlockTableRecord)acTrans.GetObject(acBlkTbl[BlockTableRecord.ModelSpace], OpenMode.ForRead))
                    {
                        // Enumerating the record yields the ids of the entities it owns without
                        // opening them.
                        foreach (ObjectId acObjId in acBlkTblRec)
                        {
                            ids.Add(acObjId);
                        }
                    }
                }
            }
            return ids;
        }


        [CommandMethod("SetVisible")]
        public static void SetVisible()
        {
            try
            {
                // Any result other than OK, including closing the dialog, ends the command with no
                // changes.
                if (System.Windows.Forms.MessageBox.Show("Proceed to set all entities in the drawing to visible?", "Set visible", System.Windows.Forms.MessageBoxButtons.OKCancel) != System.Windows.Forms.DialogResult.OK)
                    return;
                Database db = Application.DocumentManager.MdiActiveDocument.Database;
                List<ObjectId> ids = GetIdsInModelSpace(db);
                int counter = 0;
                using (Transaction trans = db.TransactionManager.StartTransaction())
                {
                    foreach (ObjectId id in ids)
                    {
                        DBObject ob = trans.GetObject(id, OpenMode.ForRead);

                        // Objects that are not entities become null and are skipped.
                        Entity acEnt = ob as Entity;
                        if (acEnt != null)
                            if (acEnt.Visible == false)
                            {
                                // Only entities that need a change are switched to write mode.
                                acEnt.UpgradeOpen();
                                acEnt.Visible = true;
                                counter++;
                            }
                    }
                    // Without Commit, disposing the transaction would roll back every visibility
                    // change.
                    trans.Commit();
                    Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage("\n" +
                        counter.ToString() + " entities has been set visible");
                }
            }
            catch (System.Exception ex)
            {
                // An exception before Commit leaves the drawing unchanged.
                Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage(ex.Message);
            }
        }
    }
}
