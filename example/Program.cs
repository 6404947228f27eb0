// Does the host's part and no more: loads the plug-in as Grasshopper does, starts the analysis
// program's stand-in, and solves a small definition on a document.
using System;
using System.Linq;
using System.Reflection;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using SAFEv1;

/// <summary>
/// Loads the GH_SAFE assembly by reflection and prints its assembly info, each priority-load result
/// and the category and names of every concrete component. It then starts the analysis program and
/// builds a document of five components: EULA, attach, slab, shell and load. Place adds each
/// component, and Wire adds a source parameter and connects it to an input by index. After all
/// wiring, one solution runs; each component's outputs and messages are printed, followed by the
/// areas recorded in the program's model.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Assembly plugin = Assembly.Load("GH_SAFE");
        // First throws if the assembly has no GH_AssemblyInfo type, so the program stops before
        // any component is listed.
        var info = (GH_AssemblyInfo)Activator.CreateInstance(plugin.GetTypes().First(t => typeof(GH_AssemblyInfo).IsAssignableFrom(t)));
        Console.WriteLine($"{info.Name} {info.Version} by {info.AuthorName}: {info.Description}");
        foreach (Type t in plugin.GetTypes().Where(t => typeof(GH_AssemblyPriority).IsAssignableFrom(t)))
            Console.WriteLine($"{t.Name}.PriorityLoad: {((GH_AssemblyPriority)Activator.CreateInstance(t)).PriorityLoad()}");
        // Abstract types are skipped because Activator.CreateInstance cannot build them. Sorting
        // by name keeps the listing in the same order on every run.
        foreach (Type t in plugin.GetTypes().Where(t => typeof(GH_Component).IsAssignableFrom(t) && !t.IsAbstract).OrderBy(t => t.Name))
        {
            var c = (GH_Component)Activator.CreateInstance(t);
            // Trim strips the leading spaces from subcategory names such as "    Define".
            Console.WriteLine($"  {c.Category} /{c.SubCategory.Trim()}: {c.Name} ({c.NickName})");
        }

        // The running analysis program that Attach to Instance finds.
        cOAPI program = new Helper().CreateObjectProgID("CSI.SAFE.API.ETABSObject");
        program.ApplicationStart();

        var doc = new GH_Document();
        var eula = Place(doc, "GH_SAFE.LicenseEULA");
        Wire(doc, eula, 0, new GH_BooleanToggle { Value = true });
        var attach = Place(doc, "GH_SAFE.GralFunctions_AttachToInstance");
        Wire(doc, attach, 0, new GH_BooleanToggle { Value = true });

        // Define a slab section on the attached model; its other inputs take the panels it wires itself.
        var slab = Place(doc, "GH_SAFE.DefineSlabSolid");
        Wire(doc, slab, 0, new GH_BooleanToggle { Value = true });
        slab.Params.Input[1].AddSource(attach.Params.Output[0]);

        // Draw a floor with that section on one branch of corner points at Story1's elevation.
        var floor = Place(doc, "GH_SAFE.DrawShell");
        Wire(doc, floor, 0, new GH_BooleanToggle { Value = true });
        floor.Params.Input[1].AddSource(slab.Params.Output[1]);
        var corners = new Param_Point("Corners", "C", "", GH_ParamAccess.tree);
        // Four corners of a 20 by 20 square, all at z = 10, go into one branch, so one closed
        // outline reaches the shell input.
        foreach (var (x, y) in new[] { (0, 0), (20, 0), (20, 20), (0, 20) }) corners.PersistentData.Append(new GH_Point(new Point3d(x, y, 10)));
        corners.CollectData();
        Wire(doc, floor, 3, corners);
        floor.Params.Input[4].AddSource(slab.Params.Output[0]);

        // Assign a uniform load (its own defaults: Dead, 0.01, gravity) to the floor just drawn.
        var load = Place(doc, "GH_SAFE.AssignAreaLoadUniform");
        Wire(doc, load, 0, new GH_BooleanToggle { Value = true });
        load.Params.Input[1].AddSource(floor.Params.Output[1]);
        load.Params.Input[3].AddSource(floor.Params.Output[0]);

        // Runs only after every source is connected, so the single solution sees the whole wired
        // graph.
        doc.NewSolution(false);
        foreach (GH_Component c in doc.Objects.OfType<GH_Component>()) Print(c);

        Console.WriteLine("In the analysis program's model:");
        foreach (cArea area in program.SapModel.Areas.Values)
            Console.WriteLine($"  area {area.Name}: section {area.Property}, points {string.Join(" ", area.Points)}; "
                + string.Join("; ", area.Given.Select(g => $"{g.Key} = {string.Join(" ", ((object[])g.Value[0]).Select(v => v))}")));
    }

    private static GH_Component Place(GH_Document doc, string type)
    {
        // A type missing from GH_SAFE makes Type.GetType return null, and CreateInstance then
        // throws.
        var component = (GH_Component)Activator.CreateInstance(Type.GetType(type + ", GH_SAFE"));
        doc.AddObject(component, false);
        return component;
    }

    private static void Wire(GH_Document doc, GH_Component target, int input, IGH_Param source)
    {
        // The source is added to the document before it is wired, so it takes part in the
        // solution.
        doc.AddObject(source, false);
        target.Params.Input[input].AddSource(source);
    }

    private static void Print(GH_Component c)
    {
        Console.WriteLine($"{c.Name}:");
        foreach (IGH_Param output in c.Params.Output)
            Console.WriteLine($"  {output.Name} = [{string.Join(", ", output.VolatileData.AllGoo.Select(g => g.ScriptVariable()))}]");
        // Only warnings and errors are printed; remarks are left out.
        foreach (GH_RuntimeMessageLevel level in new[] { GH_RuntimeMessageLevel.Warning, GH_RuntimeMessageLevel.Error })
            foreach (string message in c.RuntimeMessages(level)) Console.WriteLine($"  {level}: {message}");
    }
}
