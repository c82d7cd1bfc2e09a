/*
 * Confirmation page that counts down after TV settings change and reverts them unless the user
 * accepts. Init localizes text, marks the outcome as Cancel in application properties and starts a
 * one-second DispatcherTimer. TimeOver updates the countdown text and, on expiry, restores the old
 * TV configuration and navigates to the page named by CurrentPage. OK navigates to NextPage and
 * keeps the settings, while Cancel reverts at once. Any key press switches focus between the two
 * buttons.
 */
using System;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Microsoft.Win32;

namespace TVWizard10ft
{
	/// <summary>
	/// Interaction logic for Timer.xaml
	/// </summary>
	public partial class Timer : Grid
	{
		private System.Windows.Navigation.NavigationWindow navWindow;
		private DispatcherTimer dt;
		private int countdown = 15;

		private void Init(object sender, EventArgs args)
		{
			// Assign Localized strings
			Body_NoTv.Text = data.LocRM.GetString("Timer_Body_NoTv", data.culture_Info);
			TextBlock_3.Text = data.LocRM.GetString("Timer_TextBlock_3", data.culture_Info);
			timertext.Text = data.LocRM.GetString("timertext", data.culture_Info);
			Reverting.Text = data.LocRM.GetString("Reverting", data.culture_Info);
			Seconds.Text = data.LocRM.GetString("Seconds", data.culture_Info);
			OK.Content = data.LocRM.GetString("Timer_OK", data.culture_Info);
			Cancel.Content = data.LocRM.GetString("Timer_Cancel", data.culture_Info);

      //Set FlowDirection
      this.FlowDirection = data.FlowDirection;
			
			//Start Timer
			countdown = 15;
			navWindow = (System.Windows.Navigation.NavigationWindow)Application.Current.MainWindow;
			Application.Current.Properties["Timer"] = "Cancel";
			dt = new DispatcherTimer();
			dt.Tick += new EventHandler(TimeOver);
			this.KeyDown += new KeyEventHandler(Main_KeyDown);
			dt.Interval = new TimeSpan(0, 0, 1);
			dt.Start();
			Cancel.Focus();

		}
		public void TimeOver(object source, EventArgs e)
		{
			timertext.Text = Reverting.Text + " " + countdown.ToString() + " " + Seconds.Text; 
			// The text shows the value before decrementing: ticks show 15 down to 0, and the
			// sixteenth tick takes it to -1, so reverting happens about 16 seconds after start.
			countdown --;
			if(countdown == -1)
			{
				dt.Stop();
				data.TvObj.RestoreOldConfig();
				//Navigate to invoker page
				data.TvSet = false;
				navWindow.Navigate(new Uri((string)Application.Current.Properties["CurrentPage"], UriKind.RelativeOrAbsolute));
			}
		}

		private void Countdown()
		{
			for(int i=15; i>=0;i--)
			{
				
			}
			Application.Current.Properties["Timer"] = "Cancel";
		}

		private void NextPage(object sender, EventArgs e)
		{
			if (sender.Equals(OK) )	
			{
				data.TvSet = true;
				navWindow.Navigate(new Uri((string)Application.Current.Properties["NextPage"], UriKind.RelativeOrAbsolute));
			}
			if (sender.Equals(Cancel) )	
			{
				data.TvSet = false;
				data.TvObj.RestoreOldConfig();
				navWindow.Navigate(new Uri((string)Application.Current.Properties["CurrentPage"], UriKind.RelativeOrAbsolute));
			}

			// Stopped for either button so no later tick can revert the settings after navigation.
			dt.Stop();
		}

		
		private void Main_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
		{
			if (Cancel.IsFocused)
			{
				OK.Focus();
				e.Handled = true;
			}
			else
			{
				Cancel.Focus();
				e.Handled = true;
			}


		}
	}
}
