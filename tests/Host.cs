using System.Collections.Generic;
using System.IO;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;
using SAFEv1;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GH_SAFE.Tests
{
    /// <summary>Runs components as the host does: placed on a document, wired, solved.</summary>
    public static class Host
    {
        public const string ProgID = "CSI.SAFE.API.ETABSObject";

        /// <summary>A first load: no stored EULA answer, the free version.</summary>
        public static void FirstLoad()
        {
            foreach (string f in Directory.GetFiles(".", "c:*")) File.Delete(f);
            foreach (string d in Directory.GetDirectories(".", "c:*")) Directory.Delete(d, true);
            new MyCategoryIcon().PriorityLoad();
        }

        /// <summary>A first load, then the EULA accepted through its component.</summary>
        public static void Accepted()
        {
            FirstLoad();
            var eula = new LicenseEULA();
            Solve(eula, (0, Toggle(true)));
        }

        /// <summary>Runs the test behind the paid licence, set by the test's own line, and goes back to the free version.</summary>
        public static void Pro(System.Action test)
        {
            MyCategoryIcon.typeLicense = "PRO";
            try { test(); }
            finally { MyCategoryIcon.typeLicense = "free"; }
        }

        public static GH_Panel Panel(string text) => new GH_Panel { UserText = text };
        public static GH_BooleanToggle Toggle(bool value) => new GH_BooleanToggle { Value = value };

        /// <summary>Places the component and its sources on a new document, wires each source to its input and solves.</summary>
        public static GH_Document Solve(GH_Component component, params (int input, IGH_Param source)[] wires)
        {
            var doc = new GH_Document();
            foreach (var (input, source) in wires)
            {
                doc.AddObject(source, false);
                component.Params.Input[input].AddSource(source);
            }
            doc.AddObject(component, false);
            doc.NewSolution(false);
            return doc;
        }

        public static List<object> Out(GH_Component component, int output) =>
            component.Params.Output[output].VolatileData.AllGoo.Select(g => g.ScriptVariable()).ToList();

        public static IList<string> Errors(GH_Component component) => component.RuntimeMessages(GH_RuntimeMessageLevel.Error);
        public static IList<string> Warnings(GH_Component component) => component.RuntimeMessages(GH_RuntimeMessageLevel.Warning);

        /// <summary>Starts an instance of the analysis program, as the running program the plug-in attaches to.</summary>
        public static cSapModel StartInstance()
        {
            cOAPI api = new Helper().CreateObjectProgID(ProgID);
            api.ApplicationStart();
            return api.SapModel;
        }
    }
}
