/*
 * Tests the Grasshopper define components, which add materials, frame and area sections, point
 * springs and groups to a model from Host. Each test starts a model, wires Execute, the model and
 * then the inputs from index 2 on through Run, and solves. It checks the name and model outputs,
 * the model units, and the argument arrays recorded under each call name in the new item's Given.
 * Failure cases compare a State snapshot before and after for a missing material, a taken name, a
 * failed call, Execute off and the free licence. Components that need the paid licence run inside
 * Pro.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using SAFEv1;
using Xunit;

namespace GH_SAFE.Tests
{
    public class DefineTests
    {
        /// <summary>
        /// Runs the action under the paid licence; code outside it runs under the free licence.
        /// </summary>
        private static void Pro(Action action) => Host.Pro(action);

        /// <summary>
        /// Wraps the model as the one item of a generic object parameter, the form in which the
        /// components receive it on input 1.
        /// </summary>
        private static Param_GenericObject ModelParam(cSapModel model)
        {
            var p = new Param_GenericObject("CSI Model", "CSI", "", GH_ParamAccess.item);
            p.PersistentData.Append(new GH_ObjectWrapper(model));
            p.CollectData();
            return p;
        }

        /// <summary>
        /// Builds a list parameter of numbers for inputs that take several values, such as
        /// modifiers and stiffnesses.
        /// </summary>
        private static Param_Number Numbers(params double[] values)
        {
            var p = new Param_Number("Numbers", "N", "", GH_ParamAccess.list);
            foreach (double v in values) p.PersistentData.Append(new GH_Number(v));
            p.CollectData();
            return p;
        }

        /// <summary>Wires Execute and the model, then each input from 2 on: text as a panel, a param as is, null left unwired.</summary>
        private static GH_Component Run(GH_Component c, cSapModel model, bool execute, params object[] inputs)
        {
            // Execute goes on input 0 and the model on input 1 in every run.
            var wires = new List<(int, IGH_Param)> { (0, Host.Toggle(execute)), (1, ModelParam(model)) };
            // Input i goes to component input i + 2, so a null keeps the later inputs at their
            // positions; anything that is neither a parameter nor a string fails the cast.
            for (int i = 0; i < inputs.Length; i++)
                if (inputs[i] != null) wires.Add((i + 2, inputs[i] as IGH_Param ?? Host.Panel((string)inputs[i])));
            Host.Solve(c, wires.ToArray());
            return c;
        }

        /// <summary>The component ran clean and output the name and the model, which is in the units wired ("6").</summary>
        private static void Defined(GH_Component c, string name, cSapModel model)
        {
            // The error check comes first so a failed run shows its error rather than a missing
            // output.
            Assert.Empty(Host.Errors(c));
            Assert.Equal(name, Host.Out(c, 0).Single());
            Assert.Same(model, Host.Out(c, 1).Single());
            Assert.Equal(eUnits.kN_m_C, model.GetPresentUnits());
        }

        /// <summary>
        /// Covers each item's name, type and recorded call names across materials, frame and area
        /// properties, springs and groups; units are checked separately.
        /// </summary>
        private static string State(cSapModel m) => string.Join(";",
            new[] { m.Materials, m.FrameProps, m.AreaProps, m.SpringProps, m.Groups }.SelectMany(d => d.Values)
                .Select(i => i.Name + ":" + i.Type + ":" + string.Join(",", i.Given.Keys)));

        /// <summary>
        /// Assert.Equal compares the recorded arrays element by element with their boxed types, so
        /// int 1 and double 1.0 do not match and the expected values must use the recorded types.
        /// </summary>
        private static object[] Args(params object[] values) => values;

        [Fact]
        public void SteelMaterialIsAddedWithItsWeightIsotropicAndStressValues()
        {
            Host.Accepted();
            cSapModel m = Host.StartInstance();
            Pro(() =>
            {
                // Each panel text arrives typed: the option "1" as int 1, "77" as 77.0, and the
                // moduli and stresses as doubles.
                var c = Run(new DefineSteelMaterial(), m, true, "6", "S355", "Europe", "EN 10025", "S355", "1",
                    "77", "210000000", "0.3", "1.2E-05", "355000", "510000", "390500", "561000");
                Defined(c, "S355", m);
                cItem steel = m.Materials["S355"];
                Assert.Equal((int)eMatType.Steel, steel.Type);
                Assert.Equal(Args(eMatType.Steel, "Europe", "EN 10025", "S355"), steel.Given["AddMaterial"]);
                // The trailing 0.0 is recorded without any input wired for it.
                Assert.Equal(Args(1, 77.0, 0.0), steel.Given["SetWeightAndMass"]);
                Assert.Equal(Args(210000000.0, 0.3, 1.2E-05, 0.0), steel.Given["SetMPIsotropic"]);
                // Take(4) compares only the four stress values wired; the call records more
                // arguments after them.
                Assert.Equal(Args(355000.0, 510000.0, 390500.0, 561000.0), steel.Given["SetOSteel_1"].Take(4));
            });
        }

        [Fact]
        public void RebarMaterialIsAddedWithItsWeightIsotropicAndStressValues()
        {
            Host.Accepted();
            cSapModel m = Host.StartInstance();
            Pro(() =>
            {
                var c = Run(new DefineRebarMaterial(), m, true, "6", "B500", "Europe", "EN 10080", "B500B", "2",
                    "7.85", "200000000", "0.3", "1E-05", "500000", "540000", "550000", "594000");
                Defined(c, "B500", m);
                cItem rebar = m.Materials["B500"];
                Assert.Equal((int)eMatType.Rebar, rebar.Type);
                // The rebar records the same weight and isotropic layout as the steel, with option
                // 2 and its own values.
                Assert.Equal(Args(2, 7.85, 0.0), rebar.Given["SetWeightAndMass"]);
                Assert.Equal(Args(200000000.0, 0.3, 1E-05, 0.0), rebar.Given["SetMPIsotropic"]);
                Assert.Equal(Args(500000.0, 540000.0, 550000.0, 594000.0), rebar.Given["SetORebar_1"].Take(4));
            });
        }

        [Fact]
        public void BeamSectionIsDefinedWithRebarAndModifiers()
        {
            Host.Accepted();
            cSapModel m = Host.StartInstance();
            double[] mods = { 1, 0.35, 0.35, 1, 0.7, 0.35, 1, 1 };
            // No Pro here: the beam section also runs under the free licence. The eight modifiers
            // go in as one number list on input 11.
            var c = Run(new DefineFrameBeamSectionRectangle(), m, true, "6", "B30x50", "4000Psi", "0.5", "0.3",
                "A615Gr60", "A992Fy50", "0.05", "0.06", Numbers(mods));
            Defined(c, "B30x50", m);
            cItem beam = m.FrameProps["B30x50"];
            Assert.Equal(Args("4000Psi", 0.5, 0.3), beam.Given["SetRectangle"].Take(3));
            Assert.Equal(Args("A615Gr60", "A992Fy50", 0.05, 0.06), beam.Given["SetRebarBeam"].Take(4));
            // Each modifier is recorded as its own argument, so the number list is compared
            // element by element.
            Assert.Equal(mods.Cast<object>(), beam.Given["SetModifiers"]);
        }

        [Fact]
        public void ColumnSectionIsDefinedAndKeepsModifiersWhenNoneAreWired()
        {
            Host.Accepted();
            cSapModel m = Host.StartInstance();
            Pro(() =>
            {
                // No modifier list is wired after the dimensions.
                var c = Run(new DefineFrameColumnSectionRectangle(), m, true, "6", "C40", "4000Psi", "0.4", "0.45");
                Defined(c, "C40", m);
                cItem column = m.FrameProps["C40"];
                Assert.Equal((int)eFramePropType.Rectangular, column.Type);
                Assert.Equal(Args("4000Psi", 0.4, 0.45), column.Given["SetRectangle"].Take(3));
                // With no modifiers wired, SetModifiers is never called.
                Assert.False(column.Given.ContainsKey("SetModifiers"));
            });
        }

        [Fact]
        public void SolidSlabIsDefinedWithItsTypesThicknessAndModifiers()
        {
            Host.Accepted();
            cSapModel m = Host.StartInstance();
            double[] mods = { 0.25, 0.25, 0.25, 0.5, 0.5, 0.5, 1, 1, 1, 1 };
            // Panel "1" and "2" are recorded as eSlabType.Drop and eShellType.ShellThick.
            var c = Run(new DefineSlabSolid(), m, true, "6", "Drop1", "1", "2", "4000Psi", "0.3", Numbers(mods));
            Defined(c, "Drop1", m);
            Assert.Equal(Args(eSlabType.Drop, eShellType.ShellThick, "4000Psi", 0.3), m.AreaProps["Drop1"].Given["SetSlab"].Take(4));
            Assert.Equal(mods.Cast<object>(), m.AreaProps["Drop1"].Given["SetModifiers"]);
        }

        [Fact]
        public void RibbedSlabIsDefinedWithItsRibs()
        {
            Host.Accepted();
            cSapModel m = Host.StartInstance();
            Pro(() =>
            {
                var c = Run(new DefineSlabRibbed(), m, true, "6", "Rib1", "3", "4000Psi", "0.4", "0.1", "0.15", "0.12", "0.8", "1");
                Defined(c, "Rib1", m);
                cItem rib = m.AreaProps["Rib1"];
                // Shell type "3" is recorded as Membrane, and the SetSlab thickness is 0.1, the
                // second dimension wired, while all six dimensions go to SetSlabRibbed.
                Assert.Equal(Args(eSlabType.Ribbed, eShellType.Membrane, "4000Psi", 0.1), rib.Given["SetSlab"].Take(4));
                // The last value is recorded as the int 1, not a double.
                Assert.Equal(Args(0.4, 0.1, 0.15, 0.12, 0.8, 1), rib.Given["SetSlabRibbed"]);
                Assert.False(rib.Given.ContainsKey("SetModifiers"));
            });
        }

        [Fact]
        public void WaffleSlabIsDefinedWithItsRibsBothWays()
        {
            Host.Accepted();
            cSapModel m = Host.StartInstance();
            Pro(() =>
            {
                var c = Run(new DefineSlabWaffle(), m, true, "6", "Waf1", "1", "4000Psi", "0.5", "0.1", "0.15", "0.12", "0.9", "1.1", Numbers(1, 1));
                Defined(c, "Waf1", m);
                cItem waffle = m.AreaProps["Waf1"];
                // Shell type "1" is recorded as ShellThin; here too SetSlab takes 0.1, the second
                // dimension.
                Assert.Equal(Args(eSlabType.Waffle, eShellType.ShellThin, "4000Psi", 0.1), waffle.Given["SetSlab"].Take(4));
                Assert.Equal(Args(0.5, 0.1, 0.15, 0.12, 0.9, 1.1), waffle.Given["SetSlabWaffle"]);
                // The two wired modifiers are recorded as given; no padding to a longer list.
                Assert.Equal(Args(1.0, 1.0), waffle.Given["SetModifiers"]);
            });
        }

        [Fact]
        public void SolidSlabDeckIsDefinedWithItsStudsOnItsDefaultMaterial()
        {
            Host.Accepted();
            cSapModel m = Host.StartInstance();
            Pro(() =>
            {
                // The material input is left to the component's own default.
                var c = Run(new DefineSolidDeckSlabSection(), m, true, "6", "Deck1", null, "0.09", "0.019", "0.15", "450000");
                Defined(c, "Deck1", m);
                cItem deck = m.AreaProps["Deck1"];
                // With the material input unwired, the deck records 4000Psi.
                Assert.Equal(Args(eDeckType.SolidSlab, eShellType.Membrane, "4000Psi"), deck.Given["SetDeck"].Take(3));
                Assert.Equal(Args(0.09, 0.019, 0.15, 450000.0), deck.Given["SetDeckSolidSlab"]);
                Assert.False(deck.Given.ContainsKey("SetModifiers"));
            });
        }

        [Fact]
        public void UnfilledDeckIsDefinedWithItsRibs()
        {
            Host.Accepted();
            cSapModel m = Host.StartInstance();
            Pro(() =>
            {
                var c = Run(new DefineUnfilledDeckSection(), m, true, "6", "Deck2", "A992Fy50", "0.075", "0.12", "0.05", "0.3", "0.001", "0.1");
                Defined(c, "Deck2", m);
                cItem deck = m.AreaProps["Deck2"];
                // The unfilled deck takes its material from input 4, here a steel name.
                Assert.Equal(Args(eDeckType.Unfilled, eShellType.Membrane, "A992Fy50"), deck.Given["SetDeck"].Take(3));
                Assert.Equal(Args(0.075, 0.12, 0.05, 0.3, 0.001, 0.1), deck.Given["SetDeckUnfilled"]);
                Assert.False(deck.Given.ContainsKey("SetModifiers"));
            });
        }

        [Fact]
        public void WallSectionIsDefinedWithItsTypesAndThickness()
        {
            Host.Accepted();
            cSapModel m = Host.StartInstance();
            // Panel "2" and "3" are recorded as AutoSelectList and Membrane.
            var c = Run(new DefineWallSection(), m, true, "6", "W25", "2", "3", "4000Psi", "0.25");
            Defined(c, "W25", m);
            Assert.Equal(Args(eWallPropType.AutoSelectList, eShellType.Membrane, "4000Psi", 0.25), m.AreaProps["W25"].Given["SetWall"].Take(4));
            Assert.False(m.AreaProps["W25"].Given.ContainsKey("SetModifiers"));
        }

        [Fact]
        public void PointSpringIsDefinedWithItsSixStiffnesses()
        {
            Host.Accepted();
            cSapModel m = Host.StartInstance();
            double[] k = { 100, 200, 300, 4, 5, 6 };
            var c = Run(new DefinePointSpringProperty(), m, true, "6", "Spr1", "1", Numbers(k));
            Defined(c, "Spr1", m);
            Assert.Equal(1, m.SpringProps["Spr1"].Type);
            // The six stiffnesses arrive as one array, the first argument of the call.
            Assert.Equal(k, m.SpringProps["Spr1"].Given["SetPointSpringProp"][0]);
        }

        [Fact]
        public void GroupIsDefinedAndAllGroupsAreOutput()
        {
            Host.Accepted();
            cSapModel m = Host.StartInstance();
            Pro(() =>
            {
                // DefineGroup has no units input, so the group name sits on input 2.
                var first = Run(new DefineGroup(), m, true, "G1");
                Assert.True(m.Groups.ContainsKey("G1"));
                Assert.Same(m, Host.Out(first, 1).Single());

                var second = Run(new DefineGroup(), m, true, "G2");
                // Output 0 lists every group in the model, including G1 from the earlier run.
                Assert.Equal(new object[] { "G1", "G2" }, Host.Out(second, 0));
                Assert.Equal(new[] { "G1", "G2" }, m.Groups.Keys);
            });
        }

        [Fact]
        public void AMaterialTheModelLacksGivesAnErrorAndDefinesNothing()
        {
            Host.Accepted();
            cSapModel m = Host.StartInstance();
            string before = State(m);
            Pro(() =>
            {
                // Each component with the position of a material input (the beam's long bars too).
                var cases = new (GH_Component, int)[]
                {
                    (new DefineFrameBeamSectionRectangle(), 4), (new DefineFrameBeamSectionRectangle(), 7),
                    (new DefineFrameColumnSectionRectangle(), 4), (new DefineSlabSolid(), 6), (new DefineSlabRibbed(), 5),
                    (new DefineSlabWaffle(), 5), (new DefineSolidDeckSlabSection(), 4), (new DefineUnfilledDeckSection(), 4),
                    (new DefineWallSection(), 6)
                };
                foreach (var (c, input) in cases)
                {
                    // Only the material input is wired besides Execute and the model, so the
                    // missing material must be caught before any other input matters.
                    Host.Solve(c, (0, Host.Toggle(true)), (1, ModelParam(m)), (input, Host.Panel("C50")));
                    // The error names the missing material, and it is the only error raised.
                    Assert.Equal(new[] { "C50 is not defined in the model" }, Host.Errors(c));
                    // No model is output after the error.
                    Assert.Empty(Host.Out(c, 1));
                }
            });
            Assert.Equal(before, State(m));
        }

        [Fact]
        public void AMaterialNameAlreadyTakenWarnsAndAddsNoSecond()
        {
            Host.Accepted();
            cSapModel m = Host.StartInstance();
            string before = State(m);
            Pro(() =>
            {
                foreach (var c in new GH_Component[] { new DefineSteelMaterial(), new DefineRebarMaterial() })
                {
                    // A992Fy50 is already a material of the started model.
                    Run(c, m, true, "6", "A992Fy50");
                    Assert.Equal(new[] { "Duplicate material name A992Fy50" }, Host.Warnings(c));
                    // The existing name is still output even though nothing new is added.
                    Assert.Equal("A992Fy50", Host.Out(c, 0).Single());
                }
            });
            Assert.Equal(before, State(m));
        }

        [Fact]
        public void AFailedMaterialCallIsReportedAndNothingIsOutput()
        {
            Host.Accepted();
            cSapModel m = Host.StartInstance();
            Pro(() =>
            {
                // Weight option 3 is neither weight (1) nor mass (2) per unit volume.
                foreach (var c in new GH_Component[] { new DefineSteelMaterial(), new DefineRebarMaterial() })
                {
                    Run(c, m, true, "6", c.Name, "Europe", "EN", "G1", "3");
                    // The failed call gives exactly one error, and the model is not output.
                    Assert.Equal(new[] { "Data entry error" }, Host.Errors(c));
                    Assert.Empty(Host.Out(c, 1));
                }
            });
        }

        [Fact]
        public void ExecuteFalseChangesNothing()
        {
            Host.Accepted();
            cSapModel m = Host.StartInstance();
            string before = State(m);
            Pro(() =>
            {
                foreach (var c in new GH_Component[] { new DefineSteelMaterial(), new DefineFrameBeamSectionRectangle(),
                    new DefineSlabSolid(), new DefineWallSection(), new DefinePointSpringProperty(), new DefineGroup() })
                {
                    // Only Execute false and the model are wired, so any change here would come
                    // from the component itself.
                    Run(c, m, false);
                    Assert.Empty(Host.Out(c, 1));
                }
            });
            Assert.Equal(before, State(m));
            // The model is still in kip_in_F, so no units input was applied.
            Assert.Equal(eUnits.kip_in_F, m.GetPresentUnits());
        }

        [Fact]
        public void TheFreeVersionBlocksTheComponentsThatCheckIt()
        {
            Host.Accepted();
            cSapModel m = Host.StartInstance();
            string before = State(m);
            foreach (var c in new GH_Component[] { new DefineSteelMaterial(), new DefineRebarMaterial(), new DefineFrameColumnSectionRectangle(),
                new DefineSlabRibbed(), new DefineSlabWaffle(), new DefineSolidDeckSlabSection(), new DefineUnfilledDeckSection(), new DefineGroup() })
            {
                // Execute is true, so only the licence check stops these components.
                Run(c, m, true);
                Assert.Equal(new[] { "This component is not available in free version" }, Host.Errors(c));
                Assert.Empty(Host.Out(c, 1));
            }
            // The blocked runs leave every material, property, spring and group as it was.
            Assert.Equal(before, State(m));
        }
    }
}
