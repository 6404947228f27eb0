/*
 * Adds one SAFE point object for each input point through the cSapModel API and outputs the names
 * SAFE assigns, along with the model. A solve checks the EULA flag, hands unwired inputs to
 * helpers, and stops with a warning if no model is wired. When the run flag is true it sets the
 * model's present units from the chosen index before adding any points. Points are added in input
 * order, and the view is refreshed once after the last one.
 */
using System;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using System.Drawing;
using SAFEv1;

using Herramientas;
using Grasshopper.Kernel.Parameters;
using System.Linq;

namespace GH_SAFE
{
    /// <summary>
    /// Each solve reads the run flag, model, unit index, point list and optional user name, in that
    /// input order.
    /// </summary>
    public class DrawPoint : GH_Component
    {
        #region "Variables"
        /// <summary>
        /// Reset on every solve and passed by ref to the helpers that handle unwired inputs.
        /// </summary>
        GH_Document GrasshopperDocument;
        IGH_Component Component;
        #endregion
        /// <summary>
        /// Initializes a new instance of the DrawPoint class.
        /// </summary>
        public DrawPoint()
          : base("Draw Point", "DP",
                 "Adds a point object to a model. The added point object will be tagged as a Special Point "
                 +"except if it was merged with another point object. "
                 +"Special points are allowed to exist in the model with no objects connected to them.",
                 "CondorShell", "   Draw")
        {
        }

        /// Returns el ID de mi componente
        public override Guid ComponentGuid => new Guid("ffc2c014-0ce5-4a40-bad3-6cd650dd5d3e");
        /// Imagen Icono
        protected override Bitmap Icon => global::GH_SAFE.Properties.Resources.Draw_JointObjects;
        /// <summary>
        /// Primary exposure puts the component in the first section of its ribbon tab.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.primary;

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Row position is the input index: 0 run, 1 model, 2 units, 3 points, 4 user name. The
            // units row takes its name and nickname from the FA_IN table instead of ADJ.
            List<List<string>> parameters = new List<List<string>>()
            {
                new List<string>{ Names.ADJ[0],  Names.ADJ[1],"Execute the operation"},
                new List<string>{ Names.ADJ[2],  Names.ADJ[3],"CSI Safe model attached to Grasshopper" },
                new List<string>{Names.FA_IN[4],Names.FA_IN[5],"Units used to draw the geometry" },
                new List<string>{ Names.ADJ[4],  Names.ADJ[5],"The three-dimensional point" },
                new List<string>{Names.ADJ[6],Names.ADJ[7],"This is an optional user specified name for the joint object. If a User Name is specified and that name is already used for another joint object, the program ignores the User Name" }
            };

            // Parallel to the parameters list; "List<Point3d>" gives input 3 list access, so one
            // solve can add many points.
            List<string> types = new List<string>()
            {
                "bool", "generic", "int",  "List<Point3d>", "string"
            };

