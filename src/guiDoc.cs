using System;
using System.Drawing;
using System.Windows.Forms;

partial class guiDoc : Form		//Uses Form as it's base
{
	private unsafe manager * m;	//Stores the information of the hovertrack this image represents
	private VScrollBar v;		//Contains the scroll bars and the bitmap image it shows
	private HScrollBar h;
	private Bitmap b;
	private float curXZoom;		//Stores the zoom from the original size
	private float curYZoom;
	private float curZoom;
	private bool modified;		//Was the track modified from the time it was saved or loaded
	private int tool;			//Currently used tool
	private int curX;			//The current mouse position
	private int curY;
	private int xOffset;		//Offset of mouse from left edge of track, used for  putting mouse at 1-1 ratio when zooming
	private int yOffset;		//Offset of mouse from top edge of track
	private int curVBarPos;		//The current value of the scroll bars
	private int curHBarPos;
	private unsafe selectableVector* sv;	//Used when copying/pasting elements

	public unsafe manager * getManager()
	{
		return m;
	}

	/* Sets the memebr variable of hte doc to the track and aslo sets up the graphics
	 * @param    Pointer to the manager being used
	 */

	public unsafe void setManager(manager * m)
	{
		this.m = m;		//Set the track

		drawBitmap();	//Draw the track

		// Each scroll bar step moves the image by 5 pixels, so a maximum of a fifth of the bitmap
		// size lets the bars span the whole image, with the middle value as the resting point.
		v.Maximum = b.Height / 5;		//Large zoom
		v.Value = v.Maximum/2;			//Center on track
		h.Maximum = b.Width / 5;
		h.Value = h.Maximum/2;
		// The smaller of the two window to bitmap ratios is used so the whole track fits in both
		// directions.
		if ((float)this.Width / (float)b.Width < (float)this.Height / (float)b.Height)	//Zoom to fit
			setZoom((float)this.Width / (float)b.Width);				//Based on the smaller zoom of
		else																			//of the two dimentions
			setZoom((float)this.Height / (float)b.Height);
	}

	/* Compiles a track
	 * @param	savename		Name to save as
	 * @param	compilename		Name to compile as
	 */
	public unsafe void compile(sbyte * savename, sbyte * compilename)
	{
		// The save runs first because it also unlinks and reorganizes the manager before it is
		// handed to the compiler.
		save(savename);
		Module.hr_compile_manager(m, compilename);
	}

	public unsafe void save(sbyte * name)
	{
		modified = true;		//Unsaved until it is written
		Module.hr_save_manager(m,name);
		Module.hr_unlink_manager(m);
		Module.hr_organize_manager(m);
		modified = false;		//Saved as it is
	}

	public bool isModified()
	{ 
		return modified; 
	}
	
	/* Changes the tool currently used
	 * @param    Corrosponds to an enumerator of the tools
	 */
	public unsafe void setTool(int value)
	{
		tool = value;			//Set the current tool
		// Changing the tool drops whatever the previous tool was holding, including an unfinished
		// room or feature.
		Module.hcu_selectable_vector_clear(sv);		//Clear the copy/paste storage
	}

	/* Zooms in and out by a specified mutiplier
	 * @param multiplier    What to divide the current zoom by
	 */
	public void zoom(float multiplier)
	{
		// A multiplier below one raises the zoom, so 0.5 doubles it and 2 halves it.
		setZoom(curXZoom / multiplier);	//Set the zoom to the zoom / multiplier
		this.Refresh();					//Repaint screen
	}

	/* Zooms in and out by a specified percentage
	 * @param percentage    What to set the zoom to
	 */
	public void zoomPercentage(double percentage)
	{
		// A percentage of 150 becomes a zoom of 1.5.
		setZoom((float)(percentage/100));	//Set the zoom to percentage / 100
		this.Refresh();					//Repaint screen
	}

