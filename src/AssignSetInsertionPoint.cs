/*
 * Sets the insertion point of frames in a connected CSI SAFE model: the cardinal point, mirroring
 * about the local 2-axis, stiffness transformation, and end offsets in a named coordinate system.
 * Eleven inputs are registered from two parallel lists. Each solve passes defaults to helper calls
 * for seven unwired inputs, then reads all eleven and stops early if any read fails. When Execute
 * is true it sets the model's present units, fetches frame and group names once, and calls
 * SetInsertionPoint per name, stopping at the first nonzero return code. Finally it refreshes the
 * view and passes the names and the model to its outputs.
 */
using Grasshopper.Kernel;
using System;
using System.Collections.Generic;
using System.Drawing;
using SAFEv1;

namespace GH_SAFE
{
    public class AssignSetInsertionPoint : GH_Component
    {
        /// <summary>
        /// Both fields are reassigned on every solve and passed by reference to the helper calls
        /// for unwired inputs.
        /// </summary>
        GH_Document GrasshopperDocument;
        IGH_Component Component;

        public AssignSetInsertionPoint()
          : base("Insertion Point", "IP",
              "Assigns frame object insertion point data. The assignments include the cardinal point and end joint offsets",
              "CondorShell", " Assign")
        {
        }
        public override Guid ComponentGuid => new Guid("07fec8be-e22b-4657-b7aa-3a5bb606058d");
        protected override Bitmap Icon => Properties.Resources.Insertion_Point;
        public override GH_Exposure Exposure => GH_Exposure.tertiary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {

            // Each entry's position here is the input index SolveInstance reads. Inserting an
            // entry shifts every later index there, as well as the matching slot in InputTypes.
            List<List<string>> InputData = new List<List<string>>
            {
            new List<string>() {"Execute","E", "Execute the operation"},
            new List<string>() {"CSI Model", "CSI", "CSI Safe model attached to Grasshopper"},
            new List<string>() {"Units","U","Units used to define the insertion point"},
            new List<string>() {"Object Name","ON","Name of frame objects or group name in SAFE that the insertion point will be assigned"},
            new List<string>() {"Cardinal Point","CD","This is a numeric value from 1 to 11 that specifies the cardinal point for the frame object. The cardinal point specifies the relative position of the frame section on the line representing the frame object"},
            new List<string>() {"Mirror 2","M-2","If this item is True, the frame object section is assumed to be mirrored (flipped) about its local 2-axis"},
            new List<string>() {"Transform Frame Stiffness","TFS","If this item is True, the frame object stiffness is transformed for cardinal point and joint offsets from the frame section centroid"},
            new List<string>() {"Offset i End","O-i","This is a list of three joint offset distances, in the coordinate directions specified by Coordinate System input parameter, at the i end of the frame object"},
            new List<string>() {"Offset j End","O-j","This is a list of three joint offset distances, in the coordinate directions specified by Coordinate System input parameter, at the j end of the frame object"},
            new List<string>() {"Coordinate System","CS","This is Local or the name of a defined coordinate system. It is the coordinate system in which the Offset i end and Offset j end items are specified"},
            new List<string>() {"Item Type", "IT", "If this item is Object, the assignment is made to the frame object specified by the Object Name input parameter. If this item is Group, the assignment is made to all frame objects in the group specified by the Object Name input parameter. If this item is SelectedObjects, assignment is made to all selected frame objects, and the Object Name input parameter is ignored"}
            };

            // There is one type per InputData entry, in the same order. The chosen branch casts
            // pManager[i] to the parameter type it just added, so both lists must stay aligned.
            // Units, Cardinal Point and Item Type are plain integers.
            List<string> InputTypes = new List<string>() { "bool", "generic", "int", "List<string>","int","bool", "bool", "List<double>", "List<double>","string" ,"int"};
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
                else if ("List<double>" == InputTypes[i])
                {
                    // Offsets use list access so each end can take its three distances as separate
                    // items.
                    pManager.AddNumberParameter(InputData[i][0], InputData[i][1], InputData[i][2], GH_ParamAccess.list);
                    var parameter = (Grasshopper.Kernel.Parameters.Param_Number)pManager[i];
                    // Three zero offsets while the input is unwired.
                    for (int k = 0; k < 3; k++) parameter.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Number(0));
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
            pManager.AddTextParameter("Frame Name", "FN", "Frame name that was assigned the insertion point", GH_ParamAccess.item);
            pManager.AddGenericParameter("CSI Model", "CSI M", "CSI Safe model attached to Grasshopper", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // A "no" in the flag on another class stops the solve before any input is read.
            if (MyCategoryIcon.typeEULA == "no")
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "You must accept the EULA to use this plugin");
                return;
            }

