using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using Xunit;

namespace GH_SAFE.Tests
{
    public class ValueTests
    {
        private static readonly Type[] Gated =
        {
            typeof(Simple), typeof(Pin), typeof(Roller), typeof(RestraintValue), typeof(FrameReleases),
            typeof(PartiallyFixSprings), typeof(ArraySpringStiffness), typeof(PointLoadForce),
            typeof(PointLoadDisplacement), typeof(ModifiersArea), typeof(ModifiersFrame)
        };

        private static GH_Component New(Type type) => (GH_Component)Activator.CreateInstance(type);

        private static void Pro(Action action) => Host.Pro(action);

        /// <summary>The output's branches, one per iteration, as plain values.</summary>
        private static List<List<object>> Branches(GH_Component c)
        {
            var data = c.Params.Output[0].VolatileData;
            return Enumerable.Range(0, data.Paths.Count)
                .Select(b => data.get_Branch(b).Cast<IGH_Goo>().Select(g => g.ScriptVariable()).ToList()).ToList();
        }

        private static object[] Flags(string pattern) => pattern.Select(ch => (object)(ch == '1')).ToArray();

        [Fact]
        public void SupportsGiveTheirSixFlagsInU1ToR3Order()
        {
            Host.Accepted();
            var fix = new Fix();
            Host.Solve(fix);
            Assert.Equal(Flags("111111"), Host.Out(fix, 0));

            Pro(() =>
            {
                foreach (var (c, flags) in new (GH_Component, string)[] { (new Pin(), "111000"), (new Roller(), "001000"), (new Simple(), "000000") })
                {
                    Host.Solve(c);
                    Assert.Equal(Flags(flags), Host.Out(c, 0));
                }
            });
        }

        [Fact]
        public void FastRestraintsGivesFlagsPerEntryAndAddsItsListUnwired()
        {
            Host.Accepted();
            var fast = new FastRestraints();
            Host.Solve(fast, (0, Host.Panel("0")), (0, Host.Panel("1")), (0, Host.Panel("2")), (0, Host.Panel("7")));
            Assert.Equal(new[] { Flags("111111"), Flags("111000"), Flags("001000"), Flags("000000") }, Branches(fast).Select(b => b.ToArray()));

            var unwired = new FastRestraints();
            Host.Solve(unwired);
            var list = Assert.IsType<GH_ValueList>(unwired.Params.Input[0].Sources.Single());
            Assert.Equal(new[] { "Fix", "Pin", "Roller", "Unsupported" }, list.ListItems.Select(i => i.Name));
            Assert.Equal("Unsupported", list.ListItems.Single(i => i.Selected).Name);
            Assert.Equal(Flags("000000"), Host.Out(unwired, 0));
        }

        [Theory]
        [InlineData(typeof(RestraintValue))]
        [InlineData(typeof(FrameReleases))]
        public void FlagComponentsPassTheirInputsInOrderAndDefaultToFalseToggles(Type type)
        {
            Host.Accepted();
            Pro(() =>
            {
                var wired = New(type);
                string pattern = "101101";
                Host.Solve(wired, pattern.Select((ch, i) => (i, (IGH_Param)Host.Toggle(ch == '1'))).ToArray());
                Assert.Equal(Flags(pattern), Host.Out(wired, 0));

                var unwired = New(type);
                Host.Solve(unwired);
                Assert.Equal(Flags("000000"), Host.Out(unwired, 0));
                Assert.All(unwired.Params.Input, p => Assert.False(Assert.IsType<GH_BooleanToggle>(p.Sources.Single()).Value));
            });
        }

        [Theory]
        [InlineData(typeof(PartiallyFixSprings), 6, "0")]
        [InlineData(typeof(ArraySpringStiffness), 6, "0")]
        [InlineData(typeof(PointLoadForce), 6, "0")]
        [InlineData(typeof(PointLoadDisplacement), 6, "0")]
        [InlineData(typeof(ModifiersArea), 10, "1")]
        [InlineData(typeof(ModifiersFrame), 8, "1")]
        [InlineData(typeof(Offset_End_Insertion_Point), 3, "0")]
        public void NumberComponentsPassTheirInputsInOrderAndDefaultToTheirPanels(Type type, int count, string panelDefault)
        {
            Host.Accepted();
            Pro(() =>
            {
                var wired = New(type);
                var values = Enumerable.Range(0, count).Select(i => i + 0.5).ToArray();
                Host.Solve(wired, values.Select((v, i) => (i, (IGH_Param)Host.Panel(v.ToString(System.Globalization.CultureInfo.InvariantCulture)))).ToArray());
                Assert.Equal(values.Cast<object>(), Host.Out(wired, 0));

                var unwired = New(type);
                Host.Solve(unwired);
                Assert.Equal(Enumerable.Repeat((object)double.Parse(panelDefault), count), Host.Out(unwired, 0));
                Assert.All(unwired.Params.Input, p => Assert.Equal(panelDefault, Assert.IsType<GH_Panel>(p.Sources.Single()).UserText));
            });
        }

        [Fact]
        public void GatedComponentsAreNotAvailableInFreeVersion()
        {
            Host.Accepted();
            foreach (GH_Component c in Gated.Select(New))
            {
                Host.Solve(c);
                Assert.Contains("This component is not available in free version", Host.Errors(c));
                Assert.Empty(Host.Out(c, 0));
            }
        }

        [Fact]
        public void AllValueComponentsNeedTheEula()
        {
            Host.FirstLoad();
            foreach (GH_Component c in Gated.Concat(new[] { typeof(Fix), typeof(FastRestraints), typeof(Offset_End_Insertion_Point) }).Select(New))
            {
                Host.Solve(c);
                Assert.Equal(new[] { "You must accept the EULA to use this plugin" }, Host.Errors(c));
                Assert.Empty(Host.Out(c, 0));
            }
        }
    }
}
