/*
 * Tests the Grasshopper assign, select and element-name components against a recorded model from
 * Host. Each test builds three points, frames and areas, wires inputs to the component by input
 * index, and solves it. It then checks the outputs, errors, warnings and units, and which objects
 * recorded which call arguments in Given. Item type t selects by name (0), by group (1) or by
 * selection (2). Since only the second object of each kind is in G and only the third is selected,
 * Only and Given can check that exactly the (t+1)th object was touched. State snapshots show that
 * Execute off, the free licence, a missing load pattern or a missing name leave the rest
 * unchanged.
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
    public class AssignTests
    {
        /// <summary>
        /// A started model with points 1-3, frames F1-F3 and areas A1-A3: the second of each kind in
        /// group G, the third selected. Item type t (name, group, selection) reaches the (t+1)th.
        /// </summary>
        private static cSapModel Model()
        {
            Host.Accepted();
            cSapModel m = Host.StartInstance();
            for (int i = 1; i <= 3; i++)
            {
                // "" + i turns the loop counter into the names "1" to "3"; frames and areas are
                // named with an F or A prefix so the names never clash across kinds.
                m.Points["" + i] = new cPoint("" + i, i, 0, 0);
                // The section and property given here differ from ConcCol and Wall1, which the
                // section tests rely on to tell the reached object from the rest.
                m.Frames["F" + i] = new cFrame("F" + i, "1", "2", "ConcBm");
                m.Areas["A" + i] = new cArea("A" + i, new[] { "1", "2", "3" }, "Slab1");
            }
            // The group must exist in Groups as well as in each member's Groups list, because the
            // group item type reaches objects through that list.
            m.Groups["G"] = new cItem("G");
            foreach (cItem o in new cItem[] { m.Points["2"], m.Frames["F2"], m.Areas["A2"] }) o.Groups.Add("G");
            foreach (cItem o in new cItem[] { m.Points["3"], m.Frames["F3"], m.Areas["A3"] }) o.Selected = true;
            return m;
        }

        /// <summary>Runs the test on a started model under the paid licence (the load resets it to free).</summary>
        private static void Pro(Action<cSapModel> test)
        {
            cSapModel m = Model();
            Host.Pro(() => test(m));
        }

        /// <summary>
        /// Appending to PersistentData and then calling CollectData fills the parameter's collected
        /// data, which is what the component reads once the parameter is wired as a source.
        /// </summary>
        private static IGH_Param Source<G>(GH_Param<G> param, IEnumerable<G> items) where G : class, IGH_Goo
        {
            foreach (G item in items) param.PersistentData.Append(item);
            param.CollectData();
            return param;
        }

        /// <summary>
        /// The model travels wrapped in GH_ObjectWrapper through a generic item input, which is how
        /// every component here receives the cSapModel instance.
        /// </summary>
        private static IGH_Param Csi(cSapModel m) =>
            Source(new Param_GenericObject("CSI", "CSI", "", GH_ParamAccess.item), new IGH_Goo[] { new GH_ObjectWrapper(m) });
        /// <summary>
        /// The list-access helpers turn plain C# values into Grasshopper goo, one item per
        /// argument, so a call like Bools(true, false) yields a two-item list.
        /// </summary>
        private static IGH_Param Texts(params string[] v) => Source(new Param_String("T", "T", "", GH_ParamAccess.list), v.Select(s => new GH_String(s)));
        private static IGH_Param Bools(params bool[] v) => Source(new Param_Boolean("B", "B", "", GH_ParamAccess.list), v.Select(b => new GH_Boolean(b)));
        private static IGH_Param Nums(params double[] v) => Source(new Param_Number("N", "N", "", GH_ParamAccess.list), v.Select(n => new GH_Number(n)));

        /// <summary>Solves the component with Execute true, the model and the given wires.</summary>
        private static void Run(GH_Component c, cSapModel m, params (int, IGH_Param)[] wires) =>
            Host.Solve(c, new[] { (0, (IGH_Param)Host.Toggle(true)), (1, Csi(m)) }.Concat(wires).ToArray());

        /// <summary>Runs with item type t at input it, and at input on the name (t 0), group G (t 1) or nothing (t 2).</summary>
        private static void Assign(GH_Component c, cSapModel m, int t, string name, int on, int it, params (int, IGH_Param)[] wires)
        {
            // For t 2 the name input still gets an empty text, so selection runs never depend on a
            // name; the item type goes in as the panel text "0", "1" or "2".
            Run(c, m, wires.Concat(new[] { (on, Texts(t == 0 ? name : t == 1 ? "G" : "")), (it, (IGH_Param)Host.Panel("" + t)) }).ToArray());
            // Every Assign call fails at once on any error, so later assertions only ever see a
            // clean run.
            Assert.Empty(Host.Errors(c));
        }

        /// <summary>Asserts that the object item type t reaches, and only it, has the value; returns it.</summary>
        private static T Only<T>(Dictionary<string, T> objects, int t, Func<T, bool> has) where T : cItem
        {
            // ElementAt(t) relies on the dictionary listing objects in the order Model added them;
            // for frames with t 1 the expected sequence is just F2, and it fails if F1 or F3 also
            // matches.
            Assert.Equal(new[] { objects.Keys.ElementAt(t) }, objects.Values.Where(has).Select(o => o.Name));
            return objects.Values.ElementAt(t);
        }

        /// <summary>
        /// Because Only runs first, another object carrying the same call key fails the test before
        /// its argument array is returned.
        /// </summary>
        private static object[] Given<T>(Dictionary<string, T> objects, int t, string key) where T : cItem =>
            Only(objects, t, o => o.Given.ContainsKey(key)).Given[key];

        /// <summary>
        /// The last input set to "2" where it is not the model: item type SelectedObjects, or point 2's
        /// name for the select components; so a run that went on would change the model.
        /// </summary>
        private static (int, IGH_Param)[] Last(GH_Component c) =>
            c.Params.Input.Count > 2 ? new[] { (c.Params.Input.Count - 1, (IGH_Param)Host.Panel("2")) } : new (int, IGH_Param)[0];

        /// <summary>
        /// Points come first, then frames, then areas; State and the index match in the
        /// missing-name test both depend on this fixed order.
        /// </summary>
        private static IEnumerable<cItem> Objects(cSapModel m) => m.Points.Values.Concat<cItem>(m.Frames.Values).Concat(m.Areas.Values);

        /// <summary>What the assign and select calls change, for comparing before and after.</summary>
        private static string State(cSapModel m) => string.Join(";", Objects(m).Select(State));
        /// <summary>
        /// Given contributes only its call names, so this string changes when a call is first
        /// recorded on an object. The as-casts yield null for other kinds, and null adds nothing
        /// when concatenated.
        /// </summary>
        private static string State(cItem o) => o.Name + string.Join(",", o.Given.Keys)
            + (o as cFrame)?.Section + (o as cArea)?.Property + o.Selected + string.Join(",", o.Groups);

        [Theory, InlineData(0), InlineData(1), InlineData(2)]
        public void RestraintSetsTheFlagsOnThePointsReached(int t)
        {
            cSapModel m = Model();
            // Input 2 takes the name or group, 3 the six restraint flags and 4 the item type.
            Assign(new AssignsRestraints(), m, t, "1", 2, 4, (3, Bools(true, true, true, false, false, false)));
            // The six flags are recorded as one bool array argument, not as six separate
            // arguments.
            Assert.Equal(new object[] { new[] { true, true, true, false, false, false } }, Given(m.Points, t, "SetRestraint"));

            // Unwired, all six degrees of freedom are restrained.
            Assign(new AssignsRestraints(), m, t, "1", 2, 4);
            Assert.Equal(new object[] { Enumerable.Repeat(true, 6).ToArray() }, Given(m.Points, t, "SetRestraint"));
        }

        [Theory, InlineData(0), InlineData(1), InlineData(2)]
        public void FrameReleasesSetEndReleasesAndSpringsInTheUnitsGiven(int t) => Pro(m =>
        {
            var c = new AssignFrameReleases();
            // Input 2 is units, 3 the name, 8 the item type, 4 and 5 the start releases and
            // springs, and 6 and 7 the end releases and springs.
            Assign(c, m, t, "F1", 3, 8, (2, Host.Panel("6")), (4, Bools(false, false, false, false, true, true)), (5, Nums(0, 0, 0, 0, 1, 2)),
                (6, Bools(false, false, false, false, false, true)), (7, Nums(0, 0, 0, 0, 0, 3)));
            // The recorded order differs from the input order: both release arrays come first,
            // then both spring arrays, so the component regroups its inputs for the call.
            Assert.Equal(new object[] { new[] { false, false, false, false, true, true }, new[] { false, false, false, false, false, true },
                new double[] { 0, 0, 0, 0, 1, 2 }, new double[] { 0, 0, 0, 0, 0, 3 } }, Given(m.Frames, t, "SetReleases"));
            // Wiring units "6" leaves the model in kN_m_C; the untouched model stays in kip_in_F,
            // as the Execute test checks.
            Assert.Equal(eUnits.kN_m_C, m.GetPresentUnits());
            // Output 1 is the very instance that came in, not a copy.
            Assert.Same(m, Host.Out(c, 1).Single());

            // Unwired releases and springs give six values per end: nothing released, no springs.
            Assign(new AssignFrameReleases(), m, t, "F1", 3, 8);
            Assert.Equal(new object[] { new bool[6], new bool[6], new double[6], new double[6] }, Given(m.Frames, t, "SetReleases"));
        });

        [Theory, InlineData(0), InlineData(1), InlineData(2)]
        public void FrameSectionIsSetOnTheFramesReached(int t)
        {
            cSapModel m = Model();
            var c = new AssignSectionToFrame();
            // Input 3 carries the section name.
            Assign(c, m, t, "F1", 2, 4, (3, Host.Panel("ConcCol")));
            // Only the reached frame may have ConcCol; the other two keep their original section.
            Only(m.Frames, t, f => f.Section == "ConcCol");
            Assert.Same(m, Host.Out(c, 1).Single());
        }

        [Theory, InlineData(0), InlineData(1), InlineData(2)]
        public void AreaSectionIsSetOnTheAreasReached(int t)
        {
            cSapModel m = Model();
            var c = new AssignAreaSection();
            Assign(c, m, t, "A1", 2, 4, (3, Host.Panel("Wall1")));
            Only(m.Areas, t, a => a.Property == "Wall1");
            Assert.Same(m, Host.Out(c, 1).Single());
        }

        [Theory, InlineData(0), InlineData(1), InlineData(2)]
        public void EndLengthOffsetsAreSetOnTheFramesReached(int t) => Pro(m =>
        {
            var c = new AssignEndLengthOffset();
            // Only inputs 5 and 6 are wired besides units, name and item type. The leading false
            // and the trailing 0.5 are what the component records with its other inputs unwired.
            Assign(c, m, t, "F1", 3, 8, (2, Host.Panel("6")), (5, Host.Panel("0.3")), (6, Host.Panel("0.4")));
            Assert.Equal(new object[] { false, 0.3, 0.4, 0.5 }, Given(m.Frames, t, "SetEndLengthOffset"));
            Assert.Equal(eUnits.kN_m_C, m.GetPresentUnits());
            Assert.Same(m, Host.Out(c, 1).Single());
        });

        [Theory, InlineData(0), InlineData(1), InlineData(2)]
        public void InsertionPointIsSetOnTheFramesReachedAndTheNamesOutput(int t)
        {
            cSapModel m = Model();
            var c = new AssignSetInsertionPoint();
            // Panel "8" is recorded as the int 8, not as text. Input 5's toggle gives the first
            // true; the second true is recorded with input 6 unwired.
            Assign(c, m, t, "F1", 3, 10, (2, Host.Panel("6")), (4, Host.Panel("8")), (5, Host.Toggle(true)), (7, Nums(1, 2, 3)), (8, Nums(4, 5, 6)));
            Assert.Equal(new object[] { 8, true, true, new double[] { 1, 2, 3 }, new double[] { 4, 5, 6 }, "Local" },
                Given(m.Frames, t, "SetInsertionPoint"));
            // Output 0 echoes the name input text: F1 by name, G by group, and the empty text for
            // selection.
            Assert.Equal(new object[] { t == 0 ? "F1" : t == 1 ? "G" : "" }, Host.Out(c, 0));
            Assert.Same(m, Host.Out(c, 1).Single());

            // Unwired offsets are three zeros at each end.
            Assign(new AssignSetInsertionPoint(), m, t, "F1", 3, 10);
            // Skip(3).Take(2) picks the two offset arrays out of the six recorded arguments.
            Assert.Equal(new object[] { new double[3], new double[3] }, Given(m.Frames, t, "SetInsertionPoint").Skip(3).Take(2));
        }

        [Theory, InlineData(0), InlineData(1), InlineData(2)]
        public void LocalAxisAngleIsSetOnTheFramesReachedAndTheNamesOutput(int t) => Pro(m =>
        {
            var c = new AssignSetLocalAxis();
            // The panel text "30" reaches the call as the double 30.0.
            Assign(c, m, t, "F1", 2, 4, (3, Host.Panel("30")));
            Assert.Equal(new object[] { 30.0 }, Given(m.Frames, t, "SetLocalAxes"));
            Assert.Equal(new object[] { t == 0 ? "F1" : t == 1 ? "G" : "" }, Host.Out(c, 0));
            Assert.Same(m, Host.Out(c, 1).Single());
        });

        [Fact]
        public void AssignToGroupAddsByNameOrSelectionAndRemoves() => Pro(m =>
        {
            var points = new AssignToGroup();
            // Input 2 takes names, 3 the object kind, 4 the target group, 5 the remove toggle and
            // 6 the item type. This run adds point 1 to G by name.
            Run(points, m, (2, Texts("1")), (3, Host.Panel("0")), (4, Host.Panel("G")), (6, Host.Panel("0")));
            var frames = new AssignToGroup();
            // Kind 1 with item type 2 adds the selected frame F3.
            Run(frames, m, (3, Host.Panel("1")), (4, Host.Panel("G")), (6, Host.Panel("2")));
            var areas = new AssignToGroup();
            // The remove toggle takes area A2 out of G.
            Run(areas, m, (2, Texts("A2")), (3, Host.Panel("2")), (4, Host.Panel("G")), (5, Host.Toggle(true)), (6, Host.Panel("0")));
            // G starts as 2, F2 and A2; after the three runs it is 1, 2, F2 and F3.
            Assert.Equal(new[] { "1", "2", "F2", "F3" }, Objects(m).Where(o => o.Groups.Contains("G")).Select(o => o.Name).OrderBy(n => n));
            // This component outputs the model on output 0, not output 1 as the other assign
            // components do.
            Assert.Same(m, Host.Out(areas, 0).Single());

            // Item type Group adds the frames of group G to H.
            m.Groups["H"] = new cItem("H");
            var members = new AssignToGroup();
            // Name G with item type 1 and kind 1 reaches every frame in G, which is F2 and F3 now
            // that the second run added F3.
            Run(members, m, (2, Texts("G")), (3, Host.Panel("1")), (4, Host.Panel("H")), (6, Host.Panel("1")));
            Assert.Equal(new[] { "F2", "F3" }, Objects(m).Where(o => o.Groups.Contains("H")).Select(o => o.Name).OrderBy(n => n));
        });

        [Theory, InlineData(0), InlineData(1), InlineData(2)]
        public void JointLoadForceIsAddedOrReplacedOnThePointsReached(int t)
        {
            cSapModel m = Model();
            var c = new AssignLoadForcePoint();
            // Input 4, the load pattern, is unwired, so the call key ends in Dead; input 5 carries
            // the six force values.
            Assign(c, m, t, "1", 3, 7, (2, Host.Panel("6")), (5, Nums(0, 0, -10, 0, 0, 0)));
            // Each load call adds one entry of its arguments under the key rather than overwriting
            // it.
            Assert.Equal(new object[] { new object[] { new double[] { 0, 0, -10, 0, 0, 0 }, "Global" } }, Given(m.Points, t, "SetLoadForce Dead"));
            Assert.Equal(eUnits.kN_m_C, m.GetPresentUnits());
            Assert.Same(m, Host.Out(c, 0).Single());

            // With input 6 set to false, the second load is kept beside the first, so two entries
            // are recorded.
            Assign(new AssignLoadForcePoint(), m, t, "1", 3, 7, (5, Nums(1, 0, 0, 0, 0, 0)), (6, Host.Toggle(false)));
            Assert.Equal(2, Given(m.Points, t, "SetLoadForce Dead").Length);
        }

        [Theory, InlineData(0), InlineData(1), InlineData(2)]
        public void JointGroundDisplacementIsSetOnThePointsReached(int t) => Pro(m =>
        {
            var c = new AssignPointLoadDisplacement();
            Assign(c, m, t, "1", 3, 7, (2, Host.Panel("6")), (5, Nums(0, 0, -0.01, 0, 0, 0)));
            // The values are stored as a double array, since new[] infers double from -0.01.
            Assert.Equal(new object[] { new object[] { new[] { 0, 0, -0.01, 0, 0, 0 }, "Global" } }, Given(m.Points, t, "SetLoadDispl Dead"));
            Assert.Equal(eUnits.kN_m_C, m.GetPresentUnits());
            Assert.Same(m, Host.Out(c, 0).Single());
        });

        [Theory, InlineData(0), InlineData(1), InlineData(2)]
        public void UniformShellLoadIsSetOnTheAreasReached(int t)
        {
            cSapModel m = Model();
            var c = new AssignAreaLoadUniform();
            // Input 5 carries the load value, recorded as the first argument; the rest are
            // recorded with their inputs unwired.
            Assign(c, m, t, "A1", 3, 9, (2, Host.Panel("6")), (5, Host.Panel("-0.5")));
            Assert.Equal(new object[] { new object[] { -0.5, 6, "Global" } }, Given(m.Areas, t, "SetLoadUniform Dead"));
            Assert.Equal(eUnits.kN_m_C, m.GetPresentUnits());
            Assert.Same(m, Host.Out(c, 0).Single());
        }

        [Theory, InlineData(0), InlineData(1), InlineData(2)]
        public void DistributedFrameLoadIsSetOnTheFramesReached(int t)
        {
            cSapModel m = Model();
            var c = new AssignFrameLoadDistributed();
            // Inputs 9 and 10 give 2 and 3, which appear as the fifth and sixth arguments; the
            // rest are recorded with their inputs unwired.
            Assign(c, m, t, "F1", 3, 14, (2, Host.Panel("6")), (9, Host.Panel("2")), (10, Host.Panel("3")));
            Assert.Equal(new object[] { new object[] { 1, 6, 0.0, 1.0, 2.0, 3.0, "Local", true } }, Given(m.Frames, t, "SetLoadDistributed Dead"));
            Assert.Equal(eUnits.kN_m_C, m.GetPresentUnits());
            Assert.Same(m, Host.Out(c, 0).Single());
        }

        [Theory, InlineData(0), InlineData(1), InlineData(2)]
        public void FramePointLoadIsSetOnTheFramesReached(int t) => Pro(m =>
        {
            var c = new AssignFrameLoadPoint();
            // Panel "2" on input 5 is recorded as the int 2, and "7" on input 8 as the double 7.0.
            Assign(c, m, t, "F1", 3, 12, (2, Host.Panel("6")), (5, Host.Panel("2")), (8, Host.Panel("7")));
            Assert.Equal(new object[] { new object[] { 2, 6, 0.5, 7.0, "Local", true } }, Given(m.Frames, t, "SetLoadPoint Dead"));
            Assert.Equal(eUnits.kN_m_C, m.GetPresentUnits());
            Assert.Same(m, Host.Out(c, 0).Single());
        });

        [Fact]
        public void SelectedObjectsTakeALoadOnceWhateverTheNames() => Pro(m =>
        {
            // Each tuple holds the component, its replace input, its item type input, its call key
            // and the objects of its kind.
            foreach (var (c, replace, it, key, kind) in new (GH_Component, int, int, string, IEnumerable<cItem>)[] {
                (new AssignLoadForcePoint(), 6, 7, "SetLoadForce Dead", m.Points.Values), (new AssignPointLoadDisplacement(), 6, 7, "SetLoadDispl Dead", m.Points.Values),
                (new AssignAreaLoadUniform(), 8, 9, "SetLoadUniform Dead", m.Areas.Values), (new AssignFrameLoadDistributed(), 13, 14, "SetLoadDistributed Dead", m.Frames.Values),
                (new AssignFrameLoadPoint(), 11, 12, "SetLoadPoint Dead", m.Frames.Values) })
            {
                // Three names are wired but item type 2 selects by selection, so the names must
                // not multiply the load; replace is off so every call adds an entry.
                Run(c, m, (3, Texts("1", "F1", "A1")), (replace, Host.Toggle(false)), (it, Host.Panel("2")));
                // Only the third object of the kind is selected, and it must hold exactly one
                // entry.
                Assert.Single(kind.Single(o => o.Selected).Given[key]);
            }
        });

        [Fact]
        public void SelectComponentsSelectTheNamedObjectsAndSkipMissingNames() => Pro(m =>
        {
            // Clearing the selection first means only the select components can account for what
            // ends up selected.
            foreach (cItem o in Objects(m)) o.Selected = false;
            foreach (var (c, name) in new (GH_Component, string)[] {
                (new SelectNodeByUniqueName(), "1"), (new SelectFrameByUniqueName(), "F2"), (new SelectShellByUniqueName(), "A3") })
            {
                // The missing name "nope" sits before a real one, so the warning must not stop the
                // real name from being selected.
                Run(c, m, (2, Texts("nope", name)));
                Assert.Contains("Some unique names in the inputs do not exist in SAFE Model. Only the existing values will be selected", Host.Warnings(c));
            }
            // The three components add to one selection; none clears what an earlier one selected.
            Assert.Equal(new[] { "1", "A3", "F2" }, Objects(m).Where(o => o.Selected).Select(o => o.Name).OrderBy(n => n));
        });

        [Fact]
        public void ElementNameOutputsTheSelectedNames() => Pro(m =>
        {
            var c = new GetNameSelectedElm();
            Run(c, m);
            // The names come in points, frames, areas order, one per kind here.
            Assert.Equal(new object[] { "3", "F3", "A3" }, Host.Out(c, 0));
        });

        [Fact]
        public void LoadComponentsRefuseALoadPatternTheModelLacks() => Pro(m =>
        {
            string before = State(m);
            foreach (var (c, it) in new (GH_Component, int)[] { (new AssignLoadForcePoint(), 7), (new AssignPointLoadDisplacement(), 7),
                (new AssignAreaLoadUniform(), 9), (new AssignFrameLoadDistributed(), 14), (new AssignFrameLoadPoint(), 12) })
            {
                // Live is not a load pattern of this model, and item type 2 would otherwise load
                // the selected object.
                Run(c, m, (4, Host.Panel("Live")), (it, Host.Panel("2")));
                Assert.Contains("Load pattern is not available on SAFE model", Host.Errors(c));
                // On this error nothing is output, and the State comparison afterwards shows
                // nothing was assigned.
                Assert.Empty(Host.Out(c, 0));
            }
            Assert.Equal(before, State(m));
        });

        [Theory, InlineData(0), InlineData(1)]
        public void MissingObjectOrGroupNamesWarnAndTheNamesAfterThemAreAssigned(int t)
        {
            // Each tuple holds the component, its name input, its item type input and a selector
            // for the objects of its kind.
            foreach (var (c, on, it, kind) in new (GH_Component, int, int, Func<cSapModel, IEnumerable<cItem>>)[] {
                (new AssignsRestraints(), 2, 4, m => m.Points.Values), (new AssignSetLocalAxis(), 2, 4, m => m.Frames.Values),
                (new AssignAreaLoadUniform(), 3, 9, m => m.Areas.Values), (new AssignFrameReleases(), 3, 8, m => m.Frames.Values),
                (new AssignSectionToFrame(), 2, 4, m => m.Frames.Values), (new AssignSetInsertionPoint(), 3, 10, m => m.Frames.Values) })
            {
                // A fresh model per component keeps changes from one component out of the next
                // one's snapshot.
                cSapModel m = Model();
                string[] before = Objects(m).Select(State).ToArray();
                // The section component is also given a section, so a reached frame would visibly
                // change.
                var section = c is AssignSectionToFrame ? new[] { (3, (IGH_Param)Host.Panel("ConcCol")) } : new (int, IGH_Param)[0];
                // For t 0 the names are "nope" then the first object of the kind; for t 1 they are
                // "nope" then G, so the reached object is the first or the second.
                Host.Pro(() => Run(c, m, section.Concat(new[] { (on, Texts("nope", t == 0 ? kind(m).First().Name : "G")), (it, (IGH_Param)Host.Panel("" + t)) }).ToArray()));
                Assert.NotEmpty(Host.Warnings(c));
                Assert.Empty(Host.Errors(c));
                // The index i pairs each object with its snapshot, which relies on Objects keeping
                // the same order; exactly one object may differ.
                Assert.Equal(new[] { kind(m).ElementAt(t) }, Objects(m).Where((o, i) => State(o) != before[i]));
            }
        }

        [Fact]
        public void ExecuteFalseChangesNothing() => Pro(m =>
        {
            string before = State(m);
            foreach (GH_Component c in new GH_Component[] { new AssignsRestraints(), new AssignFrameReleases(), new AssignSectionToFrame(),
                new AssignAreaSection(), new AssignEndLengthOffset(), new AssignSetInsertionPoint(), new AssignSetLocalAxis(), new AssignToGroup(),
                new AssignLoadForcePoint(), new AssignPointLoadDisplacement(), new AssignAreaLoadUniform(), new AssignFrameLoadDistributed(),
                new AssignFrameLoadPoint(), new SelectNodeByUniqueName(), new SelectFrameByUniqueName(), new SelectShellByUniqueName(), new GetNameSelectedElm() })
            {
                // Input 0 is left unwired, so Execute keeps the component's default, while Last
                // still wires an input that would change the model on a run.
                Host.Solve(c, new[] { (1, Csi(m)) }.Concat(Last(c)).ToArray());
                Assert.Empty(Host.Errors(c));
                Assert.All(c.Params.Output, o => Assert.Empty(o.VolatileData.AllGoo));
            }
            Assert.Equal(before, State(m));
            // The units are still kip_in_F, so no component switched units either.
            Assert.Equal(eUnits.kip_in_F, m.GetPresentUnits());
        });

        [Fact]
        public void FreeVersionBlocksTheLicensedComponents()
        {
            // Without Pro the components run under the free licence, which the load leaves in
            // place.
            cSapModel m = Model();
            string before = State(m);
            foreach (GH_Component c in new GH_Component[] { new AssignFrameReleases(), new AssignEndLengthOffset(), new AssignSetLocalAxis(),
                new AssignToGroup(), new AssignPointLoadDisplacement(), new AssignFrameLoadPoint(), new SelectNodeByUniqueName(),
                new SelectFrameByUniqueName(), new SelectShellByUniqueName(), new GetNameSelectedElm() })
            {
                // Run wires Execute true, so only the licence check can stop these components.
                Run(c, m, Last(c));
                Assert.Contains("This component is not available in free version", Host.Errors(c));
                Assert.All(c.Params.Output, o => Assert.Empty(o.VolatileData.AllGoo));
            }
            Assert.Equal(before, State(m));
        }
    }
}
