// Stand-in for Grasshopper's kernel: the primitive parameters components register.
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel.Parameters
{
    public class Param_Boolean : GH_Param<GH_Boolean>
    {
        public Param_Boolean(string name, string nickname, string description, GH_ParamAccess access) : base(name, nickname, description, access) { }
    }

    public class Param_Integer : GH_Param<GH_Integer>
    {
        public Param_Integer(string name, string nickname, string description, GH_ParamAccess access) : base(name, nickname, description, access) { }
    }

    public class Param_Number : GH_Param<GH_Number>
    {
        public Param_Number(string name, string nickname, string description, GH_ParamAccess access) : base(name, nickname, description, access) { }
    }

    public class Param_String : GH_Param<GH_String>
    {
        public Param_String(string name, string nickname, string description, GH_ParamAccess access) : base(name, nickname, description, access) { }
    }

    public class Param_GenericObject : GH_Param<IGH_Goo>
    {
        public Param_GenericObject(string name, string nickname, string description, GH_ParamAccess access) : base(name, nickname, description, access) { }
    }

    /// <summary>
    /// These take Params / Primitive from the GH_Param constructor, whereas Grasshopper files point
    /// and curve parameters under Params / Geometry.
    /// </summary>
    public class Param_Point : GH_Param<GH_Point>
    {
        public Param_Point(string name, string nickname, string description, GH_ParamAccess access) : base(name, nickname, description, access) { }
    }

    public class Param_Curve : GH_Param<GH_Curve>
    {
        public Param_Curve(string name, string nickname, string description, GH_ParamAccess access) : base(name, nickname, description, access) { }
    }
}
