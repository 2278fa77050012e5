using System;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Drawing;
using System.ComponentModel;

namespace Linear.Common.Utilities
{
	/// <summary>
	/// This class is used to load and save window positions and sizes.  Only one instance
	/// of this class needs to be made for an application and will be attached to the form(s)
	/// it will monitor for window and size changes.
	/// </summary>
	public class RestoreWindowPos
	{
		private string mAssembly = "";
		public int DefaultX = 0;
		public int DefaultY = 0;
		public int DefaultWidth = 1000;
		public int DefaultHeight = 750;

		public bool UseDefault = false;

		public bool KeepWithParent = true;

		private Form mForm;
		
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="form">Windows form to monitor</param>
		/// <param name="assemblyname">Assembly this window belongs to</param>
		public RestoreWindowPos(Form form, string assemblyname)
		{
			mForm = form;
			mAssembly = assemblyname;
			// Create this before the form's Load event fires, or the stored position is not
			// applied on this start.
			SetupHandlers();
		}

		/// <summary>
		/// Save the window position and size in the registry
		/// </summary>
		private void SaveWindowPos()
		{
			// The key is opened writable but not created here; LoadWindowPos creates it, so the
			// Load event must have run first.
			RegistryKey subSubKey = Registry.CurrentUser.OpenSubKey(GetKeyName(), true);
			subSubKey.SetValue("LastX",mForm.Location.X);
			subSubKey.SetValue("LastY",mForm.Location.Y);
			subSubKey.SetValue("LastWidth",mForm.Width);
			subSubKey.SetValue("LastHeight",mForm.Height);
		}
		
		/// <summary>
		/// Get the proper registry key
		/// </summary>
		/// <returns>The registry key</returns>
		private string GetKeyName()
		{
			// There is one key per GUI name, assembly and form Name under the current user, so
			// forms sharing a Name in one assembly share one position.
			return string.Format(@"SOFTWARE\Linear Technology\Applications\{0}\Window Locations\{1}\{2}", CommonResources.GuiName, mAssembly, mForm.Name);
		}

		/// <summary>
		/// Reposition the window based on last registry settings
		/// If not settings found, leave window alone
		/// </summary>
		private void LoadWindowPos()
		{
			try
			{
				RegistryKey subSubKey = Registry.CurrentUser.OpenSubKey(GetKeyName());
				if (subSubKey == null)
				{
					subSubKey = Registry.CurrentUser.CreateSubKey(GetKeyName());
				}

				if (subSubKey.GetValue("LastX") != null)
				{
					// Values were saved as integers; a missing or differently typed value throws
					// and ends in the catch below, leaving the form untouched.
					int x = (int)subSubKey.GetValue("LastX");
					int y = (int)subSubKey.GetValue("LastY");
					int width = (int)subSubKey.GetValue("LastWidth");
					int height = (int)subSubKey.GetValue("LastHeight");

					// See if saved screen is still present
					Screen screen = Screen.FromPoint(new Point(x, y));
					if (screen != null)
					{
						bool hasBeenRepositioned = false;
						// A saved rectangle off the parent's screen centres this form on its
						// parent at its current size, and the saved size is then not restored.
						if ((mForm.Owner != null) && (KeepWithParent))
						{
							Screen parentscreen = Screen.FromPoint(mForm.Owner.Location);
							if (parentscreen != null)
							{
								// See if location rectangle will overlap with parent
								Rectangle testsize = new Rectangle(new Point(x, y), new Size(width, height));
								if (!parentscreen.WorkingArea.IntersectsWith(testsize))
								{
									Point newLocation = mForm.Owner.Location;
									
									// Position to the middle of the parent
									newLocation.Offset(mForm.Owner.Size.Width / 2, mForm.Owner.Size.Height / 2);
									mForm.Location = newLocation;

									// Now offset to previous size of this window 
									newLocation.Offset(-mForm.Width / 2, -mForm.Height / 2);
									mForm.Location = newLocation;
									
									hasBeenRepositioned = true;
								}
							}
						}

						if (!hasBeenRepositioned)
						{
							// See if location rectangle will overlap with the desktop
							Rectangle testsize = new Rectangle(new Point(x, y), new Size(width, height));
							// A rectangle touching no working area keeps the startup position
							// Windows Forms chose.
							if (screen.WorkingArea.IntersectsWith(testsize))
							{
								mForm.Location = new Point(x, y);
								mForm.Size = new Size(width, height);
							}
						}
					}
				}
				else
				{
					if (UseDefault)
					{
						mForm.Location = new Point(DefaultX, DefaultY);
					}
				}
				System.Console.WriteLine("Restoring Form (" + mForm.Name + ") Position to : " + mForm.Location);
				mForm.Update();
			}
			catch (Exception)
			{
				// If registry calls fail, just position normally
			}
		}

		/// <summary>
		/// Event handler for form closing
		/// </summary>
		/// <param name="sender">Sender</param>
		/// <param name="e">Event arguments</param>
		private void Form_Closing(object sender, CancelEventArgs e)
		{
			SaveWindowPos();
		}

		/// <summary>
		/// Event handler for form loading (only monitors original load, not hide and show)
		/// </summary>
		/// <param name="sender">Sender</param>
		/// <param name="e">Event arguments</param>
		private void Form_Loading(object sender, EventArgs e)
		{
			LoadWindowPos();
		}

		/// <summary>
		/// Setup event handlers
		/// </summary>
		private void SetupHandlers()
		{
			mForm.Closing += new System.ComponentModel.CancelEventHandler(Form_Closing);
			mForm.Load += new EventHandler(Form_Loading);
		}
	}
}
