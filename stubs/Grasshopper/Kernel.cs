// Stand-in for Grasshopper's kernel: document objects, parameters, components and their data
// access, with the host's part that solves a definition (GH_Document.NewSolution). The host
// program itself (canvas, GUI, Rhino) is not rebuilt.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace Grasshopper
{
    public static class Instances
    {
        public static Kernel.GH_ComponentServer ComponentServer { get; } = new Kernel.GH_ComponentServer();
    }
}

namespace Grasshopper.Kernel
{
    public enum GH_ParamAccess { item, list, tree }
    public enum GH_RuntimeMessageLevel { Blank, Remark, Warning, Error }
    public enum GH_LoadingInstruction { Proceed }

    [Flags]
    public enum GH_Exposure
    {
        primary = 2, secondary = 4, tertiary = 8, quarternary = 16, quinary = 32,
        senary = 64, septenary = 128, obscure = 65536
    }

    public class GH_ComponentServer
    {
        private readonly Dictionary<string, Bitmap> icons = new Dictionary<string, Bitmap>();
        private readonly Dictionary<string, string> shortNames = new Dictionary<string, string>();
        private readonly Dictionary<string, char> symbols = new Dictionary<string, char>();

        public void AddCategoryIcon(string category, Bitmap icon) => icons[category] = icon;
        public void AddCategoryShortName(string category, string shortName) => shortNames[category] = shortName;
        public void AddCategorySymbolName(string category, char symbol) => symbols[category] = symbol;
        public Bitmap GetCategoryIcon(string category) => icons.TryGetValue(category, out var v) ? v : null;
        public string GetCategoryShortName(string category) => shortNames.TryGetValue(category, out var v) ? v : null;
        public char GetCategorySymbolName(string category) => symbols.TryGetValue(category, out var v) ? v : '\0';
    }

    public abstract class GH_AssemblyInfo
    {
        public virtual string Name => null;
        public virtual Bitmap Icon => null;
        public virtual string Description => null;
        public virtual string AuthorName => null;
        public virtual string AuthorContact => null;
        public virtual string Version => null;
    }

    public abstract class GH_AssemblyPriority
    {
        public abstract GH_LoadingInstruction PriorityLoad();
    }

    public class GH_Attributes
    {
        public PointF Pivot { get; set; }
        public RectangleF Bounds { get; set; }
        /// <summary>
        /// Both do nothing here, so Pivot and Bounds change only when set directly, whereas
        /// Grasshopper computes the object's layout on the canvas.
        /// </summary>
        public void PerformLayout() { }
        public void ExpireLayout() { }
    }

    public interface IGH_DocumentObject
    {
        string Name { get; }
        GH_Attributes Attributes { get; }
        GH_Document OnPingDocument();
        void CreateAttributes();
    }

    public interface IGH_ActiveObject : IGH_DocumentObject
    {
        void AddRuntimeMessage(GH_RuntimeMessageLevel level, string text);
    }

    public interface IGH_Param : IGH_ActiveObject
    {
        GH_ParamAccess Access { get; }
        bool Optional { get; set; }
        int SourceCount { get; }
        IList<IGH_Param> Sources { get; }
        void AddSource(IGH_Param source);
        void CollectData();
        IGH_Structure VolatileData { get; }
        GH_Component Owner { get; }
        void ClearData();
        void AppendData(GH_Path path, object item);
    }

    public interface IGH_Component : IGH_ActiveObject
    {
        GH_ComponentParamServer Params { get; }
    }

    public abstract class GH_DocumentObject : IGH_DocumentObject
    {
        private GH_Document document;

        protected GH_DocumentObject(string name, string nickname, string description, string category, string subCategory)
        {
            Name = name; NickName = nickname; Description = description; Category = category; SubCategory = subCategory;
            CreateAttributes();
        }

        public string Name { get; set; }
        public string NickName { get; set; }
        public string Description { get; set; }
        public string Category { get; set; }
        public string SubCategory { get; set; }
        public GH_Attributes Attributes { get; set; }
        public virtual GH_Exposure Exposure => GH_Exposure.primary;
        protected virtual Bitmap Icon => null;
        public Bitmap Icon_24x24 => Icon;

