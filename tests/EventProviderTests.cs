/*
 * Checks the event provider that the runtime uses for _IClientHelperEvents07_Event against a fake
 * connection point. Each added handler must get its own advised sink, and that sink forwards the
 * event to that handler alone. Removing a handler unadvises only its sink, and disposing the
 * provider unadvises the rest.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using Foobar2000Helper;
using Xunit;

namespace manager.Tests
{
    public class EventProviderTests
    {
        /// <summary>
        /// A connection point for _IClientHelperEvents07 only, which keeps its advised sinks.
        /// </summary>
        private class Point : IConnectionPointContainer, IConnectionPoint
        {
            /// <summary>
            /// Sorted by cookie, so the assert on Keys compares them in a fixed order.
            /// </summary>
            public readonly SortedDictionary<int, object> Sinks = new SortedDictionary<int, object>();
            private int next;

            public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP)
            {
                // The provider asks for the event interface's connection point; any other
                // interface gets null.
                ppCP = riid == typeof(_IClientHelperEvents07).GUID ? this : null;
            }

            public void Advise(object pUnkSink, out int pdwCookie)
            {
                // Cookies start at 1 and rise, so Sinks[1] and Sinks[2] belong to the first and
                // second handler.
                pdwCookie = ++next;
                Sinks.Add(pdwCookie, pUnkSink);
            }

            public void Unadvise(int dwCookie)
            {
                // Fails the test if the provider unadvises a cookie it was never given, or
                // unadvises the same cookie twice.
                Assert.True(Sinks.Remove(dwCookie));
            }

            public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) { throw new NotSupportedException(); }
            public void GetConnectionInterface(out Guid pIID) { throw new NotSupportedException(); }
            public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC) { throw new NotSupportedException(); }
            public void EnumConnections(out IEnumConnections ppEnum) { throw new NotSupportedException(); }
        }

        [Fact]
        public void EachHandlerGetsItsOwnSinkUntilRemovedOrDisposed()
        {
            var point = new Point();
            // The provider that the runtime creates for the event interface.
            var attribute = (ComEventInterfaceAttribute)typeof(_IClientHelperEvents07_Event)
                .GetCustomAttributes(typeof(ComEventInterfaceAttribute), false)[0];
            // The provider's constructor takes the connection point container, here the fake
            // Point.
            var provider = (_IClientHelperEvents07_Event)Activator.CreateInstance(attribute.EventProvider, point);

            bool? first = null, second = null;
            _IClientHelperEvents07_ServerStateChangedEventHandler one = running => first = running;
            _IClientHelperEvents07_ServerStateChangedEventHandler two = running => second = running;
            provider.add_ServerStateChanged(one);
            provider.add_ServerStateChanged(two);

            ((_IClientHelperEvents07)point.Sinks[1]).ServerStateChanged(true);
            ((_IClientHelperEvents07)point.Sinks[2]).ServerStateChanged(false);
            Assert.Equal(true, first);
            Assert.Equal(false, second);

            // Removing the first handler must unadvise cookie 1 only and leave the second
            // handler's sink in place.
            provider.remove_ServerStateChanged(one);
            Assert.Equal(new[] { 2 }, point.Sinks.Keys);

            ((IDisposable)provider).Dispose();
            Assert.Empty(point.Sinks);
        }
    }
}
