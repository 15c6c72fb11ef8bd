/*
 * Checks the drawing by reading pixels of a document's bitmap b, and checks the model by calling
 * Module functions on managers built without the menus. A track point maps to a bitmap pixel
 * through the view's xOffset, yOffset and zoom plus a 50-pixel margin. This is Ui.Pixel's formula
 * without the curX/curY terms it adds for window points. Tests that open a window dispose it at
 * their end.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

// The drawing slips, and the model rules the jobs rest on: connections, reading a track text,
// rooms and their walls as the vectors grow and shrink, and the strings.
public unsafe class ModelTests
{
    /// <summary>
    /// Reads the document's bitmap field b; x and y are pixels, not track coordinates.
    /// </summary>
    static Color At(guiDoc doc, int x, int y) => ((Bitmap)Ui.Get(doc, "b")).GetPixel(x, y);

    [Fact]
    public void ASelectedFeatureNodeIsDrawnAtItsOwnPosition()
    {
        hcuGui gui = Ui.NewGui();
        guiDoc doc = TrackTests.DrawTrack(gui);
        Ui.Menu(gui, "Tools", "Select");
        // The click at (10,10) picks the feature corner there, its third node. The pixel there
        // must be Aqua, while its unselected neighbour corner (10,5) stays Green.
        Ui.Click(doc, 10, 10);
        float zoom = (float)Ui.Get(doc, "curXZoom");
        int ox = (int)Ui.Get(doc, "xOffset"), oy = (int)Ui.Get(doc, "yOffset");
        Assert.Equal(Color.Aqua.ToArgb(), At(doc, (int)((10 - ox) * zoom) + 50, (int)((10 - oy) * zoom) + 50).ToArgb());
        Assert.Equal(Color.Green.ToArgb(), At(doc, (int)((10 - ox) * zoom) + 50, (int)((5 - oy) * zoom) + 50).ToArgb());
        gui.Dispose();
    }

    [Fact]
    public void AfterZoomInASquareRoomOfAWideTrackIsDrawnSquare()
    {
        hcuGui gui = Ui.NewGui();
        Ui.Menu(gui, "File", "New");
        guiDoc doc = Ui.Doc(gui);
        Ui.Menu(gui, "Tools", "Make Room");
        Ui.Polygon(doc, 0, 0, 20, 0, 20, 20, 0, 20);
        Ui.Polygon(doc, 20, 0, 40, 0, 40, 20, 20, 20);
        Ui.Menu(gui, "View", "Zoom In");
        float zoom = (float)Ui.Get(doc, "curXZoom");
        // The track is 40 wide and 20 tall, yet both axes must share one zoom after Zoom In, so
        // squares stay square.
        Assert.Equal(zoom, (float)Ui.Get(doc, "curYZoom"));
        // The corner (20,20) that both rooms share is expected in Green.
        Assert.Equal(Color.Green.ToArgb(), At(doc, (int)(20 * zoom) + 50, (int)(20 * zoom) + 50).ToArgb());
        gui.Dispose();
    }

    /// <summary>
    /// Each array holds one room's corners as x,y pairs, and rooms are added in array order, so the
    /// first array is room 0. An odd-length array would throw at xy[i + 1].
    /// </summary>
    static manager* Rooms(params float[][] rooms)
    {
        manager* m = Module.hr_create_manager();
        foreach (float[] xy in rooms)
        {
            room* r = Module.hr_manager_add_room(m);
            for (int i = 0; i < xy.Length; i += 2) Module.hr_room_add_node(r, xy[i], xy[i + 1]);
        }
        return m;
    }

    [Fact]
    public void OnlyAWallSharedInReverseConnectsTwoRooms()
    {
        // Room 0's wall 1 runs (20,0) to (20,20), and room 1's wall 0 runs (20,20) to (20,0), the
        // same wall reversed, giving "0, 1, 1, 0". Room 2 only touches room 1 at (40,0), so it
        // gets no connection.
        manager* m = Rooms(new float[] { 0, 0, 20, 0, 20, 20, 0, 20 }, new float[] { 20, 20, 20, 0, 40, 0, 40, 20 }, new float[] { 40, 0, 60, 0, 60, 20 });
        Module.hr_organize_manager(m);
        string text = Module.hr_write_manager(m).Replace("\r", "");
        Assert.Contains("[Connection_List]\n0, 1, 1, 0\n[Initial_Position]", text);
        // After unlinking, the connection section is written empty.
        Module.hr_unlink_manager(m);
        Assert.Contains("[Connection_List]\n[Initial_Position]", Module.hr_write_manager(m).Replace("\r", ""));
    }

    [Fact]
    public void ReadingRejectsWhatIsNoTrackTextAndKeepsEveryField()
    {
        // Text without the header, and a room Id that is not a number, must both give null.
        Assert.True(Module.hr_read_manager(new[] { "hello" }) == null);
        Assert.True(Module.hr_read_manager(new[] { "[Header]", "[Room]", "Id=x" }) == null);
        string[] lines = {
            "[Header]", "Description=A long description of the track", "Background=sky",
            "[Room]", "Id=4", "Floor=1.5, 2, 3", "Ceiling=9, 5, 6", "Wall=1, 2, 7, 8", "Wall=3, 2, 0, 0", "Wall=3, 4, 0, 0",
            "[Feature]", "Id=5", "Parent=4", "Floor=0, 0, 0", "Ceiling=1, 0, 0", "Wall=2, 2.5, 0, 0",
            "[Connection_List]", "4, 0, 6, 2",
            "[Initial_Position]", "Section=4", "Position=2, 3, 0", "Orientation = 90", "Team = 7",
            "[Free_Element]", "Section=4", "Position=2.5, 3, 1", "Orientation = 45", "Element_Type=11, 12" };
        // Each expectation below comes from these lines. Floor 1.5 and ceiling texture 6 are the
        // first floor and last ceiling values; node texture 8 is the first wall's fourth value.
        // Team = 7 puts the start position at index 7, and sprite set 12 is Element_Type's second
        // value.
        manager* m = Module.hr_read_manager(lines);
        Assert.Equal("A long description of the track", new string(Module.hr_manager_get_description(m)));
        room* r = Module.hr_manager_get_room(m, 0);
        Assert.Equal(4u, Module.hr_room_get_id(r));
        Assert.Equal(1.5f, Module.hr_room_get_floor(r));
        Assert.Equal(6, Module.hr_room_get_ceiling_texture(r));
        Assert.Equal(8, Module.hr_room_get_node_texture(Module.hr_room_get_node(r, 0)));
        Assert.Equal(4, Module.hr_feature_get_parent(Module.hr_manager_get_item(m, 0)));
        Assert.Equal(90f, Module.hr_point_get_angle((point*)Module.hr_manager_get_initpos(m, 7)));
        Assert.Equal(12, Module.hr_element_get_sprite_set(Module.hr_manager_get_element(m, 0)));
        string written = Module.hr_write_manager(m).Replace("\r", "");
        Assert.StartsWith(string.Join("\n", lines, 0, 18) + "\n[Initial_Position]", written);
        Assert.Contains(string.Join("\n", lines, 18, 5) + "\n", written);
        Assert.EndsWith(string.Join("\n", lines, 23, 5) + "\n", written);
    }

    [Fact]
    public void RoomsKeepTheirWallsAsTheVectorsGrowAndShrink()
    {
        // Six rooms of 20 nodes each, with node n of room i at (i, n), so every node's coordinates
        // show where it came from.
        manager* m = Module.hr_create_manager();
        for (int i = 0; i < 6; i++)
        {
            room* r = Module.hr_manager_add_room(m);
            for (int n = 0; n < 20; n++) Module.hr_room_add_node(r, i, n);
        }
        room* second = Module.hr_manager_get_room(m, 1);
        // Removing node 3 of room 1 shifts later nodes down: the new node 3 is the old node 4,
        // with y 4.
        Module.hr_manager_remove(m, (selectable*)Module.hr_room_get_node(second, 3));
        Assert.Equal(19, Module.hr_room_get_node_count(second));
        Assert.Equal(4f, Module.hr_room_get_node_y(Module.hr_room_get_node(second, 3)));
        // Removing room 0 shifts the rest down one index, so second is not used after this. The
        // new room 0 is the old room 1 with its 19 nodes, and room 4 is the old room 5, ending at
        // (5,19).
        Module.hr_manager_remove(m, (selectable*)Module.hr_manager_get_room(m, 0));
        Assert.Equal(5u, Module.hr_manager_get_room_count(m));
        Assert.Equal(19, Module.hr_room_get_node_count(Module.hr_manager_get_room(m, 0)));
        Assert.Equal(5f, Module.hr_room_get_node_x(Module.hr_room_get_node(Module.hr_manager_get_room(m, 4), 19)));
        Assert.Equal(19f, Module.hr_room_get_node_y(Module.hr_room_get_node(Module.hr_manager_get_room(m, 4), 19)));
        // Ids 0 to 5 went to the six rooms, and removing room 0 must not give its id back.
        Assert.Equal(5u, Module.hr_manager_next_id(m) - 1u);
    }

    [Fact]
    public void FindingARoomAndTheNearestObject()
    {
        // A square with a notch cut into its right side toward (10,10). (5,10) lies inside,
        // (15,10) lies in the notch and (-1,10) lies left of the room.
        manager* m = Rooms(new float[] { 0, 0, 20, 0, 10, 10, 20, 20, 0, 20 });
        Assert.Equal(0, Module.hr_manager_find_room(m, 5, 10));
        Assert.Equal(-1, Module.hr_manager_find_room(m, 15, 10));
        Assert.Equal(-1, Module.hr_manager_find_room(m, -1, 10));
        Module.hr_point_place((point*)Module.hr_manager_get_initpos(m, 3), 9, 10, 0);
        // Searching within 2 of (9.2,10) finds the start position 0.2 away. With true, the search
        // instead returns node 2 at (10,10), 0.8 away.
        Assert.True(Module.hcu_manager_find(m, 9.2f, 10, 2, false) == (selectable*)Module.hr_manager_get_initpos(m, 3));
        Assert.True(Module.hcu_manager_find(m, 9.2f, 10, 2, true) == (selectable*)Module.hr_room_get_node(Module.hr_manager_get_room(m, 0), 2));
        Assert.True(Module.hcu_manager_find(m, 30, 30, 2, false) == null);
    }

    [Fact]
    public void StringsGrowOntoTheHeapAndTakeTextFromThemselves()
    {
        // s occupies d's 28 bytes on the stack; every call below works on that memory through &s.
        std.d s;
        Module.qf(&s, false, 0u);
        Module.zl(&s, (sbyte*)System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi("abcdef"));
        Module.zm(&s, Module.zn(&s, 2));
        // The expected text is the six letters followed by the four from index 2 onward, ten
        // characters.
        Assert.Equal("abcdefcdef", new string(Module.zo(&s)));
        for (int i = 0; i < 3; i++) Module.zm(&s, Module.zo(&s));
        // The test expects each pass to double the text, 10 to 20 to 40 to 80. The last ten
        // characters, from index 70, repeat the ten above.
        Assert.Equal(80u, Module.pz(&s));
        Assert.Equal("abcdefcdef", new string(Module.zo(&s), 70, 10));
        Module.qe(&s, Module.zn(&s, 73), 3u);
        // Index 73 is the fourth character of that final "abcdefcdef", so three characters from
        // there are "def".
        Assert.Equal("def", new string(Module.zo(&s)));
    }
}
