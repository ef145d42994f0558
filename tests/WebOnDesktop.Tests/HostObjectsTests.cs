/*
 * Checks that RegisterHostObject throws InvalidOperationException for a name that is already
 * registered, and that the failed call leaves the first object as the only entry.
 */
using System;
using Autodesk.UI.Windows.WebOnDesktop.Controls;
using Xunit;

namespace WebOnDesktop.Tests
{
    public class HostObjectsTests
    {
        [Fact]
        public void RegisteringANameTwiceThrowsAndKeepsTheFirstObject()
        {
            var args = new RegisterHostObjectsEventArgs();
            var first = new object();
            args.RegisterHostObject("bridge", first);

            Assert.Throws<InvalidOperationException>(() => args.RegisterHostObject("bridge", new object()));
            Assert.Same(first, Assert.Single(args.HostObjects).Value);
        }
    }
}
