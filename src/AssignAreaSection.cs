/*
 * Assigns a named slab section property to area objects in a SAFE model from Grasshopper.
 * RegisterInputParams and RegisterOutputParams build five inputs and two outputs from parallel
 * name and type tables, and SolveInstance reads them back by the same indices. SolveInstance does
 * nothing unless the EULA flag allows use, and it attaches helper capsules to unwired inputs.
 * Then, only when Execute is true, it checks the section name against the model's area properties
 * and calls SetProperty for each object name. The view is refreshed and the names and model are
 * output only after every attempted call returns zero.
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
    public class AssignAreaSection : GH_Component
    {
        /// <summary>
        /// Document that owns this component, fetched on each solve and passed by ref to the
        /// capsule helpers.
        /// </summary>
        GH_Document GrasshopperDocument;
        /// <summary>
        /// This same component typed as IGH_Component, so it can be passed by ref to the capsule
        /// helpers; SolveInstance also posts its runtime messages through it.
        /// </summary>
        IGH_Component Component;

        /// <summary>
        /// Uses the same CondorShell tab and " Assign" panel string, leading space included, as
        /// AssignFrameLoadDistributed, so both appear in one panel.
        /// </summary>
        public AssignAreaSection()
            : base("Assign Area Section", "AAS", "Assign a slab section property to selected shell objects", "CondorShell", " Assign")
        {
        }

        /// <summary>
        /// Fixed identifier that Grasshopper stores in saved definitions to recreate this
        /// component; changing it stops existing files from finding it.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("cb57d75b-1096-4668-8c2d-97caf28e094b"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return Resources.Assign_area_section_2; }
        }

        /// <summary>
        /// quarternary puts the component in the fourth section of the panel, ahead of the
        /// distributed frame load component, which uses senary.
        /// </summary>
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.quarternary; }
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {

            // This function assigns all the components inputs spaces
            /////////////////////////////////////////////////////////
            List<List<string>> Data = new List<List<string>>() { 
                new List<string>()   { "Execute", "E", "Execute the operation" },
                new List<string>()   { "CSI Model", "CSI", "CSI Safe model attached to Grasshopper" },
                new List<string>()   { "Object Name", "ON", "Name of area objects or group name in SAFE that the area section will be assigned" },
                new List<string>()   { "Section Name", "S", "Name of the area section property to be assigned " },
                new List<string>()   { "Item Type", "IT", "If this item is Object, the assignment is made to the area object specified by the Object Name input parameter. If this item is Group, the assignment is made to all area objects in the group specified by the Object Name input parameter. If this item is SelectedObjects, assignment is made to all selected area objects, and the Object Name input parameter is ignored" }
            };

            // Parallel to Data: entry z picks the parameter kind and default for Data[z], so both
            // lists must stay in the same order, and DataType needs at least Data.Count entries or
            // the loop throws.
            List<string> DataType = new List<string>() { "bool", "generic", "List<string>", "string", "int" };

            for (int z = 0; z < Data.Count; z++)
            {
                if ("bool" == DataType[z])
                {
                    pManager.AddBooleanParameter(Data[z][0], Data[z][1], Data[z][2], GH_ParamAccess.item);
                    // pManager[z] is the parameter just added, because each pass adds exactly one
                    // parameter in index order; the cast must match the Add call above it.
                    Param_Boolean InputParam = (Param_Boolean)pManager[z];
                    // Persistent value used when the input is neither wired nor set by a capsule;
                    // here Execute defaults to true.
                    InputParam.PersistentData.Append(new GH_Boolean(true));
                }
                else if ("generic" == DataType[z])
                {
                    pManager.AddGenericParameter(Data[z][0], Data[z][1], Data[z][2], GH_ParamAccess.item);
                    Param_GenericObject InputParam = (Param_GenericObject)pManager[z];
                    // Empty wrapper as default; SolveInstance never uses it, because it stops with
                    // a warning while the CSI input has no source.
                    InputParam.PersistentData.Append(new GH_ObjectWrapper());
                }
                else if ("int" == DataType[z])
                {
                    pManager.AddIntegerParameter(Data[z][0], Data[z][1], Data[z][2], GH_ParamAccess.item);
                    Param_Integer InputParam = (Param_Integer)pManager[z];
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
                    pManager.AddTextParameter(Data[z][0], Data[z][1], Data[z][2], GH_ParamAccess.list);
                    Param_String InputParam = (Param_String)pManager[z];
                    // List access lets one solve assign several object names; the default is a
                    // single empty string.
                    InputParam.PersistentData.Append(new GH_String(""));
                }
            }

        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // This functions assings all the components outputs parameters
            ////////////////////////////////////////////////////////////////
            List<List<string>> Data = new List<List<string>>(){
                                         new List<string>()  {"Area Name", "FN", "Area name that was assigned area property"},
                                         new List<string>()  { "CSI Model", "CSI", "CSI Safe model attached to Grasshopper"}};
            // Same parallel-table scheme as the inputs; index 0 holds the names and index 1 the
            // model, matching SetDataList(0) and SetData(1) in SolveInstance.
            List<string> DataType = new List<string>() { "List<string>", "generic" };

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
                // Stops before any capsule or model work, so both outputs stay empty.
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "You must accept the EULA to use this plugin");
            }
            else
            {
                Component = this;
                // Refreshed on every solve so the capsule helpers always get the current document.
                GrasshopperDocument = this.OnPingDocument();

                // The input capsule are entered as assitance for the component if the user wants to change the input manually instead coming from another component

                if (Component.Params.Input[0].SourceCount == 0) { Herramientas.CapsulasDeAsistencia.ParamBoolean(false, ref Component, ref GrasshopperDocument, 0); }
                // Index 3 is the section name; when unwired, it is given a panel capsule holding
                // the default Slab1.
                if (Component.Params.Input[3].SourceCount == 0) { Herramientas.CapsulasDeAsistencia.ParamPanel("Slab1", ref Component, ref GrasshopperDocument, 3); }
                // Item Type is read as an integer and cast straight to eItemType, and the loop
                // treats 0 as object names and 1 as group names, so the order Object, Group,
                // SelectedObjects must stay aligned with those values.
                if (Component.Params.Input[4].SourceCount == 0) { List<string> list = new List<string> { "Object", "Group", "SelectedObjects" }; Herramientas.CapsulasDeAsistencia.ParamList(list, 0, 0, ref Component, ref GrasshopperDocument, 4); }

                // Define output capsule to show the specified message if an especific condition is presented for the component execution.

                if (Component.Params.Input[1].SourceCount == 0) { this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "CSIModel could not be null, Please connnect to CSIModel"); }

                else
                {
                    // Any input that cannot be read ends the solve with no outputs set; all five
                    // are read before Execute is tested.
                    bool Execute = false; if (!DA.GetData(0, ref Execute)) { return; }
                    GH_ObjectWrapper CSIModel = null; if (!DA.GetData(1, ref CSIModel)) { return; }
                    List<string> ObjectName = new List<string>(); if (!DA.GetDataList(2, ObjectName)) { return; }
                    string SectionName = ""; if (!DA.GetData(3, ref SectionName)) { return; }
                    int ItemTypeIndex = -1; if (!DA.GetData(4, ref ItemTypeIndex)) { return; }

                    if (Execute != false)
                    {
                        // The wrapper must hold a cSapModel, otherwise the cast throws.
                        cSapModel SapModel = (cSapModel)CSIModel.Value;
                        eItemType ItemType = (eItemType)ItemTypeIndex;
                        int ret = 0;
                        int NumberProps = 0;
                        string[] PropNames = new string[0];
                        int NumberAreas = 0;
                        string[] AreaNames = new string[0];
                        int NumberGroups = 0;
                        string[] GroupNames = new string[0];
                        // The property, area and group names are fetched once before the loop, so
                        // every object name is checked against the same arrays.
                        ret = SapModel.PropArea.GetNameList(ref NumberProps, ref PropNames);
                        ret = SapModel.AreaObj.GetNameList(ref NumberAreas, ref AreaNames);
                        ret = SapModel.GroupDef.GetNameList(ref NumberGroups, ref GroupNames);
                        // Exact, case-sensitive match; if the property list is empty the result is
                        // -1 and nothing is assigned.
                        int SectionMatch = Array.IndexOf(PropNames, SectionName);

                        if (SectionMatch == -1)
                        {
                            Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Area section is not available on SAFE model");
                        }

                        else
                        {
                            // Example: names A1 and A9 with Item Type 0 when only A1 exists: A9
                            // adds a warning and is skipped, A1 is assigned, and the loop
                            // continues. With Item Type 2 neither check applies, so SetProperty
                            // runs once per entry in the list.
                            for (int i = 0; i < ObjectName.Count; i++)
                            {
                                int AreaExist = Array.IndexOf(AreaNames, ObjectName[i]);
                                int GroupExist = Array.IndexOf(GroupNames, ObjectName[i]);

                                // & evaluates both comparisons, which makes no difference here
                                // because neither has side effects; only types 0 and 1 validate
                                // names.
                                if (ItemTypeIndex == 0 & AreaExist == -1) { Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Some unique names in the inputs do not exist in SAFE Model. Only the existing values will be assigned"); }
                                else if (ItemTypeIndex == 1 & GroupExist == -1) { Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Some group names in the inputs do not exist in SAFE Model. Only the existing group names will be assigned"); }
                                else
                                {
                                    // Depending on ItemType, the section goes to the named area
                                    // object, to every area in the group of that name, or to the
                                    // current selection.
                                    ret = SapModel.AreaObj.SetProperty(ObjectName[i], SectionName, ItemType);

                                    // A non-zero return counts as failure. The method returns at
                                    // once, so there is no refresh and neither output is set,
                                    // while objects assigned earlier in the loop keep their new
                                    // section.
                                    if (ret != 0)
                                    {
                                        Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Data entry error");
                                        return;
                                    }
                                }
                            }

                            // Reached only when every attempted assignment returned zero; the name
                            // list is output as given, including names skipped with a warning.
                            ret = SapModel.View.RefreshView(0, true);
                            DA.SetDataList(0, ObjectName);
                            DA.SetData(1, SapModel);
                        }
                    }
                }
            }
        }
    }
}
