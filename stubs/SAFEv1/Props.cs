// Stand-in for the analysis program's API: the property calls that define materials, frame and
// area sections, point springs and groups. Each call refuses (nonzero) a name it refers to that
// the model lacks, and otherwise records what it was given on the item it defines.
using System.Linq;

namespace SAFEv1
{
    public enum eSlabType { Slab = 0, Drop = 1, Mat = 2, Footing = 3, Ribbed = 4, Waffle = 5 }

    public enum eShellType { ShellThin = 1, ShellThick = 2, Membrane = 3, Layered = 4 }

    public enum eWallPropType { Specified = 1, AutoSelectList = 2 }

    public enum eDeckType { Unfilled = 1, SolidSlab = 2 }

    public partial class cPropMaterial
    {
        /// <summary>Adds a material under UserName; when that name is empty or taken, the model
        /// assigns a name of its own and returns it in Name.</summary>
        public int AddMaterial(ref string Name, eMatType MatType, string Region, string Standard, string Grade, string UserName = "")
        {
            string name = UserName;
            for (int n = 1; string.IsNullOrEmpty(name) || Model.Materials.ContainsKey(name); n++) name = MatType + n.ToString();
            var material = new cItem(name) { Type = (int)MatType };
            material.Record(nameof(AddMaterial), MatType, Region, Standard, Grade);
            Model.Materials[name] = material;
            Name = name;
            return 0;
        }

        /// <summary>MyOption 1 gives weight per unit volume, 2 mass per unit volume; any other is refused.</summary>
        public int SetWeightAndMass(string Name, int MyOption, double Value, double Temp = 0) =>
            MyOption == 1 || MyOption == 2 ? Set(Name, nameof(SetWeightAndMass), MyOption, Value, Temp) : 1;

        public int SetMPIsotropic(string Name, double E, double U, double A, double Temp = 0) =>
            Set(Name, nameof(SetMPIsotropic), E, U, A, Temp);

        /// <summary>The yield and ultimate stresses, expected and nominal, then the curve values the callers pass.</summary>
        public int SetOSteel_1(string Name, double Fy, double Fu, double EFy, double EFu, params object[] Curve) =>
            Set(Name, nameof(SetOSteel_1), new object[] { Fy, Fu, EFy, EFu }.Concat(Curve).ToArray());

        public int SetORebar_1(string Name, double Fy, double Fu, double EFy, double EFu, params object[] Curve) =>
            Set(Name, nameof(SetORebar_1), new object[] { Fy, Fu, EFy, EFu }.Concat(Curve).ToArray());

        private int Set(string name, string method, params object[] values)
        {
            if (!Model.Materials.TryGetValue(name, out cItem material)) return 1;
            material.Record(method, values);
            return 0;
        }
    }

    public partial class cPropFrame
    {
        /// <summary>Defines the section, or redefines it when the name is taken.</summary>
        public int SetRectangle(string Name, string MatProp, double T3, double T2, int Color = -1, string Notes = "", string GUID = "")
        {
            if (!Model.Materials.ContainsKey(MatProp)) return 1;
            cItem section = Model.FrameProps.TryGetValue(Name, out cItem found) ? found : Model.FrameProps[Name] = new cItem(Name);
            section.Type = (int)eFramePropType.Rectangular;
            section.Record(nameof(SetRectangle), MatProp, T3, T2, Color, Notes, GUID);
            return 0;
        }

        public int SetRebarBeam(string Name, string MatPropLong, string MatPropConfine, double CoverTop, double CoverBot,
            double TopLeftArea, double TopRightArea, double BotLeftArea, double BotRightArea)
        {
            if (!Model.FrameProps.TryGetValue(Name, out cItem section)) return 1;
            if (!Model.Materials.ContainsKey(MatPropLong) || !Model.Materials.ContainsKey(MatPropConfine)) return 1;
            section.Record(nameof(SetRebarBeam), MatPropLong, MatPropConfine, CoverTop, CoverBot, TopLeftArea, TopRightArea, BotLeftArea, BotRightArea);
            return 0;
        }

        public int SetModifiers(string Name, ref double[] Value)
        {
            if (!Model.FrameProps.TryGetValue(Name, out cItem section)) return 1;
            section.Record(nameof(SetModifiers), Value.Cast<object>().ToArray());
            return 0;
        }
    }

