/*
 * Checks that the CustomCommandRegistry singleton, indexed by device type and revision, gives each
 * pair its own command-set class. Types without revisions are keyed with a null revision, and a
 * type with no set gets null.
 */
using System;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using PRINOMEX.Domain.Protocols.PmBus;
using Xunit;

namespace PRINOMEX.Tests.Bags
{
    public class CustomCommandRegistryTests
    {
        [Theory]
        [InlineData(eMfrType.Obderen2978, eObderen2978Rev.Obderen2978Rev1_1, typeof(Obderen2978Rev1XCommands))]
        [InlineData(eMfrType.Obderen2978, eObderen2978Rev.Obderen2978Rev2_0, typeof(Obderen2978Rev20Commands))]
        [InlineData(eMfrType.Obderen3880, eObderen3880Rev.Obderen3880Rev1_0, typeof(Obderen3880Rev10Commands))]
        [InlineData(eMfrType.Obderen3880, eObderen3880Rev.Obderen3880Rev2_0, typeof(Obderen3880Rev20Commands))]
        [InlineData(eMfrType.Obderen2974, null, typeof(Obderen2974Commands))]
        [InlineData(eMfrType.Obderen2933, null, null)]
        public void EachDeviceAndRevisionGetsItsCommandSet(eMfrType type, object rev, Type expected)
        {
            var set = CustomCommandRegistry.Instance[new MfrAndRev(type, rev)];
            // Comparing types, with null kept as null, covers the row whose expected set is null.
            Assert.Equal(expected, set == null ? null : set.GetType());
        }
    }
}