	private void draw()	//Draws the bitmap on the form
	{
		try
		{
			Color color = background;	//Set color and fill and clear the background

			// One Graphics object is made and let go each call; exceptions from drawing are swallowed
			// so a failed paint never stops the form.
			using (Graphics g = CreateGraphics())
			{
				g.Clear(color);
				g.DrawImage(b, curX, curY);	//Draw the image
			}
		}
		catch (Exception) {}
	}

	/* Draws a bitmap of the track onto a graphic
	 */
	private unsafe void drawBitmap()
	{
		// The bitmap is the track's extent scaled by the zoom, plus 100 pixels so a 50 pixel
		// border lies on every side; the draw helpers add 50 to each point. A track 400 units wide
		// at zoom 0.5 gives a bitmap 300 pixels wide.
		if (b != null)
			b.Dispose();	//Let the old image go
		b = new Bitmap((int)(Math.Abs(Module.hr_manager_get_right_edge(m) - Module.hr_manager_get_left_edge(m)) * curXZoom + 100), (int)(Math.Abs(Module.hr_manager_get_top_edge(m) - Module.hr_manager_get_bottom_edge(m)) * curYZoom + 100));	//Create a bitmap with width being the width of the track * the zoom, and height being height * zoom

		// Track coordinates have the left and bottom edges subtracted, so the track's corner maps
		// to bitmap pixel (50,50) once the border is added.
		int oldXOffset = xOffset, oldYOffset = yOffset;
		xOffset = (int)Module.hr_manager_get_left_edge(m);		//Now set the offsets
		yOffset = (int)Module.hr_manager_get_bottom_edge(m);

		// A negative result is expected when the bitmap is larger than the window, which puts its
		// left or top edge off screen. Only a new zoom centers it; otherwise the track stays where
		// it was on screen, so what is drawn shows where it was clicked.
		if (curZoom != curXZoom)
		{
			curX = (this.Width - b.Width)/2;	//Center the bitmap in the window
			curY = (this.Height - b.Height)/2;
			curZoom = curXZoom;
		}
		else
		{
			curX += (int)((xOffset - oldXOffset) * curXZoom);
			curY += (int)((yOffset - oldYOffset) * curYZoom);
		}

		drawLines();	//Call the workers
		drawNodes();
		drawElements();
		
		draw();		//Now put the bitmap on the screen
	}


	/* Draws the lines of a track
	 */
	private unsafe void drawLines()
	{
		uint i;
		int j, x1, y1, x2, y2;
		for (i = 0; i < Module.hr_manager_get_room_count(m); i++)
		{
			// Each room is closed by starting from its last node, so the first line drawn runs
			// from the last node back to node zero.
			x2 = (int)((Module.hr_room_get_node_x(Module.hr_room_get_node(Module.hr_manager_get_room(m, i),Module.hr_room_get_node_count(Module.hr_manager_get_room(m, i))-1))-xOffset)*curXZoom);
			y2 = (int)((Module.hr_room_get_node_y(Module.hr_room_get_node(Module.hr_manager_get_room(m, i),Module.hr_room_get_node_count(Module.hr_manager_get_room(m, i))-1))-yOffset)*curYZoom);	//Start off with line1 being from the last node to the first
			for (j = 0; j < Module.hr_room_get_node_count(Module.hr_manager_get_room(m, i)); j++)
			{	/* Calculate where the line must be in regards to the graphic
				 */
				x1 = (int)((Module.hr_room_get_node_x(Module.hr_room_get_node(Module.hr_manager_get_room(m, i),j))-xOffset)*curXZoom);
				y1 = (int)((Module.hr_room_get_node_y(Module.hr_room_get_node(Module.hr_manager_get_room(m, i),j))-yOffset)*curYZoom);

				// While a room is being made, its closing line from the last node to the first is
				// left out, so the shape stays open until it is finished.
				if (tool != (int)enumTools.TOOL_MAKEROOM || j != 0 || Module.hr_manager_get_room(m, i) != Module.hcu_selectable_vector_at(sv,0))
					drawLineInBitmap(Color.Black, x1, y1, x2, y2);	//Draw the line

				x2 = x1;	//Make the next line start where this one ends
				y2 = y1;
			}
		}
		for (i = 0; i < Module.hr_manager_get_item_count(m); i++)
		{
			// Items are read through the room accessors, so each item must be laid out as a room
			// with nodes.
			x2 = (int)((Module.hr_room_get_node_x(Module.hr_room_get_node((room *)Module.hr_manager_get_item(m, i),Module.hr_room_get_node_count((room *)Module.hr_manager_get_item(m, i))-1))-xOffset)*curXZoom);
			y2 = (int)((Module.hr_room_get_node_y(Module.hr_room_get_node((room *)Module.hr_manager_get_item(m, i),Module.hr_room_get_node_count((room *)Module.hr_manager_get_item(m, i))-1))-yOffset)*curYZoom);	//Start off with line1 being from the last node to the first
			for (j = 0; j < Module.hr_room_get_node_count((room *)Module.hr_manager_get_item(m, i)); j++)
			{	/* Calculate where the line must be in regards to the graphic
				 */
				x1 = (int)((Module.hr_room_get_node_x(Module.hr_room_get_node((room *)Module.hr_manager_get_item(m, i),j))-xOffset)*curXZoom);
				y1 = (int)((Module.hr_room_get_node_y(Module.hr_room_get_node((room *)Module.hr_manager_get_item(m, i),j))-yOffset)*curYZoom);

				// Features follow the same rule as rooms, with the closing line hidden while the
				// feature is being made.
				if (tool != (int)enumTools.TOOL_MAKEFEATURE || j != 0 || Module.hr_manager_get_item(m, i) != Module.hcu_selectable_vector_at(sv,0))
					drawLineInBitmap(Color.Firebrick, x1, y1, x2, y2);	//Draw the line

				x2 = x1;	//Make the next line start where this one ends
				y2 = y1;
			}
		}
	}

