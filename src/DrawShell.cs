/*
 * Grasshopper component that draws floor area objects in a connected SAFE model, one area per
 * branch of the Vertices point tree. After the EULA gate and the default helpers, inputs are read
 * in index order, and nothing is changed unless Execute is true. The run sets the units and reads
 * the Story1 elevation and the area property names. It then checks the free-license point limit,
 * the section name and every point's Z against that elevation before adding any area. A second
 * pass over the branches calls AddByCoord and collects the names SAFE assigns, which are output
 * along with the model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SAFEv1;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Data;
using Grasshopper;
using System.Drawing;
using Herramientas;
using Grasshopper.Kernel.Parameters;
using Rhino.Geometry;
using System.Runtime.InteropServices;

namespace GH_SAFE
{
    public class DrawShell:GH_Component
    {
        /// <summary>
        /// Refilled from OnPingDocument at the start of each solve and passed by ref to the
        /// CapsulasDeAsistencia helpers.
        /// </summary>
        GH_Document GrasshopperDocument;
        /// <summary>
        /// Holds this typed as IGH_Component, since the helpers take the component by ref and this
        /// cannot be passed by ref.
        /// </summary>
        IGH_Component Component;

        /// <summary>
        /// Base arguments are the display name, nickname, description, category and subcategory.
        /// </summary>
        public DrawShell()
          : base("Draw Floor", "DF", "Draw a floor connecting three or more corner points", "CondorShell", "   Draw")
        {
        }

        public override Guid ComponentGuid
        {
            // Grasshopper links saved definitions to the component through this GUID, so it must
            // stay fixed.
            get { return new Guid("a19f3bfa-0459-43f8-8160-3a8c53653177"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.Draw_floor;
            }
        }

        /// <summary>
        /// Places the component in the secondary exposure group of its panel.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            //--------------------------------------------------
            // [0] bool/Execute
            // [1] generico/Model
            // [2] int/units
            // [3] point tree/vertices
            // [4] text/section
            // [5] text/UserName
            //--------------------------------------------------

            List<List<string>> ParamTexts = new List<List<string>>();
            // Entry order is the input index: 3 is the point tree, 4 the section name, 5 the user
            // name.
            ParamTexts.Add(new List<string> { "Execute", "E","Execute the operation" });
            ParamTexts.Add(new List<string> { "CSI Model", "CSI", "CSI Safe model attached to Grasshopper" });
            ParamTexts.Add(new List<string> { "Units", "U", "Units used to draw the geometry" });
            ParamTexts.Add(new List<string> { "Vertices", "V", "Vertices of the floor object" });
            ParamTexts.Add(new List<string> { "Section", "S", "Section name to be assigned to the floor" });
            ParamTexts.Add(new List<string> { "User Name", "UN", "This is an optional user specified name for the shell object. If a User Name is specified and that name is already used for another frame object, the program ignores the User Name" });

            // Kept in step with ParamTexts: entry i picks the parameter type and access for input
            // i, so both lists must keep the same order and length.
            List<string> ParamTypes = new List<string> { "bool", "generic", "int", "DataTree<Point3d>", "string", "string" };

            // Only the bool, generic, int, string and point tree branches match an entry in
            // ParamTypes here; each appends a persistent default to the parameter just added.
            for (int i = 0; i < ParamTexts.Count; i++)
            {
                if (ParamTypes[i] == "bool")
                {
                    pManager.AddBooleanParameter(ParamTexts[i][0], ParamTexts[i][1], ParamTexts[i][2], GH_ParamAccess.item);
                    Param_Boolean mode = (Param_Boolean)pManager[i];
                    mode.PersistentData.Append(new GH_Boolean(true));
                }
                else if (ParamTypes[i] == "generic")
                {
                    pManager.AddGenericParameter(ParamTexts[i][0], ParamTexts[i][1], ParamTexts[i][2], GH_ParamAccess.item);
                    Param_GenericObject mode = (Param_GenericObject)pManager[i];
                    mode.PersistentData.Append(new GH_ObjectWrapper());
                }
                else if (ParamTypes[i] == "int")
                {
                    pManager.AddIntegerParameter(ParamTexts[i][0], ParamTexts[i][1], ParamTexts[i][2], GH_ParamAccess.item);
                    Param_Integer mode = (Param_Integer)pManager[i];
                    mode.PersistentData.Append(new GH_Integer(10));
                }
                else if (ParamTypes[i] == "string")
                {
                    pManager.AddTextParameter(ParamTexts[i][0], ParamTexts[i][1], ParamTexts[i][2], GH_ParamAccess.item);
                    Param_String mode = (Param_String)pManager[i];
                    // Section and User Name both get an empty string as persistent default.
                    mode.PersistentData.Append(new GH_String(""));
                }
                else if (ParamTypes[i] == "double")
                {
                    pManager.AddNumberParameter(ParamTexts[i][0], ParamTexts[i][1], ParamTexts[i][2], GH_ParamAccess.item);
                    Param_Number mode = (Param_Number)pManager[i];
                    mode.PersistentData.Append(new GH_Number(0));
                }
                else if (ParamTypes[i] == "List<double>")
                {
                    pManager.AddNumberParameter(ParamTexts[i][0], ParamTexts[i][1], ParamTexts[i][2], GH_ParamAccess.list);
                    Param_Number mode = (Param_Number)pManager[i];
                    mode.PersistentData.Append(new GH_Number(0));
                }
                else if (ParamTypes[i] == "DataTree<Point3d>")
                {
                    // Tree access makes SolveInstance receive the whole point tree in one call, so
                    // a single solve can draw several floors.
                    pManager.AddPointParameter(ParamTexts[i][0], ParamTexts[i][1], ParamTexts[i][2], GH_ParamAccess.tree);
                    Param_Point mode = (Param_Point)pManager[i];
                    // Default is a single point at the origin.
                    mode.PersistentData.Append(new GH_Point(new Rhino.Geometry.Point3d(0,0,0)));
                }
            }
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // Filled with one name per branch, in branch order.
            pManager.AddTextParameter("Area Names", "AN", "This is the name that the program ultimately assigns for the shell object. If no userName is specified, the program assigns a default name to the shell object.", GH_ParamAccess.item);
            pManager.AddGenericParameter("CSIModel_", "CSI M_", "CSI Safe model attached to Grasshopper", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Only the EULA flag is checked here; the free license is checked later, by point
            // count, inside the run.
            if (MyCategoryIcon.typeEULA == "no")
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "You must accept the EULA to use this plugin");
            }
            else
            {
                Component = this;
                GrasshopperDocument = OnPingDocument();

                // Unwired inputs get defaults through the helpers: false for input 0, the unit
                // list for input 2 and "Slab1" for input 4.
                if (Component.Params.Input[0].SourceCount == 0)
                {
                    CapsulasDeAsistencia.ParamBoolean(false, ref Component, ref GrasshopperDocument, 0);
                }
                if (Component.Params.Input[2].SourceCount == 0)
                {
                    List<string> UnitList = new List<string>() { "lb_in_F", "lb_ft_F", "kip_in_F", "kip_ft_F", "kN_mm_C", "kN_m_C", "kgf_mm_C", "kgf_m_C", "N_mm_C", "N_m_C ", "Ton_mm_C", "Ton_m_C", "kN_cm_C", "kgf_cm_C", "N_cm_C", "Ton_cm_C" };
                    CapsulasDeAsistencia.ParamList(UnitList, 1, 0, ref Component, ref GrasshopperDocument, 2);
                }
                if (Component.Params.Input[4].SourceCount == 0)
                {
                    CapsulasDeAsistencia.ParamPanel("Slab1", ref Component, ref GrasshopperDocument, 4);
                }

                // The model input must be wired; without it the component warns and stops before
                // reading anything.
                if (Component.Params.Input[1].SourceCount==0)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning,"CSIModel could not be null, Please connnect to CSIModel");
                    return;
                }
                bool Exec = false;
                // Each read returns early, with no outputs set, when that input has no data.
                if(!DA.GetData(0,ref Exec))
                {
                    return;
                }
                GH_ObjectWrapper Modelo = null;
                if(!DA.GetData(1,ref Modelo))
                {
                    return;
                }
                int Units = -1;
                if(!DA.GetData(2,ref Units))
                {
                    return;
                }
                GH_Structure<GH_Point> Dtp = new GH_Structure<GH_Point>();
                // GetDataTree hands back the tree through out, replacing the empty structure
                // created above.
                if(!DA.GetDataTree(3,out Dtp))
                {
                    return;
                }
                string Section = "";
                if(!DA.GetData(4,ref Section))
                {
                    return;
                }
                string UserName = "";
                if(!DA.GetData(5,ref UserName))
                {
                    return;
                }

                // With Execute false the model is not touched and both outputs stay empty.
                if(Exec)
                {
                    cSapModel SapModel = (cSapModel)Modelo.Value;
                    List<string> AreaNames = new List<string>();
                    int ret = 0;
                    eUnits uni = (eUnits)Units;
                    // Units are set before the elevation is read and the points are sent, so the
                    // comparison and the drawing both use these units.
                    ret = SapModel.SetPresentUnits(uni);
                    int NumberItemsP = 0;
                    string[] sectionNames = new string[0];
                    double Elevation=0;
                    // The elevation of the story named Story1 becomes the required Z for every
                    // vertex.
                    ret = SapModel.Story.GetElevation("Story1", ref Elevation);
                    // Area property names, searched below for the Section input.
                    ret = SapModel.PropArea.GetNameList(ref NumberItemsP, ref sectionNames);
                    // Cantidad de vertices
                    if (MyCategoryIcon.typeLicense == "free" && Dtp.DataCount >= 20)
                    {
                        // DataCount counts points over all branches, so two branches of 10 points
                        // each total 20 and stop here.
                        this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Free version limited to geometries of 20 vertices or less. Should your structure require drawing shells with more than 20 vertices please upgrade to paid version to take advantage of unlimited vertices and full functionality.");
                        return;
                    }

                    GH_Path path = new GH_Path();
                    // Takes the first point of the first branch; an empty tree would fail here. FirstZ
                    // itself is not used again.
                    path = Dtp.Paths[0];
                    double FirstZ = Dtp.get_DataItem(path, 0).Value.Z;
                    // Exact, case-sensitive match; an unknown section stops the run before any
                    // area is added.
                    int index = Array.IndexOf(sectionNames, Section);
                    if(index == -1)
                    {
                        Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Section is not available on SAFE model");
                        return;
                    }

                    // First pass only validates: every point of every branch must lie within
                    // 0.00001 of the story elevation, so one bad point stops the run before
                    // anything is drawn. For example, an elevation of 3.0 and a point at Z 3.00002
                    // differ by 0.00002 and fail.
                    for (int i = 0; i < Dtp.PathCount; i++)
                    {
                        List<GH_Point> Branch = new List<GH_Point>();
                        Branch = Dtp.Branches[i];
                        GH_Point[] Points = new GH_Point[0];
                        Points = Branch.ToArray();
                        double[] XP = new double[0];
                        double[] YP = new double[0];
                        double[] ZP = new double[0];
                        // Arrays are sized to the branch's point count; XP and YP are filled in
                        // this pass, but only ZP is compared.
                        Array.Resize(ref XP, Points.Length);
                        Array.Resize(ref YP, Points.Length);
                        Array.Resize(ref ZP, Points.Length);


                        for (int j = 0; j < Points.Length; j++)
                        {
                            XP[j] = Points[j].Value.X;
                            YP[j] = Points[j].Value.Y;
                            ZP[j] = Points[j].Value.Z;
                            if (Math.Abs(ZP[j] - Elevation) >= 0.00001)
                            {
                                Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error,$" Grasshopper Geometry Z coordinates do not match SAFE Model Datum");
                                return;
                            }
                        }
                    }
                        // Second pass rebuilds the coordinate arrays and adds one area per branch,
                        // with the branch's points, in order, as its corners.
                        for (int i = 0; i < Dtp.PathCount; i++)
                        {
                            List<GH_Point> Branch = new List<GH_Point>();
                            Branch = Dtp.Branches[i];
                            GH_Point[] Points = new GH_Point[0];
                            Points = Branch.ToArray();
                            string aName = "";
                            double[] XP = new double[0];
                            double[] YP = new double[0];
                            double[] ZP = new double[0];
                            Array.Resize(ref XP, Points.Length);
                            Array.Resize(ref YP, Points.Length);
                            Array.Resize(ref ZP, Points.Length);
                            for (int j = 0; j < Points.Length; j++)
                            {
                                XP[j] = Points[j].Value.X;
                                YP[j] = Points[j].Value.Y;
                                ZP[j] = Points[j].Value.Z;
                            }
                            // aName comes back by ref holding the name SAFE gave the area; the
                            // same Section and UserName are passed for every branch, in the Global
                            // coordinate system.
                            ret = SapModel.AreaObj.AddByCoord(Points.Length, ref XP, ref YP, ref ZP, ref aName, Section, UserName, "Global");
                            if (ret != 0)
                            {
                                // On failure, areas added for earlier branches stay in the model,
                                // but no outputs are set and the view is not refreshed.
                                Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Data entry error");
                                return;
                            }
                            AreaNames.Add(aName);
                        }
                    // Outputs are set before the view refresh, with area names in the same order
                    // as the tree's branches.
                    DA.SetDataList(0, AreaNames);
                    DA.SetData(1, SapModel);
                    ret = SapModel.View.RefreshView(0, true);
                }
            }
        }
    }
}