            Component = this;
            GrasshopperDocument = this.OnPingDocument();

      
            // Defaults are handed to the helper calls before the model check, so they apply even
            // while the model is unwired. They are Execute false, Mirror 2 false, Transform Frame
            // Stiffness true, and the coordinate system Local.
            if (Component.Params.Input[0].SourceCount == 0)
            {
                Herramientas.CapsulasDeAsistencia.ParamBoolean(false, ref Component, ref GrasshopperDocument, 0);
            }
            if (Component.Params.Input[2].SourceCount == 0)
            {
                // The Units input is an integer that the solve casts straight to eUnits, so
                // whatever value arrives must follow that enum's numbering.
                List<string> UnitNames = new List<string>() { "lb_in_F","lb_ft_F","kip_in_F","kip_ft_F","kN_mm_C","kN_m_C","kgf_mm_C","kgf_m_C","N_mm_C",
                "N_m_C ","Ton_mm_C","Ton_m_C","kN_cm_C","kgf_cm_C","N_cm_C","Ton_cm_C"};

                Herramientas.CapsulasDeAsistencia.ParamList(UnitNames, 1, 0, ref Component, ref GrasshopperDocument, 2);
            }

            if (Component.Params.Input[4].SourceCount == 0)
            {
                // The eleven names match the 1 to 11 range in the input description. The solve
                // passes the integer it receives to SetInsertionPoint without checking that range.
                List<string> CardinalPointNames = new List<string>() { "bottom left", "bottom center", "bottom right",
                                                              "middle left", "middle center", "middle right",
                                                              "top left","top center", "top right", "centroid", "shear center"};

                Herramientas.CapsulasDeAsistencia.ParamList(CardinalPointNames, 1, 0, ref Component, ref GrasshopperDocument, 4);
            }

            if (Component.Params.Input[5].SourceCount == 0)
            {
                Herramientas.CapsulasDeAsistencia.ParamBoolean(false, ref Component, ref GrasshopperDocument, 5);
            }

            if (Component.Params.Input[6].SourceCount == 0)
            {
                Herramientas.CapsulasDeAsistencia.ParamBoolean(true, ref Component, ref GrasshopperDocument, 6);
            }

            if (Component.Params.Input[9].SourceCount == 0)
            {
                string DefaultCoordinateSystem = "Local";

                Herramientas.CapsulasDeAsistencia.ParamPanel(DefaultCoordinateSystem, ref Component, ref GrasshopperDocument, 9);
            }

            if (Component.Params.Input[10].SourceCount == 0)
            {
                List<string> ItemTypeNames = new List<string>() { "Object", "Group", "SelectedObjects" };

                Herramientas.CapsulasDeAsistencia.ParamList(ItemTypeNames, 0, 0, ref Component, ref GrasshopperDocument,10);
            }
            // Without a wired model the solve warns and ends, leaving the outputs empty.
            if (Component.Params.Input[1].SourceCount == 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "CSIModel could not be null, Please connnect to CSIModel");
                return;
            }

            bool Execute = false;
            // Any failed read ends the solve silently. The two offset lists come through
            // GetDataList and their lengths are not checked.
            if (!DA.GetData(0, ref Execute)) return;

            Grasshopper.Kernel.Types.GH_ObjectWrapper CSIModel = null;
            if (!DA.GetData(1, ref CSIModel)) return;

            int Units = -1;
            if (!DA.GetData(2, ref Units)) return;

