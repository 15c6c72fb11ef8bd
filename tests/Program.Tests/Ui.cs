using System;
using System.Reflection;
using System.Windows.Forms;

// Windows Forms under Mono wants one test at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Drives the program as a user does: menus, mouse clicks in track coordinates, and the modal
// dialogs and message boxes that a handler opens.
static class Ui
{
    const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

    public static object Get(object o, string field)
    {
        Type t = o.GetType();
        while (t.GetField(field, Any) == null) t = t.BaseType;
        return t.GetField(field, Any).GetValue(o);
    }

    public static hcuGui NewGui()
    {
        hcuGui gui = new hcuGui();
        gui.Show();
        Application.DoEvents();
        return gui;
    }

    /// <summary>Clicks the menu item whose caption (without & and shortcut) starts with item.</summary>
    public static void Menu(hcuGui gui, string menu, string item)
    {
        foreach (MenuItem top in gui.Menu.MenuItems)
            if (top.Text.Replace("&", "") == menu)
                foreach (MenuItem sub in top.MenuItems)
                    if (sub.Text.Replace("&", "").StartsWith(item)) { sub.PerformClick(); Application.DoEvents(); return; }
        throw new ArgumentException(menu + " > " + item);
    }

    public static guiDoc Doc(hcuGui gui) => (guiDoc)gui.ActiveMdiChild;

    /// <summary>Window point of a track point, by the view's own offsets and zoom.</summary>
    public static System.Drawing.Point Pixel(guiDoc doc, float x, float y)
        => new System.Drawing.Point(
            (int)Math.Round((x - (int)Get(doc, "xOffset")) * (float)Get(doc, "curXZoom") + 50 + (int)Get(doc, "curX")),
            (int)Math.Round((y - (int)Get(doc, "yOffset")) * (float)Get(doc, "curYZoom") + 50 + (int)Get(doc, "curY")));

    static void Mouse(guiDoc doc, string what, MouseButtons button, System.Drawing.Point p)
        => typeof(Control).GetMethod(what, Any).Invoke(doc, new object[] { new MouseEventArgs(button, 1, p.X, p.Y, 0) });

    public static void Click(guiDoc doc, float x, float y, MouseButtons button = MouseButtons.Left)
    {
        System.Drawing.Point p = Pixel(doc, x, y);
        Mouse(doc, "OnMouseDown", button, p);
        Mouse(doc, "OnMouseUp", button, p);
    }

    public static void Drag(guiDoc doc, float x1, float y1, float x2, float y2)
    {
        System.Drawing.Point from = Pixel(doc, x1, y1), to = Pixel(doc, x2, y2);
        Mouse(doc, "OnMouseDown", MouseButtons.Left, from);
        Mouse(doc, "OnMouseMove", MouseButtons.Left, to);
        Mouse(doc, "OnMouseUp", MouseButtons.Left, to);
    }

    /// <summary>Draws a room (or a feature) through its corners with the active tool.</summary>
    public static void Polygon(guiDoc doc, params float[] xy)
    {
        for (int i = 0; i < xy.Length; i += 2) Click(doc, xy[i], xy[i + 1]);
        Click(doc, xy[0], xy[1], MouseButtons.Right);
    }

    /// <summary>
    /// Runs call; each modal window it opens in turn is handed to the next answer, which closes it
    /// with its result. Returns what each window said (a message box's text, else its caption).
    /// </summary>
    public static string[] Modal(Action call, params Func<Form, DialogResult>[] answers)
    {
        System.Collections.Generic.List<string> said = new System.Collections.Generic.List<string>();
        Timer timer = new Timer { Interval = 100 };
        Form last = null;   // answered and maybe still closing; a file dialog shown again keeps its old result
        timer.Tick += (s, e) =>
        {
            bool shown = false;
            foreach (Form f in Application.OpenForms)
            {
                if (!f.Modal || !f.Visible) continue;
                shown = true;
                if (f == last || said.Count == answers.Length) continue;
                FieldInfo text = f.GetType().GetField("msgbox_text", Any);
                said.Add(text != null ? (string)text.GetValue(f) : f.Text);
                f.DialogResult = answers[said.Count - 1](last = f);
                return;
            }
            if (!shown) last = null;
        };
        timer.Start();
        call();
        timer.Dispose();
        return said.ToArray();
    }

    /// <summary>An answer that types a file name in a file dialog and presses its OK button.</summary>
    public static Func<Form, DialogResult> File(FileDialog dialog, string name)
        => f =>
        {
            ((ComboBox)Get(dialog, "fileNameComboBox")).Text = name;
            ((Button)Get(dialog, "openSaveButton")).PerformClick();
            return f.DialogResult;
        };

    /// <summary>The lines that the stand-ins logged, waiting up to 10 s for one that holds text.</summary>
    public static string Logged(string text)
    {
        string log = Environment.GetEnvironmentVariable("STUBS_LOG");
        for (int i = 0; i < 100; i++, System.Threading.Thread.Sleep(100))
            if (System.IO.File.Exists(log) && System.IO.File.ReadAllText(log).Contains(text))
                break;
        return System.IO.File.Exists(log) ? System.IO.File.ReadAllText(log) : "";
    }
}
