using System.Collections.Generic;
using Fentera;
using Xunit;

namespace Game.Tests
{
    // A debug menu's dynamic entries: a supplier calls the static method it was made from and each entry runs
    // its callback, a System.Action that namespace Fentera's own Action class must not hide.
    public class NamesTests
    {
        /// <summary>
        /// Static because Entries is static and takes no instance; the callback sets it so the test
        /// can tell that the entry ran.
        /// </summary>
        private static bool s_ran;

        public static List<DynamicDebugMethod> Entries()
        {
            return new List<DynamicDebugMethod> { new DynamicDebugMethod(() => s_ran = true, "Reset", "Resets it") };
        }

        [Fact]
        public void DebugMethodSupplierListsEntriesWhoseCallbacksRun()
        {
            // Entries must stay public, because GetMethod given only a name finds public members
            // only.
            var supplier = new DynamicDebugMethodSupplier(typeof(NamesTests).GetMethod(nameof(Entries)));

            List<DynamicDebugMethod> entries = supplier.Invoke();

            Assert.Single(entries);
            Assert.Equal("Reset", entries[0].Name);
            entries[0].Action();
            Assert.True(s_ran);
        }
    }
}
