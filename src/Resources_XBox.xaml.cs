/*
 * Resource dictionary code-behind that gives a TextBlock a right margin of 138 when the wizard
 * runs right-to-left.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;

namespace TVWizard10ft
{
	/// <summary>
	/// Interaction logic for Resources_XBox.xaml
	/// </summary>
	public partial class Resources_XBox : ResourceDictionary
	{
		public Resources_XBox()
		{
			InitializeComponent();
		}

		private void RTLCheckMargin(object sender, RoutedEventArgs e)
		{
			if (data.FlowDirection == FlowDirection.RightToLeft)
			{
				TextBlock textBlock = sender as TextBlock;
				Thickness margin = textBlock.Margin;
				// Only the right side changes; the other margin sides keep their XAML values.
				margin.Right = 138d;
				textBlock.Margin = margin;
			}
		}
	}
}
