/*
 * Table cell for one recent host. Its write-only properties copy text or an image straight into
 * labels and an image view connected from the storyboard. Each setter needs its outlet to be
 * connected, since none reads a value back or checks the outlet first.
 */
using Foundation;
using UIKit;

namespace Proxy.Mono.IOS.Master
{
	[Register("RecentHostsTableViewCell")]
	public class RecentHostsTableViewCell : UITableViewCell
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

		public string ProtocolInfo
		{
			set
			{
				ProtocolDisplay.Text = value;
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
		UILabel ProtocolDisplay { get; set; }

		[Outlet]
		UIImageView ThumbnailDisplay { get; set; }

		[Outlet]
		UILabel UsernameDisplay { get; set; }

		/// <summary>
		/// Disposes every connected outlet and sets it to null, so a second call finds nothing to
		/// release.
		/// </summary>
		private void ReleaseDesignerOutlets()
		{
			if (NameDisplay != null)
			{
				NameDisplay.Dispose();
				NameDisplay = null;
			}
			if (ProtocolDisplay != null)
			{
				ProtocolDisplay.Dispose();
				ProtocolDisplay = null;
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
