/*
 * Wizard page for adjusting TV picture size and horizontal and vertical position with arrow
 * buttons. InitValues copies limits, step sizes, defaults and current values from data.TvObj into
 * static fields and shared data fields, and every change re-reads them after calling
 * SetControlParams, so the page follows what the TV object reports. Init localizes text, records
 * the page in data.PageList, subscribes to display, load and session events, and skips to the exit
 * page when no adjustment is possible. Config handles save, restore-defaults and reapply, NextPage
 * handles navigation, and Main_KeyDown sets a custom arrow-key focus order.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using System.Xml;
using Microsoft.Win32;


namespace TVWizard10ft
{
	public partial class SizingPage : Grid
	{
		static int PX = 0; //TvObj.PosX keeps on changing while working with the window.
		static int PY = 0; //TvObj.PosY keeps on changing while working with the window.
		static int Sz = 0; //Varaible is used to store the value of TvObj.SizeX at constructor level.
		static int MinPosX,MinPosY;
		static int MaxPosX,MaxPosY;
		static int MaxSz,MinSz,stepX,stepY,stepSize;
		
		private void InitValues()
		{
			// The size step is capped at 50, whatever the TV object reports.
			stepSize = (int)data.TvObj.SizeStep;
			if ( stepSize > 50 )
			{
				stepSize = 50;
			}
			stepX	= (int)data.TvObj.PosXStep;
			stepY	= (int)data.TvObj.PosYStep;
			MinPosX = (int)data.TvObj.PosXMin;
			MinPosY = (int)data.TvObj.PosYMin;
			MaxPosX = (int)data.TvObj.PosXMax;
			MaxPosY = (int)data.TvObj.PosYMax;
			MaxSz	= (int)data.TvObj.SizeMax;
			MinSz	= (int)data.TvObj.SizeMin;
			// This also resets the shared data values to the TV object's current ones, discarding
			// any local value not yet applied.
			data.defSz  = (int)data.TvObj.SizeDefault;
			data.defPX	= (int)data.TvObj.PosXDefault;
			data.defPY	= (int)data.TvObj.PosYDefault;
			data.PX		= (int)data.TvObj.PosX;
			data.PY		= (int)data.TvObj.PosY;
			data.CSz	= (int)data.TvObj.SizeX;
			

		}

		private void Init(object sender, EventArgs args)
		{
			// Assign Localized strings
			Title_P1.Text = data.LocRM.GetString("Sizing_Title_P1", data.culture_Info);
			TextBlock_5.Text = data.LocRM.GetString("Sizing_TextBlock_5", data.culture_Info);
			OverscanText.Text = data.LocRM.GetString("OverscanText", data.culture_Info);
			UnderscanText.Text = data.LocRM.GetString("UnderscanText", data.culture_Info);
			TextBlock_6.Text = data.LocRM.GetString("Sizing_TextBlock_6", data.culture_Info);
			HP_P4.Text = data.LocRM.GetString("HP_P4", data.culture_Info);
			VP_P4.Text = data.LocRM.GetString("VP_P4", data.culture_Info);
			TextBlock_7.Text = data.LocRM.GetString("Sizing_TextBlock_7", data.culture_Info);
			Restore.Content = data.LocRM.GetString("Restore", data.culture_Info);
			Previous.Content = data.LocRM.GetString("Previous", data.culture_Info);
			Nxt.Content = data.LocRM.GetString("Next", data.culture_Info);
			Can.Content = data.LocRM.GetString("Cancel", data.culture_Info);
			Bac.Content = data.LocRM.GetString("Back", data.culture_Info);

      //Set FlowDirection
      this.FlowDirection = data.FlowDirection;
			
			// Add this xaml page to PageList
			string tmp = this.ToString();
			// The local copies are taken before InitValues runs, so they hold the shared values
			// left by earlier code.
			PX = data.PX;
			PY = data.PY;
			Sz = data.CSz;
			try
			{
				// Turns the full type name into the page file name, e.g. TVWizard10ft.SizingPage
				// becomes SizingPage.Xaml. It is added only when it is not already last, so
				// reloading this page does not duplicate it, and any exception here is ignored.
				tmp = tmp.Substring(tmp.IndexOf('.')+1, tmp.Length - (tmp.IndexOf('.')+1)) + ".Xaml" ;
				if ( (string)data.PageList[data.PageList.Count - 1] != tmp )
				{
					data.PageList.Add(tmp);
				}
			}
			catch (Exception)
			{
				
			}
			

			// Event Handler for display settings changed
			SystemEvents.DisplaySettingsChanged += new EventHandler(Displaychange);

			// Initialize certain local variables
			InitValues();
			// Initialize few Control params
			Save.Visibility = Visibility.Hidden;
			ApplySaved.Visibility = Visibility.Hidden;
			
			// Loaded takes itself off LoadCompleted once this page's load completes; the other two
			// handlers are taken off when the page leaves the window.
			Application.Current.LoadCompleted += new System.Windows.Navigation.LoadCompletedEventHandler(Loaded);
			Application.Current.SessionEnding += new SessionEndingCancelEventHandler(Loaded);
			this.Unloaded += delegate
			{
				SystemEvents.DisplaySettingsChanged -= new EventHandler(Displaychange);
				Application.Current.SessionEnding -= new SessionEndingCancelEventHandler(Loaded);
			};
			this.KeyDown += new KeyEventHandler(Main_KeyDown);
			Nxt.Focus();
			UpdateOverscan();
			if ( MaxPosX == MinPosX )
			{
				HP1.IsEnabled = false;
				HP2.IsEnabled = false;
			}
			if ( MaxPosY == MinPosY )
			{
				VP1.IsEnabled = false;
				VP2.IsEnabled = false;
			}
			// Size arrows are disabled here only when the step is zero and the range is also
			// empty, while position arrows need just an empty range.
			if ( stepSize == 0 && MaxSz == MinSz )
			{
				Sz1.IsEnabled = false;
				Sz2.IsEnabled = false;
			}

			// Defaults to 0, so sizing counts as supported unless the check below finds otherwise.
			Application.Current.Properties["SizingNotSupp"] = 0u;

			// Sets each arrow from the local position and size against the limits, so the final
			// enabled state comes from this call.
			EnableDisableButtons();

			if ( !Sz1.IsEnabled && !VP1.IsEnabled && !HP1.IsEnabled && !Sz2.IsEnabled && !VP2.IsEnabled && !HP2.IsEnabled )
			{
				// Sizing not supported
				System.Windows.Navigation.NavigationWindow pNavWindow =
					(System.Windows.Navigation.NavigationWindow)Application.Current.MainWindow;
				Application.Current.Properties["SizingNotSupp"] = 1u;
				pNavWindow.Navigate(new Uri("ExitPage.Xaml", UriKind.RelativeOrAbsolute));
				// Drops the entry added above, so PageList does not list a page that was skipped.
				data.PageList.RemoveAt(data.PageList.Count-1);
			}

		}
		private void EnableDisableButtons()
		{
			if ( PX == MinPosX )
				HP1.IsEnabled = false;
			else
				HP1.IsEnabled = true;

			if ( PX == MaxPosX )
				HP2.IsEnabled = false;
			else
				HP2.IsEnabled = true;
			if ( PY == MinPosY )
				VP1.IsEnabled = false;
			else
				VP1.IsEnabled = true;
			if ( PY == MaxPosY )
				VP2.IsEnabled = false;
			else
				VP2.IsEnabled = true;

			if ( Sz == MaxSz )
				Sz2.IsEnabled = false;
			else
				Sz2.IsEnabled = true;
			if ( Sz == MinSz )
				Sz1.IsEnabled = false;
			else
				Sz1.IsEnabled = true;

		}


		void OnMouseEnter(object sender, System.Windows.Input.MouseEventArgs args)
		{

		}
		
		private void Config(object sender, EventArgs e)
		{

			if ( sender.Equals(Save) )	
			{
				data.TvObj.Save();
			}
			else if ( sender.Equals(ApplySaved) )	
			{
				data.TvObj.ApplySavedSettings();
			}
			else if ( sender.Equals(Restore) )	
			{
				// Defaults resets the shared values, InitValues re-reads them, and the local
				// copies then take the default size and position.
				data.CommonUtils.Defaults();
				InitValues();
				Sz = data.defSz;
				PX = data.defPX;
				PY = data.defPY;
				UpdateOverscan();
				EnableDisableButtons();

			}
			else if ( sender.Equals(Previous) )	
			{
				// A size above the TV's maximum falls back to the default before being reapplied.
				if ( Sz > data.TvObj.SizeMax)
				{
					Sz = (int)data.TvObj.SizeDefault;
				}
				// Sends the same values twice, first with the final argument 1 and then with 0;
				// SetConfig uses 1 for size changes and 0 for position-only ones.
				data.TvObj.SetControlParams((uint)PX,(uint)PY,(uint)Sz,(uint)Sz,1);
				data.TvObj.SetControlParams((uint)PX,(uint)PY,(uint)Sz,(uint)Sz,0);
				uint curSize = data.TvObj.SizeX;
				uint defSize = data.TvObj.SizeDefault;
				InitValues();
				UpdateOverscan();
				EnableDisableButtons();

			}
				
				
		}


		private void NextPage(object sender, EventArgs e)
		{
			// Nxt, Bac, Cancel to navigate Next, Back and Cancel.
			System.Windows.Navigation.NavigationWindow pNavWindow =
				(System.Windows.Navigation.NavigationWindow)Application.Current.MainWindow;


			if (sender.Equals(Nxt) )	
			{
				pNavWindow.Navigate(new Uri("ExitPage.Xaml", UriKind.RelativeOrAbsolute));
			}
			else if ( sender.Equals(Bac) )	
			{
				data.backing = true;
				data.CommonUtils.NavigateBack();
			}
			else  //Cancel
			{
				data.CommonUtils.CancelWizard();
			}
				
				
		}
		/// <summary>
		/// Handles all six arrow buttons: the sender's value moves by one step and is clamped to
		/// its limit, and reaching the limit disables that arrow and moves focus to its opposite,
		/// which is re-enabled. For example, with CSz 100, stepSize 10 and MinSz 95, Sz1 gives 90,
		/// which is clamped to 95, and Sz1 is disabled.
		/// </summary>
		private void SetConfig(object sender, EventArgs e)
		{
			bool szchanged = false;
			if ( sender.Equals(Sz1) )	
			{
				data.CSz = (data.CSz - stepSize);
				if ( data.CSz <= MinSz )
				{
					data.CSz = MinSz;
					Sz1.IsEnabled = false;
					Sz2.Focus();
				}
				szchanged = true;
				if (!Sz2.IsEnabled)
				{
					Sz2.IsEnabled = true;
				}
			}
			
			if ( sender.Equals(Sz2) )	
			{
				data.CSz = (data.CSz + stepSize);
				if ( data.CSz >= MaxSz )
				{
					data.CSz = MaxSz;
					Sz2.IsEnabled = false;
					Sz1.Focus();
				}
				szchanged = true;
				if (!Sz1.IsEnabled)
				{
					Sz1.IsEnabled = true;
				}
			}
			if ( sender.Equals(HP1) )	
			{
				data.PX = (data.PX - stepX);
				if ( data.PX <= MinPosX )
				{
					data.PX = MinPosX;
					HP1.IsEnabled = false;
					HP2.Focus();
				}
				if (!HP2.IsEnabled)
				{
					HP2.IsEnabled = true;
				}
			}
			if ( sender.Equals(HP2) )	
			{
				data.PX = (data.PX + stepX);
				if ( data.PX >= MaxPosX )
				{
					data.PX = MaxPosX;
					HP2.IsEnabled = false;
					HP1.Focus();
				}
				if (!HP1.IsEnabled)
				{
					HP1.IsEnabled = true;
				}
			}
			if ( sender.Equals(VP1) )	
			{
				data.PY = (data.PY - stepY);
				if ( data.PY <= MinPosY )
				{
					data.PY = MinPosY;
					VP1.IsEnabled = false;
					VP2.Focus();
				}
				if (!VP2.IsEnabled)
				{
					VP2.IsEnabled = true;
				}
			}
			if ( sender.Equals(VP2) )	
			{
				data.PY = (data.PY + stepY);
				if ( data.PY >= MaxPosY )
				{
					data.PY = MaxPosY;
					VP2.IsEnabled = false;
					VP1.Focus();
				}
				if (!VP1.IsEnabled)
				{
					VP1.IsEnabled = true;
				}
			}
			// Width and height both get CSz, and the final argument is 1 only when the size
			// changed.
			if ( szchanged )
			{
				data.TvObj.SetControlParams((uint)data.PX,(uint)data.PY,(uint)data.CSz,(uint)data.CSz,1);
			}
			else 
			{
				data.TvObj.SetControlParams((uint)data.PX,(uint)data.PY,(uint)data.CSz,(uint)data.CSz,0);
			}
			uint nTvType = data.TvObj.TvType;
			// Re-reading after the call replaces the shared values with those the TV object now
			// reports.
			InitValues();
			UpdateOverscan();
		}
		private void Displaychange(object sender, EventArgs e)
		{
				// Refreshes the cached limits and current values; this handler is removed again in
				// Unloaded.
				InitValues();
		}

		private void Loaded(object sender, EventArgs e)
		{
			// Hides the main window's navigation bar when a main window exists; Init also binds
			// this handler to SessionEnding, where it does the same.
			Application.Current.LoadCompleted -= new System.Windows.Navigation.LoadCompletedEventHandler(Loaded);
			System.Windows.Navigation.NavigationWindow pNavWindow =
				(System.Windows.Navigation.NavigationWindow)Application.Current.MainWindow;
			if (  pNavWindow != null )
			{
				//To hide the Nav bars in the CUI
				pNavWindow.ShowsNavigationUI = false;
			}

		}

		private void UpdateOverscan()
		{
			// Copies the localized overscan text into the display field.
			Overscan.Text = OverscanText.Text;
		}

		private void Main_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
		{
			// Custom focus moves: Left from Sz1 wraps to Cancel, Right from Cancel goes to Sz1,
			// and Down goes from the navigation buttons to Sz1 and from the size buttons to Next.
			// Handled stops the default move.
			switch (e.Key)
			{
				case Key.Left:
					if (Sz1.IsFocused)
						{
							Can.Focus();
							e.Handled = true;
						}
						break;
				case Key.Right:
					if (Can.IsFocused)
						{
							Sz1.Focus();
							e.Handled = true;
						}
						break;
				case Key.Down:
					if (Can.IsFocused  ||
						Nxt.IsFocused  ||
						Bac.IsFocused )
						{
							Sz1.Focus();
							e.Handled = true;
						}
						else
						{
							if (Sz1.IsFocused || Sz2.IsFocused )
							{
								Nxt.Focus();
								e.Handled = true;
							}
						}
					break;
			}

		}




	}
}
