// Stand-in for the analysis program's API: the model's parts, each reached from cSapModel, with
// the name lists they share. Each part's other calls stand in the file of its own kind.
using System.Collections.Generic;
using System.Linq;

namespace SAFEv1
{
    public partial class cSapModel
    {
        public cPropMaterial PropMaterial => new cPropMaterial(this);
        public cPropFrame PropFrame => new cPropFrame(this);
        public cPropArea PropArea => new cPropArea(this);
        public cPropPointSpring PropPointSpring => new cPropPointSpring(this);
        public cGroup GroupDef => new cGroup(this);
        public cLoadPatterns LoadPatterns => new cLoadPatterns(this);
        public cStory Story => new cStory(this);
        public cPointObj PointObj => new cPointObj(this);
        public cFrameObj FrameObj => new cFrameObj(this);
        public cAreaObj AreaObj => new cAreaObj(this);
        public cSelectObj SelectObj => new cSelectObj(this);
    }

    public abstract class cPart
    {
        protected readonly cSapModel Model;
        protected cPart(cSapModel model) { Model = model; }
    }

    public partial class cPropMaterial : cPart
    {
        internal cPropMaterial(cSapModel model) : base(model) { }

        /// <summary>Type 0 (the default) lists every material.</summary>
        public int GetNameList(ref int NumberNames, ref string[] MyName, eMatType MatType = 0) =>
            cSapModel.NameList(Model.Materials.Values.Where(m => MatType == 0 || m.Type == (int)MatType), m => m.Name, ref NumberNames, ref MyName);
    }

    public partial class cPropFrame : cPart
    {
        internal cPropFrame(cSapModel model) : base(model) { }

        public int GetNameList(ref int NumberNames, ref string[] MyName, eFramePropType PropType = 0) =>
            cSapModel.NameList(Model.FrameProps.Values.Where(p => PropType == 0 || p.Type == (int)PropType), p => p.Name, ref NumberNames, ref MyName);
    }

    public partial class cPropArea : cPart
    {
        internal cPropArea(cSapModel model) : base(model) { }

        public int GetNameList(ref int NumberNames, ref string[] MyName) =>
            cSapModel.NameList(Model.AreaProps.Keys, n => n, ref NumberNames, ref MyName);
    }

    public partial class cPropPointSpring : cPart
    {
        internal cPropPointSpring(cSapModel model) : base(model) { }
    }

    public partial class cGroup : cPart
    {
        internal cGroup(cSapModel model) : base(model) { }

        public int GetNameList(ref int NumberNames, ref string[] MyName) =>
            cSapModel.NameList(Model.Groups.Keys, n => n, ref NumberNames, ref MyName);
    }

    public partial class cLoadPatterns : cPart
    {
        internal cLoadPatterns(cSapModel model) : base(model) { }

        public int GetNameList(ref int NumberNames, ref string[] MyName) =>
            cSapModel.NameList(Model.LoadPatternNames, n => n, ref NumberNames, ref MyName);
    }

    public partial class cStory : cPart
    {
        internal cStory(cSapModel model) : base(model) { }

        /// <summary>Stories top first.</summary>
        public int GetNameList(ref int NumberNames, ref string[] MyName) =>
            cSapModel.NameList(Model.Stories, s => s.Key, ref NumberNames, ref MyName);

        public int GetElevation(string Name, ref double Elev)
        {
            foreach (KeyValuePair<string, double> story in Model.Stories)
                if (story.Key == Name) { Elev = story.Value; return 0; }
            return 1;
        }
    }

    public partial class cPointObj : cPart
    {
        internal cPointObj(cSapModel model) : base(model) { }

        public int GetNameList(ref int NumberNames, ref string[] MyName) =>
            cSapModel.NameList(Model.Points.Keys, n => n, ref NumberNames, ref MyName);
    }

    public partial class cFrameObj : cPart
    {
        internal cFrameObj(cSapModel model) : base(model) { }

        public int GetNameList(ref int NumberNames, ref string[] MyName) =>
            cSapModel.NameList(Model.Frames.Keys, n => n, ref NumberNames, ref MyName);
    }

    public partial class cAreaObj : cPart
    {
        internal cAreaObj(cSapModel model) : base(model) { }

        public int GetNameList(ref int NumberNames, ref string[] MyName) =>
            cSapModel.NameList(Model.Areas.Keys, n => n, ref NumberNames, ref MyName);
    }

    public partial class cSelectObj : cPart
    {
        internal cSelectObj(cSapModel model) : base(model) { }
    }
}