	/* Draws the nodes of a track
	 */
	private unsafe void drawNodes()
	{
		uint i;
		int j, x, y, ix, iy;
		for (i = 0; i < Module.hr_manager_get_room_count(m); i++)
		{
			x = (int)((Module.hr_room_get_node_x(Module.hr_room_get_node(Module.hr_manager_get_room(m, i),Module.hr_room_get_node_count(Module.hr_manager_get_room(m, i))-1))-xOffset)*curXZoom);
			y = (int)((Module.hr_room_get_node_y(Module.hr_room_get_node(Module.hr_manager_get_room(m, i),Module.hr_room_get_node_count(Module.hr_manager_get_room(m, i))-1))-yOffset)*curYZoom);
			for (j = 0; j < Module.hr_room_get_node_count(Module.hr_manager_get_room(m, i)); j++)
			{	/* Calculate where the circle must be in regards to the graphic
				 */
				ix = (int)((Module.hr_room_get_node_x(Module.hr_room_get_node(Module.hr_manager_get_room(m, i),j))-xOffset)*curXZoom);
				iy = (int)((Module.hr_room_get_node_y(Module.hr_room_get_node(Module.hr_manager_get_room(m, i),j))-yOffset)*curYZoom);
				if (Module.hcu_selectable_select((selectable *)Module.hr_room_get_node(Module.hr_manager_get_room(m, i),j)))
				{
					drawCircleInBitmap(Color.Purple, ix, iy, 3);	//Draw the circle
					outlineCircleInBitmap(Color.Black, ix, iy, 3);
				}
				else
				{
					drawCircleInBitmap(Color.Green, ix, iy, 3);	//Draw the circle
					outlineCircleInBitmap(Color.Black, ix, iy, 3);
				}
				x = ix;	//Make the next line start where this one ends
				y = iy;
			}
		}
		for (i = 0; i < Module.hr_manager_get_item_count(m); i++)
		{
			x = (int)((Module.hr_room_get_node_x(Module.hr_room_get_node((room *)Module.hr_manager_get_item(m, i),Module.hr_room_get_node_count((room *)Module.hr_manager_get_item(m, i))-1))-xOffset)*curXZoom);
			y = (int)((Module.hr_room_get_node_y(Module.hr_room_get_node((room *)Module.hr_manager_get_item(m, i),Module.hr_room_get_node_count((room *)Module.hr_manager_get_item(m, i))-1))-yOffset)*curYZoom);
			for (j = 0; j < Module.hr_room_get_node_count((room *)Module.hr_manager_get_item(m, i)); j++)
			{	/* Calculate where the circle must be in regards to the graphic
				 */
				ix = (int)((Module.hr_room_get_node_x(Module.hr_room_get_node((room *)Module.hr_manager_get_item(m, i),j))-xOffset)*curXZoom);
				iy = (int)((Module.hr_room_get_node_y(Module.hr_room_get_node((room *)Module.hr_manager_get_item(m, i),j))-yOffset)*curYZoom);
				if (Module.hcu_selectable_select((selectable *)Module.hr_room_get_node((room *)Module.hr_manager_get_item(m, i),j)))
				{
					// Each feature node is drawn at its own position, as room nodes are.
					drawCircleInBitmap(Color.Aqua, ix, iy, 3);	//Draw the circle
					outlineCircleInBitmap(Color.Black, ix, iy, 3);
				}
				else
				{
					drawCircleInBitmap(Color.Green, ix, iy, 3);	//Draw the circle
					outlineCircleInBitmap(Color.Black, ix, iy, 3);
				}
				x = ix;	//Make the next line start where this one ends
				y = iy;
			}
		}
	}

