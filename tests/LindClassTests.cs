/*
 * Checks LindClass against the in-memory stub drawing: each test gets its own Database and hidden
 * entity and fills model space. It then either reads the ids back or runs SetVisible through a
 * helper that captures console output and answers any open form with a chosen dialog result.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.DatabaseServices;
using ClassLibrary;
using Xunit;
using Forms = System.Windows.Forms;

public class LindClassTests
{
    Database db = new Database();
    Entity hidden = new Entity { Visible = false };

    string SetVisible(Forms.DialogResult answer)
    {
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        Application.DocumentManager.MdiActiveDocument = new Document { Database = db };
        // The timer ticks while SetVisible pumps messages and sets DialogResult on every open
        // form, which closes a modal form with that answer; without it, a dialog shown there would
        // wait for a user.
        using (Forms.Timer timer = new Forms.Timer { Enabled = true })
        {
            timer.Tick += (s, e) => Forms.Application.OpenForms.Cast<Forms.Form>().ToList().ForEach(f => f.DialogResult = answer);
            LindClass.SetVisible();
        }
        return output.ToString();
    }

    [Fact]
    public void GetIdsListsEveryObject()
    {
        ObjectId[] ids = { db.AddToModelSpace(hidden), db.AddToModelSpace(new DBObject()) };
        Assert.Equal(ids, LindClass.GetIdsInModelSpace(db));
    }

    [Fact]
    public void OkShowsHiddenEntitiesOnly()
    {
        db.AddToModelSpace(hidden);
        db.AddToModelSpace(new DBObject());
        db.AddToModelSpace(new Entity());
        Assert.Equal("\n1 entities has been set visible", SetVisible(Forms.DialogResult.OK));
        Assert.True(hidden.Visible);
    }

    [Fact]
    public void CancelChangesNothing()
    {
        db.AddToModelSpace(hidden);
        Assert.Empty(SetVisible(Forms.DialogResult.Cancel));
        Assert.False(hidden.Visible);
    }

    [Fact]
    public void ErrorIsWritten()
    {
        db = null;
        Assert.StartsWith("Object reference", SetVisible(Forms.DialogResult.OK));
    }
}
