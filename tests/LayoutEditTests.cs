extern alias partner;
using System.Drawing;
using System.Windows.Forms;
using partner::neoXPartner;
using Xunit;

namespace neoXPartner.Tests
{
    // Issue 17: the small property window carries LayoutControl's own font/line panel, which the next selection puts
    // in it again; a user close (its X, an X close request) only hides it, so neither the window nor the panel is disposed.
    public class LayoutEditTests
    {
        [Fact]
        public void SmallPropertyWindowHidesOnUserCloseAndKeepsItsPanel()
        {
            PartnerInit.Start();
            var panel = new UserControl { Size = new Size(268, 40) };
            using (var form = new SmallPropertyForm())
            {
                form.SetPropertyControl(panel);
                form.Show();
                form.Close();
                Assert.False(form.IsDisposed);
                Assert.False(form.Visible);
                Assert.False(panel.IsDisposed);
                form.Show();
                Assert.Same(panel, form.GetPropertyControl());
            }
        }
    }
}
