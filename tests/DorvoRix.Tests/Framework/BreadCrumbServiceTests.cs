/*
 * Tests the breadcrumb stack: GoBack returns the crumb before the current one and drops the last
 * two, so A, B, C becomes A alone with nowhere left to go. With a single crumb, GoBack throws
 * InvalidOperationException and there is no parent crumb.
 */
using System;
using DorvoRix.Services.Searching;
using Xunit;

namespace DorvoRix.Tests.Framework
{
    public class BreadCrumbServiceTests
    {
        [Fact]
        public void GoBackReturnsTheParentAndDropsTwoCrumbs()
        {
            var crumbs = new BreadCrumbService<string>();
            crumbs.AddCrumb("A");
            crumbs.AddCrumb("B");
            crumbs.AddCrumb("C");

            Assert.Equal("C", crumbs.CurrentCrumb());
            Assert.Equal("B", crumbs.ParentCrumb());
            Assert.Equal("B", crumbs.GoBack());
            Assert.Equal("A", crumbs.CurrentCrumb());
            Assert.False(crumbs.CanGoBack());
        }

        [Fact]
        public void GoBackWithOneCrumbThrows()
        {
            var crumbs = new BreadCrumbService<string>();
            crumbs.AddCrumb("A");

            Assert.Throws<InvalidOperationException>(() => crumbs.GoBack());
            Assert.Null(crumbs.ParentCrumb());
        }
    }
}