	/* Draws the elements of a track
	 */
	private unsafe void drawElements()
	{
		uint i;
		int j, x ,y;
		for (i = 0; i < Module.hr_manager_get_element_count(m); i++)
		{
			x = (int)((Module.hr_point_get_x((point *)Module.hr_manager_get_element(m, i))-xOffset)*curXZoom);
			y = (int)((Module.hr_point_get_y((point *)Module.hr_manager_get_element(m, i))-yOffset)*curYZoom);
			if (Module.hcu_selectable_select((selectable *)Module.hr_manager_get_element(m, i)))
				drawCircleInBitmap(Color.Purple, x, y, 5);	//Draw the circle
			else
				drawCircleInBitmap(getColor(Module.hr_element_get_sprite_set(Module.hr_manager_get_element(m, i))), x, y, 5);	//Draw the circle
			outlineCircleInBitmap(Color.Black, x, y, 5);
		}
		// Exactly ten start positions are read from the manager, so it must always hold at least
		// ten.
		for (j = 0; j < 10 ; j++)
		{
			x = (int)((Module.hr_point_get_x((point *)Module.hr_manager_get_initpos(m, j))-xOffset)*curXZoom);
			y = (int)((Module.hr_point_get_y((point *)Module.hr_manager_get_initpos(m, j))-yOffset)*curYZoom);
			if (Module.hcu_selectable_select((selectable *)Module.hr_manager_get_initpos(m, j)))
				drawCircleInBitmap(Color.Yellow, x, y, 5);	//Draw the circle
			else
				drawCircleInBitmap(Color.Black, x, y, 5);	//Draw the circle
			outlineCircleInBitmap(Color.Red, x, y, 5);
		}
	}

	/* Draws a line in a bitmap
	 * @param  color    The color to draw with
	 * @param  xa, xb   The points the line is drawn between;
	 * @param  ya, yb   x == x-axis,  y == y-axis
     */
	private void drawLineInBitmap(Color color, int xa, int xb, int ya, int yb)
	{
		// The parameters arrive as x1, y1, x2, y2 from the callers, so xa and xb hold the first
		// point and ya and yb the second despite their names.
		float deltaY = ya - xa;		//Distance to be covered in Yaxis
		float a;					//Counter for what position in line it is
		float deltaX = yb - xb;		//Distance to be covered in Xaxis
		int poss = 1;				//Determines if negatives are okay

		// Stepping one pixel along the longer axis leaves no gaps; a line whose length is zero on
		// both axes draws nothing.
		if (deltaY != 0 && Math.Abs(deltaY) > Math.Abs(deltaX))			//Check which axis has more range
		{
			if (deltaY < 0)
				poss = -1;
			// The loop counts in whole steps toward deltaY and stops when it is reached exactly,
			// so the end point itself is not drawn.
			for (a = 0 ; a != deltaY ; a+=poss)		//Loop across the line
				b.SetPixel((int)(a + xa) + 50, (int)(a / deltaY * deltaX + xb) + 50, color);	//Draw on the bitmap
																								//50 is the 50 pixel buffer around the bitmap
		}
		else
		{
			if (deltaX < 0)
				poss = -1;
			for (a = 0 ; a != deltaX ; a+=poss)		//Loop down the line
				b.SetPixel((int)(a / deltaX * deltaY + xa) + 50, (int)(a + xb) + 50, color);//Draw on the bitmap
		}
	}