        public void CreateAttributes() => Attributes = new GH_Attributes();
        public GH_Document OnPingDocument() => document;
        internal void SetDocument(GH_Document doc) => document = doc;
    }

    public abstract class GH_ActiveObject : GH_DocumentObject, IGH_ActiveObject
    {
        private readonly List<KeyValuePair<GH_RuntimeMessageLevel, string>> messages = new List<KeyValuePair<GH_RuntimeMessageLevel, string>>();

        protected GH_ActiveObject(string name, string nickname, string description, string category, string subCategory)
            : base(name, nickname, description, category, subCategory) { }

        public void AddRuntimeMessage(GH_RuntimeMessageLevel level, string text) =>
            messages.Add(new KeyValuePair<GH_RuntimeMessageLevel, string>(level, text));
        public IList<string> RuntimeMessages(GH_RuntimeMessageLevel level) =>
            messages.Where(m => m.Key == level).Select(m => m.Value).ToList();
        public void ClearRuntimeMessages() => messages.Clear();
    }

    /// <summary>A parameter: persistent data set by the user, volatile data collected from its sources.</summary>
    public class GH_Param<T> : GH_ActiveObject, IGH_Param where T : class, IGH_Goo
    {
        private readonly GH_Structure<T> volatileData = new GH_Structure<T>();

        public GH_Param(string name, string nickname, string description, GH_ParamAccess access)
            : base(name, nickname, description, "Params", "Primitive") { Access = access; }

        public GH_ParamAccess Access { get; set; }
        public bool Optional { get; set; }
        public GH_Structure<T> PersistentData { get; } = new GH_Structure<T>();
        public virtual GH_Structure<T> VolatileData => volatileData;
        IGH_Structure IGH_Param.VolatileData => VolatileData;
        public IList<IGH_Param> Sources { get; } = new List<IGH_Param>();
        public int SourceCount => Sources.Count;
        public GH_Component Owner { get; internal set; }

        public void AddSource(IGH_Param source) => Sources.Add(source);
        public void ClearData() => volatileData.Clear();

        public void AppendData(GH_Path path, object item)
        {
            List<T> branch = volatileData.EnsurePath(path);
            // An item that fails the cast is dropped without a message, which leaves its branch
            // shorter, whereas Grasshopper reports a failed conversion as a runtime message on the
            // parameter.
            if (item != null && GH_Convert.TryCast(item, typeof(T), out object cast)) branch.Add((T)cast);
        }

        public void CollectData()
        {
            volatileData.Clear();
            if (Sources.Count == 0)
            {
                for (int b = 0; b < PersistentData.PathCount; b++)
                    foreach (T item in PersistentData.Branches[b]) volatileData.Append(item, PersistentData.Paths[b]);
                return;
            }
            foreach (IGH_Param source in Sources)
            {
                IGH_Structure data = source.VolatileData;
                for (int b = 0; b < data.Paths.Count; b++)
                {
                    volatileData.EnsurePath(data.Paths[b]);
                    foreach (object item in data.get_Branch(b)) AppendData(data.Paths[b], item);
                }
            }
        }
    }

    public class GH_ComponentParamServer
    {
        public List<IGH_Param> Input { get; } = new List<IGH_Param>();
        public List<IGH_Param> Output { get; } = new List<IGH_Param>();
    }

    public abstract class GH_Component : GH_ActiveObject, IGH_Component
    {
        protected GH_Component(string name, string nickname, string description, string category, string subCategory)
            : base(name, nickname, description, category, subCategory)
        {
            RegisterInputParams(new GH_InputParamManager(this, Params.Input));
            RegisterOutputParams(new GH_OutputParamManager(this, Params.Output));
        }

        public GH_ComponentParamServer Params { get; } = new GH_ComponentParamServer();
        public abstract Guid ComponentGuid { get; }

        protected abstract void RegisterInputParams(GH_InputParamManager pManager);
        protected abstract void RegisterOutputParams(GH_OutputParamManager pManager);
        protected abstract void SolveInstance(IGH_DataAccess DA);

