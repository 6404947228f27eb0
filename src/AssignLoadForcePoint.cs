/*
 * Grasshopper component that assigns point force loads in a connected SAFE model to named point
 * objects, to groups or to the current selection. Input registration pairs a table of names and
 * descriptions with a list of type tags, and builds each parameter with a seeded default. Each
 * solve first checks the EULA flag. It then calls helpers for unwired inputs, requires the model
 * input to be wired, and reads all eight inputs by index. When Execute is true it sets units,
 * fetches pattern, point and group names, validates the pattern and each name, calls SetLoadForce
 * per name, refreshes the view and outputs the model.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Herramientas;
using Grasshopper;
using SAFEv1;

namespace GH_SAFE
{
    /// <summary>
    /// Besides its Grasshopper parameters, the component keeps only the two fields below, and both
    /// are reassigned at the start of each solve.
    /// </summary>
    public class AssignLoadForcePoint : GH_Component
    {
        /// <summary>
        /// Found with OnPingDocument on each solve and passed by ref, together with Component, to
        /// the helper calls that handle unwired inputs.
        /// </summary>
        GH_Document GrasshopperDocument;

        /// <summary>
        /// Holds this instance typed as IGH_Component so it can be passed by ref to the helper
        /// methods, which take that interface type.
        /// </summary>
        IGH_Component Component;

        /// <summary>
        /// Passes the name, nickname, description, category and subcategory under which the
        /// component is listed.
        /// </summary>
        public AssignLoadForcePoint()
          : base("Joint Load Force", "JLF",
              "Assigns point force load to point objects",
              "CondorShell", " Assign")
        {
        }
        /// <summary>
        /// Grasshopper identifies the component by this GUID when a definition is saved and
        /// reopened, so it must stay fixed and unique.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("f3e899a2-534c-4de6-ab50-4741cff6fe50"); }
        }
        protected override Bitmap Icon
        {
            get { return Properties.Resources.Joint_load_force; }
        }
        /// <summary>
        /// Quinary places the component in the fifth section of its ribbon panel.
        /// </summary>
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.quinary; }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Each row holds a name, a nickname and a description. Row order fixes input indices 0
            // to 7, which SolveInstance reads by number.
            List<List<string>> inputItems = new List<List<string>>()
            {
                new List<string>() {"Execute","E","Execute the operation"},
                new List<string>() {"CSI Model","CSI",       "CSI Safe model attached to Grasshopper"},
                new List<string>() {"Units","U",             "Units used to define the point force load"},
                new List<string>() {"Object Name","ON",      "Name of point objects or group name in " +
                    "SAFE that the point force load will be assigned"},
                new List<string>() {"Load Pattern","LP",      "The name of the load pattern for the point force load"},
                new List<string>() {"Point Force Load","PFL", "This is an array of six point load values"},
                new List<string>() {"Replace","R","(Optional) If this item is True, all previous point force loads, if any, assigned to the specified " +
                    "point object(s) in the specified load pattern are deleted before making the new assignment"},
                new List<string>()  {"Item Type","IT","If this item is Object, the assignment is made to the point object specified by the Object Name input " +
                    "parameter. If this item is Group, the assignment is made to all point objects in the group specified by the Object " +
                    "Name input parameter. If this item is SelectedObjects, assignment is made to all selected point objects, and the Object " +
                    "Name input parameter is ignored"}
            };

            // Tags pair index for index with the rows above. The loop runs over inputItems.Count,
            // so this list needs at least that many entries. A tag with no matching branch would
            // leave that input unregistered and shift every later index.
            List<string> typeObjects = new List<string>() { "bool", "generic", "int", "List<string>", "string", "List<double>", "bool", "int" };

            for (int i = 0; i < inputItems.Count; i++)
            {
                // pManager[i] is the parameter just added because inputs are registered in order
                // from index 0, so each cast matches its branch's type.
                if ("bool" == typeObjects[i])
                {
                    pManager.AddBooleanParameter(inputItems[i][0], inputItems[i][1], inputItems[i][2], GH_ParamAccess.item);

                    Grasshopper.Kernel.Parameters.Param_Boolean param =
                      (Grasshopper.Kernel.Parameters.Param_Boolean)pManager[i];

                    // Persistent data gives a value when nothing is wired; boolean inputs start as
                    // true.
                    param.PersistentData.Append(new GH_Boolean(true));
                }
                else if ("generic" == typeObjects[i])
                {
                    pManager.AddGenericParameter(inputItems[i][0], inputItems[i][1], inputItems[i][2], GH_ParamAccess.item);

                    Grasshopper.Kernel.Parameters.Param_GenericObject param =
                      (Grasshopper.Kernel.Parameters.Param_GenericObject)pManager[i];

                    param.PersistentData.Append(new GH_ObjectWrapper());
                }
                else if ("int" == typeObjects[i])
                {
                    pManager.AddIntegerParameter(inputItems[i][0], inputItems[i][1], inputItems[i][2], GH_ParamAccess.item);

                    Grasshopper.Kernel.Parameters.Param_Integer param =
                      (Grasshopper.Kernel.Parameters.Param_Integer)pManager[i];

                    // The integer inputs, Units and Item Type, start at 10 while unwired.
                    param.PersistentData.Append(new GH_Integer(10));
                }
                else if ("string" == typeObjects[i])
                {
                    pManager.AddTextParameter(inputItems[i][0], inputItems[i][1], inputItems[i][2], GH_ParamAccess.item);

                    Param_String param =
                      (Param_String)pManager[i];

                    param.PersistentData.Append(new GH_String("This is a Test"));

                }
                else if ("double" == typeObjects[i])
                {
                    pManager.AddNumberParameter(inputItems[i][0], inputItems[i][1], inputItems[i][2], GH_ParamAccess.item);

                    Param_Number param =
                      (Param_Number)pManager[i];

                    param.PersistentData.Append(new GH_Number(0.0));

                }
                else if ("List<double>" == typeObjects[i])
                {
                    // List access gathers every value of Point Force Load into one list, seeded
                    // with a single 0.0.
                    pManager.AddNumberParameter(inputItems[i][0], inputItems[i][1], inputItems[i][2], GH_ParamAccess.list);

                    Param_Number param =
                      (Param_Number)pManager[i];

                    param.PersistentData.Append(new GH_Number(0.0));

                }
                else if ("List<string>" == typeObjects[i])
                {
                    // Object Name takes a list so several point or group names can be assigned in
                    // one solve; it is seeded with an empty string.
                    pManager.AddTextParameter(inputItems[i][0], inputItems[i][1], inputItems[i][2], GH_ParamAccess.list);

                    Param_String param =
                      (Param_String)pManager[i];

                    param.PersistentData.Append(new GH_String(""));

                }
            }
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // The output passes the same model object on and is set only when a run reaches the
            // end of SolveInstance.
            pManager.AddGenericParameter("CSI Model","CSI", "CSI Safe model attached to Grasshopper", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Checked before anything else, so when the EULA is refused no helper is called and no
            // input is read.
            if (MyCategoryIcon.typeEULA == "no")
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "You must accept the EULA to use this plugin"); return;
            }

            // Both fields are refreshed here because the helper calls below take them by ref.
            Component = this;
            GrasshopperDocument = OnPingDocument();

            // The helper is called only while input 0 has no source. Inputs 2, 4, 6 and 7 follow
            // the same rule below.
            if (Component.Params.Input[0].SourceCount == 0)
            {
                CapsulasDeAsistencia.ParamBoolean(false, ref Component, ref GrasshopperDocument, 0);
            }

            if (Component.Params.Input[2].SourceCount == 0)
            {
                // Units names handed to the helper for input 2, an integer parameter. The integer
                // read from it is later cast straight to eUnits.
                List<string> AllUnits = new List<string>()
                {
                    "lb_in_F","lb_ft_F","kip_in_F","kip_ft_F","kN_mm_C","kN_m_C","kgf_mm_C", "kgf_m_C", "N_mm_C","N_m_C ","Ton_mm_C","Ton_m_C","kN_cm_C","kgf_cm_C","N_cm_C","Ton_cm_C"
                };

                CapsulasDeAsistencia.ParamList(AllUnits, 1, 0, ref Component, ref GrasshopperDocument, 2);
            }

            if (Component.Params.Input[4].SourceCount == 0)
            {
                CapsulasDeAsistencia.ParamPanel("Dead", ref Component, ref GrasshopperDocument, 4);
            }

            if (Component.Params.Input[6].SourceCount == 0)
            {
                CapsulasDeAsistencia.ParamBoolean(true, ref Component, ref GrasshopperDocument, 6);
            }

            if (Component.Params.Input[7].SourceCount == 0)
            {
                // Object, Group and SelectedObjects, in this order, line up with the ItemType
                // values 0, 1 and 2 tested in the loop below.
                List<string> Type = new List<string>() { "Object", "Group", "SelectedObjects" };
                CapsulasDeAsistencia.ParamList(Type, 0, 0, ref Component, ref GrasshopperDocument, 7);
            }

            // Runs after the helper calls, so unwired defaults are handled even with no model.
            // Without a model source the solve ends with a warning.
            if (Component.Params.Input[1].SourceCount == 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "CSIModel could not be null, Please connnect to CSIModel");
                return;
            }

            bool Execute = false;
            // Any GetData or GetDataList returning false ends the solve with no output set.
            if (!DA.GetData(0, ref Execute)) return;
            GH_ObjectWrapper GHModel = null;
            if (!DA.GetData(1, ref GHModel)) return;
            int Units = -1;
            if (!DA.GetData(2, ref Units)) return;
            List<string> ObjecName = new List<string>();
            if (!DA.GetDataList(3, ObjecName)) return;
            string LoadPatternName = "";
            if (!DA.GetData(4, ref LoadPatternName)) return;
            List<double> PointForceLoad = new List<double>();
            if (!DA.GetDataList(5, PointForceLoad)) return;
            bool Replace = false;
            if (!DA.GetData(6, ref Replace)) return;
            int ItemType = -1;
            if (!DA.GetData(7, ref ItemType)) return;

            // With Execute false the model is not touched and the output stays unset.
            if (Execute)
            {

                // A direct cast, so the wired object must be a cSapModel or the cast throws.
                cSapModel SapModel = (cSapModel)GHModel.Value;
                eItemType Type = (eItemType)(ItemType);

                eUnits Unidad = (eUnits)Units;
                int ret = 0;
                double[] CargasPtoFuerza = PointForceLoad.ToArray();
                // Units are set before any assignment so the load values are taken in those units.
                ret = SapModel.SetPresentUnits(Unidad);

                int Tam3 = 0;
                string[] Nombres = new string[0];

                int Tam1 = 0;
                string[] GroupNames = new string[0];

                int Tam5 = 0;
                string[] PointNames = new string[0];

                // Each GetNameList call fills a count and an array. Only the arrays are used, for
                // the name checks below.
                ret = SapModel.LoadPatterns.GetNameList(ref Tam3, ref Nombres);//Trae los nombres de los casos
                ret = SapModel.PointObj.GetNameList(ref Tam5, ref PointNames); //Trae los nombres de Puntos
                ret = SapModel.GroupDef.GetNameList(ref Tam1, ref GroupNames);  //Trae los nombres de Grupos

                // Array.IndexOf compares strings exactly and case-sensitively, so a pattern named
                // DEAD does not match Dead, and the result is -1.
                int indice = Array.IndexOf(Nombres, LoadPatternName);

                if (indice == -1)
                {
                    Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Load pattern is not available on SAFE model");
                }
                else
                {
                    // The extra condition ends the loop after its first pass for SelectedObjects.
                    // With names A, B and C and ItemType 2, only i = 0 runs, and SetLoadForce is
                    // called once with A.
                    for (int i = 0; i < ObjecName.Count && (ItemType != 2 || i == 0); i++)
                    {
                        // Both lookups run for every name, but only the one matching ItemType
                        // decides whether the name is skipped.
                        int indice1 = Array.IndexOf(PointNames, ObjecName[i]);
                        int indice2 = Array.IndexOf(GroupNames, ObjecName[i]);

                        // For SelectedObjects (2), neither name check applies, and the selection
                        // is assigned once whatever the names.
                        if (ItemType == 0 & indice1 == -1)
                        {
                            Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Some unique names in the inputs do not exist in SAFE Model. Only the existing values will be assigned");
                        }
                        else if (ItemType == 1 & indice2 == -1)
                        {
                            Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Some group names in the inputs do not exist in SAFE Model. Only the existing group names will be assigned");
                        }
                        else
                        {
                            // Each accepted name gets its own call with the same load array,
                            // pattern and Replace flag, in the Global coordinate system.
                            ret = SapModel.PointObj.SetLoadForce(ObjecName[i], LoadPatternName, ref CargasPtoFuerza, Replace, "Global", Type);
                            // A nonzero return ends the solve at once: later names are skipped,
                            // the view is not refreshed and the output is not set.
                            if (ret != 0)
                            {
                                Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Data entry error");
                                return;
                            }
                        }
                    }

                    // Refreshed once after the loop, also when some names were skipped with
                    // warnings.
                    ret = SapModel.View.RefreshView(0, true);

                    DA.SetData(0, SapModel);
                }
            }
        }
    }
}