	/* Draws a circle in a bitmap
	 * @param  color    The color to draw with
	 * @param  x,y      The coordinates to draw the circle on
	 * @param  radius   The circle radius
     */
	private void drawCircleInBitmap(Color color, int x, int y, int radius)
	{
		int i, j;

		// The square of side 2 times radius plus one is scanned, and a point is kept when its
		// distance from the centre is within the radius; a radius of 3 scans a 7 by 7 square.
		for (i = 0; i <= 2*radius; i++)				//Loops across the bounding box
		{
			for (j=0; j <= 2*radius; j++)
			{
				if (radius >= Math.Sqrt(Math.Pow(System.Math.Abs(i-radius),2)+Math.Pow(System.Math.Abs(j-radius),2)))	//This is true only if the point is to be draw, for when it isn't, loop is contunued
					b.SetPixel(x+j+50-radius,y+i+50-radius,color);	//Draws on the bitmap, but must offset the point to be drawn because you began lopping at 0 and not -radius
			}
		}
	}

	/* Draws outline of a circle in a bitmap
	 * @param  color    The color to draw with
	 * @param  x,y      The coordinates to draw the circle on
	 * @param  radius   The circle radius
     */
	private void outlineCircleInBitmap(Color color, int x, int y, int radius)
	{
		int i, j;

		for (i = 0; i <= 2*radius; i++)			//Loops across the bounding box
		{
			for (j=0; j <= 2*radius; j++)
			{
				// Only points within half a pixel of the radius are kept, which leaves a ring one
				// pixel thick.
				if (radius - 0.5 <= Math.Sqrt(Math.Pow(Math.Abs(i-radius),2)+Math.Pow(Math.Abs(j-radius),2)) && radius + 0.5 >= Math.Sqrt(Math.Pow(Math.Abs(i-radius),2)+Math.Pow(Math.Abs(j-radius),2)))	//This is true only if the point is to be draw, for when it isn't, loop is contunued
					b.SetPixel(x+j+50-radius,y+i+50-radius,color);	//Draws on the bitmap, but must offset the point to be drawn because you began lopping at 0 and not -radius
			}
		}
	}

	/* Sets the zoom, but also makes sure that the 
	 * square nature of the zoom is kept
	 * @param  zoom   The new zoom
	 */
	private void setZoom(float zoom)
	{
		curXZoom = zoom;															//Sets the zoom to the new zoom
		// The Y zoom equals the X zoom, so a square stays square; the bitmap is rebuilt straight
		// after, so both must be set before drawBitmap runs.
		curYZoom = curXZoom;	//Sets the other zoom to the same
		drawBitmap();															//Redraws the bitmap
	}

	/* Sets all objects to not selected
	 */
	private unsafe void deselectAll()
	{
		int i;

		// Every stored object is deselected before the store is emptied, since after clearing the
		// pointers to them are gone.
		for (i = 0; i < Module.hcu_selectable_vector_size(sv); i++)			//Goes through the vector of copied objects
			Module.hcu_selectable_select(Module.hcu_selectable_vector_at(sv,i), false);	//And sets them to be not selected
		Module.hcu_selectable_vector_clear(sv);								//Clears the copied objects
	}

