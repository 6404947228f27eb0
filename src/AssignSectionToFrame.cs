/*
 * Assigns a named frame section property to frames in a connected CSI SAFE model from a
 * Grasshopper component. Inputs are registered from two parallel lists. Each solve first passes
 * defaults to helper calls for unwired inputs, then reads all five inputs and stops early if any
 * read fails. When Execute is true it fetches the model's frame, section and group names once,
 * rejects an unknown section, and calls SetSection name by name. It then refreshes the model view
 * and passes the name list and the same model object to its outputs.
 */
using Grasshopper.Kernel;
using SAFEv1;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace GH_SAFE
{
    public class AssignSectionToFrame : GH_Component
    {
        /// <summary>
        /// Both fields are reassigned at the start of every solve and passed by reference to the
        /// helper calls that act on unwired inputs.
        /// </summary>
        GH_Document GrasshopperDocument;
        IGH_Component Component;

        public AssignSectionToFrame()
          : base("Assign Frame Section", "AFS",
              "Assign a frame section property to selected frame objects",
              "CondorShell", " Assign")
        {
        }
        public override Guid ComponentGuid => new Guid("eb9912f2-fc25-49ba-ac2d-e30704f82ad4");
        protected override Bitmap Icon => Properties.Resources.Assign_frame_section;
        public override GH_Exposure Exposure => GH_Exposure.secondary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {

            // Each entry holds name, nickname and description in that order. Its position is also
            // the input index SolveInstance reads, and it must line up with InputTypes below.
            List<List<string>> InputData = new List<List<string>>
            {
            new List<string>() {"Execute","E", "Execute the operation"},
            new List<string>() {"CSI Model", "CSI", "CSI Safe model attached to Grasshopper"},
            new List<string>() {"Object Name","ON","Name of frame objects or group name in SAFE that the frame section will be assigned"},
            new List<string>() {"Section Name","S","Name of the frame section property to be assigned "},
            new List<string>() {"Item Type", "IT", "If this item is Object, the assignment is made to the frame object specified by the Object Name input parameter. If this item is Group, the assignment is made to all frame objects in the group specified by the Object Name input parameter. If this item is SelectedObjects, assignment is made to all selected frame objects, and the Object Name input parameter is ignored"}
            };

            // This list runs parallel to InputData: the type at position i picks the branch that
            // registers input i. The cast in that branch must match the parameter just added, so
            // reordering one list without the other throws an InvalidCastException at the cast.
            List<string> InputTypes = new List<string>() { "bool", "generic", "List<string>","string","int"};
            for (int i = 0; i < InputData.Count; i++)
            {
                if ("bool"==InputTypes[i]) 
                {
                    pManager.AddBooleanParameter(InputData[i][0], InputData[i][1], InputData[i][2], GH_ParamAccess.item);
                    var parameter = (Grasshopper.Kernel.Parameters.Param_Boolean)pManager[i];
                    parameter.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Boolean(true));
                }
                else if ("generic" == InputTypes[i])
                {
                    pManager.AddGenericParameter(InputData[i][0], InputData[i][1], InputData[i][2], GH_ParamAccess.item);
                    var parameter = (Grasshopper.Kernel.Parameters.Param_GenericObject)pManager[i];
                    parameter.PersistentData.Append(new Grasshopper.Kernel.Types.GH_ObjectWrapper());
                }
                else if ("int" == InputTypes[i])
                {
                    pManager.AddIntegerParameter(InputData[i][0], InputData[i][1], InputData[i][2], GH_ParamAccess.item);
                    var parameter = (Grasshopper.Kernel.Parameters.Param_Integer)pManager[i];
                    parameter.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Integer(10));
                }
                else if ("string" == InputTypes[i])
                {
                    pManager.AddTextParameter(InputData[i][0], InputData[i][1], InputData[i][2], GH_ParamAccess.item);
                    var parameter = (Grasshopper.Kernel.Parameters.Param_String)pManager[i];
                    parameter.PersistentData.Append(new Grasshopper.Kernel.Types.GH_String("This is a Test"));
                }
                else if ("double" == InputTypes[i])
                {
                    pManager.AddNumberParameter(InputData[i][0], InputData[i][1], InputData[i][2], GH_ParamAccess.item);
                    var parameter = (Grasshopper.Kernel.Parameters.Param_Number)pManager[i];
                    parameter.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Number(0));
                }
                else if ("List<string>" == InputTypes[i])
                {
                    pManager.AddTextParameter(InputData[i][0], InputData[i][1], InputData[i][2], GH_ParamAccess.list);
                    var parameter = (Grasshopper.Kernel.Parameters.Param_String)pManager[i];
                    parameter.PersistentData.Append(new Grasshopper.Kernel.Types.GH_String(""));
                }
            }

            
            
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Frame Name", "FN", "Frame name that was assigned frame property", GH_ParamAccess.item);
            pManager.AddGenericParameter("CSI Model", "CSI", "CSI Safe model attached to Grasshopper", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
          
            // The flag lives on another class, and the string "no" blocks every solve before any
            // input is read or any model call is made.
            if (MyCategoryIcon.typeEULA == "no")
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "You must accept the EULA to use this plugin");
                return;
            }

            Component = this;
            GrasshopperDocument = this.OnPingDocument();

            // The unwired-input helpers run before the model check, so inputs 0, 3 and 4 get their
            // defaults even while the model input is empty. The helpers receive false for Execute,
            // ConcBm for the section name, and the item type names in the order Object, Group,
            // SelectedObjects.
            if (Component.Params.Input[0].SourceCount == 0)
            {
                Herramientas.CapsulasDeAsistencia.ParamBoolean(false, ref Component, ref GrasshopperDocument, 0);
            }

            if (Component.Params.Input[3].SourceCount == 0)
            {
                string DefaultSectionName = "ConcBm";

                Herramientas.CapsulasDeAsistencia.ParamPanel(DefaultSectionName, ref Component, ref GrasshopperDocument, 3);
            }

            if (Component.Params.Input[4].SourceCount == 0)
            {
                List<string> ItemTypeNames = new List<string>() { "Object", "Group", "SelectedObjects" };

                Herramientas.CapsulasDeAsistencia.ParamList(ItemTypeNames, 0, 0, ref Component, ref GrasshopperDocument, 4);
            }

            // Without a wired model the solve ends with a warning and the outputs stay empty.
            if (Component.Params.Input[1].SourceCount == 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "CSIModel could not be null, Please connnect to CSIModel");
                return;
            }

            bool Execute = false;
            // Each GetData returns false when its input has no usable data; the solve then ends
            // silently, before any model call.
            if (!DA.GetData(0, ref Execute)) return;

            Grasshopper.Kernel.Types.GH_ObjectWrapper CSIModel = null;
            if (!DA.GetData(1, ref CSIModel)) return;

            List<string> FrameNames = new List<string>();
            if (!DA.GetDataList(2, FrameNames)) return;
            string SectionName = "";
            if (!DA.GetData(3, ref SectionName)) return;
            int ItemType = -1;
            if (!DA.GetData(4, ref ItemType)) return;

            // With Execute false, nothing is read from or written to the model and no output is
            // set.
            if (Execute)
            {

                // The wrapped value must be a cSapModel, or this cast throws. The item type
                // integer is cast straight to eItemType.
                cSapModel MyCSIModel = (cSapModel)CSIModel.Value;
                eItemType myItemType = (eItemType)ItemType;

                int SectionLenght = 0;
                string[] SectionList = new string[] { };
                int FrameLenght = 0;
                string[] FrameList = new string[] { };
                int GroupLenght = 0;
                string[] GroupList = new string[] { };

                int RET = 0;
                // The name lists are read once before the loop, so every lookup below checks
                // against this snapshot.
                RET = MyCSIModel.FrameObj.GetNameList(ref FrameLenght, ref FrameList);
                RET = MyCSIModel.PropFrame.GetNameList(ref SectionLenght, ref SectionList,0);
                RET = MyCSIModel.GroupDef.GetNameList(ref GroupLenght, ref GroupList);

                // Array.IndexOf needs an exact, case-sensitive match, so "concbm" would not find a
                // section named ConcBm. A miss stops the whole solve before any frame is changed.
                int ExistSectionName = Array.IndexOf(SectionList, SectionName);

                if (ExistSectionName == -1) 
                {
                    Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Section is not available on SAFE model");
                    return;
                }

                // For item type 2 neither name check applies, so SetSection is called once per
                // entry; with two names in the list it runs twice.
                for (int i = 0; i < FrameNames.Count; i++)
                {
                             
                    int ExistFrameName = Array.IndexOf(FrameList, FrameNames[i]);

                    int ExistGroupName = Array.IndexOf(GroupList, FrameNames[i]);

                    // A name missing from the frame list only raises a warning and is skipped. A
                    // nonzero return code below stops the loop, leaving earlier frames already
                    // assigned.
                    if (ItemType == 0 & ExistFrameName == -1)
                    {
                        Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Some unique names in the inputs do not exist in SAFE Model. Only the existing values will be assigned");
                    }
                    else if (ItemType == 1 & ExistGroupName == -1)
                    {
                        Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Some group names in the inputs do not exist in SAFE Model. Only the existing group names will be assigned");
                    }
                    else 
                    {
                        // Names that pass go to SetSection with the chosen eItemType. Under item
                        // type 1, a group name assigns the section to the frames of that group in
                        // one call.
                        RET = MyCSIModel.FrameObj.SetSection(FrameNames[i], SectionName, myItemType, 0, 0);
                        if (RET != 0)
                        {
                            Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Data entry error");
                            return;
                        }
                    }
                }


                // This point is reached only when every SetSection call returned 0. The output
                // list is the full input list, including names that were skipped with a warning.
                RET = MyCSIModel.View.RefreshView(0, true);
                DA.SetDataList(0, FrameNames);
                // The same model object goes out so further components can chain on it.
                DA.SetData(1, MyCSIModel);
            } 
        }
    }
}
