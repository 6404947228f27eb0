/*
 * Adds one shell area per branch of a point tree to a CSI SAFE model and reports the names the
 * model gives them. RegisterInputParams builds six inputs from two parallel tables, and
 * SolveInstance reads them back by the same indices 0 to 5, so the order of the tables is the
 * contract between the two methods. Each solve first checks the EULA flag. It then calls
 * CapsulasDeAsistencia helpers for unwired Execute, Units and Section inputs, and stops with a
 * warning if no model is wired. Nothing is sent to the model unless Execute is true; then units
 * are set, the section is checked against the model, and each branch's points become one area.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Herramientas;
using Rhino.Geometry;

using static System.Array;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Special;

using Herramientas;
using Microsoft;

using SAFEv1;
using System.Windows.Forms;
using ControlRBU;
using GH_SAFE;

using System;
using System.Drawing;
using Grasshopper.Kernel;

namespace GH_SAFE
{
    public class DrawShellWall : GH_Component
    {
        /// <summary>
        /// Set at the start of each solve and passed by ref, together with Component, to the
        /// CapsulasDeAsistencia helpers.
        /// </summary>
        GH_Document GrasshopperDocument;

        /// <summary>
        /// Holds this instance typed as IGH_Component; it is assigned in SolveInstance before the
        /// helpers that take it by ref.
        /// </summary>
        IGH_Component Component;

        public DrawShellWall()
          : base("Draw Wall", "DW", "Draw a wall connecting four corner points", "CondorShell", "   Draw")
        {
        }


        /// <summary>
        /// Grasshopper matches saved definitions to this component by this Guid, so it must stay
        /// fixed once documents use it.
        /// </summary>
        public override Guid ComponentGuid => new Guid("ee81423c-ea26-421e-a1c8-f48dba41f0da");


        protected override Bitmap Icon => Properties.Resources.Draw_walls__2_;

        public override GH_Exposure Exposure => GH_Exposure.primary;

        //---------Inputs start here
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Each row gives name, nickname and description. Row i pairs with ParamGenerico[i],
            // and i is also the index SolveInstance passes to DA.GetData.
            string[,] p = new string[6, 3] {
                {"Execute", "E", "Execute the operation"},
                {"CSI Model", "CSI", "CSI Safe model attached to Grasshopper"},
                {"Units", "U", "Units used to draw the geometry"},
                {"Vertices", "V","Vertices of the wall object" },
                {"Section", "S", "Section name to be assigned to the wall"},
                {"User Name", "UN", "This is an optional user specified name for the shell object. If a User Name is specified and that name is already used for another frame object, the program ignores the User Name" }
            };
            // The type string picks which Add method runs. A string that matched no branch would
            // add no parameter, and every later parameter would shift down one index.
            string[] ParamGenerico = new string[6] { "bool", "generic", "int", "DataTree<Point3d>", "string", "string" };
            for (int i = 0; i < p.GetLength(0); i++)
            {
                if ("bool" == ParamGenerico[i])
                {
                    pManager.AddBooleanParameter(p[i, 0], p[i, 1], p[i, 2], GH_ParamAccess.item);
                    var IP = (Param_Boolean)pManager[i];
                    // Every parameter gets persistent data so it holds a value when nothing is
                    // wired; Execute defaults to true here.
                    IP.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Boolean(true));
                }
                else if ("generic" == ParamGenerico[i])
                {
                    pManager.AddGenericParameter(p[i, 0], p[i, 1], p[i, 2], GH_ParamAccess.item);
                    var IP = (Param_GenericObject)pManager[i];
                    IP.PersistentData.Append(new Grasshopper.Kernel.Types.GH_ObjectWrapper());
                }
                else if ("int" == ParamGenerico[i])
                {
                    pManager.AddIntegerParameter(p[i, 0], p[i, 1], p[i, 2], GH_ParamAccess.item);
                    var IP = (Param_Integer)pManager[i];
                    // Units defaults to 10, which SolveInstance casts straight to SAFEv1.eUnits.
                    IP.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Integer(10));
                }
                else if ("string" == ParamGenerico[i])
                {
                    pManager.AddTextParameter(p[i, 0], p[i, 1], p[i, 2], GH_ParamAccess.item);
                    var IP = (Param_String)pManager[i];
                    IP.PersistentData.Append(new Grasshopper.Kernel.Types.GH_String(""));
                }
                else if ("double" == ParamGenerico[i])
                {
                    pManager.AddNumberParameter(p[i, 0], p[i, 1], p[i, 2], GH_ParamAccess.item);
                    var IP = (Param_Number)pManager[i];
                    IP.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Number(0));
                }
                else if ("List<double>" == ParamGenerico[i])
                {
                    pManager.AddNumberParameter(p[i, 0], p[i, 1], p[i, 2], GH_ParamAccess.list);
                    var IP = (Param_Number)pManager[i];
                    IP.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Number(0));
                }

                else if ("DataTree<Point3d>" == ParamGenerico[i])
                {
                    // Tree access keeps the branches apart, and SolveInstance turns each branch
                    // into one area.
                    pManager.AddPointParameter(p[i, 0], p[i, 1], p[i, 2], GH_ParamAccess.tree);
                    var IP = (Param_Point)pManager[i];
                    // The default is a single origin point, so an unwired Vertices input still
                    // yields a one-point tree.
                    IP.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Point(new Point3d(0, 0, 0)));
                }
            }

            //--------EndCode
        }


        //---------Output start here
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // Filled with SetDataList, one name per created area, in branch order.
            pManager.AddTextParameter("Area Names", "AN", "This is the name that the program ultimately assigns for the shell object. If no userName is specified, the program assigns a default name to the shell object.", GH_ParamAccess.item);
            pManager.AddGenericParameter("CSIModel_", "CSI M_", "CSI Safe model attached to Grasshopper", GH_ParamAccess.item);
        }

        //---------Our magic
        protected override void SolveInstance(IGH_DataAccess DA)
        {

            // Checked first, so nothing else runs, not even the input helpers, until the EULA flag
            // changes.
            if (MyCategoryIcon.typeEULA == "no")
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "You must accept the EULA to use this plugin");
                return;
            }

            Component = this;
            GrasshopperDocument = OnPingDocument();

            // Helpers run only for inputs with no wire, and before any data is read; a wired input
            // gets no helper call.
            if (Component.Params.Input[0].SourceCount == 0)
            {
                CapsulasDeAsistencia.ParamBoolean(false, ref Component, ref GrasshopperDocument, 0);
            }

            if (Component.Params.Input[2].SourceCount == 0)
            {
                List<string> Names = new List<string> { "lb_in_F", "lb_ft_F", "kip_in_F", "kip_ft_F", "kN_mm_C", "kN_m_C", "kgf_mm_C", "kgf_m_C", "N_mm_C", "N_m_C ", "Ton_mm_C", "Ton_m_C", "kN_cm_C", "kgf_cm_C", "N_cm_C", "Ton_cm_C" };
                // The 16 unit labels are passed with the integers 1 and 0 for input 2. The value
                // read back later is an integer that is cast to eUnits.
                CapsulasDeAsistencia.ParamList(Names, 1, 0, ref Component, ref GrasshopperDocument, 2);

            }

            if (Component.Params.Input[4].SourceCount == 0)
            {
                CapsulasDeAsistencia.ParamPanel("Wall1", ref Component, ref GrasshopperDocument, 4);
            }

            // An unwired CSI input stops the solve here, after the helpers above have already run.
            if (Component.Params.Input[1].SourceCount == 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "CSIModel could not be null, Please connnect to CSIModel");
                return;
            }

            bool Ejecutar = false;
            // If any input cannot be read, the solve ends without output.
            if (!DA.GetData(0, ref Ejecutar)) { return; }

            GH_ObjectWrapper Modelo = null;
            if (!DA.GetData(1, ref Modelo)) { return; }

            int Units = -1;
            if (!DA.GetData(2, ref Units)) { return; }

            GH_Structure<GH_Point> inputPoints = new GH_Structure<GH_Point>();
            if (!DA.GetDataTree(3, out inputPoints)) { return; }

            string Section = null;
            if (!DA.GetData(4, ref Section)) { return; }

            string UserName = null;
            if (!DA.GetData(5, ref UserName)) { return; }

            // All inputs are read even when Execute is false, but the model is only touched past
            // this point.
            if (Ejecutar == false) return;

            if (Ejecutar)
            {

                // The wrapped value must be a SAFEv1.cSapModel; any other object makes this cast
                // throw.
                SAFEv1.cSapModel SapModel = (SAFEv1.cSapModel)Modelo.Value;

                List<string> AreaNames = new List<string>();
                int ret = 0;

                SAFEv1.eUnits varUnits = (SAFEv1.eUnits)Units;
                // Units are set before any coordinates are sent, so the X, Y and Z values below
                // are taken in these units.
                ret = SapModel.SetPresentUnits(varUnits);

                int numberNames = 0;
                string[] sectionNames = new string[] { };
                double Elevation = 0;
                ret = SapModel.Story.GetElevation("Story1", ref Elevation);
                // Fills sectionNames with the area sections defined in the model, used below to check
                // the Section input.
                ret = SapModel.PropArea.GetNameList(ref numberNames, ref sectionNames);


                //-----------------LIMITATIONS FREE VERSION
                if (MyCategoryIcon.typeLicense == "free" && inputPoints.DataCount >= 20)
                {
                    // DataCount totals the points over all branches, so several small walls add up
                    // toward the limit. The check runs before any area is created.
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Free version limited to geometries of 20 vertices or less. " +
                        "Should your structure require drawing shells with more than 20 vertices please upgrade to paid version to take advantage of unlimited vertices and full functionality.");
                    return;
                }

                //-------------------------------


                GH_Path path = new GH_Path();

                // Only the first branch is read here; the loop below walks every branch by index.
                path = inputPoints.Paths[0];

                double Z_coordinate = inputPoints.get_DataItem(path, 0).Value.Z;



                // Array.IndexOf returns -1 when Section matches no name from GetNameList, so an
                // unknown section stops the run before any area is added.
                if (Array.IndexOf(sectionNames, Section) == -1)
                {
                    Component.AddRuntimeMessage(Grasshopper.Kernel.GH_RuntimeMessageLevel.Error, "Section is not available on SAFE model");
                    return;

                }

                // ----------------Creation Area
                for (int i = 0; i < inputPoints.PathCount; i++)
                {
                    List<GH_Point> Coordinate = new List<GH_Point>();
                    // Each branch becomes one area, with its points taken in list order as the
                    // corners. For a four-point branch, valoresC.Length is 4 and four coordinates
                    // go to AddByCoord.
                    Coordinate = inputPoints.Branches[i];

                    GH_Point[] valoresC = new GH_Point[] { };
                    valoresC = Coordinate.ToArray();

                    string nQuad = "";

                    double[] X = new double[] { };
                    double[] Y = new double[] { };
                    double[] Z = new double[] { };

                    // Resize grows the empty arrays to the branch length so that each coordinate
                    // can be written by index.
                    Resize(ref X, valoresC.Length);
                    Resize(ref Y, valoresC.Length);
                    Resize(ref Z, valoresC.Length);
                    for (int j = 0; j < valoresC.Length; j++)
                    {
                        X[j] = valoresC[j].Value.X;
                        Y[j] = valoresC[j].Value.Y;
                        Z[j] = valoresC[j].Value.Z;

                    }
                    // nQuad comes back holding the name the model assigned. The same UserName is
                    // passed for every branch.
                    ret = SapModel.AreaObj.AddByCoord(valoresC.Length, ref X, ref Y, ref Z, ref nQuad, Section, UserName: UserName);
                    // A non-zero return stops the solve at once. Areas from earlier branches stay
                    // in the model, but no output is set and the view is not refreshed.
                    if (ret != 0)
                    {
                        Component.AddRuntimeMessage(Grasshopper.Kernel.GH_RuntimeMessageLevel.Error, "Data entry error");
                        return;
                    }

                    AreaNames.Add(nQuad);
                }

                // Outputs are set only after every branch succeeded. The model goes out on output
                // 1 so later components can chain from it.
                DA.SetDataList(0, AreaNames);
                DA.SetData(1, SapModel);

                // Refreshing after the outputs brings the model view in step with the areas just
                // added.
                ret = SapModel.View.RefreshView();
            }
        }


    }




}