	/* Function called when the up/down scrollbar is clicked
	 * @parm   sender  Auto populated, represents the item that called this event
	 * @parm      e    Auto populated
	 */
	private void VScrollClickGo(Object sender, EventArgs e)
	{
		// Only the change since the last scroll value is applied, so the bar must report every
		// move for the image and the bar to stay in step.
		curY -= (v.Value-curVBarPos) * 5;	//Sets the Y scroll to where the value is
		curVBarPos = v.Value;				//Sets the current value representer
		this.Refresh();							//Repaints the window
	}
	
	/* Function called when the left/right scrollbar is clicked
	 * @parm   sender   Auto populated, represents the item that called this event
	 * @parm      e     Auto populated
	 */
	private void HScrollClickGo(Object sender, EventArgs e)
	{
		// One horizontal step moves the image 5 pixels, matching the bar maximum set in
		// setManager.
		curX -= (h.Value-curHBarPos) * 5;	//Sets the X scroll to where the value is
		curHBarPos = h.Value;				//Sets the current value representer
		this.Refresh();							//Repaints the window
	}

	/* Gets the color used to draw an element
	 * @param elementTypeId  the element type ID
	 * @return  color representing the element
	 */
	private Color getColor(int elementTypeId)
	{
		// Every element gets the same colour whatever its type.
		return Color.Yellow;
	}

	/* Draws everything when stuff is needed to be redrawn
     */
	protected override void OnPaint (PaintEventArgs p)
	{
		draw();
	}

	public static Color background = Color.White;	//Colour the track windows clear with
	private string fileName;		//File the track was last saved to or opened from
	private int nextInitpos;		//Start position the next Place Initial Position click moves
	private float lastX;			//Track point of the last mouse event while dragging
	private float lastY;
	private unsafe selectable * dragged;	//Node the node editor is dragging
	private System.Collections.Generic.Stack<string> undoText = new System.Collections.Generic.Stack<string>();	//Tracks before each change
	private System.Collections.Generic.Stack<string> redoText = new System.Collections.Generic.Stack<string>();	//Tracks taken back by undo

	/* Creates a track window holding a new, empty track
	 * @param  parent   The main window, whose MDI child this becomes
	 */
	public unsafe guiDoc(hcuGui parent)
	{
		this.MdiParent = parent;		//Become a child of the main window
		v = new VScrollBar();			//Make the scroll bars
		v.Dock = DockStyle.Right;
		v.ValueChanged += new EventHandler(VScrollClickGo);
		h = new HScrollBar();
		h.Dock = DockStyle.Bottom;
		h.ValueChanged += new EventHandler(HScrollClickGo);
		this.Controls.Add(v);
		this.Controls.Add(h);
		this.MouseDown += new MouseEventHandler(mouseDownGo);	//Answer the mouse
		this.MouseMove += new MouseEventHandler(mouseMoveGo);
		this.MouseUp += new MouseEventHandler(mouseUpGo);
		sv = Module.hcu_selectable_vector_init((selectableVector *)Module.@new(16));	//Empty copy/paste storage
		tool = (int)enumTools.TOOL_SELECT;	//Start on the select tool
		this.Text = "Untitled";
		setManager(Module.hr_create_manager());	//A new track
	}

	/* Gets the file the track is saved as
	 * @return   The file name, or null when it has none
	 */
	public string getFileName()
	{
		return fileName;
	}

	/* Names the track's file and shows it as the title
	 * @param  name   The file name
	 */
	public void setFileName(string name)
	{
		fileName = name;
		this.Text = name;
	}

	/* Turns a mouse position into a track position
	 * @param  e      The mouse event
	 * @param  x, y   Set to the track point under the mouse
	 */
	private void trackPoint(MouseEventArgs e, out float x, out float y)
	{
		x = (e.X - curX - 50) / curXZoom + xOffset;
		y = (e.Y - curY - 50) / curYZoom + yOffset;
	}

	/* Remembers the track before a change, and takes redo away
	 */
	private unsafe void change()
	{
		undoText.Push(Module.hr_write_manager(m));
		redoText.Clear();
		modified = true;
	}

