/*
 * Checks the helper types on their own: command-line parsing, the profile file reader and writer,
 * conversion between a screen colour and diffuse and ambient values, and moving items in a loaded
 * palette. Each class builds its own input, so none of them needs the form.
 */
using System;
using System.Drawing;
using System.IO;
using LorreLix.controls;
using Xunit;
using ZenlaLor.MMD;
using ZenlaLor.Util;

namespace LorreLix.Tests
{
    public class EnvironmentParamsTests
    {
        /// <summary>
        /// The first entry is the program path even though it starts with a slash. /Path and -V are
        /// switches, while the lone - is neither a switch nor another parameter.
        /// </summary>
        private readonly EnvironmentParams ep = new EnvironmentParams(new[] {
            "/opt/tools/LorreLix.exe", "/Path:c:\\x:y", "-V", "first.dat", "-", "second.txt" });

        [Fact]
        public void SwitchesKeepValuesAfterTheFirstColonAndIgnoreCase()
        {
            // Only the first colon splits name from value, so the colons inside the value stay.
            Assert.Equal("c:\\x:y", ep.getSwitchValue("PATH"));
            // A switch given with no value reads as 1.
            Assert.Equal("1", ep.getSwitchValue("v"));
            Assert.True(ep.hasSwitch("V"));
            Assert.False(ep.hasSwitch("-"));
            Assert.Null(ep.getSwitchValue("missing"));
            Assert.Equal(2, ep.switchParamCount);
            // When a switch is repeated, differing only in case, the later one wins.
            Assert.Equal("2", new EnvironmentParams(new[] { "p", "/n:1", "/N:2" }).getSwitchValue("n"));
        }

        [Fact]
        public void TheFirstArgumentIsTheProgramEvenWithALeadingSlash()
        {
            Assert.Equal("/opt/tools", ep.getMyDirectory());
            Assert.Equal("LorreLix.exe", ep.getMyName());
            Assert.Equal("LorreLix", ep.getMyName(false));
            // A name with no extension comes back unchanged.
            Assert.Equal("LorreLix", new EnvironmentParams(new[] { "LorreLix" }).getMyName(false));
        }

        [Fact]
        public void OtherParametersKeepTheirOrderAndCanBeSearched()
        {
            Assert.Equal(new[] { "/opt/tools/LorreLix.exe", "first.dat", "second.txt" }, ep.getOtherParams());
            Assert.Equal(3, ep.otherParamCount);
            // This counts two switches and three others; the lone - is not counted.
            Assert.Equal(5, ep.paramCount);
            Assert.Equal("second.txt", ep.getStartsWith("sec", 0));
            // The search starts at index 2, past first.dat at index 1.
            Assert.Null(ep.getStartsWith("first", 2));
            Assert.Equal("first.dat", ep.getEndsWith(".dat", 1));
            // With no arguments there is no program path to take a directory from.
            Assert.Null(new EnvironmentParams(null).getMyDirectory());
        }
    }

    /// <summary>
    /// Runs through the profile API stand-in in stubs/kernel32, preloaded by the test command.
    /// </summary>
    public class IniFileReaderWriterTests : IDisposable
    {
        private readonly string path = Path.GetTempFileName();
        private readonly IniFileReaderWriter ini;

        public IniFileReaderWriterTests()
        {
            ini = new IniFileReaderWriter(path);
        }

        public void Dispose()
        {
            File.Delete(path);
        }

        [Fact]
        public void EachValueTypeReadsBackAndMissingKeysGiveDefaults()
        {
            DateTime when = new DateTime(2026, 12, 15, 9, 30, 0);
            // Keys given without a section go to the config section, as the listing test shows.
            ini.setValue("name", "Zenla ü");
            ini.setValue("count", 42u);
            ini.setValue("on", true);
            ini.setValue("when", when);
            ini.setValue("word", "abc");

            Assert.Equal("Zenla ü", ini.getValue("name"));
            Assert.Equal(42u, ini.getValueAsUint("count"));
            Assert.True(ini.getValueAsBool("on"));
            Assert.Equal(when, ini.getValueAsDateTime("when"));
            // A value that is not a number reads as 0.
            Assert.Equal(0u, ini.getValueAsUint("word"));
            // Missing keys give empty text, 0, false or DateTime.MinValue rather than failing.
            Assert.Equal("", ini.getValue("missing"));
            Assert.Equal(0u, ini.getValueAsUint("missing"));
            Assert.False(ini.getValueAsBool("missing"));
            Assert.Equal(DateTime.MinValue, ini.getValueAsDateTime("other", "missing"));
        }

