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
}
