/*
 * Drives the File, Compile, Edit, View and Help menus of a freshly shown main window, then checks
 * the files, dialogs and model state each job leaves. xUnit builds the class once per test, so
 * each test gets its own window and temporary directory. The constructor also points STUBS_LOG at
 * a log file in that directory. Dispose closes the window, resets the static guiDoc.background and
 * removes the directory. Answers to dialogs are lambdas passed to Ui.Modal in the order the
 * handler opens its windows. A handler that opened a window outside Modal would block the test.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

// The File, Compile, Edit, View and Help menus, each job as a user works it.
public unsafe class MenuTests : IDisposable
{
    /// <summary>
    /// The GUID in "N" form (32 hex digits, no dashes) keeps each test's directory apart in the
    /// shared temp folder.
    /// </summary>
    readonly string dir = Path.Combine(Path.GetTempPath(), "hcu-" + Guid.NewGuid().ToString("N"));
    /// <summary>
    /// Field initializers run before the constructor body, so the window is already shown when
    /// STUBS_LOG is set.
    /// </summary>
    readonly hcuGui gui = Ui.NewGui();

    public MenuTests()
    {
        Directory.CreateDirectory(dir);
        // The variable is process-wide. It still belongs to one test at a time because parallel
        // test runs are turned off for the assembly.
        Environment.SetEnvironmentVariable("STUBS_LOG", Path.Combine(dir, "stubs.log"));
    }

    public void Dispose()
    {
        gui.Dispose();
        // background is static. Without this reset, the Navy that the colour-scheme test sets
        // would carry into every later test.
        guiDoc.background = Color.White;
        Directory.Delete(dir, true);
    }

    string In(string name) => Path.Combine(dir, name);

    /// <summary>
    /// Reads the dialog object the window keeps in the field of that name, so an answer types into
    /// the very dialog the handler will show.
    /// </summary>
    FileDialog Dialog(string name) => (FileDialog)Ui.Get(gui, name);

    [Fact]
    public void SaveAsSaveOpenAndSaveAgainKeepTheTrack()
    {
        guiDoc doc = TrackTests.DrawTrack(gui);
        // Save As on an unnamed track opens one window, the save dialog, which the single answer
        // fills with a.txt.
        Ui.Modal(() => Ui.Menu(gui, "File", "Save As"), Ui.File(Dialog("sfd"), In("a.txt")));
        Assert.Equal(In("a.txt"), doc.Text);
        Assert.False(doc.isModified());
        Ui.Menu(gui, "Tools", "Place Element");
        Ui.Click(doc, 10, 15);
        // This call is not wrapped in Modal: once the track has a file name, Save must write
        // without opening any dialog.
        Ui.Menu(gui, "File", "Save");
        string text = File.ReadAllText(In("a.txt"));
        // Splitting on the header gives one more piece than there are headers, so -1 counts them.
        // Two are expected: DrawTrack's element and the one just placed at (10,15).
        Assert.Equal(2, text.Split(new[] { "[Free_Element]" }, StringSplitOptions.None).Length - 1);
        Assert.Contains("[Connection_List]\n0, 1, 1, 3\n[Initial_Position]", text.Replace("\r", ""));
        // Rooms took ids 0 and 1, so the feature drawn next gets Id=2, and its parent is the first
        // room, id 0.
        Assert.Contains("[Feature]\nId=2\nParent=0\n", text.Replace("\r", ""));

        Ui.Modal(() => Ui.Menu(gui, "File", "Open"), Ui.File(Dialog("ofd"), In("a.txt")));
        guiDoc opened = Ui.Doc(gui);
        Assert.NotSame(doc, opened);
        Assert.Equal(In("a.txt"), opened.Text);
        // Writing the reopened track's manager must reproduce the saved file exactly, so reading
        // keeps every field.
        Assert.Equal(text, Module.hr_write_manager(opened.getManager()));
        Ui.Menu(gui, "File", "Save");
        Assert.Equal(text, File.ReadAllText(In("a.txt")));
    }

    [Fact]
    public void OpeningATextThatIsNoTrackSaysSoAndOpensNoWindow()
    {
        File.WriteAllText(In("notes.txt"), "shopping list\n");
        // Two windows open in turn, the open dialog and then a message box. said[1] is the box's
        // text.
        string[] said = Ui.Modal(() => Ui.Menu(gui, "File", "Open"), Ui.File(Dialog("ofd"), In("notes.txt")), f => DialogResult.OK);
        Assert.Contains("not a track", said[1]);
        Assert.Empty(gui.MdiChildren);
        // With no track window, each of these items must do nothing and open nothing, since none
        // of these calls runs inside Modal.
        foreach (string item in new[] { "Undo", "Redo", "Cut", "Copy", "Paste", "Select All" })
            Ui.Menu(gui, "Edit", item);
        Ui.Menu(gui, "File", "Save");
        Ui.Menu(gui, "Compile", "Compile Track");
        // An empty result shows Save As opened no window at all, so the Cancel answer was never
        // used.
        Assert.Empty(Ui.Modal(() => Ui.Menu(gui, "File", "Save As"), f => DialogResult.Cancel));
    }

    [Fact]
    public void ExitAsksForAModifiedTrackAndCancelKeepsRunning()
    {
        TrackTests.DrawTrack(gui);
        string[] said = Ui.Modal(() => Ui.Menu(gui, "File", "Exit"), f => DialogResult.Cancel);
        Assert.StartsWith("Save the changes", said[0]);
        // Yes to the question leads to the save dialog, whose caption is recorded because it has
        // no msgbox_text field. Cancelling there must abort the exit.
        said = Ui.Modal(() => Ui.Menu(gui, "File", "Exit"), f => DialogResult.Yes, f => DialogResult.Cancel);
        Assert.Equal("Save As", said[1]);
        Assert.True(gui.Visible);
        Assert.Single(gui.MdiChildren);
    }

    [Fact]
    public void CompileWritesTheCountsOfTheTrack()
    {
        TrackTests.DrawTrack(gui);
        Directory.CreateDirectory(In("sub"));
        // The unsaved track first asks for a track file (sfd), then for the compiled file (cfd),
        // then shows a message. Three answers are given, in that order.
        string[] said = Ui.Modal(() => Ui.Menu(gui, "Compile", "Compile Track"),
            Ui.File(Dialog("sfd"), In("sub/c.txt")), Ui.File(Dialog("cfd"), In("c.trk")), f => DialogResult.OK);
        // The expected counts follow DrawTrack: two rooms, one feature, the single shared wall as
        // one connection, one element, and the ten start positions every new track has.
        Assert.Equal("rooms=2 features=1 connections=1 elements=1 positions=10", File.ReadAllText(In("c.trk")).Trim());
        Assert.Contains("rooms=2", said[2]);
        Directory.Delete(In("sub"), true);
        // Deleting sub makes saving to sub/c.txt fail. A single said entry shows compiling stops
        // at the error box and never opens the compile dialog that the second answer was ready
        // for.
        said = Ui.Modal(() => Ui.Menu(gui, "Compile", "Compile Track"), f => DialogResult.OK, Ui.File(Dialog("cfd"), In("d.trk")));
        Assert.Contains("could not be written", Assert.Single(said));
    }

    [Fact]
    public void CompilingATrackWithNoRoomShowsTheComplaint()
    {
        Ui.Menu(gui, "File", "New");
        string[] said = Ui.Modal(() => Ui.Menu(gui, "Compile", "Compile Track"),
            Ui.File(Dialog("sfd"), In("e.txt")), Ui.File(Dialog("cfd"), In("e.trk")), f => DialogResult.OK);
        // said[2] is the third window, the message after both file dialogs. No compiled file may
        // appear.
        Assert.Contains("no room", said[2]);
        Assert.False(File.Exists(In("e.trk")));
    }

    [Fact]
    public void LaunchStartsTheGame()
    {
        Ui.Menu(gui, "File", "Launch");
        // Logged polls the log for up to 10 s, because the line may be written after Menu returns.
        Assert.Contains("HoverRace started", Ui.Logged("HoverRace started"));
    }

    [Fact]
    public void UndoAndRedoTakeBackAndMakeAgainTheLastChange()
    {
        Ui.Menu(gui, "File", "New");
        guiDoc doc = Ui.Doc(gui);
        // Undo on a fresh track must leave it unmodified.
        Ui.Menu(gui, "Edit", "Undo");
        Assert.False(doc.isModified());
        Ui.Menu(gui, "Tools", "Make Room");
        Ui.Polygon(doc, 0, 0, 20, 0, 20, 20, 0, 20);
        Ui.Polygon(doc, 20, 0, 40, 0, 40, 20, 20, 20);
        // Undoing after two rooms removes only the second. Redo brings it back with all four
        // corners.
        Ui.Menu(gui, "Edit", "Undo");
        Assert.Equal(1u, Module.hr_manager_get_room_count(doc.getManager()));
        Ui.Menu(gui, "Edit", "Redo");
        Assert.Equal(2u, Module.hr_manager_get_room_count(doc.getManager()));
        Assert.Equal(4, Module.hr_room_get_node_count(Module.hr_manager_get_room(doc.getManager(), 1)));
        // With nothing left to redo, a second Redo changes nothing.
        Ui.Menu(gui, "Edit", "Redo");
        Assert.Equal(2u, Module.hr_manager_get_room_count(doc.getManager()));
    }

    [Fact]
    public void CopyPasteAndCutPasteOfAnElement()
    {
        guiDoc doc = TrackTests.DrawTrack(gui);
        // Gives the element the x 30, angle 45 and sprite set 7 that the pasted copy and the
        // remaining original are checked against below.
        Module.hr_element_init(Module.hr_manager_get_element(doc.getManager(), 0), 30, 10, 0, 45, 1, 2, 7);
        Ui.Menu(gui, "Tools", "Select");
        Ui.Click(doc, 30, 10);
        Ui.Menu(gui, "Edit", "Copy");
        Ui.Menu(gui, "Edit", "Paste");
        manager* m = doc.getManager();
        Assert.Equal(2u, Module.hr_manager_get_element_count(m));
        element* pasted = Module.hr_manager_get_element(m, 1);
        // The paste lands right of the original, so the two do not overlap. Only the copy ends up
        // selected.
        Assert.True(Module.hr_point_get_x((point*)pasted) > 30);
        Assert.Equal(7, Module.hr_element_get_sprite_set(pasted));
        Assert.Equal(45f, Module.hr_point_get_angle((point*)pasted));
        Assert.True(Module.hcu_selectable_select((selectable*)pasted));
        Assert.False(Module.hcu_selectable_select((selectable*)Module.hr_manager_get_element(m, 0)));

        // Cut removes the selected copy, leaving the original at index 0. The later Paste shows
        // the cut item stays on the clipboard.
        Ui.Menu(gui, "Edit", "Cut");
        Assert.Equal(1u, Module.hr_manager_get_element_count(m));
        Assert.Equal(30f, Module.hr_point_get_x((point*)Module.hr_manager_get_element(m, 0)));
        Ui.Menu(gui, "Edit", "Paste");
        Assert.Equal(2u, Module.hr_manager_get_element_count(m));
    }

    [Fact]
    public void ZoomInOutAndZoomPercentage()
    {
        Ui.Menu(gui, "View", "Zoom In");
        Ui.Menu(gui, "View", "Zoom Out");
        // With no track window, the zoom items must still work, and the prompter must close on OK.
        Assert.True(Zoom("150").IsDisposed);
        Ui.Menu(gui, "File", "New");
        guiDoc doc = Ui.Doc(gui);
        float zoom = (float)Ui.Get(doc, "curXZoom");
        Ui.Menu(gui, "View", "Zoom In");
        // Zoom In doubles curXZoom and Zoom Out halves it back; the 4 compares to four decimal
        // places.
        Assert.Equal(zoom * 2, (float)Ui.Get(doc, "curXZoom"), 4);
        Ui.Menu(gui, "View", "Zoom Out");
        Assert.Equal(zoom, (float)Ui.Get(doc, "curXZoom"), 4);
        Assert.True(Zoom("150").IsDisposed);
        // The prompter takes a percentage: "150" gives 1.5.
        Assert.Equal(1.5f, (float)Ui.Get(doc, "curXZoom"), 4);
        Assert.True(Zoom("big").IsDisposed);
        // Text that is no number still closes the prompter but leaves the zoom at 1.5.
        Assert.Equal(1.5f, (float)Ui.Get(doc, "curXZoom"), 4);
    }

    /// <summary>Types text in View > Zoom... and presses OK.</summary>
    prompter Zoom(string text)
    {
        Ui.Menu(gui, "View", "Zoom...");
        // The call is not wrapped in Modal, so the prompter must be shown modeless. Menu has
        // returned and the prompter is the last entry in OpenForms.
        prompter p = (prompter)Application.OpenForms[Application.OpenForms.Count - 1];
        p.Controls[(int)enumZoomPrompter.ZOOMPROMPTER_TEXT].Text = text;
        p.ok.PerformClick();
        return p;
    }

    [Fact]
    public void ColorSchemeSetsTheBackgroundThatTracksClearWith()
    {
        Ui.Menu(gui, "File", "New");
        ColorDialog colors = (ColorDialog)Ui.Get(gui, "colors");
        // The answer sets the colour on the same ColorDialog the handler then reads after it
        // closes with OK.
        Ui.Modal(() => Ui.Menu(gui, "View", "Color scheme"), f => { colors.Color = Color.Navy; return DialogResult.OK; });
        Assert.Equal(Color.Navy.ToArgb(), guiDoc.background.ToArgb());
    }

    [Fact]
    public void HelpOpensTheHelpPageAndTheWebAddressesAndAboutNamesTheProgram()
    {
        Ui.Menu(gui, "Help", "Index");
        Ui.Menu(gui, "Help", "HoverRace.com");
        Ui.Menu(gui, "Help", "HoverCAD Unlimited Website");
        Ui.Menu(gui, "Help", "Report a bug");
        // Waiting for "bugs" waits for the last of the four items to be logged.
        string log = Ui.Logged("bugs");
        Assert.Contains("help.html", log);
        Assert.Contains("xdg-open http://www.hoverrace.com/", log);
        // The trailing \n makes the plain site address match as a line of its own, not only as the
        // start of the bugs address.
        Assert.Contains("xdg-open http://www.hovercad.com/\n", log);
        Assert.Contains("xdg-open http://www.hovercad.com/bugs/", log);
        string[] said = Ui.Modal(() => Ui.Menu(gui, "Help", "About"), f => DialogResult.OK);
        Assert.StartsWith("Program 1.0.0", said[0]);
    }
}