        [Fact]
        public void KeysAndSectionsAreListedAndRemoved()
        {
            ini.setValue("a", "1");
            ini.setValue("b", "2");
            ini.setValue("other", "c", "3");
            Assert.Equal(new[] { "a", "b" }, ini.getAllKeys());
            Assert.Equal(new[] { "config", "other" }, ini.getAllSections());

            Assert.True(ini.removeValue("a"));
            // An empty key name removes nothing and reports false.
            Assert.False(ini.removeValue(""));
            Assert.Equal(new[] { "b" }, ini.getAllKeys());
            Assert.True(ini.removeValuesOf("other"));
            // A removed section lists as null, not as an empty array, and so does the emptied file
            // below.
            Assert.Null(ini.getAllKeysOf("other"));
            Assert.Equal(new[] { "config" }, ini.getAllSections());

            ini.setValue("other", "c", "3");
            ini.removeAll();
            Assert.Null(ini.getAllSections());
        }
    }

    public class ColorTests
    {
        private static MMDColor toMMDColor(Color c)
        {
            // ColorCalc is looked up by name in the assembly that holds MMDColor.
            return (MMDColor)typeof(MMDColor).Assembly.GetType("ZenlaLor.MMD.ColorCalc")
                .GetMethod("toMMDColor", new[] { typeof(Color) }).Invoke(null, new object[] { c });
        }

        [Fact]
        public void AColourTurnsIntoDiffuseAndAmbientAndBack()
        {
            MMDColor mc = toMMDColor(Color.FromArgb(255, 128, 0));

            // Diffuse is the channel × 0.51 / 154 and ambient is the channel × 0.49 / 255, so 255
            // gives about 0.8445 and exactly 0.49.
            Assert.Equal(255 * 0.51 / 154, mc.diffuse.r, 12);
            Assert.Equal(128 * 0.51 / 154, mc.diffuse.g, 12);
            Assert.Equal(0, mc.diffuse.b);
            Assert.Equal(0.49, mc.ambient.r, 12);
            Assert.Equal(128 * 0.49 / 255, mc.ambient.g, 12);
            Assert.Equal(Color.FromArgb(255, 128, 0).ToArgb(), mc.toColor().ToArgb());
        }

        [Fact]
        public void AnotherLightScalesTheDiffuseAndCapsAt255()
        {
            MMDColor mc = toMMDColor(Color.FromArgb(100, 200, 0));

            // The expected values fit diffuse × light + ambient × 255. At light 0 only ambient is
            // left, so 100 gives 49 and 200 gives 98. At 255, 100 gives about 84 + 49 = 133, and
            // 200 gives about 169 + 98 = 267, held at 255.
            Assert.Equal(Color.FromArgb(49, 98, 0).ToArgb(), mc.toColor(0).ToArgb());
            Assert.Equal(Color.FromArgb(133, 255, 0).ToArgb(), mc.toColor(255).ToArgb());
        }
    }

    public class ListLoaderTests
    {
        [Fact]
        public void MoveCarriesAnItemOnePlaceEitherWay()
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, "A\t0\t0\t0\t0\t0\t0\t\nB\t0\t0\t0\t0\t0\t0\t\nC\t0\t0\t0\t0\t0\t0\t\n");
            ListLoader ll = new ListLoader(path);
            // The loader reads the file when it is constructed, so the file can be deleted at
            // once.
            File.Delete(path);

            // move takes an index and a step: index 0 down one gives BAC, then index 2 up one
            // gives BCA.
            ll.move(0, 1);
            Assert.Equal("BAC", ll[0].name + ll[1].name + ll[2].name);
            ll.move(2, -1);
            Assert.Equal("BCA", ll[0].name + ll[1].name + ll[2].name);
        }
    }
}
