/*
 * Builds the wizard page that lists HDTV output formats and keeps only those the TV hardware
 * reports in data.TvObj.AvailableFormats, with Custom.xml able to hide or rename each one. Each
 * list item carries its format as a hexadecimal bit mask in its Tag. MyInit filters the list, then
 * selects either the current hardware format or, when going back, the index saved in
 * data.currentFormat. FormatChange copies the selected Tag into data.SelFmt and shows the standard
 * or widescreen picture, and NextPage saves the index, applies the configuration and moves on
 * through Timer.Xaml.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.Windows.Controls;
using System.Windows.Input;
using System.IO;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using System.Windows;
using System.Xml;
using System.Windows.Shapes;
using Microsoft.Win32;
namespace TVWizard10ft
{
    /// <summary>
    /// HDTVPage
    /// </summary>
    /// 

    public partial class HDTVPage : System.Windows.Controls.Grid
    {
        void MyInit()
        {
            Title_P2.Text = data.LocRM.GetString("Title_P2", data.culture_Info);
            // The body text has its own key, HDTV_TextBlock_5, while the three buttons reuse the
            // keys shared with the connector page.
            TextBlock_5.Text = data.LocRM.GetString("HDTV_TextBlock_5", data.culture_Info);
            WideScreenTV.Text = data.LocRM.GetString("WideScreenTV", data.culture_Info);
            NormalTV.Text = data.LocRM.GetString("NormalTV", data.culture_Info);
            Recommended.Text = data.LocRM.GetString("Recommended", data.culture_Info);
            Nxt.Content = data.LocRM.GetString("Next", data.culture_Info);
            Can.Content = data.LocRM.GetString("Cancel", data.culture_Info);
            Bac.Content = data.LocRM.GetString("Back", data.culture_Info);
            this.FlowDirection = data.FlowDirection;
            String theId = this.ToString();

            theId = theId.Substring(theId.IndexOf('.') + 1, theId.Length - (theId.IndexOf('.') + 1)) + ".Xaml";
            // The id is added only when it is not already the last entry, so the same page is
            // never recorded twice in a row.
            if ((string)data.PageList[data.PageList.Count - 1] != theId)
            {
                data.PageList.Add(theId);
            }

            


            Microsoft.Win32.SystemEvents.DisplaySettingsChanged += new EventHandler(this.Displaychange);
            // The page lets go of the system event when it leaves the window.
            this.Unloaded += delegate { Microsoft.Win32.SystemEvents.DisplaySettingsChanged -= new EventHandler(this.Displaychange); };
            
            // The standard-TV picture starts hidden; FormatChange decides which picture shows once
            // a format is selected.
            TVImageO.Visibility = Visibility.Collapsed;
            uint type = data.TvObj.TvType;
            // Bit mask of formats the hardware supports; an item stays in the list only if every
            // bit of its Tag is set here.
            uint avail_formats = data.TvObj.AvailableFormats;

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;

            // Loaded removes itself once this page's load completes.
            Application.Current.LoadCompleted += new LoadCompletedEventHandler(this.Loaded);

            try
            {
                String Path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles);
                doc.Load(Path + "\\Intel\\TVWiz10f\\Custom.xml");

                // Walks backwards so that removing item i does not shift the items still to be
                // visited.
                for (int i = Country.Items.Count - 1; i >= 0; i--)
                {
                    try
                    {
                        ListBoxItem item = (ListBoxItem)(Country.Items[i]);
                        XmlNodeList list = doc.GetElementsByTagName(item.Name);
                        // Tag is parsed as hexadecimal. With avail_formats 0x6, a Tag of "4"
                        // passes (0x6 & 0x4 = 0x4) and a Tag of "9" is removed (0x6 & 0x9 = 0). A
                        // Tag that fails to parse throws into this item's catch, and the item
                        // stays in the list.
                        UInt32 options = uint.Parse((string)item.Tag, System.Globalization.NumberStyles.AllowHexSpecifier);
                        if (list.Count != 0 || (avail_formats & options) != options)
                        {
                            // An item is removed if the hardware lacks any of its bits, or if the
                            // vendor text is "no". Items that have no entry in Custom.xml get the
                            // hardware check alone.
                            if ((((avail_formats & options) != options)) || ((avail_formats & options) == options) && (list.Item(0).InnerText == "no"))
                            {
                                Country.Items.Remove(item);

                            }
                            else
                            {
                                // Reached only when Custom.xml has an entry other than "no" and
                                // the hardware supports the format; the entry's text replaces the
                                // item's label.
                                item.Content = list.Item(0).InnerText;
                            }
                        }
                    }
                    catch (Exception) { }
                }
            }
            catch (Exception)
            {
                // Without a readable Custom.xml only the hardware check is applied, and every
                // remaining label stays as defined.
                for (int i = Country.Items.Count - 1; i >= 0; i--)
                {
                    try
                    {
                        ListBoxItem item = (ListBoxItem)(Country.Items[i]);
                        UInt32 options = uint.Parse((string)item.Tag, System.Globalization.NumberStyles.AllowHexSpecifier);
                        if ((avail_formats & options) != options)
                        {
                            Country.Items.Remove(item);
                        }
                    }
                    catch (Exception) { }
                }
            }
            if (!data.backing)
            {
                // Clears bit 0 before comparing with the Tags, so a current format of 0x201 is
                // looked up as 0x200.
                data.SelFmt = data.TvObj.CurrentTvFormat & 0xfffffffe;
                // A value below the lowest Tag, F480i59's, is treated as no format. The default is
                // then F720p60's Tag.
                if (data.SelFmt < (uint)TVFORMATS.IGFX_HDTV_SMPTE_170M_480i59)
                {
                    Country.SelectedIndex = 0;
                    data.SelFmt = (uint)TVFORMATS.IGFX_HDTV_SMPTE_296M_720p60;
                }
                // Selects the first item whose Tag equals SelFmt; if none matches, the selection
                // is left as it was. After the fallback above, this means index 0 stays selected
                // when no remaining item has F720p60's Tag.
                for (int i = 0; i < Country.Items.Count; i++)
                {
                    ListBoxItem item = (ListBoxItem)(Country.Items[i]);
                    UInt32 options = uint.Parse((string)item.Tag, System.Globalization.NumberStyles.AllowHexSpecifier);
                    if (data.SelFmt == options)
                    {
                        Country.SelectedIndex = i;
                        break;
                    }
                }
            }
            else
            {
                // Going back restores the index NextPage saved. It is applied to the list as
                // filtered now.
                Country.SelectedIndex = data.currentFormat;
            }
            Recommended.Visibility = Visibility.Collapsed;
            // The native-resolution hint appears for a digital connection: either one was
            // selected, or data.TvType is 0 and data.Digital is non-zero. The label of the first
            // item whose Tag equals NativeResolution is appended. The text was reset from
            // resources at the top, so it is not appended twice. If no item matches, the hint
            // stays hidden.
            if ((data.DigitalSelected) || ((data.TvType == 0) && (data.Digital != 0)))
            {
                UInt32 native = data.TvObj.NativeResolution;
                for (int i = 0; i < Country.Items.Count; i++)
                {
                    ListBoxItem item = (ListBoxItem)(Country.Items[i]);
                    UInt32 options = uint.Parse((string)item.Tag, System.Globalization.NumberStyles.AllowHexSpecifier);
                    if (native == options)
                    {
                        Recommended.Visibility = Visibility.Visible;
                        Recommended.Text += " " + item.Content;
                        break;
                    }
                }
            }
            Nxt.Focus();
            // Brings a selection made by index into view, since it can lie far down the list.
            Country.ScrollIntoView(Country.SelectedItem);
            this.KeyDown += new KeyEventHandler(this.Main_KeyDown);
        }
        void Init(object sender, EventArgs args)
        {
            MyInit();
        
        }

        void FormatChange(object sender, RoutedEventArgs e)
        {
            TVImageW.Visibility = Visibility.Collapsed;
            TVImageO.Visibility = Visibility.Collapsed;

            ListBoxItem item = (ListBoxItem)(Country.SelectedItem);
            data.SelFmt = uint.Parse((string)item.Tag, System.Globalization.NumberStyles.AllowHexSpecifier);

            WideScreenTV.Visibility = Visibility.Collapsed;
            NormalTV.Visibility = Visibility.Collapsed;
            // The five 480-line and 576-line formats get the standard-screen picture and text;
            // every other format gets the widescreen one.
            if (item.Name == "F480i59" || item.Name == "F480p60" || item.Name == "F480p59" || item.Name == "F576i50" || item.Name == "F576p50")
            {
                TVImageO.Visibility = Visibility.Visible;
                NormalTV.Visibility = Visibility.Visible;
            }
            else
            {
                TVImageW.Visibility = Visibility.Visible;
                WideScreenTV.Visibility = Visibility.Visible;
            }

            // Shows a one-based position, for example "3 | 12" for the third of twelve items.
            HdtvListInd.Text = (Country.SelectedIndex + 1).ToString() + " | " + (Country.Items.Count).ToString();
        }

        void NextPage(object sender, EventArgs e)
        {
            NavigationWindow Host = (NavigationWindow)Application.Current.MainWindow;
            if (sender.Equals(Nxt))
            {
                // The index is saved for MyInit's going-back path, and SetConfig applies the
                // settings. Timer.Xaml is then shown with NextPage set to SizingPage.Xaml and
                // CurrentPage set to this page.
                data.currentFormat = Country.SelectedIndex;
                data.CommonUtils.SetConfig(false);
                Application.Current.Properties["NextPage"] = "SizingPage.Xaml";
                Application.Current.Properties["CurrentPage"] = "HDTVPage.Xaml";
                Host.Navigate(new System.Uri("Timer.Xaml", UriKind.RelativeOrAbsolute));
            }
            else if (sender.Equals(Bac))
                data.CommonUtils.NavigateBack();
            else
            {
                // Any sender other than Nxt or Bac cancels the wizard.
                data.CommonUtils.CancelWizard();
            }

        }
        void Loaded(object sender, EventArgs e)
        {
            // Removes itself with a fresh delegate, which matches because delegates compare equal
            // by target and method.
            Application.Current.LoadCompleted -= new LoadCompletedEventHandler(this.Loaded);
            NavigationWindow Host = (NavigationWindow)Application.Current.MainWindow;
            if (Host != null)
            {
                Host.ShowsNavigationUI = false;
            }
        }

        void ListDown(object sender, EventArgs e)
        {
            if (((Button)sender).Name == "Form_Down_Button")
            {
                // Moves only when the whole step of five fits: at index 8 of 12 items, 13 is out
                // of range and the selection stays.
                if ((Country.SelectedIndex + 5) < Country.Items.Count)
                {
                    Country.SelectedIndex = Country.SelectedIndex + 5;
                }
            }

        }
        void ListUp(object sender, EventArgs e)
        {
            if (((Button)sender).Name == "Form_Up_Button")
            {
                // Moves up five only from index 5 or later, since the index minus 4 must be above
                // 0. Index 5 goes to 0, and index 4 stays where it is.
                if ((Country.SelectedIndex - 4) > 0)
                {
                    Country.SelectedIndex = Country.SelectedIndex - 5;
                }
            }

        }
        private void Main_KeyDown(
          object sender,
          System.Windows.Input.KeyEventArgs e)
        {
            // Tab from Can puts focus on the list and leaves it there.
            if (Can.IsFocused)
                if (e.Key == System.Windows.Input.Key.Tab)
                {
                    Country.Focus();
                    e.Handled = true;
                    return;
                }        
            // Set the FocusNavigationDirection based on the KeyEventArgs.
            System.Windows.Input.FocusNavigationDirection focusDirection =
                System.Windows.Input.FocusNavigationDirection.Next;

            switch (e.Key)
            {
                case System.Windows.Input.Key.Left:
                    focusDirection = System.Windows.Input.FocusNavigationDirection.Previous;
                    e.Handled = true;
                    // Left and Right between the two list buttons swap focus directly: Left from
                    // the up button goes to the down button, and Right from the down button goes
                    // back up.
                    if (Form_Up_Button.IsFocused) { Form_Down_Button.Focus(); return; }
                    break;
                case System.Windows.Input.Key.Right:
                    focusDirection = System.Windows.Input.FocusNavigationDirection.Next;
                    e.Handled = true;
                    if (Form_Down_Button.IsFocused) { Form_Up_Button.Focus(); return; }
                    break;
                case System.Windows.Input.Key.Up:
                    // Up always returns focus to the list.
                    Country.Focus();
                    e.Handled = true;
                    return;
                case System.Windows.Input.Key.Return:
                    // Return on the list or on the page-step buttons sends focus to Nxt. On Nxt,
                    // Bac or Can this handler leaves the key unhandled.
                    if (!((Bac.IsFocused) || (Nxt.IsFocused) || (Can.IsFocused)))
                    {
                        Nxt.Focus();
                        e.Handled = true;
                        return;
                    }
                    break;
                case Key.PageUp:
                    // PageUp and PageDown use the same five-item step and bounds as the two
                    // buttons, but only while the list itself has focus.
                    if (Country.IsFocused)
                    {
                        if ((Country.SelectedIndex - 4) > 0)
                        {
                            Country.SelectedIndex = Country.SelectedIndex - 5;
                        }
                        e.Handled = true;
                        return;
                    }
                    break;
                case Key.PageDown:
                    if (Country.IsFocused)
                    {
                        if ((Country.SelectedIndex + 5) < Country.Items.Count)
                        {
                            Country.SelectedIndex = Country.SelectedIndex + 5;
                        }
                        e.Handled = true;
                        return;
                    }
                    break;
                default:
                    break;
            }

            // Create a TraversalRequest to handle button focus traversals.
            System.Windows.Input.TraversalRequest tRequest =
                new System.Windows.Input.TraversalRequest(focusDirection);
            tRequest.Wrapped = true;

            // MoveFocus to Navigate Buttons.
            if (e.Handled == true)
            {
                // Only Left and Right arrive here handled. Each of the three buttons and the list
                // moves focus in the chosen direction, wrapping at the ends, and from any other
                // element focus goes to Nxt.
                if (Can.IsFocused) { Can.MoveFocus(tRequest); return; }
                else if (Nxt.IsFocused) { Nxt.MoveFocus(tRequest); return; }
                else if (Bac.IsFocused) { Bac.MoveFocus(tRequest); return; }
                else if (Country.IsFocused) { Country.MoveFocus(tRequest); return; }
                else { Nxt.Focus(); }
            }
        }

        public void Displaychange(Object sender, EventArgs e)
        {

        }
    }
}
