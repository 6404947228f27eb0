/*
 * Grasshopper component that selects area objects in a connected structural model from a list of
 * area names. It registers three inputs, each with a stored default. SolveInstance checks the EULA
 * and license flags, requires a wired model input and readable data, and acts only when Execute is
 * true. It then retrieves the model's area names once, selects each input name present among them,
 * warns for absent ones, and refreshes the view after the loop. Nothing is output; the component's
 * effect is the selection left in the model.
 */
using System;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

using System.Drawing;
using System.Windows.Forms;
using SAFEv1;
using Herramientas;
using System.Runtime.InteropServices;
using GH_SAFE.Properties;

namespace GH_SAFE
{
    public class SelectShellByUniqueName : GH_Component
    {
        /// <summary>
        /// Set at the top of each solve before the helper call that takes them by reference, so no
        /// earlier solve's values are used.
        /// </summary>
        GH_Document GrasshopperDocument; IGH_Component Component;

        public SelectShellByUniqueName() : base("Select Area", "SS", "Selects area objects in SAFE by name", "CondorShell", "  Select") { }
        /// <summary>
        /// The GUID ties saved definitions to this component, so it must not change.
        /// </summary>
        public override Guid ComponentGuid => new Guid("8133f28d-5601-41e5-a524-2207737b50a5");
        protected override System.Drawing.Bitmap Icon => Resources.Select_area;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Each row is name, nickname and description, matched by index to the type tag in
            // Inputs_type. Both lists must stay the same length and in the same order.
            List<List<string>> Inputs_Parameters = new List<List<string>>
            {
                 new List<string>{ "Execute", "E", "Execute the operation"},
                 new List<string>{ "CSI Model", "CSI", "CSI Safe model attached to Grasshopper"},
                 new List<string>{ "Area Name", "AN", "This is the name of the area object that will be selected in SAFE" },
            };

            List<string> Inputs_type = new List<string> { "bool", "generic", "List<string>"};

