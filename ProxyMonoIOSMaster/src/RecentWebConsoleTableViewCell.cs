using Foundation;
using UIKit;
using CoreGraphics;

namespace Proxy.Mono.IOS.Master
{
	[Register("RecentWebConsoleTableViewCell")]
	public class RecentWebConsoleTableViewCell : UITableViewCell
	{
		public string WebConsoleName
		{
			set
			{
				NameDisplay.Text = value;
			}
		}

		public string WebConsoleDescription
		{
			set
			{
				NSAttributedString attrString = new NSAttributedString(value,
					new NSStringAttributes { 
                                ForegroundColor = UIColor.Black
                            });

				DescriptionDisplay.AttributedText = attrString;
                
			}
		}

		[Outlet]
		UILabel DescriptionDisplay { get; set; }

		[Outlet]
		UILabel NameDisplay { get; set; }

		/// <summary>
		/// Disposes and nulls both outlets when they are connected.
		/// </summary>
		private void ReleaseDesignerOutlets()
		{
			if (NameDisplay != null)
			{
				NameDisplay.Dispose();
				NameDisplay = null;
			}
			if (DescriptionDisplay != null)
			{
				DescriptionDisplay.Dispose();
				DescriptionDisplay = null;
			}
		}
	}
}
