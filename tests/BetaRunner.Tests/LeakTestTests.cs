/*
 * Tests the leak-test dialog and runner. The dialog's click handler splits the comma-separated
 * address box into its Servers list and closes with OK. TestRunner.RunTest, given an unreachable
 * server, reports the blocked connection and signals completion with a null exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace BetaRunner.Tests
{
    public class LeakTestTests
    {
        [Fact]
        public void TestForm_TakesAddressesAndHostNames()
        {
            using (var form = new TestForm())
            {
                Helpers.Get<TextBox>(form, "AddressesTextBox").Text = "localhost, 127.0.0.1";
                Helpers.Call(form, "RunTestButton_Click", null, EventArgs.Empty);

                Assert.Equal(new[] { "localhost", "127.0.0.1" }, form.Servers);
                Assert.Equal(DialogResult.OK, form.DialogResult);
            }
        }

        [Fact]
        public void RunTest_PassesWhenTheServerCannotBeReached()
        {
            var messages = new List<string>();
            // The exception starts non-null, so Assert.Null below proves the completion callback
            // ran with null rather than never ran.
            Exception finished = new Exception("not finished");
            bool cancelled = false;

            // The asserts follow at once, so the test relies on every callback having fired by the
            // time RunTest returns.
            TestRunner.RunTest(new[] { "localhost" }, ref cancelled, (msg, color) => messages.Add(msg), exp => finished = exp);

            Assert.Null(finished);
            Assert.Contains("Connection Blocked!", messages);
            // The pass summary must be the last message, so nothing may be reported after it.
            Assert.Equal("All leak attempts blocked.  Test passed.", messages.Last());
        }
    }
}