            // The index i selects both the row and pManager[i]. The cast in each branch relies on
            // parameters being added in this order to an empty manager.
            for (int i = 0; i < Inputs_Parameters.Count; i++)
            {
                if ("bool" == Inputs_type[i])
                {
                    pManager.AddBooleanParameter(Inputs_Parameters[i][0], Inputs_Parameters[i][1], Inputs_Parameters[i][2], GH_ParamAccess.item);
                    Grasshopper.Kernel.Parameters.Param_Boolean param_value = (Grasshopper.Kernel.Parameters.Param_Boolean)pManager[i];
                    // Default stored for Execute when it has no wire.
                    param_value.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Boolean(true));
                }
                else if ("generic" == Inputs_type[i])
                {
                    pManager.AddGenericParameter(Inputs_Parameters[i][0], Inputs_Parameters[i][1], Inputs_Parameters[i][2], GH_ParamAccess.item);
                    Grasshopper.Kernel.Parameters.Param_GenericObject param_value = (Grasshopper.Kernel.Parameters.Param_GenericObject)pManager[i];
                    // Never read as a default, because the solve returns whenever the model input
                    // is unwired.
                    param_value.PersistentData.Append(new Grasshopper.Kernel.Types.GH_ObjectWrapper());
                }
                else if ("int" == Inputs_type[i])
                {
                    pManager.AddIntegerParameter(Inputs_Parameters[i][0], Inputs_Parameters[i][1], Inputs_Parameters[i][2], GH_ParamAccess.item);
                    Grasshopper.Kernel.Parameters.Param_Integer param_value = (Grasshopper.Kernel.Parameters.Param_Integer)pManager[i];
                    param_value.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Integer(10));
                }
                else if ("string" == Inputs_type[i])
                {
                    pManager.AddTextParameter(Inputs_Parameters[i][0], Inputs_Parameters[i][1], Inputs_Parameters[i][2], GH_ParamAccess.item);
                    Grasshopper.Kernel.Parameters.Param_String param_value = (Grasshopper.Kernel.Parameters.Param_String)pManager[i];
                    param_value.PersistentData.Append(new Grasshopper.Kernel.Types.GH_String("This is a Test"));
                }
                else if ("double" == Inputs_type[i])
                {
                    pManager.AddNumberParameter(Inputs_Parameters[i][0], Inputs_Parameters[i][1], Inputs_Parameters[i][2], GH_ParamAccess.item);
                    Grasshopper.Kernel.Parameters.Param_Number param_value = (Grasshopper.Kernel.Parameters.Param_Number)pManager[i];
                    param_value.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Number(0.0));
                }
                else if ("List<string>" == Inputs_type[i])
                {
                    pManager.AddTextParameter(Inputs_Parameters[i][0], Inputs_Parameters[i][1], Inputs_Parameters[i][2], GH_ParamAccess.list);
                    Grasshopper.Kernel.Parameters.Param_String param_value = (Grasshopper.Kernel.Parameters.Param_String)pManager[i];
                    // Area Name defaults to a one-element list, so GetDataList succeeds with no
                    // wire.
                    param_value.PersistentData.Append(new Grasshopper.Kernel.Types.GH_String(""));
                }
            }
        }

        /// <summary>
        /// No output parameters; results exist only as the model's selection.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            {
                // Static flags compared by exact string. Each failing check ends the solve with an
                // error before the model is reached.
                if (MyCategoryIcon.typeEULA == "no")
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "You must accept the EULA to use this plugin");
                    return;
                }
                if (MyCategoryIcon.typeLicense == "free")
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "This component is not available in free version");
                    return;
                }

                Component = this;
                GrasshopperDocument = OnPingDocument();

                // For an unwired Execute (input 0), the helper is called with false and index 0
                // before data is read.
                if (Component.Params.Input[0].SourceCount == 0) { CapsulasDeAsistencia.ParamBoolean(false, ref Component, ref GrasshopperDocument, 0); }
                // Ending here on an unwired model input keeps the empty default wrapper away from
                // the cast.
                if (Component.Params.Input[1].SourceCount == 0) { AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "CSIModel could not be null, Please connnect to CSIModel"); return; }

                // A failed read ends the solve without a message. A false Execute leaves the model
                // untouched.
                bool Execute = false; if (!DA.GetData(0, ref Execute)) return;
                Grasshopper.Kernel.Types.GH_ObjectWrapper CSISapModel = null; if (!DA.GetData(1, ref CSISapModel)) return;
                List<string> UniqueName = new List<string>();  if (!DA.GetDataList(2, UniqueName)) return;

                if(Execute) 
                { 
                    // Direct cast: a wrapped object of another type throws here instead of
                    // reporting a runtime message.
                    SAFEv1.cSapModel mySapModel = (SAFEv1.cSapModel)CSISapModel.Value;
                    int ret = 0;
                    int NumberNames = 0; string[] MyName = new string[0];
                    // One fetch of all area names per solve, searched for each input. The count in
                    // NumberNames goes unused after this call.
                    ret = mySapModel.AreaObj.GetNameList(ref NumberNames, ref MyName);

                    // Declared after the name fetch, which changes nothing because it is first
                    // read inside the loop. Its value true means areas are only added to the
                    // selection.
                    bool Selection = true;

                    for (int i = 0; i < UniqueName.Count; i++)
                    {
                        // Exact, case-sensitive match. For example, names {"10","11"} and inputs
                        // {"11","12"} give 1 and -1, so area "11" is selected and "12" produces
                        // the warning.
                        int nameIndex = Array.IndexOf(MyName, UniqueName[i]);

                        if (nameIndex == -1)
                        {
                            Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Some unique names in the inputs do not exist in SAFE Model. Only the existing values will be selected");
                        }
                        else 
                        { 
                            // Nothing in this loop deselects, so earlier selections in the model
                            // remain. A name repeated in the input is passed again.
                            ret = mySapModel.AreaObj.SetSelected(UniqueName[i], Selection, eItemType.Objects);
                            // A nonzero return ends the solve: remaining names are skipped and the
                            // view is not refreshed, but earlier selections stay.
                            if (ret != 0) { Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Data entry error"); return; }
                        }
                    }
                    // A single refresh after all names have been processed.
                    ret = mySapModel.View.RefreshView(0, true);
                }
            }
        }
    }
}