            // Parameters are added in order, so pManager[i] is always the one just added and the
            // cast matches it.
            for (int i = 0; i < parameters.Count; i++)
            {
                if (types[i] == "bool")
                {
                    pManager.AddBooleanParameter(parameters[i][0], parameters[i][1], parameters[i][2], GH_ParamAccess.item);
                    Param_Boolean param = (Param_Boolean)pManager[i];
                    param.PersistentData.Append(new GH_Boolean(true));
                }
                else if (types[i] == "generic")
                {
                    pManager.AddGenericParameter(parameters[i][0], parameters[i][1], parameters[i][2], GH_ParamAccess.item);
                    Param_GenericObject param = (Param_GenericObject)pManager[i];
                    param.PersistentData.Append(new GH_ObjectWrapper());
                }              
                else if (types[i] == "int")
                {
                    pManager.AddIntegerParameter(parameters[i][0], parameters[i][1], parameters[i][2], GH_ParamAccess.item);
                    Param_Integer param = (Param_Integer)pManager[i];
                    // The unit index defaults to 10 when no source is wired.
                    param.PersistentData.Append(new GH_Integer(10));
                }
                else if (types[i] == "string")
                {

                    pManager.AddTextParameter(parameters[i][0], parameters[i][1], parameters[i][2], GH_ParamAccess.item);
                    Param_String param = (Param_String)pManager[i];
                    // The user name defaults to an empty string, which counts as present data, so
                    // reading input 4 succeeds unless the user clears it.
                    param.PersistentData.Append(new GH_String(""));
                }
                else if (types[i] == "double")
                {
                    pManager.AddNumberParameter(parameters[i][0], parameters[i][1], parameters[i][2], GH_ParamAccess.item);
                    Param_Number param = (Param_Number)pManager[i];
                    param.PersistentData.Append(new GH_Number(0));
                }
                else if (types[i] == "List<double>")
                {
                    pManager.AddNumberParameter(parameters[i][0], parameters[i][1], parameters[i][2], GH_ParamAccess.list);
                    Param_Number param = (Param_Number)pManager[i];
                    param.PersistentData.Append(new GH_Number(0));
                }
                else if (types[i] == "Point3d")
                {
                    pManager.AddPointParameter(parameters[i][0], parameters[i][1], parameters[i][2], GH_ParamAccess.item);
                    Param_Point param = (Param_Point)pManager[i];
                    param.PersistentData.Append(new GH_Point());
                }
                else if (types[i] == "List<Point3d>")
                {
                    // A placeholder point is stored as persistent data for the list input.
                    pManager.AddPointParameter(parameters[i][0], parameters[i][1], parameters[i][2], GH_ParamAccess.list);
                    Param_Point param = (Param_Point)pManager[i];
                    param.PersistentData.Append(new GH_Point());
                }

            }
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Joint Names", "JN", "This is the name that the program ultimately assigns for the joint object. If no userName is specified, the program assigns a default name to the joint object.", GH_ParamAccess.item);
            pManager.AddGenericParameter("CSI Model", "CSI", "CSI Safe model attached to Grasshopper", GH_ParamAccess.item);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object can be used to retrieve data from input
        /// parameters and to store data in output parameters.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Only the EULA flag is checked here; there is no licence-type gate in this component.
            if (MyCategoryIcon.typeEULA == "no")
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "You must accept the EULA to use this plugin");
                return;
            }

            // The fields must be set before the helpers, which take them by reference.
            Component = this;
            GrasshopperDocument = OnPingDocument();
            if (Component.Params.Input[0].SourceCount == 0) { Herramientas.CapsulasDeAsistencia.ParamBoolean(false, ref Component, ref GrasshopperDocument, 0); }
            // The 16 unit labels are listed in the order of the integer the unit input yields, and
            // that integer is later cast to eUnits, so this order decides which unit system is
            // applied.
            if (Component.Params.Input[2].SourceCount == 0) { List<string> choices = new List<string>() { "lb_in_F", "lb_ft_F", "kip_in_F", "kip_ft_F", "kN_mm_C", "kN_m_C", "kgf_mm_C", "kgf_m_C", "N_mm_C", "N_m_C ", "Ton_mm_C", "Ton_m_C", "kN_cm_C", "kgf_cm_C", "N_cm_C", "Ton_cm_C" }; Herramientas.CapsulasDeAsistencia.ParamList(choices, 1, 0, ref Component, ref GrasshopperDocument, 2); }


            // With no model wired, only a warning is raised and both outputs stay empty.
            if (Component.Params.Input[1].SourceCount == 0){ AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "CSIModel could not be null, Please connnect to CSIModel"); }
            else
            {
                bool execute = false;
                if (!DA.GetData(0, ref execute)) { return; }

                GH_ObjectWrapper CSIModel = null;
                if (!DA.GetData(1, ref CSIModel)) { return; }

                int unitIndex = -1;
                if (!DA.GetData(2, ref unitIndex)) { return; }
               

                List<Point3d> points = new List<Point3d>();
                // An empty point list makes GetDataList return false and ends the solve before
                // anything is drawn.
                if (!DA.GetDataList(3, points)) { return; }

                string userName = null;
                // The same userName is sent with every point, and the input description says SAFE
                // ignores a name already taken by another joint.
                if (!DA.GetData(4, ref userName)) { return; }

                if (execute)
                {
                    // The wrapped value is cast directly to cSapModel.
                    cSapModel SapModel = (cSapModel)CSIModel.Value;
                    string pName = "";
                    int RetVal = 0;
                    eUnits units = (eUnits)unitIndex;
                    // Units must be set before the loop so SAFE reads the X, Y, Z values in them;
                    // the return code is overwritten by the first AddCartesian call without being
                    // checked.
                    RetVal = SapModel.SetPresentUnits(units);
                    List<string> pointNames = new List<string>();
                    // Example: three input points lead to three AddCartesian calls and three names
                    // in pointNames, in the same order as the points.
                    for (int i = 0; i < points.Count; i++)
                    {
                        Point3d Node = new Point3d();
                        Node = points[i];
                        // Coordinates use the Global system; pName receives the final name, which
                        // may differ from userName. The last two arguments are passed as false and 0.
                        RetVal = SapModel.PointObj.AddCartesian(Node.X, Node.Y, Node.Z, ref pName, userName, "Global", false, 0);
                        // The first failure stops the solve: points added earlier stay in the
                        // model, but neither output is set and the view is not refreshed.
                        if (RetVal != 0) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Data entry error"); return; }
                        // pName is reused, and each AddCartesian call writes the name actually
                        // assigned into it.
                        pointNames.Add(pName);
                    }
                    // The view is refreshed once after every point has been added, not after each
                    // one.
                    RetVal = SapModel.View.RefreshView(0, true);
                    DA.SetDataList(0, pointNames);
                    DA.SetData(1, SapModel);
                }
            }
        }
    }
}
