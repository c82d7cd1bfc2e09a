namespace TVWizard10ft
{
   using System;
   using System.ComponentModel;
   using System.Diagnostics;
   using System.Windows;
   using System.Windows.Controls;
   using System.Windows.Input;
   using System.Windows.Markup;
   using System.Windows.Navigation;

   /// <summary>
    /// Interaction logic for Welcome.xaml
    /// </summary>
    public class Welcome : Grid, IComponentConnector
    {
        internal System.Windows.Controls.TextBlock Welcome_IntelTitle;
        internal System.Windows.Controls.Image CVT;
        internal System.Windows.Controls.TextBlock Welcome_TitleText;
        internal System.Windows.Controls.TextBlock Welcome_body;
        internal System.Windows.Controls.TextBlock MinReqError;
        internal System.Windows.Controls.TextBlock MinReqErrorTitle;
        internal System.Windows.Controls.TextBlock VersionUpdateMsg;
        internal System.Windows.Controls.TextBlock VersionUpdateTitle;
        internal System.Windows.Controls.Button Next;
        internal System.Windows.Controls.Button Cancel;
        internal Welcome body;
        private bool _contentLoaded;

        public Welcome()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Method executed when Welcome page load is initiated
        /// </summary>
        /// <param name="sender">Object invoking the routed event.</param>
        /// <param name="args">Event arguments for the event.</param>
        private void Init(object sender, EventArgs args)
        {
            this.Welcome_TitleText.Text = data.LocRM.GetString("Welcome_TitleText", data.culture_Info);
            this.Welcome_IntelTitle.Text = data.LocRM.GetString("Welcome_IntelTitle", data.culture_Info);
            this.Welcome_body.Text = data.LocRM.GetString("Welcome_body", data.culture_Info);
            this.MinReqError.Text = data.LocRM.GetString("MinReqError", data.culture_Info);
            this.MinReqErrorTitle.Text = data.LocRM.GetString("MinReqErrorTitle", data.culture_Info);
            this.VersionUpdateMsg.Text = data.LocRM.GetString("VersionUpdateMsg", data.culture_Info);
            this.VersionUpdateTitle.Text = data.LocRM.GetString("VersionUpdateTitle", data.culture_Info);
            this.Next.Content = data.LocRM.GetString("Next", data.culture_Info);
            this.Cancel.Content = data.LocRM.GetString("Cancel", data.culture_Info);
      
            // Returns at once when _contentLoaded is already true, so the XAML is never loaded
            // twice into this instance. The texts above rely on the fields already being
            // connected.
            this.InitializeComponent();
            // Any exception is swallowed so the page still shows with its texts set. Every step
            // after the failing one is skipped, including the page record, the key handler and the
            // initial focus; PageList is still null for the pages that MyApp.OnInit builds for its
            // messages.
            try
            {
                this.FlowDirection = data.FlowDirection;
                // Show the CVT certified icon only for the supported chipset level

                this.CVT.Visibility = Visibility.Collapsed;
                // The badge is hidden first and only shown for this exact value. Any other value,
                // or a failure reading it, leaves it collapsed and the steps below still run.
                try
                {
                    if (data.TvObj.IsChipsetAboveBW == 0x2)
                    {
                        this.CVT.Visibility = Visibility.Visible;
                    }
                }
                catch (Exception)
                {
                }
                 System.Windows.Navigation.NavigationWindow navWindow;

                String s = this.ToString();
                // Same derivation as the exit page: "TVWizard10ft.Welcome" becomes "Welcome.Xaml".
                s = s.Substring((s.IndexOf('.') + 1), (s.Length - (s.IndexOf('.') + 1))) + ".Xaml";
                // Appended with no check on the last entry, so each initialisation adds another
                // record.
                data.PageList.Add(s);

                navWindow = Application.Current.MainWindow as NavigationWindow;
                // Loaded removes itself once this page's load completes.
                Application.Current.LoadCompleted += this.Loaded;

                if (navWindow != null)
                {
                    navWindow.ShowsNavigationUI = false;
                }

                this.KeyDown += this.Main_KeyDown;
                Next.Focus();
                // The display handler is shared by the pages, so it is taken off before it is added,
                // leaving one.
                Microsoft.Win32.SystemEvents.DisplaySettingsChanged -= new EventHandler(data.CommonUtils.Displaychange);
                Microsoft.Win32.SystemEvents.DisplaySettingsChanged += new EventHandler(data.CommonUtils.Displaychange);
            }
            catch (Exception)
            {
            }
        }

          ///<summary>
        /// Handle next page selection
        /// </summary>
        /// <param name="sender">sender is "Button"</param>
        /// <param name="e">routed event argument</param>
        private void NextPage(Object sender, EventArgs e)
        {
            NavigationWindow navWindow = Application.Current.MainWindow as NavigationWindow;
                // Next and Cancel share this handler. Any sender other than Next cancels the
                // wizard.
                if (sender.Equals(Next))
                {
                    // The route depends on the LangSel application property: the language page
                    // when it matches, otherwise configuration choice.
                    if (Application.Current.Properties["LangSel"] == "LangSel.Xaml")
                    {
                        navWindow.Navigate(new Uri("LangSel.Xaml", UriKind.RelativeOrAbsolute));
                        return;
                    }
                    else
                    {
                        navWindow.Navigate(new Uri("ConfigSelection.xaml", UriKind.RelativeOrAbsolute));
                        return;
                    }
                }
                else
                {
                    data.CommonUtils.CancelWizard();
                    return;
                }
        }

        /// <summary>
        /// Helper Function for Page Loading
        /// </summary>
        /// <param name="sender">Determines the sender is window</param>
        /// <param name="e">EventArgs</param>
        private void Loaded(object sender, EventArgs e)
        {
            Application.Current.LoadCompleted -= this.Loaded;
            System.Windows.Navigation.NavigationWindow navWindow = Application.Current.MainWindow as System.Windows.Navigation.NavigationWindow;
            var borderThickness = Application.Current.MainWindow.BorderThickness;
            Application.Current.MainWindow.BorderThickness = borderThickness;
            if (navWindow != null)
            {
                navWindow.ShowsNavigationUI = false;
            }
        }

        /// <summary>
        /// Key Down event
        /// </summary>
        /// <param name="sender">Event Sender</param>
        /// <param name="e">Function arguments</param>
        private void Main_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // disabling keyboard parameters
            if (e.Key == Key.Up || e.Key == Key.Down)
            {
                // Up and Down are swallowed so the arrow keys cannot move focus off the two
                // buttons.
                e.Handled = true;
                return;
            }
            // Place cursor on button
            if (e.Key == Key.Tab || e.Key == Key.Left || e.Key == Key.Right)
            {
                // Tab, Left and Right all just toggle between the two buttons, whatever the
                // direction. From anything other than Cancel, focus goes to Cancel.
                if (this.Cancel.IsFocused)
                {
                    this.Next.Focus();
                }
                else
                {
                    this.Cancel.Focus();
                }

                e.Handled = true;
            }
        }

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [DebuggerNonUserCode()]
        public void InitializeComponent()
        {
            if (this._contentLoaded)
            {
                return;
            }
            this._contentLoaded = true;
            Uri resourceLocater = new Uri("/TVWizard;component/welcome.xaml", UriKind.Relative);
            Application.LoadComponent(this, resourceLocater);
        }

        [DebuggerNonUserCode()]
        [EditorBrowsable(EditorBrowsableState.Never)]
        void IComponentConnector.Connect(int connectionId, object target)
        {
        switch (connectionId)
            {
            case 1:
                this.body = ((Welcome)(target));
                // Init is wired to Initialized, which fires after every named element below has
                // been assigned.
                this.body.Initialized +=  new System.EventHandler(this.Init);
                return;
            case 2:
                this.Welcome_IntelTitle = ((System.Windows.Controls.TextBlock)(target));
                return;
            case 3:
                this.CVT = ((System.Windows.Controls.Image)(target));
                return;
            case 4:
                this.Welcome_TitleText = ((System.Windows.Controls.TextBlock)(target));
                return;
            case 5:
                this.Welcome_body = ((System.Windows.Controls.TextBlock)(target));
                return;
            case 6:
                this.MinReqError = ((System.Windows.Controls.TextBlock)(target));
                return;
            case 7:
                this.MinReqErrorTitle = ((System.Windows.Controls.TextBlock)(target));
                return;
            case 8:
                this.VersionUpdateMsg = ((System.Windows.Controls.TextBlock)(target));
                return;
            case 9:
                this.VersionUpdateTitle = ((System.Windows.Controls.TextBlock)(target));
                return;
            case 10:
                this.Next = ((System.Windows.Controls.Button)(target));
                // Both buttons route to NextPage, which branches on sender.
                this.Next.Click += this.NextPage;
                return;

            case 11:
                this.Cancel = ((System.Windows.Controls.Button)(target));
                this.Cancel.Click +=  this.NextPage;

                return;

            default:
               this._contentLoaded = true;
	       break;
           }
        }
   }
}
