/*
 * Assigns a distributed force or moment load in a load pattern to frame objects in a SAFE model
 * from Grasshopper. Fifteen inputs are built from parallel name and type tables in
 * RegisterInputParams and read back by the same indices in SolveInstance, which returns early
 * unless the EULA flag allows use. SolveInstance adds helper capsules with defaults to unwired
 * inputs. Once Execute is true, it sets the model's present units, checks the load pattern name
 * and calls SetLoadDistributed for each object name, or only once for SelectedObjects. Only when
 * every call returns zero is the view refreshed and the model passed to the single output.
 */
using GH_SAFE.Properties;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using SAFEv1;
using ControlRBU;

namespace GH_SAFE
{
    public class AssignFrameLoadDistributed : GH_Component
    {
        /// <summary>
        /// Document that owns this component, refreshed each solve and passed by ref to the capsule
        /// helpers.
        /// </summary>
        GH_Document GrasshopperDocument;
        /// <summary>
        /// This same component typed as IGH_Component for the by-ref capsule helpers and for
        /// posting runtime messages.
        /// </summary>
        IGH_Component Component;

        /// <summary>
        /// Shares the CondorShell tab and the " Assign" panel, leading space included, with
        /// AssignAreaSection.
        /// </summary>
        public AssignFrameLoadDistributed()
            : base("Distributed Frame Load", "FLD", "Assigns distributed loads to frame objects", "CondorShell", " Assign")
        {
        }

        /// <summary>
        /// Fixed identifier that saved Grasshopper definitions use to find this component; changing
        /// it breaks loading of existing files.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("d3b4f837-8d28-44ce-8a64-8e87f5120a71"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return Resources.Frame_load_distributed; }
        }