            List<string> FrameNames = new List<string>();
            if (!DA.GetDataList(3, FrameNames)) return;
            int CardinalPoint = -1;
            if (!DA.GetData(4, ref CardinalPoint)) return;
            bool Mirror2 = false;
            if (!DA.GetData(5, ref Mirror2)) return;
            bool TransformFrameStiffness = false;
            if (!DA.GetData(6, ref TransformFrameStiffness)) return;
            List<double> OffsetiEnd = new List<double>(); 
            if (!DA.GetDataList(7, OffsetiEnd)) return;
            List<double> OffsetjEnd = new List<double>();
            if (!DA.GetDataList(8, OffsetjEnd)) return;
            string CoordinateSystem = "";
            if (!DA.GetData(9, ref CoordinateSystem)) return;
            int ItemType = -1;
            if (!DA.GetData(10, ref ItemType)) return;

            // When Execute is false, the model is neither read nor changed and no output is set.
            if (Execute)
            {

                // The wrapped value must be a cSapModel, or this cast throws. The item type and
                // units integers are cast straight to their enums.
                cSapModel MyCSIModel = (cSapModel)CSIModel.Value;
                eItemType myItemType = (eItemType)ItemType;
                // The arrays are built once from the input lists, and the same two arrays are
                // passed by reference to every SetInsertionPoint call in the loop.
                double[] OffsetiArray = OffsetiEnd.ToArray();
                double[] OffsetjArray = OffsetjEnd.ToArray();
                int RET = 0;
                eUnits myUnit = (eUnits)Units;
                // Present units are set before any assignment, so the offset distances are read in
                // the chosen units. The change is made on the model object that later leaves
                // through output 1.
                RET = MyCSIModel.SetPresentUnits(myUnit);


                int FrameLenght = 0;
                string[] FrameList = new string[] { };
                int GroupLenght = 0;
                string[] GroupList = new string[] { };

                // Frame and group names are read once, so the lookups in the loop check against
                // this snapshot. Array.IndexOf needs an exact, case-sensitive match.
                RET = MyCSIModel.FrameObj.GetNameList(ref FrameLenght, ref FrameList);
                RET = MyCSIModel.GroupDef.GetNameList(ref GroupLenght, ref GroupList);

                // For item type 2 neither check matches, so SetInsertionPoint runs for every list
                // entry. With item type 1, a missing group name only warns, while a found one
                // applies the settings to the frames of that group.
                for (int i = 0; i < FrameNames.Count; i++)
                { 
                    int ExistFrameName = Array.IndexOf(FrameList, FrameNames[i]);
                    int ExistGroupName = Array.IndexOf(GroupList, FrameNames[i]);

                    // A name missing from the frame list only raises a warning and is skipped. A
                    // nonzero return code below stops the loop, leaving frames already processed
                    // with their new insertion point.
                    if (ItemType == 0 & ExistFrameName == -1)
                    {
                        Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Some unique names in the inputs do not exist in SAFE Model. Only the existing unique names will be assigned");
                    }
                    else if (ItemType == 1 & ExistGroupName == -1)
                    {
                        Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Some group names in the inputs do not exist in SAFE Model. Only the existing group names will be assigned");
                    }
                    else
                    {
                        // All names share one set of insertion data: the same cardinal point,
                        // flags, offsets and coordinate system go to each call.
                        RET = MyCSIModel.FrameObj.SetInsertionPoint(FrameNames[i], CardinalPoint, Mirror2, TransformFrameStiffness, ref OffsetiArray, ref OffsetjArray, CoordinateSystem, myItemType);

                        if (RET != 0)
                        {
                            Component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Data entry error");
                            return;
                        }
                    }
                }
                
                // This point is reached only when no call failed. The full name list is returned,
                // including names that were skipped with a warning.
                RET = MyCSIModel.View.RefreshView(0, true);
                DA.SetDataList(0, FrameNames);
                // The same model object is output, now with the present units set above, for
                // downstream components.
                DA.SetData(1, MyCSIModel);
            } 
        }
    }
}
