using System;
using System.Windows.Forms;

/// <summary>
/// A small dialog form whose id tells the OK handler what its result is for.
/// </summary>
class prompter : Form		//Uses Form as it's base
{
	public Button ok;
	private int numPrompts;
	private int id;

/**
 * Call to close prompter and free memory.
 * @param sender  Unused unless given the prompter Forms own object
 * @param e  unused Default argument for event handler
 */
	public void die(object sender , EventArgs e)
	{
		// Disposing closes the form and releases its window, so it must not be used afterwards.
		this.Dispose();
	}
	
/**
 * Call to find out the purpose of this prompter
 * @return    The purpose of this prompter
 */
	public int getId()
	{
		return id;
	}

/**
 * Creates a prompter with a label, a text box and an OK button, added in the order
 * enumZoomPrompter numbers them.
 * @param id  The purpose of this prompter
 */
	public prompter(int id)
	{
		Label label = new Label();
		TextBox text = new TextBox();

		this.id = id;
		numPrompts = 1;
		this.Text = "Zoom";
		this.FormBorderStyle = FormBorderStyle.FixedDialog;
		this.ClientSize = new System.Drawing.Size(220, 80);
		label.Text = "Zoom (%):";
		label.SetBounds(10, 12, 70, 20);
		text.SetBounds(85, 10, 120, 20);
		ok = new Button();
		ok.Text = "OK";
		ok.SetBounds(130, 45, 75, 25);
		this.Controls.Add(label);
		this.Controls.Add(text);
		this.Controls.Add(ok);
		this.AcceptButton = ok;
	}
}
