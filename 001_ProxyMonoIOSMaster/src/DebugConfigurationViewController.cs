using System;

using UIKit;
using Foundation;
using CoreGraphics;
using Xamarin;

using System.Net.Sockets;

using ProxyPort.Configuration;


namespace Proxy.Mono.IOS.Master
{
    [Register("DebugConfigurationViewController")]
    partial class DebugConfigurationViewController : UITableViewController
    {
		/// <summary>
		/// Builds a cell per log module, seeded with the module's current info state and wired to
		/// EnableStateChange.
		/// </summary>
		public override void ViewDidLoad()
		{
            foreach (IInformationLoggerModule CurrentLogger in ProxyReference.LogModules)
            {
                DebugModulesTableViewCell CurrentCell = new DebugModulesTableViewCell();

                CurrentCell.ModuleName = CurrentLogger.ModuleName;
                // The module name is stored as the accessibility identifier because
                // EnableStateChange matches the sending cell to its module by this value.
                CurrentCell.AccessibilityIdentifier = CurrentLogger.ModuleName;
                CurrentCell.ModuleEnabled = CurrentLogger.INFO;
                CurrentCell.DebugModuleEnableStateChanged += EnableStateChange;
            }
            // Clamps the stored level into 0..3 for the segmented control, so a level of 7 selects
            // segment 3 and -1 selects segment 0.
            DebugLevelEntry.SelectedSegment = Math.Max(0, Math.Min(ProxyReference.Config.DebugLevel, 3));
            base.ViewDidLoad();
		}

        void EnableStateChange(object sender, bool NewState)
        {
            // Only DebugModulesTableViewCell raises this event, so the cast holds for every
            // subscribed sender.
            DebugModulesTableViewCell SendingCell = (DebugModulesTableViewCell)sender;

            if (ProxyReference != null)
            {
                foreach (IInformationLoggerModule CurrentLogger in ProxyReference.LogModules)
                {
                    // Every module whose name equals the identifier is switched, so duplicate
                    // names all change together.
                    if (CurrentLogger.ModuleName == SendingCell.AccessibilityIdentifier)
                    {
                        if (NewState)
                        {
                            CurrentLogger.EnableInfo();
                        }
                        else
                        {
                            CurrentLogger.DisableInfo();
                        }
                    }
                }
            }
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
