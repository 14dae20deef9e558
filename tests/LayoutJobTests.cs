extern alias partner;
using System;
using System.Linq;
using partner::neoXPartner;
using Xunit;

namespace neoXPartner.Tests
{
    // Issue 20: the layout editing jobs (38-56) in the shared main window.
    [Collection(PartnerWindow.Name)]
    public class LayoutJobTests
    {
        readonly PartnerWindow w;

        public LayoutJobTests(PartnerWindow w)
        {
            this.w = w;
        }

        static ChildLayout Current()
        {
            return DataCenter.GetData().GetCurrentPartnerData().layoutManager.GetCurrentLayout().GetCurrentChildLayout();
        }

        // Job 28: the quick bar's zoom buttons step the label view's scale.
        [Fact]
        public void ZoomButtonsStepTheScale()
        {
            w.Fresh();
            float before = w.Run(() => Current().vop.scalePercent);
            w.Run(() => PartnerWindow.Click(w.Form.GetToolBar(), "zoomInButton"));
            Assert.Equal(before + 3.33333325f, w.Run(() => Current().vop.scalePercent), 3);
            w.Run(() => PartnerWindow.Click(w.Form.GetToolBar(), "zoomOutButton"));
            w.Run(() => PartnerWindow.Click(w.Form.GetToolBar(), "zoomOutButton"));
            Assert.Equal(before - 3.33333325f, w.Run(() => Current().vop.scalePercent), 3);
        }
    }
}