    public partial class cPropArea
    {
        public int SetSlab(string Name, eSlabType SlabType, eShellType ShellType, string MatProp, double Thickness,
            int color = -1, string notes = "", string GUID = "") =>
            Define(Name, MatProp, nameof(SetSlab), SlabType, ShellType, MatProp, Thickness, color, notes, GUID);

        public int SetDeck(string Name, eDeckType DeckType, eShellType ShellType, string DeckMatProp, double Thickness,
            int color = -1, string notes = "", string GUID = "") =>
            Define(Name, DeckMatProp, nameof(SetDeck), DeckType, ShellType, DeckMatProp, Thickness, color, notes, GUID);

        public int SetWall(string Name, eWallPropType WallPropType, eShellType ShellType, string MatProp, double Thickness,
            int color = -1, string notes = "", string GUID = "") =>
            Define(Name, MatProp, nameof(SetWall), WallPropType, ShellType, MatProp, Thickness, color, notes, GUID);

        public int SetSlabRibbed(string Name, double OverallDepth, double SlabThickness, double StemWidthTop, double StemWidthBot,
            double RibSpacing, int RibsParallelTo) =>
            Set(Name, nameof(SetSlabRibbed), OverallDepth, SlabThickness, StemWidthTop, StemWidthBot, RibSpacing, RibsParallelTo);

        public int SetSlabWaffle(string Name, double OverallDepth, double SlabThickness, double StemWidthTop, double StemWidthBot,
            double RibSpacingDir1, double RibSpacingDir2) =>
            Set(Name, nameof(SetSlabWaffle), OverallDepth, SlabThickness, StemWidthTop, StemWidthBot, RibSpacingDir1, RibSpacingDir2);

        public int SetDeckSolidSlab(string Name, double SlabDepth, double ShearStudDia, double ShearStudHt, double ShearStudFu) =>
            Set(Name, nameof(SetDeckSolidSlab), SlabDepth, ShearStudDia, ShearStudHt, ShearStudFu);

        public int SetDeckUnfilled(string Name, double RibDepth, double RibWidthTop, double RibWidthBot, double RibSpacing,
            double ShearThickness, double UnitWeight) =>
            Set(Name, nameof(SetDeckUnfilled), RibDepth, RibWidthTop, RibWidthBot, RibSpacing, ShearThickness, UnitWeight);

        public int SetModifiers(string Name, ref double[] Value) =>
            Set(Name, nameof(SetModifiers), Value.Cast<object>().ToArray());

        /// <summary>Defines the section, or redefines it when the name is taken.</summary>
        private int Define(string name, string material, string method, params object[] values)
        {
            if (!Model.Materials.ContainsKey(material)) return 1;
            if (!Model.AreaProps.ContainsKey(name)) Model.AreaProps[name] = new cItem(name);
            return Set(name, method, values);
        }

        private int Set(string name, string method, params object[] values)
        {
            if (!Model.AreaProps.TryGetValue(name, out cItem section)) return 1;
            section.Record(method, values);
            return 0;
        }
    }

    public partial class cPropPointSpring
    {
        /// <summary>Defines the spring, or redefines it when the name is taken.</summary>
        public int SetPointSpringProp(string Name, int MyOption, ref double[] k, params object[] Options)
        {
            cItem spring = Model.SpringProps.TryGetValue(Name, out cItem found) ? found : Model.SpringProps[Name] = new cItem(Name);
            spring.Type = MyOption;
            spring.Record(nameof(SetPointSpringProp), new object[] { k.Clone() }.Concat(Options).ToArray());
            return 0;
        }
    }

    public partial class cGroup
    {
        /// <summary>Modifies the group when the name is taken, otherwise adds it.</summary>
        public int SetGroup(string Name, int Color, params bool[] Uses)
        {
            cItem group = Model.Groups.TryGetValue(Name, out cItem found) ? found : Model.Groups[Name] = new cItem(Name);
            group.Record(nameof(SetGroup), new object[] { Color }.Concat(Uses.Cast<object>()).ToArray());
            return 0;
        }
    }
}
