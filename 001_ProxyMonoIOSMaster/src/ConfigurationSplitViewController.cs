using System;

using UIKit;
using Foundation;
using CoreGraphics;
using ObjCRuntime;
using Xamarin;

using System.Net.Sockets;

using ProxyPort.Configuration;

namespace Proxy.Mono.IOS.Master
{
    [Register("ConfigurationSplitViewController")]
    public class ConfigurationSplitViewController : UISplitViewController
    {
        public override void ViewDidLoad()
        {
            // A new delegate object is set before base loading so the split view uses it from the
            // start.
            Delegate = new SplitViewDelegate();
            base.ViewDidLoad();
        }

        void ReleaseDesignerOutlets()
        {
        }

        class SplitViewDelegate : UISplitViewControllerDelegate
        {
            public SplitViewDelegate()
            {
            }
        }
    }
}
