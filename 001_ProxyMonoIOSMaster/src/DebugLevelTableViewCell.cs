using System;

using UIKit;
using Foundation;
using CoreGraphics;
using Xamarin;

using System.Net.Sockets;

using ProxyPort.Configuration;


namespace Proxy.Mono.IOS.Master
{
	[Register("DebugLevelTableViewCell")]
	partial class DebugLevelTableViewCell : UITableViewCell
	{
		/// <summary>
		/// Hooks up the control only when a proxy is present, so without one the segment keeps its
		/// designer state and changes are not stored.
		/// </summary>
		public override void AwakeFromNib()
		{
			base.AwakeFromNib();
            if (ProxyReference != null)
            {
                SetupDebugLevelDisplay();
                DebugLevelEntry.ValueChanged += DebugLevelEntryValueChanged;
            }
        }

        void SetupDebugLevelDisplay()
        {
            // The stored level is used as the segment index with no range check, so it must lie
            // within the control's segment count.
            DebugLevelEntry.SelectedSegment = ProxyReference.Config.DebugLevel;
        }

        void DebugLevelEntryValueChanged(object sender, EventArgs e)
        {
            // Every selection writes straight to the config, with the segment index becoming the
            // debug level.
            ProxyReference.Config.DebugLevel = (int)DebugLevelEntry.SelectedSegment;
        }

        [Outlet]
        UISegmentedControl DebugLevelEntry { get; set; }

        void ReleaseDesignerOutlets()
        {
            if (DebugLevelEntry != null)
            {
                DebugLevelEntry.Dispose();
                DebugLevelEntry = null;
            }
        }
    }
}
