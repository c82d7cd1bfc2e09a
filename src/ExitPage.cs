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
    /// Interaction logic for ExitPage.xaml
    /// </summary>
    public class ExitPage : Grid, IComponentConnector
    {
        internal System.Windows.Controls.TextBlock TextBlock_111;
        internal System.Windows.Controls.TextBlock TextBlock_1;
        internal System.Windows.Controls.Button Bac;
        internal System.Windows.Controls.Button Nxt;
        internal ExitPage body;
        private bool _contentLoaded;

        /// <summary>
        /// Method executed when exit page load is initiated
        /// </summary>
        /// <param name="sender">Object invoking the routed event.</param>
        /// <param name="args">Event arguments for the event.</param>
        private void Init(object sender, EventArgs args)
        {
            this.TextBlock_111.Text = data.LocRM.GetString("TextBlock_111", data.culture_Info);
            this.TextBlock_1.Text = data.LocRM.GetString("Exit_TextBlock_1", data.culture_Info);
            this.Nxt.Content = data.LocRM.GetString("Finish", data.culture_Info);
            this.Bac.Content = data.LocRM.GetString("Back", data.culture_Info);
            this.FlowDirection = data.FlowDirection;
            NavigationWindow navWindow;

            String s = this.ToString();
            // Keeps the text after the first dot of the type name and adds ".Xaml". For example,
            // "TVWizard10ft.ExitPage" becomes "ExitPage.Xaml".
            s = s.Substring((s.IndexOf('.') + 1), (s.Length - (s.IndexOf('.') + 1))) + ".Xaml";
            // Adds the entry only when it is not already last, so initialising this page again
            // does not stack duplicates. This assumes PageList already holds at least one entry.
            if ((String)data.PageList[data.PageList.Count - 1] != s)
                data.PageList.Add(s);

            navWindow = Application.Current.MainWindow as NavigationWindow;
            // Loaded removes itself once this page's load completes.
            Application.Current.LoadCompleted += this.Loaded;

            if (navWindow != null)
            {
                navWindow.ShowsNavigationUI = false;
            }

            this.KeyDown += this.Main_KeyDown;
            // Starts with focus on Finish, so the first confirming key press ends the wizard.
            Nxt.Focus();
            // The display handler is shared by the pages, so it is taken off before it is added,
            // leaving one.
            Microsoft.Win32.SystemEvents.DisplaySettingsChanged -= new EventHandler(data.CommonUtils.Displaychange);
            Microsoft.Win32.SystemEvents.DisplaySettingsChanged += new EventHandler(data.CommonUtils.Displaychange);    
        }

         ///<summary>
        /// Unused handler; does nothing
        /// </summary>
        /// <param name="sender">Control</param>
        /// <param name="rr">Event arguments</param>
        private void testing(object sender, RoutedEventArgs rr)
        {
        }

        ///<summary>
        /// Unused mouse enter handler; does nothing
        /// </summary>
        /// <param name="sender">automatically determines that the sender is "Grid"</param>
        /// <param name="args">Event data"</param>
        private void OnMouseEnter(object sender, System.Windows.Input.MouseEventArgs args)
        {
        }

        /// <summary>
        /// Unused handler; does nothing
        /// </summary>
        /// <param name="sender">automatically determines that the sender is "Grid"</param>
        /// <param name="e">RoutedEvent args of Click.</param>
        public void ChangeUser(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Clicks for buttons.
        /// </summary>
        /// <param name="sender">Control.</param>
        /// <param name="e">EventArgs.</param>
        private void NextPage(Object sender, EventArgs e)
        {
         
                if (sender.Equals(Nxt))
                {
                    foreach (Process p1 in Process.GetProcessesByName("ehshell"))
                    {
                        if (p1.ProcessName == "ehshell")
                        {
                            // Posts the message to the window found by class and title before the
                            // process is killed. PostMessage does not wait for that window to
                            // handle it.
                            IntPtr ptr = TVWizard.Win32.FindWindow("HkClass", "HkWndName");
                            TVWizard.Win32.PostMessage(ptr, TVWizard.Win32.WM_CUIHOTKEY_TENFT, 0, 0);
                            p1.Kill();
                            // Returns after the first match, so at most one ehshell process is
                            // killed per click.
                            return;
                        }
                    }
                }
                else
                {
                    data.CommonUtils.NavigateBack();
                    return;
                }      
        }

        /// <summary>
        /// Helper Function for Page Loading
        /// </summary>
        /// <param name="sender">automatically determines that the sender is "Grid"</param>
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
        {// Toggle focus around buttons
            // Tab on Finish moves focus to Bac and stops there.
            if (this.Nxt.IsFocused && e.Key == System.Windows.Input.Key.Tab)
            {
                this.Bac.Focus();
                e.Handled = true;
                return;
            }

            FocusNavigationDirection focusDirection = FocusNavigationDirection.Next;

            switch (e.Key)
            {
                case System.Windows.Input.Key.Left:

                    // Change focus.
                    focusDirection = FocusNavigationDirection.Previous;
                    e.Handled = true;
                    break;

                case System.Windows.Input.Key.Right:
                    // Change focus.
                    focusDirection = FocusNavigationDirection.Next;
                    e.Handled = true;
                    break;
            }

            // MoveFocus takes a TraversalRequest as its argument.
            TraversalRequest request = new TraversalRequest(focusDirection);
            // Wrapped lets Left on the first element or Right on the last cycle round instead of
            // stopping.
            request.Wrapped = true;
            if (e.Handled)
            {
                if (this.Bac.IsFocused)
                {
                    Bac.MoveFocus(request);
                }
                else if (this.Nxt.IsFocused)
                {
                    this.Nxt.MoveFocus(request);
                }
                else
                {
                    // An arrow key pressed while neither button has focus brings focus back to
                    // Finish.
                    this.Nxt.Focus();
                }
            }
            // Marks every key as handled, so no key bubbles past this page to the window.
            e.Handled = true;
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
            Uri resourceLocater = new Uri("/TVWizard;component/exitpage.xaml", UriKind.Relative);
            Application.LoadComponent(this, resourceLocater);
        }

        [DebuggerNonUserCode()]
        [EditorBrowsable(EditorBrowsableState.Never)]
        void IComponentConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
           {
           case 1:
               this.body = ((ExitPage)(target));
               // Init runs on Initialized, which is raised after the named elements below have
               // been connected. This is why Init can use them.
               this.body.Initialized += new System.EventHandler(this.Init);
               return;

           case 2:
               this.TextBlock_111 = ((System.Windows.Controls.TextBlock)(target));
               return;

           case 3:
               this.TextBlock_1 = ((System.Windows.Controls.TextBlock)(target));
               return;

           case 4:
               this.Bac = ((System.Windows.Controls.Button)(target));
               // Back and Finish share one handler, which tells them apart by sender.
               this.Bac.Click += this.NextPage;
               return;

            case 5:
               this.Nxt = ((System.Windows.Controls.Button)(target));
               this.Nxt.Click += this.NextPage;

               return;

           default:
               this._contentLoaded = true;
		       break;
            }
        }
    }
}
