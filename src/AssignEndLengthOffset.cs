/*
 * Grasshopper component that assigns end length offsets to frame objects in a connected SAFE model
 * through its cSapModel API. Inputs are registered with persistent defaults. On each solve,
 * unconnected inputs are first handed to CapsulasDeAsistencia helpers with default values, and
 * only then is any data read. When Execute is true, the units are set and the frame and group
 * names are fetched once. Each Object Name entry is then checked against those names according to
 * Item Type before SetEndLengthOffset is called. The input names and the model are passed on so
 * later components can keep working on the same model.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using SAFEv1;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper;
using System.Drawing;
using Grasshopper.Kernel.Parameters;
using System.Collections.Generic;
using Herramientas;

namespace GH_SAFE
{
    public class AssignEndLengthOffset : GH_Component
    {
        /// <summary>
        /// Holds this instance typed as IGH_Component, because the helper calls below take the
        /// component by ref and a ref argument must be a variable rather than this.
        /// </summary>
        IGH_Component Component;
        /// <summary>
        /// Set from OnPingDocument at the start of each licensed solve and passed by ref, together
        /// with Component, to the helpers.
        /// </summary>
        GH_Document GrasshopperDocument;
        /// <summary>
        /// Base arguments are the display name, nickname, description, category and subcategory
        /// under which the component is listed.
        /// </summary>
        public AssignEndLengthOffset()
          : base("Assign End Length Offset", "AELO","Assigns frame object end offsets along the 1-axis of the object","CondorShell", " Assign")
        {
        }

        // This region handles how the component in displayed on the ribbon
        // including name, exposure level and icon
        #region Name, Ribbon Layout, SDK docs and Icon

        public override Guid ComponentGuid
        {
            // Grasshopper identifies the component in saved definitions by this GUID, so changing
            // it breaks files that already contain the component.
            get { return new Guid("94b20acf-9bdd-4b99-9db7-29457349c0b7"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.Assign_end_length_offset;
            }
        }

        /// <summary>
        /// Places the component in the fourth exposure group of its subcategory panel.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.quarternary;
        #endregion
        #region Inputs and outputs
        // This region defines properties of the component
        // inputs and outputs
        // This region sets up the inputs that the component takes
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            //--------------------------------------------------
            // [0] Execute bool
            // [1] generico/Model
            // [2] int/units
            // [3] list/ObjectName
            // [4] bool/AutoOffset
            // [5] double/Distance i
            // [6] double/Distance j
            // [7] double/RigidZoneFactor
            // [8] int/selectionType
            //--------------------------------------------------

            List<List<string>> Inputs = new List<List<string>>();

            // Each entry is name, nickname and description, in that order; its position in the
            // list is the input index that SolveInstance reads with DA.GetData.
            Inputs.Add(new List<string> { "Execute", "E","Execute the operation" });
            Inputs.Add(new List<string> { "CSI Model", "CSI", "CSI Safe model attached to Grasshopper" });
            Inputs.Add(new List<string> { "Units", "U", "Units used to to define the end length offset" });
            Inputs.Add(new List<string> { "Object Name", "ON", "Name of frame objects or group name in SAFE that the end length offset will be assigned" });
            Inputs.Add(new List<string> { "Auto Offset", "AO", "If this input parameter is True, the end length offsets are automatically determined by the program from object connectivity, and the Length i End, Length j End and Rigid Zone Factor input are ignored" });
            Inputs.Add(new List<string> { "Length i End", "LE-i", "The offset length along the 1-axis of the frame object at the i end of the frame object" });
            Inputs.Add(new List<string> { "Length j End", "LE-j", "The offset length along the 1-axis of the frame object at the j end of the frame object" });
            Inputs.Add(new List<string> { "Rigid Zone Factor", "RZF", "This is the fraction of the end offset length assumed to be rigid for bending and shear deformations" });
            Inputs.Add(new List<string> { "Item Type", "IT", "If this item is Object, the assignment is made to the frame object specified by the Object Name input parameter. If this item is Group, the assignment is made to all frame objects in the group specified by the Object Name input parameter. If this item is SelectedObjects, assignment is made to all selected frame objects, and the Object Name input parameter is ignored" });

            // Must match Inputs entry for entry; index i in both lists describes input i.
            List<string> InputTypes = new List<string> { "bool", "generic", "int", "List<string>","bool", "double", "double", "double", "int" };

            // Registers one parameter per Inputs entry and then appends a persistent default, so
            // pManager[i] is the parameter just added and its cast must match the branch that
            // created it.
            for (int i = 0; i < Inputs.Count; i++)
            {
                if (InputTypes[i] == "bool")
                {
                    pManager.AddBooleanParameter(Inputs[i][0], Inputs[i][1], Inputs[i][2], GH_ParamAccess.item);
                    Param_Boolean InputParam = (Param_Boolean)pManager[i];
                    // Execute and Auto Offset both get true as persistent default.
                    InputParam.PersistentData.Append(new GH_Boolean(true));
                }
                else if (InputTypes[i] == "generic")
                {
                    pManager.AddGenericParameter(Inputs[i][0], Inputs[i][1], Inputs[i][2], GH_ParamAccess.item);
                    Param_GenericObject InputParam = (Param_GenericObject)pManager[i];
                    // An empty wrapper sits in the model input until a model is wired;
                    // SolveInstance stops with a warning while input 1 has no source.
                    InputParam.PersistentData.Append(new GH_ObjectWrapper());
                }
                else if (InputTypes[i] == "int")
                {
                    pManager.AddIntegerParameter(Inputs[i][0], Inputs[i][1], Inputs[i][2], GH_ParamAccess.item);
                    Param_Integer InputParam = (Param_Integer)pManager[i];
                    // Units and Item Type both get 10 as persistent default.
                    InputParam.PersistentData.Append(new GH_Integer(10));
                }
                else if (InputTypes[i] == "string")
                {
                    pManager.AddTextParameter(Inputs[i][0], Inputs[i][1], Inputs[i][2], GH_ParamAccess.item);
                    Param_String InputParam = (Param_String)pManager[i];
                    InputParam.PersistentData.Append(new GH_String("This is a Test"));
                }
                else if (InputTypes[i] == "double")
                {
                    pManager.AddNumberParameter(Inputs[i][0], Inputs[i][1], Inputs[i][2], GH_ParamAccess.item);
                    Param_Number InputParam = (Param_Number)pManager[i];
                    // Both offset lengths and the rigid zone factor get 0 as persistent default.
                    InputParam.PersistentData.Append(new GH_Number(0));
                }
                else if(InputTypes[i] == "List<string>")
                {
                    // List access makes Object Name arrive as a whole list in one solve, with a
                    // single empty string as default.
                    pManager.AddTextParameter(Inputs[i][0], Inputs[i][1], Inputs[i][2], GH_ParamAccess.list);
                    Param_String InputParam = (Param_String)pManager[i];
                    InputParam.PersistentData.Append(new GH_String(""));
                }
            }
        }

        // This region sets up the outputs of the component
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // Receives the Object Name list as given, not only the names that were actually
            // assigned.
            pManager.AddTextParameter("Frame Name", "FN", "Frame name that was assigned the end length offset", GH_ParamAccess.item);
            pManager.AddGenericParameter("CSI Model", "CSI", "CSI Safe model attached to Grasshopper", GH_ParamAccess.item);
        }
        #endregion
        // This is the method that actually does the work
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Gate on static flags: with the EULA flag "no" or the license "free", only an error
            // is added, no inputs are read and no outputs are set.
            if (MyCategoryIcon.typeEULA == "no")
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "You must accept the EULA to use this plugin");
            }
            else if (MyCategoryIcon.typeLicense == "free")
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "This component is not available in free version");
            }
            else
            {
                Component = this;
                GrasshopperDocument = OnPingDocument();

                // Each unwired input gets a CapsulasDeAsistencia helper call with a default value
                // and the input index; for example, input 0 gets false and input 7 gets 0.5 with
                // bounds 0 and 1.
                if (Component.Params.Input[0].SourceCount == 0)
                {
                    CapsulasDeAsistencia.ParamBoolean(false, ref Component, ref GrasshopperDocument, 0);
                }
                if (Component.Params.Input[2].SourceCount == 0)
                {
                    // The value read from input 2 is later cast straight to eUnits, so whatever
                    // feeds it must supply a valid value of that enum.
                    List<string> UnitList = new List<string>() { "lb_in_F", "lb_ft_F", "kip_in_F", "kip_ft_F", "kN_mm_C", "kN_m_C", "kgf_mm_C", "kgf_m_C", "N_mm_C", "N_m_C ", "Ton_mm_C", "Ton_m_C", "kN_cm_C", "kgf_cm_C", "N_cm_C", "Ton_cm_C" };
                    CapsulasDeAsistencia.ParamList(UnitList, 1, 0, ref Component, ref GrasshopperDocument, 2);
                }
                if (Component.Params.Input[4].SourceCount == 0)
                {
                    CapsulasDeAsistencia.ParamBoolean(false, ref Component, ref GrasshopperDocument, 4);
                }
                if (Component.Params.Input[5].SourceCount == 0)
                {
                    CapsulasDeAsistencia.ParamPanel("12", ref Component, ref GrasshopperDocument, 5);
                }
                if (Component.Params.Input[6].SourceCount == 0)
                {
                    CapsulasDeAsistencia.ParamPanel("12", ref Component, ref GrasshopperDocument, 6);
                }
                if (Component.Params.Input[7].SourceCount == 0)
                {
                    CapsulasDeAsistencia.NumberSlider(0.5, 0, 1, ref Component, ref GrasshopperDocument, 7);
                }
                if (Component.Params.Input[8].SourceCount == 0)
                {
                    // Order matches the integers checked in the loop below: 0 for Object, 1 for
                    // Group, 2 for SelectedObjects.
                    List<string> Selec = new List<string>() { "Object", "Group", "SelectedObjects" };

                    CapsulasDeAsistencia.ParamList(Selec, 0, 0, ref Component, ref GrasshopperDocument, 8);
                }

                // Checked after the defaults, so the other inputs are still supplied while the
                // model is unwired; the component then stops with a warning.
                if (Component.Params.Input[1].SourceCount == 0)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "CSIModel could not be null, Please connnect to CSIModel");
                    return;
                }
                bool exec = false;
                // Each read returns early, with no outputs set, when Grasshopper has no data for
                // that input.
                if (!DA.GetData(0, ref exec))
                {
                    return;
                }
                GH_ObjectWrapper model = null;
                if (!DA.GetData(1, ref model))
                {
                    return;
                }

                int iUnit = -1;
                if (!DA.GetData(2, ref iUnit))
                {
                    return;
                }

                List<string> ObjectName = new List<string>();
                if (!DA.GetDataList(3, ObjectName))
                {
                    return;
                }
                bool auto = false;
                if (!DA.GetData(4, ref auto))
                {
                    return;
                }

                double ILength = -1;
                if (!DA.GetData(5, ref ILength))
                {
                    return;
                }

                double JLength = -1;
                if (!DA.GetData(6, ref JLength))
                {
                    return;
                }

                double RigidF = -1;
                if (!DA.GetData(7, ref RigidF))
                {
                    return;
                }

                int ItemType = -1;
                if (!DA.GetData(8, ref ItemType))
                {
                    return;
                }

                // With Execute false the model is not touched and both outputs stay empty.
                if (exec)
                {
                    // The wrapped value must be a cSapModel, otherwise this cast throws.
                    cSapModel mySapObject = (cSapModel)model.Value;
                    eItemType ItemTyp = (eItemType)ItemType;
                    int ret = 0;
                    eUnits uni = (eUnits)iUnit;
                    // Sets the model's present units first, so the Length i End and Length j End
                    // values passed below are taken in these units.
                    ret = mySapObject.SetPresentUnits(uni);

                    int numberFrames = 0;
                    string[] FrameNames = new string[0];
                    int numberGroups = 0;
                    string[] GroupNameListSapModel = new string[0];



                    // Both name lists are fetched once and then searched by exact, case-sensitive
                    // match through Array.IndexOf.
                    ret = mySapObject.FrameObj.GetNameList(ref numberFrames, ref FrameNames);
                    ret = mySapObject.GroupDef.GetNameList(ref numberGroups, ref GroupNameListSapModel);

                    for (int i = 0; i < ObjectName.Count; i++)
                    {
                        int FrameIndex = Array.IndexOf(FrameNames, ObjectName[i]);
                        int GroupIndex = Array.IndexOf(GroupNameListSapModel, ObjectName[i]);

                        // Example with Item Type 0 and names F1 and X, where only F1 is a frame:
                        // F1 is assigned, while X adds the warning and is skipped. With Item Type
                        // 2 neither check applies, so every entry goes to the assignment.
                        if (ItemType == 0 && FrameIndex == -1)
                        {
                            Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Some unique names in the inputs do not exist in SAFE Model. Only the existing unique names will be assigned");
                        }
                        else if (ItemType == 1 && GroupIndex == -1)
                        {
                            Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Some group names in the inputs do not exist in SAFE Model. Only the existing group names will be assigned");
                        }
                        else
                        {
                            // Auto Offset, both lengths and the rigid zone factor are the same for
                            // every entry; ItemTyp passes the Item Type choice on to SAFE.
                            ret = mySapObject.FrameObj.SetEndLengthOffset(ObjectName[i], auto, ILength, JLength, RigidF, ItemTyp);
                            // A nonzero return stops the loop: entries assigned before it stay in
                            // the model, but the view is not refreshed and no outputs are set.
                            if (ret != 0)
                            {
                                Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Data entry error");
                                return;
                            }
                        }
                    }

                    // Refreshes the SAFE view once, after all assignments.
                    ret = mySapObject.View.RefreshView(0, true);

                    // Outputs the full input list, including names skipped with a warning, and the
                    // same model object for chaining.
                    DA.SetDataList(0, ObjectName);
                    DA.SetData(1, mySapObject);
                }
            }
        }
    }
}
