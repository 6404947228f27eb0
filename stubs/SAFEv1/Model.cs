// Stand-in for the analysis program's API (namespace SAFEv1). The program is not rebuilt: an
// in-memory model takes the calls the plug-in makes, keeps what each call was given where a
// caller or a test can read it back, and answers 0 for success and nonzero for failure.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace SAFEv1
{
    public enum eUnits
    {
        lb_in_F = 1, lb_ft_F, kip_in_F, kip_ft_F, kN_mm_C, kN_m_C, kgf_mm_C, kgf_m_C,
        N_mm_C, N_m_C, Ton_mm_C, Ton_m_C, kN_cm_C, kgf_cm_C, N_cm_C, Ton_cm_C
    }

    /// <summary>How a Set call picks its objects: the named object, a group's members, or the selection.</summary>
    public enum eMatType { Steel = 1, Concrete = 2, Rebar = 6 }

    public enum eFramePropType { Rectangular = 8 }

    public enum eItemType { Objects = 0, Group = 1, SelectedObjects = 2 }

    public interface cHelper
    {
        cOAPI CreateObjectProgID(string progID);
        cOAPI GetObject(string progID);
    }

    public class Helper : cHelper
    {
        internal static readonly Dictionary<string, cOAPI> Running = new Dictionary<string, cOAPI>();

        public cOAPI CreateObjectProgID(string progID) => new cOAPI(progID);

        /// <summary>The instance started under this ProgID in this process; throws when none runs.</summary>
        public cOAPI GetObject(string progID)
        {
            if (Running.TryGetValue(progID, out cOAPI running)) return running;
            throw new COMException("Cannot find a running instance of " + progID);
        }
    }

    public class cOAPI
    {
        private readonly string progID;
        internal cOAPI(string progID) { this.progID = progID; }

        public cSapModel SapModel { get; private set; }

        public int ApplicationStart()
        {
            SapModel = new cSapModel();
            Helper.Running[progID] = this;
            return 0;
        }
    }

    /// <summary>A named item of the model (object, property, group) and what each Set call gave it, by method name.</summary>
    public class cItem
    {
        public cItem(string name) { Name = name; }
        public string Name { get; }
        /// <summary>The item's kind where the API has one (eMatType, eFramePropType, ...).</summary>
        public int Type { get; set; }
        public Dictionary<string, object[]> Given { get; } = new Dictionary<string, object[]>();
        /// <summary>The groups this object belongs to, and whether it is selected.</summary>
        public HashSet<string> Groups { get; } = new HashSet<string>();
        public bool Selected { get; set; }
        public void Record(string method, params object[] values) => Given[method] = values;
    }

    public class cPoint : cItem
    {
        public cPoint(string name, double x, double y, double z) : base(name) { X = x; Y = y; Z = z; }
        public double X { get; }
        public double Y { get; }
        public double Z { get; }
    }

    public class cFrame : cItem
    {
        public cFrame(string name, string pointI, string pointJ, string section) : base(name) { PointI = pointI; PointJ = pointJ; Section = section; }
        public string PointI { get; }
        public string PointJ { get; }
        public string Section { get; set; }
    }

    public class cArea : cItem
    {
        public cArea(string name, string[] points, string property) : base(name) { Points = points; Property = property; }
        public string[] Points { get; }
        public string Property { get; set; }
    }

    public partial class cSapModel
    {
        internal cSapModel() { Reset(eUnits.kip_in_F); }

        public eUnits Units { get; private set; }
        public Dictionary<string, cItem> Materials { get; } = new Dictionary<string, cItem>();
        public Dictionary<string, cItem> FrameProps { get; } = new Dictionary<string, cItem>();
        public Dictionary<string, cItem> AreaProps { get; } = new Dictionary<string, cItem>();
        public Dictionary<string, cItem> SpringProps { get; } = new Dictionary<string, cItem>();
        public Dictionary<string, cItem> Groups { get; } = new Dictionary<string, cItem>();
        public List<string> LoadPatternNames { get; } = new List<string>();
        /// <summary>Stories top first, with their elevations.</summary>
        public List<KeyValuePair<string, double>> Stories { get; } = new List<KeyValuePair<string, double>>();
        public Dictionary<string, cPoint> Points { get; } = new Dictionary<string, cPoint>();
        public Dictionary<string, cFrame> Frames { get; } = new Dictionary<string, cFrame>();
        public Dictionary<string, cArea> Areas { get; } = new Dictionary<string, cArea>();

        public cView View { get; } = new cView();

        /// <summary>An empty model in these units, holding only what a new model starts with.</summary>
        public int InitializeNewModel(eUnits units = eUnits.kip_in_F)
        {
            Reset(units);
            return 0;
        }

        private void Reset(eUnits units)
        {
            Units = units;
            foreach (var d in new[] { Materials, FrameProps, AreaProps, SpringProps, Groups }) d.Clear();
            LoadPatternNames.Clear(); Stories.Clear(); Points.Clear(); Frames.Clear(); Areas.Clear();
            Tables.Clear(); EditedTables.Clear();
            Seed();
        }

        /// <summary>What a new model starts with: the items the components' own defaults name.</summary>
        private void Seed()
        {
            Materials["4000Psi"] = new cItem("4000Psi") { Type = (int)eMatType.Concrete };
            Materials["A615Gr60"] = new cItem("A615Gr60") { Type = (int)eMatType.Rebar };
            Materials["A992Fy50"] = new cItem("A992Fy50") { Type = (int)eMatType.Steel };
            LoadPatternNames.Add("Dead");
            FrameProps["ConcBm"] = new cItem("ConcBm") { Type = (int)eFramePropType.Rectangular };
            FrameProps["ConcCol"] = new cItem("ConcCol") { Type = (int)eFramePropType.Rectangular };
            AreaProps["Slab1"] = new cItem("Slab1");
            AreaProps["Wall1"] = new cItem("Wall1");
            Stories.Add(new KeyValuePair<string, double>("Story1", 10));
            Stories.Add(new KeyValuePair<string, double>("Base", 0));
        }

        public eUnits GetPresentUnits() => Units;

        public int SetPresentUnits(eUnits units)
        {
            if (!Enum.IsDefined(typeof(eUnits), units)) return 1;
            Units = units;
            return 0;
        }

        internal static int NameList<T>(IEnumerable<T> items, Func<T, string> name, ref int count, ref string[] names)
        {
            names = items.Select(name).ToArray();
            count = names.Length;
            return 0;
        }
    }

    public class cView
    {
        public int RefreshCount { get; private set; }
        public int RefreshView(int window = 0, bool zoom = true) { RefreshCount++; return 0; }
    }
}
