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
		if (sfd.ShowDialog() == DialogResult.OK)	//If they say save...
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
		// the call below then throws.
		doc = this.ActiveMdiChild as guiDoc;	//Sets it to the current child
		// Zoom divides by its multiplier, so 0.5 doubles the zoom here.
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
		// Every tool handler below works on the active child in the same way and needs a track
		// window to be active.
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

		// This handler expects to be wired only to buttons that sit directly on a prompter.
		button = sender as Button;	//Sets the button to the one which called this event

		p = button.Parent as prompter;	//Sets the prompter, note each button has the prompter as it's parent

		if (p.getId() == (int)enumPrompters.PROMPTER_ZOOM)		//If this prompter was for zooming
		{
			// The text box is found by its position among the prompter's controls, so the order in
			// which they are added must match the enum.
			text = p.Controls[(int)enumZoomPrompter.ZOOMPROMPTER_TEXT] as TextBox;		//Gets the number in the text box
			doc = this.ActiveMdiChild as guiDoc;	//Sets the child to the ActiveMdiChild
			// Text that is not a number makes the parse throw before the prompter is disposed.
			doc.zoomPercentage(double.Parse(text.Text));	//Sets the zoom to the readin number
		}
		// The prompter is disposed whatever its purpose, so every prompter using this handler
		// closes on OK.
		p.Dispose();	//Destroys the prompter
	}
}