        /// <summary>The host's solve: collect every input, then run SolveInstance once per item of
        /// the longest item-access input; an exception becomes an Error message.</summary>
        internal void Solve()
        {
            ClearRuntimeMessages();
            foreach (IGH_Param p in Params.Output) p.ClearData();
            foreach (IGH_Param p in Params.Input) p.CollectData();
            // Iterations() is at least 1, so SolveInstance runs even when an input collected
            // nothing, and Optional is never read; Grasshopper instead skips a component whose
            // required input has no data and warns about it.
            for (int iteration = 0; iteration < Iterations(); iteration++)
            {
                try { SolveInstance(new GH_DataAccess(this, iteration)); }
                catch (Exception e) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, e.Message); }
            }
        }

        /// <summary>
        /// Items are counted across all branches and only item inputs count: inputs of 3 items and
        /// 1 item give 3 runs, and the shorter one repeats its last item through the clamp in
        /// GetData; Grasshopper matches data branch by branch and lets list and tree inputs take
        /// part.
        /// </summary>
        private int Iterations() => Math.Max(1, Params.Input.Where(p => p.Access == GH_ParamAccess.item)
            .Select(p => p.VolatileData.AllGoo.Count()).DefaultIfEmpty(1).Max());

        public abstract class GH_ParamManager
        {
            private readonly GH_Component owner;
            private readonly List<IGH_Param> list;
            protected GH_ParamManager(GH_Component owner, List<IGH_Param> list) { this.owner = owner; this.list = list; }

            public IGH_Param this[int index] => list[index];

            protected int Add<T>(GH_Param<T> param, T value = null) where T : class, IGH_Goo
            {
                param.Owner = owner;
                if (value != null) param.PersistentData.Append(value);
                list.Add(param);
                return list.Count - 1;
            }

            public int AddBooleanParameter(string name, string nickname, string description, GH_ParamAccess access) =>
                Add(new Param_Boolean(name, nickname, description, access));
            public int AddBooleanParameter(string name, string nickname, string description, GH_ParamAccess access, bool @default) =>
                Add(new Param_Boolean(name, nickname, description, access), new GH_Boolean(@default));
            public int AddIntegerParameter(string name, string nickname, string description, GH_ParamAccess access) =>
                Add(new Param_Integer(name, nickname, description, access));
            public int AddIntegerParameter(string name, string nickname, string description, GH_ParamAccess access, int @default) =>
                Add(new Param_Integer(name, nickname, description, access), new GH_Integer(@default));
            public int AddNumberParameter(string name, string nickname, string description, GH_ParamAccess access) =>
                Add(new Param_Number(name, nickname, description, access));
            public int AddNumberParameter(string name, string nickname, string description, GH_ParamAccess access, double @default) =>
                Add(new Param_Number(name, nickname, description, access), new GH_Number(@default));
            public int AddTextParameter(string name, string nickname, string description, GH_ParamAccess access) =>
                Add(new Param_String(name, nickname, description, access));
            public int AddTextParameter(string name, string nickname, string description, GH_ParamAccess access, string @default) =>
                Add(new Param_String(name, nickname, description, access), new GH_String(@default));
            public int AddGenericParameter(string name, string nickname, string description, GH_ParamAccess access) =>
                Add(new Param_GenericObject(name, nickname, description, access));
            public int AddPointParameter(string name, string nickname, string description, GH_ParamAccess access) =>
                Add(new Param_Point(name, nickname, description, access));
            public int AddPointParameter(string name, string nickname, string description, GH_ParamAccess access, Point3d @default) =>
                Add(new Param_Point(name, nickname, description, access), new GH_Point(@default));
            public int AddCurveParameter(string name, string nickname, string description, GH_ParamAccess access) =>
                Add(new Param_Curve(name, nickname, description, access));
        }

        public class GH_InputParamManager : GH_ParamManager
        {
            public GH_InputParamManager(GH_Component owner, List<IGH_Param> list) : base(owner, list) { }
        }

        public class GH_OutputParamManager : GH_ParamManager
        {
            public GH_OutputParamManager(GH_Component owner, List<IGH_Param> list) : base(owner, list) { }
        }
    }

    public interface IGH_DataAccess
    {
        bool GetData<T>(int index, ref T destination);
        bool GetDataList<T>(int index, List<T> list);
        bool GetDataTree<T>(int index, out GH_Structure<T> tree) where T : IGH_Goo;
        bool SetData(int index, object data);
        bool SetDataList(int index, IEnumerable data);
    }

    internal class GH_DataAccess : IGH_DataAccess
    {
        private readonly GH_Component component;
        public GH_DataAccess(GH_Component component, int iteration) { this.component = component; Iteration = iteration; }
        public int Iteration { get; }

        private bool Cast<T>(IGH_Param param, object item, out T value)
        {
            value = default(T);
            if (!GH_Convert.TryCast(item, typeof(T), out object cast))
            {
                component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
                    $"Invalid cast: {item?.GetType().Name ?? "null"} » {typeof(T).Name} in {param.Name}");
                return false;
            }
            value = (T)cast;
            return true;
        }

        public bool GetData<T>(int index, ref T destination)
        {
            IGH_Param param = component.Params.Input[index];
            List<IGH_Goo> items = param.VolatileData.AllGoo.ToList();
            if (items.Count == 0) return false;
            if (!Cast(param, items[Math.Min(Iteration, items.Count - 1)], out T value)) return false;
            destination = value;
            return true;
        }

        public bool GetDataList<T>(int index, List<T> list)
        {
            IGH_Param param = component.Params.Input[index];
            List<IGH_Goo> items = param.VolatileData.AllGoo.ToList();
            foreach (IGH_Goo item in items)
            {
                if (!Cast(param, item, out T value)) return false;
                list.Add(value);
            }
            return items.Count > 0;
        }

        public bool GetDataTree<T>(int index, out GH_Structure<T> tree) where T : IGH_Goo
        {
            IGH_Param param = component.Params.Input[index];
            tree = new GH_Structure<T>();
            IGH_Structure data = param.VolatileData;
            for (int b = 0; b < data.Paths.Count; b++)
            {
                List<T> branch = tree.EnsurePath(data.Paths[b]);
                foreach (object item in data.get_Branch(b))
                {
                    if (!Cast(param, item, out T value)) return false;
                    branch.Add(value);
                }
            }
            return true;
        }

        private bool Set(int index, IEnumerable data, GH_Path path)
        {
            IGH_Param param = component.Params.Output[index];
            param.AppendData(path, null);
            foreach (object item in data) param.AppendData(path, item);
            return true;
        }

        /// <summary>
        /// The item results of every iteration gather in branch {0} and each list result goes to
        /// branch {Iteration}, whereas Grasshopper derives output paths from the input paths it
        /// matched.
        /// </summary>
        public bool SetData(int index, object data) => Set(index, new[] { data }, new GH_Path(0));
        public bool SetDataList(int index, IEnumerable data) => Set(index, data, new GH_Path(Iteration));
    }

    /// <summary>The host's document: holds the objects placed on the canvas and solves them.</summary>
    public class GH_Document
    {
        public List<IGH_DocumentObject> Objects { get; } = new List<IGH_DocumentObject>();

        public bool AddObject(IGH_DocumentObject obj, bool update, int index = -1)
        {
            ((GH_DocumentObject)obj).SetDocument(this);
            if (index < 0 || index >= Objects.Count) Objects.Add(obj); else Objects.Insert(index, obj);
            return true;
        }

        /// <summary>Solves every component, each after the components that feed it.</summary>
        public void NewSolution(bool expireAllObjects)
        {
            // expireAllObjects is ignored and every component is solved again on each call,
            // whereas Grasshopper with false recomputes only objects that are already expired.
            var solved = new HashSet<GH_Component>();
            foreach (GH_Component component in Objects.OfType<GH_Component>().ToList()) Solve(component, solved);
        }

        private void Solve(GH_Component component, HashSet<GH_Component> solved)
        {
            if (!solved.Add(component)) return;
            foreach (IGH_Param input in component.Params.Input)
                foreach (IGH_Param source in input.Sources)
                {
                    if (source.Owner != null) Solve(source.Owner, solved);
                }
            component.Solve();
        }
    }
}
