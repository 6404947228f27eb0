/*
 * Grasshopper component that assigns a uniform area load to objects in the model reached through
 * the SAFEv1 API. RegisterInputParams builds ten inputs from two parallel tables, and the table
 * order fixes the input indices that SolveInstance later reads. On each solve, SolveInstance
 * checks the EULA flag, then wires a default toggle, dropdown or panel into every unconnected
 * input except the model. It stops unless the model input is connected and every input yields
 * data. Only when Execute is true does it set the units, check the load pattern, call
 * SetLoadUniform once per name, refresh the view and pass the model on.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GH_SAFE.Properties;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using SAFEv1;

namespace GH_SAFE
{
    public class AssignAreaLoadUniform : GH_Component
    {
        /// <summary>
        /// Set at the start of each solve and passed by reference to the CapsulasDeAsistencia
        /// helpers, which add canvas objects to this document and wire them to this component's
        /// inputs.
        /// </summary>
        private GH_Document GrasshopperDocument;
        private IGH_Component Component;

        /// <summary>
        ///     Initializes a new instance of the AssignAreaLoadUniform class.
        /// </summary>
        public AssignAreaLoadUniform()
            : base("Uniform Shell Load", "USL", "Assigns uniform loads to area objects", "CondorShell", " Assign")
        {
        }

        /// <summary>
        ///     Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid => new Guid("6500eb00-f452-452f-b328-47975b098897");

        /// <summary>
        ///     The Exposure property controls where in the panel a component icon
        ///     will appear. There are seven possible locations (primary to septenary),
        ///     each of which can be combined with the GH_Exposure.obscure flag, which
        ///     ensures the component will only be visible on panel dropdowns.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.senary;

        /// <summary>
        ///     Provides an Icon for every component that will be visible in the User Interface.
        ///     Icons need to be 24x24 pixels.
        ///     You can add image files to your project resources and access them like this:
        ///     return Resources.IconForThisComponent;
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get { return Resources.Shell_load_uniform; }
        }


        /// <summary>
        ///     Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager){
            // Each row is name, nickname and description, and a row's position is the input index
            // used by Params.Input and DA.GetData below, so reordering rows shifts every index in
            // SolveInstance.
            var varParam = new List<List<string>>(){
                new List<string>(){"Execute","E","Execute the operation"},
                new List<string>(){"CSI Model","CSI","CSI Safe model attached to Grasshopper"},
                new List<string>(){"Units","U","Units used to define the uniform load"},
                new List<string>(){"Object Name","ON","Name of area objects or group name in SAFE that the uniform load will be assigned"},
                new List<string>(){"Load Pattern","LP","The name of the load pattern for the uniform load"},
                new List<string>(){"Load Value","LV","This is the uniform load value"},
                new List<string>(){"Direction","Dir","This input parameter indicates the direction of the uniform load. It can be Local 1 Axis, Local 2 Axis, Local 3 Axis, X Direction, Y Direction, Z Direction"},
                new List<string>(){"Coordinate System","CS","This input parameter is Local or the name of a defined coordinate system. It is the coordinate system in which the uniform loads are specified."},
                new List<string>(){"Replace","R","(Optional) If this item is True, all previous uniform load on frames, if any, assigned to the specified area object(s) in the specified load pattern are deleted before making the new assignment"},
                new List<string>(){"Item Type","IT","If this item is Object, the assignment is made to the area object specified by the Object Name input parameter. If this item is SelectedObjects, assignment is made to all selected area objects, and the Object Name input parameter is ignored"},
            };

            // Parallel to varParam: entry i picks which branch registers input i, with the model
            // carried as "generic" and the object names as "List<string>".
            var varParamType = new List<string>(){"bool","generic","int","List<string>","string","double","int","string","bool","int"};

            // The loop counter is both the table row and the index of the input just added,
            // because each branch appends exactly one parameter before reading Params.Input[i].
            for (int i = 0; i < varParam.Count; i++)
            {
                // Every branch appends a persistent default after registering: true for booleans,
                // 10 for integers, 0.0 for numbers and an empty wrapper for the model.
                if (varParamType[i] == "bool") { pManager.AddBooleanParameter(varParam[i][0], varParam[i][1], varParam[i][2], GH_ParamAccess.item); Grasshopper.Kernel.Parameters.Param_Boolean inputParam = (Grasshopper.Kernel.Parameters.Param_Boolean)this.Params.Input[i];  inputParam.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Boolean(true)); }
                else if (varParamType[i] == "generic") { pManager.AddGenericParameter(varParam[i][0], varParam[i][1], varParam[i][2], GH_ParamAccess.item); Grasshopper.Kernel.Parameters.Param_GenericObject inputParam = (Grasshopper.Kernel.Parameters.Param_GenericObject)this.Params.Input[i]; inputParam.PersistentData.Append(new Grasshopper.Kernel.Types.GH_ObjectWrapper()); }
                else if (varParamType[i] == "int") { pManager.AddIntegerParameter(varParam[i][0], varParam[i][1], varParam[i][2], GH_ParamAccess.item); Grasshopper.Kernel.Parameters.Param_Integer inputParam = (Grasshopper.Kernel.Parameters.Param_Integer)this.Params.Input[i]; inputParam.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Integer(10)); }
                else if (varParamType[i] == "string") { pManager.AddTextParameter(varParam[i][0], varParam[i][1], varParam[i][2], GH_ParamAccess.item); Grasshopper.Kernel.Parameters.Param_String inputParam = (Grasshopper.Kernel.Parameters.Param_String)this.Params.Input[i]; inputParam.PersistentData.Append(new Grasshopper.Kernel.Types.GH_String("This is a Test")); } 
                else if (varParamType[i] == "double") { pManager.AddNumberParameter(varParam[i][0], varParam[i][1], varParam[i][2], GH_ParamAccess.item); Grasshopper.Kernel.Parameters.Param_Number inputParam = (Grasshopper.Kernel.Parameters.Param_Number)this.Params.Input[i]; inputParam.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Number(0.00)); } 
                else if (varParamType[i] == "List<double>") { pManager.AddNumberParameter(varParam[i][0], varParam[i][1], varParam[i][2], GH_ParamAccess.list); Grasshopper.Kernel.Parameters.Param_Number inputParam = (Grasshopper.Kernel.Parameters.Param_Number)this.Params.Input[i]; inputParam.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Number(0.00)); }
                else if (varParamType[i] == "List<string>")
                {
                    // List access, so all connected names arrive together and are read with
                    // GetDataList rather than one at a time.
                    pManager.AddTextParameter(varParam[i][0], varParam[i][1], varParam[i][2], GH_ParamAccess.list);
                    Grasshopper.Kernel.Parameters.Param_String
                        inputParam = (Grasshopper.Kernel.Parameters.Param_String) this.Params.Input[i];
                    inputParam.PersistentData.Append(new Grasshopper.Kernel.Types.GH_String(""));
                }
            }
        }


        /// <summary>
        ///     Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // The same model object is returned after the assignment, so further components can be
            // chained after this one.
            pManager.AddGenericParameter("CSI Model", "CSI", "CSI Safe model attached to Grasshopper", GH_ParamAccess.item);
        }

        /// <summary>
        ///     This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">
        ///     The DA object can be used to retrieve data from input parameters and
        ///     to store data in output parameters.
        /// </param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Only the exact value "no" blocks the component, and any other value goes on to the
            // solve.
            if (MyCategoryIcon.typeEULA == "no") { this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "You must accept the EULA to use this plugin"); }
            else
            {
                Component = this;

                GrasshopperDocument = OnPingDocument();

                // An unconnected Execute input gets a toggle set to false, so nothing is written
                // to the model until the user switches it on.
                if ( Component.Params.Input[0].SourceCount == 0 ) {       Herramientas.CapsulasDeAsistencia.ParamBoolean(false,               ref Component, ref   GrasshopperDocument,    0);}
        
                if ( Component.Params.Input[2].SourceCount == 0 )
                {
                    // ParamList gives item i the value i + 1 here, so "lb_in_F" outputs 1 and
                    // "kN_m_C" at index 5 outputs 6. Position 0 selects the first entry, and the
                    // chosen integer is later cast to eUnits.
                    List<string> varCombo = new List<string>() { "lb_in_F", "lb_ft_F", "kip_in_F", "kip_ft_F", "kN_mm_C", "kN_m_C", "kgf_mm_C", "kgf_m_C", "N_mm_C", "N_m_C ", "Ton_mm_C", "Ton_m_C", "kN_cm_C", "kgf_cm_C", "N_cm_C", "Ton_cm_C" };
                    Herramientas.CapsulasDeAsistencia.ParamList(varCombo,       1,       0, ref   Component, ref   GrasshopperDocument,    2);
                }
                
                // Panels supply default text. Here "Dead" is used as the pattern name, and "0.01"
                // is converted to the numeric load value.
                if ( Component.Params.Input[4].SourceCount == 0 ) {       Herramientas.CapsulasDeAsistencia.ParamPanel("Dead",        ref Component, ref   GrasshopperDocument,    4);}
                if ( Component.Params.Input[5].SourceCount == 0 ) {       Herramientas.CapsulasDeAsistencia.ParamPanel("0.01",        ref Component, ref   GrasshopperDocument,    5);}

                if ( Component.Params.Input[6].SourceCount == 0 )
                {
                    // Values again start at 1, so "Local 1 axis" is 1 and "Z direction" is 6.
                    // Position 5 preselects "Z direction", which makes 6 the default direction
                    // handed to SetLoadUniform.
                    List<string> varCombo = new List<string>() { "Local 1 axis", "Local 2 axis", "Local 3 axis", "X direction", "Y direction", "Z direction" };
                    Herramientas.CapsulasDeAsistencia.ParamList(varCombo,       1,       5, ref   Component, ref   GrasshopperDocument,    6);
                }

                // The coordinate system name is passed through unchanged to SetLoadUniform.
                if ( Component.Params.Input[7].SourceCount == 0 ) {       Herramientas.CapsulasDeAsistencia.ParamPanel("Global",      ref Component, ref   GrasshopperDocument,    7);}
                // Replace defaults to true, so earlier uniform loads in the same pattern are
                // cleared for the target objects.
                if ( Component.Params.Input[8].SourceCount == 0 ) {       Herramientas.CapsulasDeAsistencia.ParamBoolean(true,                ref Component, ref   GrasshopperDocument,    8);}

                if ( Component.Params.Input[9].SourceCount == 0 )
                {
                    // These values start at 0, giving Object 0, Group 1 and SelectedObjects 2. The
                    // loop below tests these numbers, and they are cast to eItemType.
                    List<string> varCombo = new List<string>() { "Object", "Group (NOT AVAILABLE)", "SelectedObjects" };
                    Herramientas.CapsulasDeAsistencia.ParamList(varCombo,       0,       0, ref   Component, ref   GrasshopperDocument,    9);
                }


                // The model input gets no helper object, so this check runs after the other
                // defaults are already wired. A missing model therefore stops the solve with only
                // a warning and no output.
                if (Component.Params.Input[1].SourceCount == 0) { this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "CSIModel could not be null, Please connnect to CSIModel"); return; }

                // Each GetData or GetDataList returns false when its input has no usable data, and
                // any such failure ends the solve without setting the output.
                bool execute = false;                     if (!DA.GetData(0, ref execute)) return;
                                                        // The wrapper's Value must hold a cSapModel, because
                                                        // it is cast directly when Execute is true.
                                                        GH_ObjectWrapper SapModel = null;                     if (!DA.GetData(1, ref SapModel)) return;
                int cmbUnits = -1;                      if (!DA.GetData(2, ref cmbUnits)) return;
                List<string> Name = new List<string>();                     if (!DA.GetDataList(3, Name)) return;
                string LTPatternName = "";                          if (!DA.GetData(4, ref LTPatternName)) return;
                double loadValue = -1;                          if (!DA.GetData(5, ref loadValue)) return;
                int direction = -1;                          if (!DA.GetData(6, ref direction)) return;
                string CSys = "";                              if (!DA.GetData(7, ref CSys)) return;
                bool replace = false;                          if (!DA.GetData(8, ref replace)) return;
                int cmbItemType = -1;                   if (!DA.GetData(9, ref cmbItemType)) return;

                // With Execute false all inputs are still read, but the model is left untouched
                // and no output is set.
                if (execute == true)
                {
                    // The cast throws InvalidCastException if the connected object is not a
                    // cSapModel.
                    cSapModel    SapObject   = (cSapModel)SapModel.Value;
                    // Both enums come straight from the dropdown integers, so list order and start
                    // values must stay aligned with the enum values the API expects.
                    eItemType    IType       = new eItemType();  IType = (eItemType)cmbItemType;
                    eUnits       Units       = new eUnits();     Units = (eUnits)cmbUnits;
                    int          rINT        = 0;
                    // The API fills these counts and arrays through ref, and the empty initial
                    // arrays only serve as placeholders until then.
                    int          NumberPatterns= 0;                string[] PatternNames = new string[0];
                    int          NumberGroups= 0;                string[] GroupNames = new string[0];
                    int          nElements   = 0;                string[] Names = new string[0];

                    // Units are set before any assignment, so loadValue is read in the units
                    // chosen on input 2.
                    rINT = SapObject.SetPresentUnits(Units);
                    rINT = SapObject.LoadPatterns.GetNameList(ref NumberPatterns, ref PatternNames);
                    rINT = SapObject.AreaObj.GetNameList(ref nElements, ref Names);
                    rINT = SapObject.GroupDef.GetNameList(ref NumberGroups, ref GroupNames);
                    // Array.IndexOf compares exactly and is case-sensitive. A pattern name that is
                    // missing from the model aborts the solve before any object is changed.
                    int lpIndex = Array.IndexOf(PatternNames, LTPatternName);
                    if (lpIndex == -1) { Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Load pattern is not available on SAFE model"); return; }

                    // With SelectedObjects the names are ignored and the selection is loaded once.
                    for (int i = 0; i < Name.Count && (cmbItemType != 2 || i == 0); i++)
                    {
                        // objectIndex is only tested in Object mode and groupIndex only in Group
                        // mode. In SelectedObjects mode neither is tested, so the first name goes
                        // straight to the API.
                        int objectIndex = Array.IndexOf(Names, Name[i]);
                        int groupIndex = Array.IndexOf(GroupNames, Name[i]);

                        // In Object mode an unknown name triggers a warning and is skipped while
                        // the remaining names continue. For example, Name {"A1","ZZ"} with only
                        // "A1" in the model loads A1 and warns about "ZZ".
                        if (cmbItemType == 0 & objectIndex == -1) { this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Some unique names in the inputs do not exist in SAFE Model. Only the existing values will be assigned"); continue; }
                        else if (cmbItemType == 1 & groupIndex == -1) { this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Some group names in the inputs do not exist in SAFE Model. Only the existing group names will be assigned"); continue; }
                        
                        // The Replace input is passed to SetLoadUniform. A nonzero return code stops the
                        // loop, and names later in the list are not assigned.
                        rINT = SapObject.AreaObj.SetLoadUniform(Name[i], LTPatternName, loadValue, direction, replace, CSys, IType);
                        // Returning here skips the view refresh and leaves the output unset, even
                        // though earlier names in the list may already have been assigned.
                        if(rINT != 0)   {this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Data entry error"); return;}
                    }

                        // The view is refreshed once after the whole list, not once per object.
                        rINT = SapObject.View.RefreshView(0, true);
                        DA.SetData(0, SapObject);
                }
            }
        }
    }
}
