using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

partial class hcuGui : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel toolbox;
		private System.Windows.Forms.StatusBar statusbar;
		private System.Windows.Forms.ToolBar toolbar;
		private System.Windows.Forms.OpenFileDialog ofd;
		private System.Windows.Forms.SaveFileDialog sfd;
		private System.Windows.Forms.SaveFileDialog cfd;
	private unsafe manager * m;
	private unsafe HBITMAP__ * bmpPointer;
	private unsafe HBITMAP__ * bmpHammer;
	private unsafe HBITMAP__ * bmpHand;

	//Private helper functions

	/* The menubar creator function
	 */
	private MainMenu makeMainMenu()
	{
		MainMenu menubar = null;			//Create the menu bar
		MenuItem[] FileItems = null;		//Create the submenus
		MenuItem[] EditItems = null;
		MenuItem[] HelpItems = null;
		MenuItem[] ViewItems = null;
		MenuItem[] ToolsItems = null;
		MenuItem[] CompileItems = null;

		menubar = new MainMenu();

		// Each array is sized and indexed by the menu enum, so the enum order decides the order
		// the items appear in.
		FileItems = new MenuItem[(int)enumMenu.MENU_FILE_SIZE];	//Fill the file menu
		FileItems[(int)enumMenu.MENU_FILE_NEW] = new MenuItem("&New\tCtrl-N", new EventHandler(click_menuFileNew));
		FileItems[(int)enumMenu.MENU_FILE_OPEN] = new MenuItem("&Open\tCtrl-O", new EventHandler(click_menuFileOpen));
		FileItems[(int)enumMenu.MENU_FILE_SAVE] = new MenuItem("&Save\tCtrl-S", new EventHandler(click_menuFileSave));
		FileItems[(int)enumMenu.MENU_FILE_SAVEAS] = new MenuItem("&Save As...\tCtrl-A", new EventHandler(click_menuFileSaveAs));
		// A caption of a single dash makes a separator line rather than a clickable item.
		FileItems[(int)enumMenu.MENU_FILE_SEPARATEATOP] = new MenuItem("-");
		FileItems[(int)enumMenu.MENU_FILE_LAUNCHHR] = new MenuItem("Launch &HoverRace\tF6", new EventHandler(click_menuFileLaunchHoverRace));
		FileItems[(int)enumMenu.MENU_FILE_SEPARATEBOTTOM] = new MenuItem("-");
		FileItems[(int)enumMenu.MENU_FILE_EXIT] = new MenuItem("E&xit\tAlt-F4", new EventHandler(click_menuFileExit));
		menubar.MenuItems.Add("&File", FileItems);

		EditItems = new MenuItem[(int)enumMenu.MENU_EDIT_SIZE];	//Fill the edit menu
		EditItems[(int)enumMenu.MENU_EDIT_UNDO] = new MenuItem("&Undo\tCtrl-Z", new EventHandler(click_menuEditUndo));
		EditItems[(int)enumMenu.MENU_EDIT_REDO] = new MenuItem("&Redo\tCtrl-Y", new EventHandler(click_menuEditRedo));
		EditItems[(int)enumMenu.MENU_EDIT_SEPARATEONE] = new MenuItem("-");
		EditItems[(int)enumMenu.MENU_EDIT_CUT] = new MenuItem("Cu&t\tCtrl-X", new EventHandler(click_menuEditCut));
		EditItems[(int)enumMenu.MENU_EDIT_COPY] = new MenuItem("&Copy\tCtrl-C", new EventHandler(click_menuEditCopy));
		EditItems[(int)enumMenu.MENU_EDIT_PASTE] = new MenuItem("&Paste\tCtrl-V", new EventHandler(click_menuEditPaste));
		EditItems[(int)enumMenu.MENU_EDIT_SEPARATETWO] = new MenuItem("-");
		EditItems[(int)enumMenu.MENU_EDIT_SELECTALL] = new MenuItem("Select &All\tCtrl-A", new EventHandler(click_menuEditSelectAll));
		menubar.MenuItems.Add("&Edit", EditItems);

		ViewItems = new MenuItem[(int)enumMenu.MENU_VIEW_SIZE];	//Fill the view menu
		ViewItems[(int)enumMenu.MENU_VIEW_ZOOMIN] = new MenuItem("Zoom &In\t+", new EventHandler(click_menuViewZoomIn));
		ViewItems[(int)enumMenu.MENU_VIEW_ZOOMOUT] = new MenuItem("Zoom &Out\t-", new EventHandler(click_menuViewZoomOut));
		ViewItems[(int)enumMenu.MENU_VIEW_ZOOM] = new MenuItem("Zoom...\tZ", new EventHandler(click_menuViewZoom));
		ViewItems[(int)enumMenu.MENU_VIEW_SEPARATEONE] = new MenuItem("-");
		ViewItems[(int)enumMenu.MENU_VIEW_COLORSCHEME] = new MenuItem("Color scheme...\t", new EventHandler(click_menuViewColors));
		menubar.MenuItems.Add("&View", ViewItems);

		CompileItems = new MenuItem[(int)enumMenu.MENU_COMPILE_SIZE];	//Fill the compile menu
		CompileItems[(int)enumMenu.MENU_COMPILE_COMPILE] = new MenuItem("&Compile Track\tF7", new EventHandler(click_menuCompileCompile));
		menubar.MenuItems.Add("&Compile", CompileItems);

		ToolsItems = new MenuItem[(int)enumMenu.MENU_TOOLS_SIZE];	//Fill the tools menu
		ToolsItems[(int)enumMenu.MENU_TOOLS_SELECT] = new MenuItem("&Select\tCtrl-1", new EventHandler(click_menuToolsSelect));
		ToolsItems[(int)enumMenu.MENU_TOOLS_EDITNODE] = new MenuItem("Node &Editor\tCtrl-2", new EventHandler(click_menuToolsEditNode));
		ToolsItems[(int)enumMenu.MENU_TOOLS_MOVESELECTION] = new MenuItem("&Move Selection\tCtrl-3", new EventHandler(click_menuToolsMoveSelection));
		ToolsItems[(int)enumMenu.MENU_TOOLS_MAKEROOM] = new MenuItem("Make &Room\tCtrl-4", new EventHandler(click_menuToolsMakeRoom));
		ToolsItems[(int)enumMenu.MENU_TOOLS_MAKEFEATURE] = new MenuItem("Make &Feature\tCtrl-5", new EventHandler(click_menuToolsMakeFeature));
		ToolsItems[(int)enumMenu.MENU_TOOLS_ADDOBJECT] = new MenuItem("Place &Element\tCtrl-6", new EventHandler(click_menuToolsPlaceElement));
		ToolsItems[(int)enumMenu.MENU_TOOLS_ADDINITIAL] = new MenuItem("Place &Initial Position\tCtrl-7", new EventHandler(click_menuToolsPlaceInitpos));
		menubar.MenuItems.Add("&Tools", ToolsItems);

		HelpItems = new MenuItem[(int)enumMenu.MENU_HELP_SIZE];	//Fill the help menu
		HelpItems[(int)enumMenu.MENU_HELP_INDEX] = new MenuItem("&Index\tF1", new EventHandler(click_menuHelpIndex));
		HelpItems[(int)enumMenu.MENU_HELP_SEPARATEONE] = new MenuItem("-");
		HelpItems[(int)enumMenu.MENU_HELP_ABOUT] = new MenuItem("&About HoverCAD Unlimited...", new EventHandler(click_menuHelpAbout));
		HelpItems[(int)enumMenu.MENU_HELP_HOVERRACE] = new MenuItem("&HoverRace.com", new EventHandler(click_menuHelpHoverrace));
		HelpItems[(int)enumMenu.MENU_HELP_HOVERCAD] = new MenuItem("HoverCAD Unlimited &Website", new EventHandler(click_menuHelpWebsite));
		HelpItems[(int)enumMenu.MENU_HELP_SEPARATETWO] = new MenuItem("-");
		HelpItems[(int)enumMenu.MENU_HELP_BUG] = new MenuItem("Report a bug...", new EventHandler(click_menuHelpReportBug));
		menubar.MenuItems.Add("&Help", HelpItems);
		
		return menubar;
	}

	/* Creates a new "Document"
	 */
	private void makeNewDoc()
	{
		guiDoc doc = null;		//Document to be created
		doc = new guiDoc(this);
		doc.Show();				//Shows the new doc
	}

	/* Event Handler to create a new document
	 * @parm   sender   Auto populated, represents the item that called this event
	 * @parm        e   Auto populated
	 */
	private void click_menuFileNew(Object sender, EventArgs e)
	{
		makeNewDoc();
	}

	/* A workhorse to make the save as dialog work
	 */
	private void click_menuFileSaveAs(Object sender, EventArgs e)
	{
		if (activeDoc() != null && sfd.ShowDialog() == DialogResult.OK)	//If there is a track and they say save...
		{
			saveFile();		//Do the save
		}
	}

	/* Event Handler to exit the program
	 * @parm   sender   Auto populated, represents the item that called this event
	 * @parm        e   Auto populated
	 */
	private void click_menuFileExit(Object sender, EventArgs e)
	{
		// The program only exits when askToSave reports that the user has settled every unsaved
		// track.
		if (askToSave())		//Need to prompt the user as to save unsaved manager(s)
			Application.Exit();	//Once the user has decided what to do, then go ahead and exit
	}

	/* Event Handler to zoom the ActiveMdiChild in
	 * @parm   sender   Auto populated, represents the item that called this event
	 * @parm        e   Auto populated
	 */
	private void click_menuViewZoomIn(Object sender, EventArgs e)
	{
		guiDoc doc = null;	//Inits the child

		// The cast gives null if no track window is active or the active child is not a track, and
		// there is then nothing to zoom.
		doc = this.ActiveMdiChild as guiDoc;	//Sets it to the current child
		// Zoom divides by its multiplier, so 0.5 doubles the zoom here.
		if (doc != null)
			doc.zoom(0.5f);	//Zooms in with a multiplier of .5
	}

	/* Event Handler to zoom the ActiveMdiChild out
	 * @parm   sender   Auto populated, represents the item that called this event
	 * @parm        e   Auto populated
	 */
	private void click_menuViewZoomOut(Object sender, EventArgs e)
	{
		guiDoc doc = null;		//Inits the child

		doc = this.ActiveMdiChild as guiDoc;		//Sets it to the current child
		// Dividing by 2 halves the zoom.
		if (doc != null)
			doc.zoom(2);	//Zooms out with a multiplier of 2
	}

	/* Sets the child to have a new tool
	 * @parm   sender   Auto populated, represents the item that called this event
	 * @parm        e   Auto populated
	 */
	private void click_menuToolsSelect(Object sender, EventArgs e)
	{
		guiDoc doc = null;		//Inits the child

		doc = this.ActiveMdiChild as guiDoc;		//Sets it to the current child
		// Every tool handler below works on the active child in the same way, and does nothing
		// when no track window is active.
		if (doc != null)
			doc.setTool((int)enumTools.TOOL_SELECT);
	}

	/* Sets the child to have a new tool
	 * @parm   sender   Auto populated, represents the item that called this event
	 * @parm        e   Auto populated
	 */
	private void click_menuToolsEditNode(Object sender, EventArgs e)
	{
		guiDoc doc = null;		//Inits the child

		doc = this.ActiveMdiChild as guiDoc;		//Sets it to the current child
		if (doc != null)
			doc.setTool((int)enumTools.TOOL_EDITNODE);
	}

	/* Sets the child to have a new tool
	 * @parm   sender   Auto populated, represents the item that called this event
	 * @parm        e   Auto populated
	 */
	private void click_menuToolsMoveSelection(Object sender, EventArgs e)
	{
		guiDoc doc = null;		//Inits the child

		doc = this.ActiveMdiChild as guiDoc;		//Sets it to the current child
		if (doc != null)
			doc.setTool((int)enumTools.TOOL_MOVESELECTION);
	}

	/* Sets the child to have a new tool
	 * @parm   sender   Auto populated, represents the item that called this event
	 * @parm        e   Auto populated
	 */
	private void click_menuToolsMakeRoom(Object sender, EventArgs e)
	{
		guiDoc doc = null;		//Inits the child

		doc = this.ActiveMdiChild as guiDoc;		//Sets it to the current child
		if (doc != null)
			doc.setTool((int)enumTools.TOOL_MAKEROOM);
	}

	/* Sets the child to have a new tool
	 * @parm   sender   Auto populated, represents the item that called this event
	 * @parm        e   Auto populated
	 */
	private void click_menuToolsMakeFeature(Object sender, EventArgs e)
	{
		guiDoc doc = null;		//Inits the child

		doc = this.ActiveMdiChild as guiDoc;		//Sets it to the current child
		if (doc != null)
			doc.setTool((int)enumTools.TOOL_MAKEFEATURE);
	}

	/* Sets the child to have a new tool
	 * @parm   sender   Auto populated, represents the item that called this event
	 * @parm        e   Auto populated
	 */
	private void click_menuToolsPlaceElement(Object sender, EventArgs e)
	{
		guiDoc doc = null;		//Inits the child

		doc = this.ActiveMdiChild as guiDoc;		//Sets it to the current child
		if (doc != null)
			doc.setTool((int)enumTools.TOOL_ADDOBJECT);
	}

	/* Sets the child to have a new tool
	 * @parm   sender   Auto populated, represents the item that called this event
	 * @parm        e   Auto populated
	 */
	private void click_menuToolsPlaceInitpos(Object sender, EventArgs e)
	{
		guiDoc doc = null;		//Inits the child

		doc = this.ActiveMdiChild as guiDoc;		//Sets it to the current child
		if (doc != null)
			doc.setTool((int)enumTools.TOOL_ADDINITIAL);
	}

	/* Handles the user clicking ok on the zoom dialog
	 * @parm   sender   Auto populated, represents the item that called this event
	 * @parm        e   Auto populated
	 */
	private void handlePrompterResults(Object sender, EventArgs e)
	{
		prompter p = null;		//Nulls the prompter
		guiDoc doc = null;		//Nulls the doc
		TextBox text = null;	//Nulls the textbox
		Button button = null;	//Nulls the button
		double percentage;		//The read in number

		// This handler expects to be wired only to buttons that sit directly on a prompter.
		button = sender as Button;	//Sets the button to the one which called this event

		p = button.Parent as prompter;	//Sets the prompter, note each button has the prompter as it's parent

		if (p.getId() == (int)enumPrompters.PROMPTER_ZOOM)		//If this prompter was for zooming
		{
			// The text box is found by its position among the prompter's controls, so the order in
			// which they are added must match the enum.
			text = p.Controls[(int)enumZoomPrompter.ZOOMPROMPTER_TEXT] as TextBox;		//Gets the number in the text box
			doc = this.ActiveMdiChild as guiDoc;	//Sets the child to the ActiveMdiChild
			// Text that is not a number, or no track window, leaves the zoom as it was.
			if (doc != null && double.TryParse(text.Text, out percentage))
				doc.zoomPercentage(percentage);	//Sets the zoom to the readin number
		}
		// The prompter is disposed whatever its purpose, so every prompter using this handler
		// closes on OK.
		p.Dispose();	//Destroys the prompter
	}

	private System.Windows.Forms.ColorDialog colors;	//Picks the track windows' background
	private System.Collections.Generic.List<byte[]> copied;	//Elements that copy or cut remembered

	/* Creates the main window: an MDI container with the menu bar and the file dialogs
	 */
	public hcuGui()
	{
		this.Text = Application.ProductName;
		this.IsMdiContainer = true;
		this.Size = new Size(800, 600);
		this.Menu = makeMainMenu();
		ofd = new OpenFileDialog();		//Opens a track text
		ofd.Filter = "Track text (*.txt)|*.txt|All files (*.*)|*.*";
		sfd = new SaveFileDialog();		//Saves a track text
		sfd.Filter = ofd.Filter;
		cfd = new SaveFileDialog();		//Names a compiled track
		cfd.Filter = "Compiled track (*.trk)|*.trk|All files (*.*)|*.*";
		colors = new ColorDialog();
	}

	/* Gets the active track window, or null when there is none
	 */
	private guiDoc activeDoc()
	{
		return this.ActiveMdiChild as guiDoc;
	}

	/* Saves the active track window to the save dialog's file name
	 */
	private unsafe void saveFile()
	{
		guiDoc doc = activeDoc();
		IntPtr name = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(sfd.FileName);

		try
		{
			doc.save((sbyte *)name);
			doc.setFileName(sfd.FileName);	//The window keeps the name
		}
		catch (System.IO.IOException)	//Not written: the track stays modified
		{
			MessageBox.Show(sfd.FileName + " could not be written.", "Save");
		}
		System.Runtime.InteropServices.Marshal.FreeHGlobal(name);
	}

	/* Event Handler to save the active track to its own file, or as a new one when it has none
	 * @parm   sender   Auto populated, represents the item that called this event
	 * @parm        e   Auto populated
	 */
	private void click_menuFileSave(Object sender, EventArgs e)
	{
		if (activeDoc() == null)	//No track to save
			return;
		if (activeDoc().getFileName() == null)	//No name yet: save as
			click_menuFileSaveAs(sender, e);
		else
		{
			sfd.FileName = activeDoc().getFileName();
			saveFile();
		}
	}

	/* Event Handler to open a track text in a new window
	 * @parm   sender   Auto populated, represents the item that called this event
	 * @parm        e   Auto populated
	 */
	private unsafe void click_menuFileOpen(Object sender, EventArgs e)
	{
		manager * read;
		guiDoc doc;

		if (ofd.ShowDialog() != DialogResult.OK)
			return;
		read = Module.hr_read_manager(System.IO.File.ReadAllLines(ofd.FileName));
		if (read == null)		//Not a track
		{
			MessageBox.Show(ofd.FileName + " is not a track text.", "Open");
			return;
		}
		doc = new guiDoc(this);
		doc.setManager(read);
		doc.setFileName(ofd.FileName);
		doc.Show();
	}

	/* Asks for each modified track whether to save it
	 * @return   False when the user cancels
	 */
	private bool askToSave()
	{
		foreach (Form child in this.MdiChildren)
		{
			guiDoc doc = child as guiDoc;
			if (doc == null || !doc.isModified())
				continue;
			DialogResult answer = MessageBox.Show("Save the changes to " + doc.Text + "?", "Exit", MessageBoxButtons.YesNoCancel);
			if (answer == DialogResult.Cancel)	//Stop the exit
				return false;
			if (answer == DialogResult.Yes)
			{
				doc.Activate();
				click_menuFileSave(this, EventArgs.Empty);
				if (doc.isModified())	//The save was cancelled: stop the exit
					return false;
			}
		}
		return true;
	}

	/* Starts a program by its bare file name
	 * @parm   name   The program
	 * @parm   args   Its arguments
	 */
	private void start(string name, string args)
	{
		System.Diagnostics.Process.Start(name, args);
	}

	/* Event Handler to start the game
	 * @parm   sender   Auto populated, represents the item that called this event
	 * @parm        e   Auto populated
	 */
	private void click_menuFileLaunchHoverRace(Object sender, EventArgs e)
	{
		start(Module.hr_program("HoverRace"), "");
	}

	/* Event Handler to compile the active track: it is saved first, then compiled to the file cfd names
	 * @parm   sender   Auto populated, represents the item that called this event
	 * @parm        e   Auto populated
	 */
	private unsafe void click_menuCompileCompile(Object sender, EventArgs e)
	{
		guiDoc doc = activeDoc();
		IntPtr savename, compilename;

		if (doc == null)	//No track to compile
			return;
		click_menuFileSave(sender, e);
		if (doc.getFileName() == null || doc.isModified() || cfd.ShowDialog() != DialogResult.OK)	//Not saved, or no name for the compiled track
			return;
		savename = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(doc.getFileName());
		compilename = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(cfd.FileName);
		doc.compile((sbyte *)savename, (sbyte *)compilename);
		System.Runtime.InteropServices.Marshal.FreeHGlobal(savename);
		System.Runtime.InteropServices.Marshal.FreeHGlobal(compilename);
	}

	/* Event Handlers for the edit menu, each working on the active track
	 * @parm   sender   Auto populated, represents the item that called this event
	 * @parm        e   Auto populated
	 */
	private void click_menuEditUndo(Object sender, EventArgs e)
	{
		if (activeDoc() != null)	//Only with a track window
			activeDoc().undo();
	}

	private void click_menuEditRedo(Object sender, EventArgs e)
	{
		if (activeDoc() != null)	//Only with a track window
			activeDoc().redo();
	}

	private void click_menuEditCut(Object sender, EventArgs e)
	{
		if (activeDoc() != null)	//Only with a track window
			copied = activeDoc().cut();
	}

	private void click_menuEditCopy(Object sender, EventArgs e)
	{
		if (activeDoc() != null)	//Only with a track window
			copied = activeDoc().copy();
	}

	private void click_menuEditPaste(Object sender, EventArgs e)
	{
		if (activeDoc() != null)	//Only with a track window
			activeDoc().paste(copied);
	}

	private void click_menuEditSelectAll(Object sender, EventArgs e)
	{
		if (activeDoc() != null)	//Only with a track window
			activeDoc().selectAll();
	}

	/* Event Handler to ask for a zoom percentage
	 * @parm   sender   Auto populated, represents the item that called this event
	 * @parm        e   Auto populated
	 */
	private void click_menuViewZoom(Object sender, EventArgs e)
	{
		prompter p = new prompter((int)enumPrompters.PROMPTER_ZOOM);
		p.ok.Click += new EventHandler(handlePrompterResults);	//OK sets the zoom
		p.Show(this);
	}

	/* Event Handler to pick the background colour of the track windows
	 * @parm   sender   Auto populated, represents the item that called this event
	 * @parm        e   Auto populated
	 */
	private void click_menuViewColors(Object sender, EventArgs e)
	{
		if (colors.ShowDialog() != DialogResult.OK)
			return;
		guiDoc.background = colors.Color;
		foreach (Form child in this.MdiChildren)	//Repaint every track
			child.Refresh();
	}

	/* Opens a web page or document with the desktop's opener
	 * @parm   address   The address or file
	 */
	private void openPage(string address)
	{
		if (Environment.OSVersion.Platform == PlatformID.Unix)
			start("xdg-open", "\"" + address + "\"");
		else
			System.Diagnostics.Process.Start(address);
	}

	/* Event Handlers for the help menu
	 * @parm   sender   Auto populated, represents the item that called this event
	 * @parm        e   Auto populated
	 */
	private void click_menuHelpIndex(Object sender, EventArgs e)
	{
		openPage(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "help.html"));
	}

	private void click_menuHelpAbout(Object sender, EventArgs e)
	{
		MessageBox.Show(Application.ProductName + " " + Application.ProductVersion, "About " + Application.ProductName);
	}

	private void click_menuHelpHoverrace(Object sender, EventArgs e)
	{
		openPage("http://www.hoverrace.com/");
	}

	private void click_menuHelpWebsite(Object sender, EventArgs e)
	{
		openPage("http://www.hovercad.com/");
	}

	private void click_menuHelpReportBug(Object sender, EventArgs e)
	{
		openPage("http://www.hovercad.com/bugs/");
	}
}
