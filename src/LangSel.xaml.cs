/*
 * Drives the language page of the wizard: it records the page on data.PageList, preselects the
 * list entry matching data.culture, and on Nxt stores the chosen culture name and the UI culture
 * before navigating to ConfigSelection.xaml. Back returns through data.CommonUtils, and any other
 * button cancels the wizard. Main_KeyDown turns Left, Right and Return into wrapped focus moves.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using Microsoft.Win32;
using System.ServiceProcess;
using System.Threading;
using System.Globalization;
namespace TVWizard10ft
{
	// LangSel.xaml の相互作用ロジック
	/// <summary>
	/// LangSel.xaml の相互作用ロジック
	/// </summary>
	public partial class LangSel : Grid
    {

        /// <summary>
        /// The focus call and the handler subscriptions come before the list loop, because that
        /// loop leaves the method as soon as an entry matches.
        /// </summary>
        private void Init(object sender, EventArgs args)
        {
        

            this.FlowDirection = data.FlowDirection;
            
            KeyDown += Main_KeyDown;
            Lang.Focus();
            // data.PageList must already hold an entry, since its last one is read before any add.
            // For a type name such as TVWizard10ft.LangSel, the text after the first dot plus
            // .Xaml gives LangSel.Xaml; with no dot, IndexOf gives -1 and the whole string is
            // kept.
            string Xamlfile = this.ToString();
            Xamlfile = Xamlfile.Substring(Xamlfile.IndexOf('.') + 1, (Xamlfile.Length - Xamlfile.IndexOf('.') - 1)) + ".Xaml";
            //if the page is already on top of the stack, dont add it again.
            if ((string)data.PageList[data.PageList.Count - 1] != Xamlfile)
                data.PageList.Add(Xamlfile);

            
            // Loaded removes itself once this page's load completes. The display handler is
            // shared by the pages, so it is taken off before it is added, leaving one.
            Application.Current.LoadCompleted +=new LoadCompletedEventHandler(Loaded);
            Microsoft.Win32.SystemEvents.DisplaySettingsChanged -= new EventHandler(data.CommonUtils.Displaychange);
            Microsoft.Win32.SystemEvents.DisplaySettingsChanged += new EventHandler(data.CommonUtils.Displaychange);



            // Item names hold underscores where culture names hold hyphens, so an item named en_US
            // matches "en-US"; the first match is selected, and with none SelectedIndex is left as
            // it was.
            for (int i = 0; i < Lang.Items.Count; i++)
            {
                ListBoxItem item = (ListBoxItem)Lang.Items[i];
                string languageName = item.Name;
                languageName = languageName.Replace('_', '-');
                                
                if ( languageName == data.culture)
                {
                    Lang.SelectedIndex = i;
                    return;
                }
            }
        }

        private void SelectLang( object sender, RoutedEventArgs e)
        {
            return;
        }

        private void NextPage(object obj, EventArgs e)
        {
            NavigationWindow window = (NavigationWindow)Application.Current.MainWindow;
            if (obj.Equals(Back))
            {
                data.CommonUtils.NavigateBack();
                return;
            }
            else if (obj.Equals(Nxt))
            {
                // SelectedItem is null when nothing is selected; data.culture is then kept.
                ListBoxItem item = (ListBoxItem)Lang.SelectedItem;
                if (item != null)
                    data.culture = item.Name.Replace('_', '-');
                

                CultureInfo CI = new CultureInfo(data.culture);
                try
                {
                    // The chosen culture is kept only when the application property keyed by its
                    // name holds the int 1; any other value, or a missing key whose null can't be
                    // unboxed to int, gives en-US. So Properties["fr-FR"] = 1 keeps fr-FR, while
                    // no entry falls back.
                    if ((int)Application.Current.Properties[data.culture] != 1)
                        CI = new CultureInfo("en-US");
                }
                catch(Exception)
                {
                    CI = new CultureInfo("en-US");
                }
                // The pages read their texts in data.culture_Info; data.culture keeps the chosen
                // name even when en-US is used.
                Thread.CurrentThread.CurrentUICulture = CI;
                data.culture_Info = CI;
                window.Navigate(new Uri("ConfigSelection.xaml", UriKind.RelativeOrAbsolute));
                return;
            }
            else
                 data.CommonUtils.CancelWizard();
        }

       private void Loaded(object sender, EventArgs e)
        {
            Application.Current.LoadCompleted -= new LoadCompletedEventHandler(Loaded);
            NavigationWindow window = (NavigationWindow)Application.Current.MainWindow;
            //this is a hack to repaint the border with the new color.
            Thickness t = Application.Current.MainWindow.BorderThickness;
            Application.Current.MainWindow.BorderThickness = t;
            
            if (window != null)
                window.ShowsNavigationUI = false;
        }

        #region Keyboard navigation
        void Main_KeyDown(object sender, KeyEventArgs e)
        {
            if (Can.IsFocused && (e.Key == Key.Tab))
            {
                Lang.Focus();
                e.Handled = true;
                return;
            }
            // Only these three keys are handled; Return moves focus forward rather than pressing a
            // button, and other keys leave e.Handled false for default handling.
            FocusNavigationDirection direction = FocusNavigationDirection.Next;
            switch (e.Key)
            {
                case Key.Left:
                    direction = FocusNavigationDirection.Previous;
                    e.Handled = true;
                    break;
                case Key.Right:
                    direction = FocusNavigationDirection.Next;
                    e.Handled = true;
                    break;
                case Key.Return:
                    direction = FocusNavigationDirection.Next;
                    e.Handled = true;
                    break;
                
            }

            TraversalRequest request = new TraversalRequest(direction);
            // IsFocused is true only for the element itself, so when a list item rather than Lang
            // holds focus, the last branch sends focus to Nxt.
            request.Wrapped = true;
            if (e.Handled == true)
            {
                if (Can.IsFocused) Can.MoveFocus(request);
                else if (Nxt.IsFocused) Nxt.MoveFocus(request);
                else if (Lang.IsFocused) Lang.MoveFocus(request);
                else Nxt.Focus();
            }
        }
        #endregion
    }
}
