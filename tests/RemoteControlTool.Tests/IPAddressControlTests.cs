/*
 * Checks that IPAddressControl spreads a dotted address over its four fields, limits each field to
 * 255 and raises FieldChanged for the fields it changes.
 */
using System.Collections.Generic;
using GALSAZA.Core.UI.Controls;
using Xunit;

namespace RemoteControlTool.Tests
{
    public class IPAddressControlTests
    {
        [Fact]
        public void TextFillsTheFieldsReportsEachChangedFieldAndReadsBackDotted()
        {
            using (IPAddressControl control = new IPAddressControl())
            {
                List<string> changes = new List<string>();
                control.FieldChanged += (sender, e) => changes.Add(e.Field + "=" + e.Value);

                control.Text = "192.168.0.1";

                Assert.Equal("192.168.0.1", control.Text);
                // No event is expected for field 2, which receives 0.
                Assert.Equal(new[] { "0=192", "1=168", "3=1" }, changes);
            }
        }

        [Fact]
        public void AFieldAbove255IsLimitedTo255()
        {
            using (IPAddressControl control = new IPAddressControl())
            {
                // 300 does not fit one field, so the field takes 255 and the rest of the text is
                // kept.
                control.Text = "300.1.2.3";

                Assert.Equal("255.1.2.3", control.Text);
            }
        }
    }
}
