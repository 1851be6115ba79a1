/*
 * Table cell for one running session. Its write-only properties put a name, user, gateway or image
 * into storyboard outlets, so those outlets must be connected before any of them is set.
 */
using Foundation;
using UIKit;

namespace Proxy.Mono.IOS.Master
{
	[Register("RunningSessionsTableViewCell")]
	public class RunningSessionsTableViewCell : UITableViewCell
	{
		public string Name
		{
			set
			{
				NameDisplay.Text = value;
			}
		}

		public UIImage Thumbnail
		{
			set
			{
				ThumbnailDisplay.Image = value;
			}
		}

		public string GatewayName
		{
			set
			{
				GatewayDisplay.Text = value;
			}
		}

		public string Username
		{
			set
			{
				UsernameDisplay.Text = value;
			}
		}

		[Outlet]
		UILabel GatewayDisplay { get; set; }

		[Outlet]
		UILabel NameDisplay { get; set; }

		[Outlet]
		UIImageView ThumbnailDisplay { get; set; }

		[Outlet]
		UILabel UsernameDisplay { get; set; }

		/// <summary>
		/// Disposes each connected outlet and sets it to null, so running it twice releases nothing
		/// more.
		/// </summary>
		private void ReleaseDesignerOutlets()
		{
			if (NameDisplay != null)
			{
				NameDisplay.Dispose();
				NameDisplay = null;
			}
			if (ThumbnailDisplay != null)
			{
				ThumbnailDisplay.Dispose();
				ThumbnailDisplay = null;
			}
			if (UsernameDisplay != null)
			{
				UsernameDisplay.Dispose();
				UsernameDisplay = null;
			}
			if (GatewayDisplay != null)
			{
				GatewayDisplay.Dispose();
				GatewayDisplay = null;
			}
		}
	}
}
