using System;
using System.Collections;
using System.Reflection;
using System.Threading;
using Xunit;

namespace Tests.RawDataScope
{
    public class MarkerDrawBufferTests
    {
        /// <summary>
        /// Markers come in on the signal controller's thread while the transfer thread draws the
        /// samples they belong to: each is drawn once, and neither thread fails.
        /// </summary>
        [Fact]
        public void MarkersAddedWhileTheViewerDrawsAreEachDrawnOnce()
        {
            Type type = typeof(global::RawDataScope.RawDataScopeComponent).Assembly.GetType("RawDataScope.MarkerDrawBuffer");
            // The buffer's public constructor gets one null argument.
            object buffer = Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.Public, null, new object[] { null }, null);
            MethodInfo add = type.GetMethod("Add"), draw = type.GetMethod("GetDrawBuffer");
            const int count = 100000;
            Exception failure = null;
            var adding = new Thread(() =>
            {
                try
                {
                    // Each position from 0 to count − 1 is added exactly once.
                    for (int i = 0; i < count; i++)
                        add.Invoke(buffer, new object[] { 1u, (ulong)i, 1 });
                }
                catch (Exception e)
                {
                    failure = e;
                }
            });
            adding.Start();
            int drawn = 0;
            bool last;
            do
            {
                // The flag is read before drawing. The pass after the adding thread ends then
                // picks up whatever is left.
                last = !adding.IsAlive;
                drawn += ((ICollection)draw.Invoke(buffer, new object[] { 0ul, (long)count })).Count;
            } while (!last);

            Assert.Null(failure);
            // The total drawn equals the number added, so no marker was lost or drawn twice.
            Assert.Equal(count, drawn);
        }
    }
}
