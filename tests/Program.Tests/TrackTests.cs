/*
 * Builds tracks through the menus and the mouse with Ui, then checks the model through Module
 * calls and the drawing through pixels of the document's bitmap b. DrawTrack is shared with
 * MenuTests and ModelTests. It opens a new track and uses each drawing tool in turn, so callers
 * can count on two rooms sharing a wall, a feature in the first room, an element in the second and
 * two placed start positions. Each test makes its own main window and disposes it at its end.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

// One test a job, each through the menus and the mouse as a user works; then the rules the jobs
// rest on.
public unsafe class TrackTests
{
    static manager* M(guiDoc doc) => doc.getManager();

    /// <summary>
    /// Same mapping as Ui.Pixel without the scroll position, plus truncation instead of rounding,
    /// because the bitmap is indexed directly.
    /// </summary>
    static Color Drawn(guiDoc doc, float x, float y)
    {
        Bitmap b = (Bitmap)Ui.Get(doc, "b");
        return b.GetPixel((int)((x - (int)Ui.Get(doc, "xOffset")) * (float)Ui.Get(doc, "curXZoom")) + 50,
                          (int)((y - (int)Ui.Get(doc, "yOffset")) * (float)Ui.Get(doc, "curYZoom")) + 50);
    }

    /// <summary>
    /// Two adjoining rooms, a feature in the first, an element in the second and start positions
    /// 1 and 2, drawn with the Tools menu.
    /// </summary>
    internal static guiDoc DrawTrack(hcuGui gui)
    {
        Ui.Menu(gui, "File", "New");
        guiDoc doc = Ui.Doc(gui);
        Ui.Menu(gui, "Tools", "Make Room");
        Ui.Polygon(doc, 0, 0, 20, 0, 20, 20, 0, 20);
        // The corners at 20.3 are expected to land on 20 (node 0 x and node 3 y are checked as
        // 20), so room 1 shares room 0's wall from (20,0) to (20,20).
        Ui.Polygon(doc, 20.3f, 0, 40, 0, 40, 20, 20, 20.3f);
        Ui.Menu(gui, "Tools", "Make Feature");
        Ui.Polygon(doc, 5, 5, 10, 5, 10, 10);
        Ui.Menu(gui, "Tools", "Place Element");
        Ui.Click(doc, 30, 10);
        Ui.Menu(gui, "Tools", "Place Initial");
        // The two clicks fill start positions 0 and 1, at x 25 and 35.
        Ui.Click(doc, 25, 5);
        Ui.Click(doc, 35, 5);
        return doc;
    }

    [Fact]
    public void FileNewOpensAnEmptyTrackWithTenStartPositions()
    {
        hcuGui gui = Ui.NewGui();
        Ui.Menu(gui, "File", "New");
        guiDoc doc = Ui.Doc(gui);
        Assert.Same(gui, doc.MdiParent);
        Assert.Equal(0u, Module.hr_manager_get_room_count(M(doc)) + Module.hr_manager_get_item_count(M(doc)) + Module.hr_manager_get_element_count(M(doc)));
        for (int p = 0; p < 10; p++)
            Assert.Equal(p, Module.hr_initpos_get_player(Module.hr_manager_get_initpos(M(doc), p)));
        Assert.Equal(Color.Black.ToArgb(), Drawn(doc, 0, 0).ToArgb());
        int curY = (int)Ui.Get(doc, "curY");
        VScrollBar v = (VScrollBar)Ui.Get(doc, "v");
        // Two steps of the scroll bar are expected to move curY by 10, five pixels a step, upward.
        v.Value += 2;
        Assert.Equal(curY - 10, (int)Ui.Get(doc, "curY"));
        Ui.Menu(gui, "File", "New");
        Assert.Equal(2, gui.MdiChildren.Length);
        gui.Dispose();
    }

    [Fact]
    public void DrawingToolsAddWhatIsClickedWhereItIsClicked()
    {
        hcuGui gui = Ui.NewGui();
        guiDoc doc = DrawTrack(gui);
        manager* m = M(doc);
        Ui.Menu(gui, "Tools", "Place Element");
        // A click at (60,60) lies outside both rooms, so the element count must stay at 1.
        Ui.Click(doc, 60, 60);
        Assert.Equal(2u, Module.hr_manager_get_room_count(m));
        room* a = Module.hr_manager_get_room(m, 0), b = Module.hr_manager_get_room(m, 1);
        Assert.Equal(4, Module.hr_room_get_node_count(b));
        Assert.Equal(20f, Module.hr_room_get_node_x(Module.hr_room_get_node(b, 0)));
        Assert.Equal(20f, Module.hr_room_get_node_y(Module.hr_room_get_node(b, 3)));
        Assert.Equal(Color.Green.ToArgb(), Drawn(doc, 40, 20).ToArgb());
        Assert.Equal(1u, Module.hr_manager_get_item_count(m));
        Assert.Equal((int)Module.hr_room_get_id(a), Module.hr_feature_get_parent(Module.hr_manager_get_item(m, 0)));
        Assert.Equal(1u, Module.hr_manager_get_element_count(m));
        Assert.Equal((int)Module.hr_room_get_id(b), Module.hr_point_get_room_id((point*)Module.hr_manager_get_element(m, 0)));
        Assert.Equal(Color.Yellow.ToArgb(), Drawn(doc, 30, 10).ToArgb());
        Assert.Equal(35f, Module.hr_point_get_x((point*)Module.hr_manager_get_initpos(m, 1)));
        Assert.Equal(Color.Black.ToArgb(), Drawn(doc, 25, 5).ToArgb());
        Assert.True(doc.isModified());
        Point element = Ui.Pixel(doc, 30, 10);
        Ui.Menu(gui, "Tools", "Make Room");
        Ui.Polygon(doc, -30, -30, -20, -30, -20, -20);
        // Drawing a room left of and above the track must not change where (30,10) appears in the
        // window.
        Assert.Equal(element, Ui.Pixel(doc, 30, 10));
        gui.Dispose();
    }

    [Fact]
    public void SelectingNodeEditorAndMoveSelection()
    {
        hcuGui gui = Ui.NewGui();
        // Clicking every item of the fifth top menu while no track window is open must not throw.
        foreach (MenuItem tool in gui.Menu.MenuItems[4].MenuItems)	//No track window yet
            tool.PerformClick();
        guiDoc doc = DrawTrack(gui);
        manager* m = M(doc);
        // Room 0's corners (20,0) and (20,20), the ends of the shared wall.
        wall* n1 = Module.hr_room_get_node(Module.hr_manager_get_room(m, 0), 1), n2 = Module.hr_room_get_node(Module.hr_manager_get_room(m, 0), 2);
        Ui.Menu(gui, "Tools", "Select");
        Ui.Click(doc, 20, 0);
        Ui.Click(doc, 20, 20);
        // A second click replaces the first selection instead of adding to it.
        Assert.False(Module.hcu_selectable_select((selectable*)n1));
        Assert.True(Module.hcu_selectable_select((selectable*)n2));
        Ui.Menu(gui, "Edit", "Select All");
        Assert.True(Module.hcu_selectable_select((selectable*)Module.hr_manager_get_initpos(m, 9)));
        // The feature is passed as room* to reach its nodes, and its corner (10,10) must be
        // selected too.
        Assert.True(Module.hcu_selectable_select((selectable*)Module.hr_room_get_node((room*)Module.hr_manager_get_item(m, 0), 2)));
        Ui.Menu(gui, "Tools", "Node Editor");
        // Room 1's node 1 sits at (40,0), so this drag moves it to (45,-5).
        Ui.Drag(doc, 40, 0, 45, -5);
        wall* moved = Module.hr_room_get_node(Module.hr_manager_get_room(m, 1), 1);
        Assert.Equal(45f, Module.hr_room_get_node_x(moved), 3);
        Assert.Equal(-5f, Module.hr_room_get_node_y(moved), 3);

        Ui.Menu(gui, "Tools", "Place Element");
        Ui.Click(doc, 35, 15);
        Ui.Menu(gui, "Tools", "Select");
        Ui.Click(doc, 30, 10);
        Module.hcu_selectable_select((selectable*)Module.hr_manager_get_element(m, 1), true);
        Ui.Menu(gui, "Tools", "Move Selection");
        Ui.Drag(doc, 10, 10, 13, 14);
        // Only the two elements are selected, so a drag of (3,4) moves element 0 from x 30 to 33
        // and element 1 from y 15 to 19. Node n2 and start position 0 keep their places.
        Assert.Equal(33f, Module.hr_point_get_x((point*)Module.hr_manager_get_element(m, 0)), 3);
        Assert.Equal(19f, Module.hr_point_get_y((point*)Module.hr_manager_get_element(m, 1)), 3);
        Assert.Equal(20f, Module.hr_room_get_node_x(n2));
        Assert.Equal(25f, Module.hr_point_get_x((point*)Module.hr_manager_get_initpos(m, 0)));
        gui.Dispose();
    }
}