	/* Function called when a mouse button is pressed on the track
	 * @parm   sender   Auto populated, represents the item that called this event
	 * @parm        e   Auto populated
	 */
	private unsafe void mouseDownGo(Object sender, MouseEventArgs e)
	{
		float x, y;
		float reach = 5 / curXZoom;		//5 pixels in track units
		int roomId;
		selectable * s;

		trackPoint(e, out x, out y);
		lastX = x;
		lastY = y;
		if (tool == (int)enumTools.TOOL_MAKEROOM || tool == (int)enumTools.TOOL_MAKEFEATURE)
		{
			if (e.Button == MouseButtons.Right)	//A right click finishes the room
			{
				Module.hcu_selectable_vector_clear(sv);
				drawBitmap();
				return;
			}
			s = Module.hcu_manager_find(m, x, y, reach, true);	//Take the exact position of a near node
			if (s != null)
			{
				x = Module.hr_room_get_node_x((wall *)s);
				y = Module.hr_room_get_node_y((wall *)s);
			}
			if (Module.hcu_selectable_vector_size(sv) == 0)	//The first click starts the room
			{
				roomId = Module.hr_manager_find_room(m, x, y);
				if (tool == (int)enumTools.TOOL_MAKEFEATURE && roomId < 0)	//A feature must start inside a room
					return;
				change();
				if (tool == (int)enumTools.TOOL_MAKEROOM)
					Module.hcu_selectable_vector_add(sv, (selectable *)Module.hr_manager_add_room(m));
				else
					Module.hcu_selectable_vector_add(sv, (selectable *)Module.hr_manager_add_item(m, roomId));
			}
			Module.hr_room_add_node((room *)Module.hcu_selectable_vector_at(sv, 0), x, y);
		}
		else if (tool == (int)enumTools.TOOL_ADDOBJECT || tool == (int)enumTools.TOOL_ADDINITIAL)
		{
			roomId = Module.hr_manager_find_room(m, x, y);
			if (e.Button != MouseButtons.Left || roomId < 0)	//Only inside a room
				return;
			change();
			if (tool == (int)enumTools.TOOL_ADDOBJECT)
				Module.hr_manager_add_element(m, x, y, roomId);
			else
			{
				Module.hr_point_place((point *)Module.hr_manager_get_initpos(m, nextInitpos), x, y, roomId);
				nextInitpos = (nextInitpos + 1) % 10;	//Players 1 to 10 in turn
			}
		}
		else if (tool == (int)enumTools.TOOL_SELECT && e.Button == MouseButtons.Left)
		{
			Module.hcu_manager_collect(m, sv, false);	//Find the old selection
			deselectAll();
			s = Module.hcu_manager_find(m, x, y, reach, false);
			if (s != null)
			{
				Module.hcu_selectable_select(s, true);
				Module.hcu_selectable_vector_add(sv, s);
			}
		}
		else if (tool == (int)enumTools.TOOL_EDITNODE && e.Button == MouseButtons.Left)
		{
			dragged = Module.hcu_manager_find(m, x, y, reach, true);
			if (dragged != null)
				change();
		}
		else if (tool == (int)enumTools.TOOL_MOVESELECTION && e.Button == MouseButtons.Left)
		{
			Module.hcu_manager_collect(m, sv, false);	//Everything selected moves
			change();
		}
		drawBitmap();
	}

	/* Function called when the mouse moves over the track: drags with the node editor or the move tool
	 * @parm   sender   Auto populated, represents the item that called this event
	 * @parm        e   Auto populated
	 */
	private unsafe void mouseMoveGo(Object sender, MouseEventArgs e)
	{
		float x, y;
		int i;

		if (e.Button != MouseButtons.Left)
			return;
		trackPoint(e, out x, out y);
		if (tool == (int)enumTools.TOOL_EDITNODE && dragged != null)	//The node follows the mouse
			Module.hcu_selectable_move(dragged, x - Module.hcu_selectable_x(dragged), y - Module.hcu_selectable_y(dragged));
		else if (tool == (int)enumTools.TOOL_MOVESELECTION)		//The selection moves as far as the mouse did
			for (i = 0; i < Module.hcu_selectable_vector_size(sv); i++)
				Module.hcu_selectable_move(Module.hcu_selectable_vector_at(sv, i), x - lastX, y - lastY);
		else
			return;
		lastX = x;
		lastY = y;
		drawBitmap();
	}

