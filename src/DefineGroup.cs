/*
 * Grasshopper component that creates or modifies a named group in a model object received on its
 * generic input, then outputs the model's group names and the model itself. Inputs are registered
 * from parallel name and type tables. SolveInstance checks two static flags on MyCategoryIcon,
 * calls CapsulasDeAsistencia helpers for unwired Execute and Group Name inputs, and edits the
 * model only when the model input is wired and Execute is true. The same model instance is passed
 * on so later components can keep editing it.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using SAFEv1;
using Grasshopper.Kernel.Types;
using Herramientas;
using Grasshopper.Kernel.Parameters;

namespace GH_SAFE
{
    public class DefineGroup : GH_Component
    {
        /// <summary>
        /// Both references are reassigned at the start of each solve and passed by ref to the
        /// CapsulasDeAsistencia helpers.
        /// </summary>
        private GH_Document GrasshopperDocument;
        private IGH_Component Component;

        public DefineGroup()
          : base("Define Group", "DG",
              "Sets the group data",
              "CondorShell", "    Define")
        {
        }

        /// <summary>
        /// The fixed GUID identifies this component in saved Grasshopper definitions, so changing
        /// it stops existing definitions from finding it.
        /// </summary>
        public override Guid ComponentGuid => new Guid("d5dc8646-f684-495b-90c3-0957fae85651");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.Define_group;
        public override GH_Exposure Exposure => GH_Exposure.quinary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {

            // Each row holds name, nickname and description, and its position must match both
            // _Type and the input index read by DA.GetData in SolveInstance.
            List<List<string>> _names = new List<List<string>>
            {
                new List<string>{"Execute","E","Execute the operation"},
                new List<string>{"CSI Model","CSI","CSI Safe model attached to Grasshopper"},
                new List<string>{"Group Name","GN","This is the name of a group. If this is the name of an existing group, that group is modified, otherwise a new group is added"}
            };
            // Here input 0 takes the bool branch, input 1 the generic branch and input 2 the
            // string branch.
            List<string> _Type = new List<string> { "bool", "generic", "string" };

            for (int i = 0; i < _names.Count; i++)
            {
                // Each branch adds the parameter and then seeds persistent data, which Grasshopper
                // supplies whenever no wire feeds that input.
                if (_Type[i] == "bool")
                {
                    pManager.AddBooleanParameter(_names[i][0], _names[i][1], _names[i][2], GH_ParamAccess.item);
                    var param = (Param_Boolean)pManager[i];
                    param.PersistentData.Append(new GH_Boolean(true));
                }
                else if (_Type[i] == "generic")
                {
                    pManager.AddGenericParameter(_names[i][0], _names[i][1], _names[i][2], GH_ParamAccess.item);
                    var param = (Param_GenericObject)pManager[i];
                    param.PersistentData.Append(new GH_ObjectWrapper());
                }
                else if (_Type[i] == "int")
                {
                    pManager.AddIntegerParameter(_names[i][0], _names[i][1], _names[i][2], GH_ParamAccess.item);
                    var param = (Param_Integer)pManager[i];
                    param.PersistentData.Append(new GH_Integer(10));
                }
                else if (_Type[i] == "string")
                {
                    pManager.AddTextParameter(_names[i][0], _names[i][1], _names[i][2], GH_ParamAccess.item);
                    var param = (Param_String)pManager[i];
                    param.PersistentData.Append(new GH_String("This is a Test"));
                }

                else if (_Type[i] == "double")
                {
                    pManager.AddNumberParameter(_names[i][0], _names[i][1], _names[i][2], GH_ParamAccess.item);
                    var param = (Param_Number)pManager[i];
                    param.PersistentData.Append(new GH_Number(0));
                }
                else if (_Type[i] == "List<double>")
                {
                    pManager.AddNumberParameter(_names[i][0], _names[i][1], _names[i][2], GH_ParamAccess.list);
                    var param = (Param_Number)pManager[i];
                    param.PersistentData.Append(new GH_Number(0));

                }
                else if (_Type[i] == "List<string>")
                {
                    pManager.AddTextParameter(_names[i][0], _names[i][1], _names[i][2], GH_ParamAccess.list);
                    var param = (Param_String)pManager[i];
                    param.PersistentData.Append(new GH_String(""));
                }
            }
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // Output 0 receives the full list of group names read from the model after SetGroup
            // succeeds.
            pManager.AddTextParameter("Group Name List", "GNL", "Group Name List", GH_ParamAccess.item);
            pManager.AddGenericParameter("CSI Model", "CSI", "CSI Safe model attached to Grasshopper", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // A value of "no" on the EULA flag or "free" on the license flag stops the solve with
            // an error before any input is read.
            if (MyCategoryIcon.typeEULA == "no") {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "You must accept the EULA to use this plugin");
            } else if (MyCategoryIcon.typeLicense == "free") {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "This component is not available in free version");
            } else {

            Component = this;
            GrasshopperDocument = OnPingDocument();
            // A SourceCount of zero means no wire is attached, so the helper is called on each
            // solve where input 0 or 2 is still unwired, with false and "Group1" as the values
            // passed.
            if (Component.Params.Input[0].SourceCount == 0)
            {
                CapsulasDeAsistencia.ParamBoolean(false, ref Component, ref GrasshopperDocument, 0);
            }
            if (Component.Params.Input[2].SourceCount == 0)
            {
                CapsulasDeAsistencia.ParamPanel("Group1", ref Component, ref GrasshopperDocument, 2);
            }
            // The model input is tested by SourceCount rather than by GetData because its
            // persistent default is an empty GH_ObjectWrapper, which GetData would return
            // successfully.
            if (Component.Params.Input[1].SourceCount == 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "CSIModel could not be null, Please connnect to CSIModel");
            }
            else
            {
                bool Execute = false;
                // Any failed GetData ends the solve with no output set.
                if (!DA.GetData(0, ref Execute)) { return; }
                GH_ObjectWrapper CSIModel = null;
                if (!DA.GetData(1, ref CSIModel)) { return; }
                string groupName = "";
                if (!DA.GetData(2, ref groupName)) { return; }

                if (Execute == true)
                {
                    // The wrapper's Value is cast directly, so a wrapper holding anything other
                    // than a cSapModel throws InvalidCastException.
                    cSapModel SapModel = (cSapModel)CSIModel.Value;
                    int ret = 0;
                    int numberNames = 0;
                    string[] Names = new string[0];
                    // According to the input description, an existing group name modifies that
                    // group and a new name adds a group; a nonzero ret signals failure.
                    ret = SapModel.GroupDef.SetGroup(groupName, -1, true, true, true, true, true, true, true, true, false, false, true);
                    // The name list is read after SetGroup, so the output holds the group
                    // created in this run.
                    SapModel.GroupDef.GetNameList(ref numberNames, ref Names);
                    // On failure only the error message is raised, and both outputs stay empty.
                    if (ret != 0)
                    {
                        Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Data entry error");
                    }
                    else
                    {
                        // The view is refreshed before the outputs are set; the refresh return
                        // code is not acted on.
                        ret = SapModel.View.RefreshView(0, true);
                        DA.SetDataList(0, Names);
                        DA.SetData(1, SapModel);
                    }
                }
              }
            }
        }
    }
}