        public override GH_Exposure Exposure
        {
            // senary puts it in the sixth panel section, after AssignAreaSection's quarternary
            // section.
            get { return GH_Exposure.senary; }
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // This function assigns all the components inputs spaces
            /////////////////////////////////////////////////////////
            List<List<string>> Data = new List<List<string>>() { 
                new List<string>()   { "Execute", "E", "Execute the operation" },
                new List<string>()   { "CSI Model", "CSI", "CSI Safe model attached to Grasshopper" },
                new List<string>()   { "Units", "U", "Units used to define the distributed load" },
                new List<string>()   { "Object Name", "ON", "Name of frame objects or group name in SAFE that the distributed load will be assigned" },
                new List<string>()   { "Load Pattern", "LP", "The name of the load pattern for the distributed load" },
                new List<string>()   { "Load Type", "LT", "Indicate the type of distributed load on the frame, this can be distributed forces or distributed moments" },
                new List<string>()   { "Direction", "Dir", "This input parameter indicates the direction of the load. It can be Local 1 Axis, Local 2 Axis, Local 3 Axis, X Direction, Y Direction, Z Direction" },
                new List<string>()   { "Distance 1", "D1", "This is the distance from the I-End of the frame object to the start of the distributed load. This may be a relative distance (0 <= Distance 1 <= 1) or an actual distance, depending on the value of the Relative Distance parameter item. [L] when Relative Distance parameter is False " },
                new List<string>()   { "Distance 2", "D2", "This is the distance from the I-End of the frame object to the end of the distributed load. This may be a relative distance (0 <= Distance 2 <= 1) or an actual distance, depending on the value of the Relative Distance parameter item. [L] when Relative Distance parameter is False " },
                new List<string>()   { "Load Value 1", "LV1", "This is the load value at the start of the distributed load. This can be a distributed load per length or Moment per length" },
                new List<string>()   { "Load Value 2", "LV2", "This is the load value at the start of the distributed load. This can be a distributed load per length or Moment per length" },
                new List<string>()   { "Coordinate System", "CS", "This input parameter is Local or the name of a defined coordinate system. It is the coordinate system in which the loads are specified." },
                new List<string>()   { "Relative Distance", "RD", "This parameter is optional. If this parameter is True, the specified Distance 1 and Distance 2 parameters are relative distances, otherwise it is an actual distance. "},
                new List<string>()   { "Replace", "R", "(Optional) If this item is True, all previous distributed load on frames, if any, assigned to the specified frame object(s) in the specified load pattern are deleted before making the new assignment"},
                new List<string>()   { "Item Type", "IT", "If this item is Object, the assignment is made to the frame object specified by the Object Name input parameter. If this item is SelectedObjects, assignment is made to all selected frame objects, and the Object Name input parameter is ignored" }
            };

            // One type per Data row, in the same order: indices 2, 5, 6 and 14 are integers chosen
            // through capsule lists, and 7 to 10 are doubles. Adding or moving an input means
            // editing both lists and every matching index in SolveInstance.
            List<string> DataType = new List<string>() { "bool", "generic", "int", "List<string>", "string", "int", "int", "double", "double", "double", "double", "string", "bool", "bool", "int" };

            for (int z = 0; z < Data.Count; z++)
            {
                if ("bool" == DataType[z])
                {
                    pManager.AddBooleanParameter(Data[z][0], Data[z][1], Data[z][2], GH_ParamAccess.item);
                    // pManager[z] is the parameter added just above, because each pass adds
                    // exactly one parameter in index order.
                    Param_Boolean InputParam = (Param_Boolean)pManager[z];
                    InputParam.PersistentData.Append(new GH_Boolean(true));
                }
                else if ("generic" == DataType[z])
                {
                    pManager.AddGenericParameter(Data[z][0], Data[z][1], Data[z][2], GH_ParamAccess.item);
                    Param_GenericObject InputParam = (Param_GenericObject)pManager[z];
                    InputParam.PersistentData.Append(new GH_ObjectWrapper());
                }
                else if ("int" == DataType[z])
                {
                    pManager.AddIntegerParameter(Data[z][0], Data[z][1], Data[z][2], GH_ParamAccess.item);
                    Param_Integer InputParam = (Param_Integer)pManager[z];
                    // Every integer input gets the same default of 10, whichever of the four it
                    // is.
                    InputParam.PersistentData.Append(new GH_Integer(10));
                }
                else if ("string" == DataType[z])
                {
                    pManager.AddTextParameter(Data[z][0], Data[z][1], Data[z][2], GH_ParamAccess.item);
                    Param_String InputParam = (Param_String)pManager[z];
                    InputParam.PersistentData.Append(new GH_String("This is a Test"));
                }
                else if ("double" == DataType[z])
                {
                    pManager.AddNumberParameter(Data[z][0], Data[z][1], Data[z][2], GH_ParamAccess.item);
                    Param_Number InputParam = (Param_Number)pManager[z];
                    // Zero default for both distances and both load values.
                    InputParam.PersistentData.Append(new GH_Number(0));
                }
                else if ("List<double>" == DataType[z])
                {
                    pManager.AddNumberParameter(Data[z][0], Data[z][1], Data[z][2], GH_ParamAccess.list);
                    Param_Number InputParam = (Param_Number)pManager[z];
                    InputParam.PersistentData.Append(new GH_Number(0));
                }
                else if ("List<string>" == DataType[z])
                {
                    // List access lets one solve load several frames.
                    pManager.AddTextParameter(Data[z][0], Data[z][1], Data[z][2], GH_ParamAccess.list);
                    Param_String InputParam = (Param_String)pManager[z];
                    InputParam.PersistentData.Append(new GH_String(""));
                }
            }

        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // This functions assings all the components outputs parameters
            ////////////////////////////////////////////////////////////////
            List<List<string>> Data = new List<List<string>>(){
                                         new List<string>()  { "CSI Model", "CSI", "CSI Safe model attached to Grasshopper"}};
            // Single output at index 0, the model, which SolveInstance sets only after every
            // assignment succeeds.
            List<string> DataType = new List<string>() { "generic" };

            for (int i = 0; i < Data.Count; i++)
            {
                if ("List<string>" == DataType[i])
                {
                    pManager.AddTextParameter(Data[i][0], Data[i][1], Data[i][2], GH_ParamAccess.item);
                }
                else if ("generic" == DataType[i])
                {
                    pManager.AddGenericParameter(Data[i][0], Data[i][1], Data[i][2], GH_ParamAccess.item);
                }
            }
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {

            // Before instantiating the UI is checked if the EULA is accepted or not by the user.
            if (MyCategoryIcon.typeEULA == "no")
            {
                // Stops before any capsule or model work, leaving the output empty.
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "You must accept the EULA to use this plugin");
            }
            else
            {
                Component = this;
                // Fetched each solve so the capsule helpers work on the current document.
                GrasshopperDocument = this.OnPingDocument();
                // The input capsule are entered as assitance for the component if the user wants to change the input manually instead coming from another component

                if (Component.Params.Input[0].SourceCount == 0) { Herramientas.CapsulasDeAsistencia.ParamBoolean(false, ref Component, ref GrasshopperDocument, 0); }
                // Unit labels for the Units capsule; SolveInstance casts the integer it receives
                // straight to eUnits, so these labels are only accurate while they line up with
                // that enum's values.
                if (Component.Params.Input[2].SourceCount == 0) { List<string> list = new List<string>(new[] { "lb_in_F", "lb_ft_F", "kip_in_F", "kip_ft_F", "kN_mm_C", "kN_m_C", "kgf_mm_C", "kgf_m_C", "N_mm_C", "N_m_C ", "Ton_mm_C", "Ton_m_C", "kN_cm_C", "kgf_cm_C", "N_cm_C", "Ton_cm_C" }); Herramientas.CapsulasDeAsistencia.ParamList(list, 1, 0, ref Component, ref GrasshopperDocument, 2); }
                // Default pattern Dead; the pattern must exist in the model's load patterns or the
                // run stops with an error.
                if (Component.Params.Input[4].SourceCount == 0) { Herramientas.CapsulasDeAsistencia.ParamPanel("Dead", ref Component, ref GrasshopperDocument, 4); }
                // Load Type choices; the integer received is passed unchanged to
                // SetLoadDistributed.
                if (Component.Params.Input[5].SourceCount == 0) { List<string> LoadTypes = new List<string>(new[] { "Force", "Moment" }); Herramientas.CapsulasDeAsistencia.ParamList(LoadTypes, 1, 0, ref Component, ref GrasshopperDocument, 5); }
                // Six direction choices; the Direction integer is also passed unchanged to
                // SetLoadDistributed.
                if (Component.Params.Input[6].SourceCount == 0) { List<string> ItemDirection = new List<string>(new[] { "Local 1 axis", "Local 2 axis", "Local 3 axis", "X direction", "Y direction", "Z direction" }); Herramientas.CapsulasDeAsistencia.ParamList(ItemDirection, 1, 5, ref Component, ref GrasshopperDocument, 6); }
                // With the defaults here, relative distances 0 and 1 and values 0.5 and 0.5
                // describe, per the input descriptions, a uniform load of 0.5 from the I-end over
                // the whole frame length.
                if (Component.Params.Input[7].SourceCount == 0) { Herramientas.CapsulasDeAsistencia.ParamPanel("0", ref Component, ref GrasshopperDocument, 7); }
                if (Component.Params.Input[8].SourceCount == 0) { Herramientas.CapsulasDeAsistencia.ParamPanel("1", ref Component, ref GrasshopperDocument, 8); }
                if (Component.Params.Input[9].SourceCount == 0) { Herramientas.CapsulasDeAsistencia.ParamPanel("0.5", ref Component, ref GrasshopperDocument, 9); }
                if (Component.Params.Input[10].SourceCount == 0) { Herramientas.CapsulasDeAsistencia.ParamPanel("0.5", ref Component, ref GrasshopperDocument, 10); }
                // Per the input description, Local selects the frame's local system, and any other
                // text must name a coordinate system defined in the model.
                if (Component.Params.Input[11].SourceCount == 0) { Herramientas.CapsulasDeAsistencia.ParamPanel("Local", ref Component, ref GrasshopperDocument, 11); }
                if (Component.Params.Input[12].SourceCount == 0) { Herramientas.CapsulasDeAsistencia.ParamBoolean(true, ref Component, ref GrasshopperDocument, 12); }
                // Replace defaults to true, so by default earlier distributed loads in the same
                // pattern on the targets are removed before the new one is applied, per that
                // input's description.
                if (Component.Params.Input[13].SourceCount == 0) { Herramientas.CapsulasDeAsistencia.ParamBoolean(true, ref Component, ref GrasshopperDocument, 13); }
                // Index 1 still reaches SolveInstance as Group: the names are checked against the
                // model's groups and passed with that item type.
                if (Component.Params.Input[14].SourceCount == 0) { List<string> ItemTypes = new List<string> { "Object", "Group (NOT AVAILABLE)", "SelectedObjects" }; Herramientas.CapsulasDeAsistencia.ParamList(ItemTypes, 0, 0, ref Component, ref GrasshopperDocument, 14); }


                // Define output capsule to show the specified message if an especific condition is presented for the component execution.

                if (Component.Params.Input[1].SourceCount == 0) { this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "CSIModel could not be null, Please connnect to CSIModel"); }
                else
                {
                    // Every input is read before Execute is tested; a failed read returns with no
                    // output.
                    bool Execute = false; if (!DA.GetData(0, ref Execute)) { return; }
                    GH_ObjectWrapper CSIModel = null; if (!DA.GetData(1, ref CSIModel)) { return; }
                    int Units = -1; if (!DA.GetData(2, ref Units)) { return; }
                    List<string> ObjectName = new List<string>(); if (!DA.GetDataList(3, ObjectName)) { return; }
                    string LoadPattern = ""; if (!DA.GetData(4, ref LoadPattern)) { return; }
                    int LoadType = -1; if (!DA.GetData(5, ref LoadType)) { return; }
                    int Direction = -1; if (!DA.GetData(6, ref Direction)) { return; }
                    double D1 = -1; if (!DA.GetData(7, ref D1)) { return; }
                    double D2 = -1; if (!DA.GetData(8, ref D2)) { return; }
                    double V1 = -1; if (!DA.GetData(9, ref V1)) { return; }
                    double V2 = -1; if (!DA.GetData(10, ref V2)) { return; }
                    string CSys = ""; if (!DA.GetData(11, ref CSys)) { return; }
                    bool RelativeDist = false; if (!DA.GetData(12, ref RelativeDist)) { return; }
                    bool Replace = false; if (!DA.GetData(13, ref Replace)) { return; }
                    int ItemTypeIndex = -1; if (!DA.GetData(14, ref ItemTypeIndex)) { return; }


                    if (Execute != false)
                    {
                        // The wrapper must hold a cSapModel, otherwise the cast throws.
                        cSapModel SapModel = (cSapModel)CSIModel.Value;
                        eItemType ItemType = (eItemType)ItemTypeIndex;
                        eUnits PresentUnits = (eUnits)Units;
                        int ret = 0;

                        // Set units
                        ret = SapModel.SetPresentUnits(PresentUnits);

                        // read load pattern list
                        int NumberPatterns = 0;
                        string[] PatternNames = new string[0];
                        // Patterns, frames and groups are each listed once, before the loop, and
                        // every name is checked against these arrays.
                        ret = SapModel.LoadPatterns.GetNameList(ref NumberPatterns, ref PatternNames);

                        // read frame and group objects
                        int NumberFrames = 0;
                        int NumberGroups = 0;
                        string[] FrameNames = new string[0];
                        string[] GroupNames = new string[0];
                        ret = SapModel.FrameObj.GetNameList(ref NumberFrames, ref FrameNames);
                        ret = SapModel.GroupDef.GetNameList(ref NumberGroups, ref GroupNames);

                        // Exact, case-sensitive lookup; a missing pattern posts an error and skips
                        // all assignments, the refresh and the output.
                        int LP_match = Array.IndexOf(PatternNames, LoadPattern);

                        if (LP_match == -1)
                        {
                            Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Load pattern is not available on SAFE model");
                        }

                        else
                        {
                            // For SelectedObjects (2), the extra condition stops the loop after
                            // the first pass, so the selection is loaded once, not once per name.
                            // With names F1, F2, F3 and type 2 there is one call using F1, which
                            // that item type ignores; with type 0 there are three calls. An empty
                            // name list means no call at all, yet the refresh and output still
                            // run.
                            for (int i = 0; i < ObjectName.Count && (ItemTypeIndex != 2 || i == 0); i++)
                            {
                                // Both lookups run for every name, although each item type uses at
                                // most one of them.
                                int Frame_exist = Array.IndexOf(FrameNames, ObjectName[i]);
                                int Group_exist = Array.IndexOf(GroupNames, ObjectName[i]);

                                // Only Object (0) and Group (1) names are checked. SelectedObjects
                                // ignores the names and loads the selection once.
                                if (ItemTypeIndex == 0 & Frame_exist == -1) { Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Some unique names in the inputs do not exist in SAFE Model. Only the existing values will be assigned"); }
                                else if (ItemTypeIndex == 1 & Group_exist == -1) { Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Some group names in the inputs do not exist in SAFE Model. Only the existing group names will be assigned"); }
                                else
                                {
                                    // Arguments follow the input order: pattern, load type,
                                    // direction, two distances, two values, coordinate system,
                                    // relative flag, replace flag and item type. LoadType and
                                    // Direction go through as raw integers.
                                    ret = SapModel.FrameObj.SetLoadDistributed(ObjectName[i], LoadPattern, LoadType, Direction, D1, D2, V1, V2, CSys, RelativeDist, Replace, ItemType);

                                    // A non-zero return stops everything at once. Frames loaded
                                    // earlier in this loop keep their loads, but the view is not
                                    // refreshed and no model is output, so downstream components
                                    // get nothing this solve.
                                    if (ret != 0)
                                    {
                                        Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Data entry error");
                                        return;
                                    }
                                }

                            }

                            // Reached only when the pattern exists and no call failed; names
                            // skipped with warnings do not prevent it.
                            ret = SapModel.View.RefreshView(0, true);
                            DA.SetData(0, SapModel);
                        }

                    }
                }
            }
        }
    }
}