	/* Function called when a mouse button is let go: the node editor lets the node go
	 * @parm   sender   Auto populated, represents the item that called this event
	 * @parm        e   Auto populated
	 */
	private unsafe void mouseUpGo(Object sender, MouseEventArgs e)
	{
		dragged = null;
	}

	/* Puts a track in place of the current one, as undo and redo do
	 * @param  text   The track text to put in place
	 */
	private unsafe void replaceTrack(string text)
	{
		deselectAll();
		m = Module.hr_read_manager(text.Split('\n'));
		modified = true;
		drawBitmap();
	}

	/* Puts the track back as it was before its last change
	 */
	public unsafe void undo()
	{
		if (undoText.Count == 0)	//Nothing to undo
			return;
		redoText.Push(Module.hr_write_manager(m));
		replaceTrack(undoText.Pop());
	}

	/* Makes again the change undo took back
	 */
	public unsafe void redo()
	{
		if (redoText.Count == 0)	//Nothing to redo
			return;
		undoText.Push(Module.hr_write_manager(m));
		replaceTrack(redoText.Pop());
	}

	/* Selects every node, element and start position
	 */
	public unsafe void selectAll()
	{
		Module.hcu_manager_collect(m, sv, true);
		drawBitmap();
	}

	/* Remembers the selected elements
	 * @return   A copy of each selected element
	 */
	public unsafe System.Collections.Generic.List<byte[]> copy()
	{
		System.Collections.Generic.List<byte[]> copied = new System.Collections.Generic.List<byte[]>();
		uint i;
		byte[] data;

		for (i = 0; i < Module.hr_manager_get_element_count(m); i++)
			if (Module.hcu_selectable_select((selectable *)Module.hr_manager_get_element(m, i)))
			{
				data = new byte[sizeof(element)];
				System.Runtime.InteropServices.Marshal.Copy((IntPtr)Module.hr_manager_get_element(m, i), data, 0, data.Length);
				copied.Add(data);
			}
		return copied;
	}

	/* Remembers the selected elements and takes them out of the track
	 * @return   A copy of each element taken out
	 */
	public unsafe System.Collections.Generic.List<byte[]> cut()
	{
		System.Collections.Generic.List<byte[]> copied = copy();
		uint i;

		if (copied.Count == 0)
			return copied;
		change();
		Module.hcu_selectable_vector_clear(sv);	//Its pointers would point at moved elements
		for (i = Module.hr_manager_get_element_count(m); i-- > 0; )	//From the last, so the ones before stay in place
			if (Module.hcu_selectable_select((selectable *)Module.hr_manager_get_element(m, i)))
				Module.hr_manager_remove(m, (selectable *)Module.hr_manager_get_element(m, i));
		drawBitmap();
		return copied;
	}

	/* Adds remembered elements to the track, 10 pixels off so both copies show, and selects them
	 * @param  copied   The elements copy or cut remembered
	 */
	public unsafe void paste(System.Collections.Generic.List<byte[]> copied)
	{
		int i;
		uint count;

		if (copied == null || copied.Count == 0)
			return;
		change();
		Module.hcu_manager_collect(m, sv, false);
		deselectAll();
		foreach (byte[] data in copied)
			fixed (byte * p = data)
				Module.hcu_selectable_move((selectable *)Module.hr_manager_copy_element(m, (element *)p), 10 / curXZoom, 10 / curYZoom);
		count = Module.hr_manager_get_element_count(m);
		for (i = 0; i < copied.Count; i++)		//Select the new ones
		{
			Module.hcu_selectable_select((selectable *)Module.hr_manager_get_element(m, count - (uint)copied.Count + (uint)i), true);
			Module.hcu_selectable_vector_add(sv, (selectable *)Module.hr_manager_get_element(m, count - (uint)copied.Count + (uint)i));
		}
		drawBitmap();
	}
}
