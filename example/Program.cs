// Does the host's part and no more: loads the plug-in as Grasshopper does, starts the analysis
// program's stand-in, and solves a small definition on a document.
using System;
using System.Linq;
using System.Reflection;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;
using SAFEv1;

public static class Program
{
    public static void Main()
    {
        Assembly plugin = Assembly.Load("GH_SAFE");
        var info = (GH_AssemblyInfo)Activator.CreateInstance(plugin.GetTypes().First(t => typeof(GH_AssemblyInfo).IsAssignableFrom(t)));
        Console.WriteLine($"{info.Name} {info.Version} by {info.AuthorName}: {info.Description}");
        foreach (Type t in plugin.GetTypes().Where(t => typeof(GH_AssemblyPriority).IsAssignableFrom(t)))
            Console.WriteLine($"{t.Name}.PriorityLoad: {((GH_AssemblyPriority)Activator.CreateInstance(t)).PriorityLoad()}");
        foreach (Type t in plugin.GetTypes().Where(t => typeof(GH_Component).IsAssignableFrom(t) && !t.IsAbstract).OrderBy(t => t.Name))
        {
            var c = (GH_Component)Activator.CreateInstance(t);
            Console.WriteLine($"  {c.Category} /{c.SubCategory.Trim()}: {c.Name} ({c.NickName})");
        }

        // The running analysis program that Attach to Instance finds.
        new Helper().CreateObjectProgID("CSI.SAFE.API.ETABSObject").ApplicationStart();

        var doc = new GH_Document();
        var eula = Place(doc, "GH_SAFE.LicenseEULA");
        Wire(doc, eula, 0, new GH_BooleanToggle { Value = true });
        var attach = Place(doc, "GH_SAFE.GralFunctions_AttachToInstance");
        Wire(doc, attach, 0, new GH_BooleanToggle { Value = true });

        doc.NewSolution(false);
        foreach (GH_Component c in doc.Objects.OfType<GH_Component>()) Print(c);
    }

    private static GH_Component Place(GH_Document doc, string type)
    {
        var component = (GH_Component)Activator.CreateInstance(Type.GetType(type + ", GH_SAFE"));
        doc.AddObject(component, false);
        return component;
    }

    private static void Wire(GH_Document doc, GH_Component target, int input, IGH_Param source)
    {
        doc.AddObject(source, false);
        target.Params.Input[input].AddSource(source);
    }

    private static void Print(GH_Component c)
    {
        Console.WriteLine($"{c.Name}:");
        foreach (IGH_Param output in c.Params.Output)
            Console.WriteLine($"  {output.Name} = [{string.Join(", ", output.VolatileData.AllGoo.Select(g => g.ScriptVariable()))}]");
        foreach (GH_RuntimeMessageLevel level in new[] { GH_RuntimeMessageLevel.Warning, GH_RuntimeMessageLevel.Error })
            foreach (string message in c.RuntimeMessages(level)) Console.WriteLine($"  {level}: {message}");
    }
}
