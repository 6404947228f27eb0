/*
 * Registers a Grasshopper component that sets the local axis angle of frame objects in the SAFE
 * model on the CSI Model input, but only when its Execute input is true. RegisterInputParams
 * builds five inputs from parallel name and type-tag lists. SolveInstance checks the EULA and
 * license flags, attaches helper sources to unwired inputs, then reads all five inputs in order.
 * It checks each name against the model's frame or group names according to the item type and
 * calls SetLocalAxes for those that pass. It then refreshes the view and passes the names and the
 * model on, so later components can chain on the same model.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using System.Windows.Forms;
using Grasshopper.Kernel.Data;
using Rhino.Geometry;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Herramientas;

namespace GH_SAFE
{
  /// <summary>
  /// The order in which inputs are registered fixes the indices 0 to 4 that SolveInstance uses to
  /// read and wire them.
  /// </summary>
  public class AssignSetLocalAxis : GH_Component
  {
    /// <summary>
    /// Both fields are reassigned at the start of each solve and passed by reference, together with
    /// an input index, to the CapsulasDeAsistencia helpers.
    /// </summary>
    GH_Document GrasshopperDocument;
    IGH_Component Component;
    /// <summary>
    /// Registers under category CondorShell and subcategory " Assign", with "LA" as the nickname
    /// shown on the canvas.
    /// </summary>
    public AssignSetLocalAxis()
      : base("Local Axis", "LA",
          "Assigns a local axis angle to frame objects",
          "CondorShell", " Assign")
    {
    }
    /// <summary>
    /// Grasshopper uses this GUID to find the component in saved definitions, so changing it would
    /// break existing files that contain it.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid("d81619a2-0f29-40cb-8f76-2dbb9178bfc9"); }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return GH_SAFE.Properties.Resources.Local_axis; }

    }
    /// <summary>
    /// Tertiary exposure places the component in the third group of its subcategory on the toolbar.
    /// </summary>
    public override GH_Exposure Exposure { get => GH_Exposure.tertiary; }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {

      // Each entry holds name, nickname and description in that order, read as [0], [1] and [2]
      // when the parameter is added.
      List<List<string>> inputItems = new List<List<string>>();
      inputItems.Add(new List<string> { "Execute", "E", "Execute the operation" });
      inputItems.Add(new List<string> { "CSI Model", "CSI", "CSI Safe model attached to Grasshopper" });
      inputItems.Add(new List<string> { "Object Name", "ON", "Name of frame objects or group name in SAFE that the local axis angle will be assigned" });
      inputItems.Add(new List<string> { "Angle", "A", "This is the angle that the local 2 and 3 axes are rotated about the positive local 1 axis, from the default orientation or, if the Advanced item is True, from the orientation determined by the plane reference vector. The rotation for a positive angle appears counter clockwise when the local 1 axis is pointing toward you" });
      inputItems.Add(new List<string> { "Item Type", "IT", "If this item is Object, the assignment is made to the frame object specified by the Object Name input parameter. If this item is Group, the assignment is made to all frame objects in the group specified by the Object Name input parameter. If this item is SelectedObjects, assignment is made to all selected frame objects, and the Object Name input parameter is ignored" });




      // One type tag per entry of inputItems, matched by index, so both lists must stay the same
      // length and order. There is no "string" entry here, so the "string" branch below never runs
      // for this component.
      List<string> TipoDato = new List<string> { "bool", "generic", "List<string>", "double", "int" };

      // Each tag is compared with every branch and matches exactly one; pManager[i] is the
      // parameter just added because parameters are appended in index order.
      for (int i = 0; i < inputItems.Count; i++)
      {
        if ("bool" == TipoDato[i])
        {
          pManager.AddBooleanParameter(inputItems[i][0], inputItems[i][1], inputItems[i][2], GH_ParamAccess.item);
          Param_Boolean param = (Param_Boolean)pManager[i];
          // The stored default is true, but SolveInstance gives an unwired Execute a helper called
          // with false.
          param.PersistentData.Append(new GH_Boolean(true));
        }
        if ("generic" == TipoDato[i])
        {
          pManager.AddGenericParameter(inputItems[i][0], inputItems[i][1], inputItems[i][2], GH_ParamAccess.item);
          Param_GenericObject param = (Param_GenericObject)pManager[i];
          param.PersistentData.Append(new GH_ObjectWrapper());
        }
        if ("int" == TipoDato[i])
        {
          pManager.AddIntegerParameter(inputItems[i][0], inputItems[i][1], inputItems[i][2], GH_ParamAccess.item);
          Param_Integer param = (Param_Integer)pManager[i];
          param.PersistentData.Append(new GH_Integer(10));
        }
        if ("string" == TipoDato[i])
        {
          pManager.AddTextParameter(inputItems[i][0], inputItems[i][1], inputItems[i][2], GH_ParamAccess.item);
          Param_String param = (Param_String)pManager[i];
          param.PersistentData.Append(new GH_String("This is a Test"));
        }
        if ("double" == TipoDato[i])
        {
          pManager.AddNumberParameter(inputItems[i][0], inputItems[i][1], inputItems[i][2], GH_ParamAccess.item);
          Param_Number param = (Param_Number)pManager[i];
          param.PersistentData.Append(new GH_Number(0));
        }
        if ("List<string>" == TipoDato[i])
        {
          pManager.AddTextParameter(inputItems[i][0], inputItems[i][1], inputItems[i][2], GH_ParamAccess.list);
          Param_String param = (Param_String)pManager[i];
          // Object Name defaults to one empty string, so GetDataList succeeds even when unwired;
          // in Object mode that entry warns unless the model has a frame with an empty name.
          param.PersistentData.Append(new GH_String(""));
        }
      }
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      // Output 0 receives the input name list unchanged, skipped names included, and output 1
      // receives the same model object.
      pManager.AddTextParameter("Frame Name", "FN", "Frame name that was assigned the local axis", GH_ParamAccess.item);
      pManager.AddGenericParameter("CSI Model", "CSI", "CSI Safe model attached to Grasshopper", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // Both checks read static flags on MyCategoryIcon; failing either ends the solve with an
      // error and no outputs.
      if ((MyCategoryIcon.typeEULA == "no"))
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "You must accept the EULA to use this plugin");
        return;
      }
      else if ((MyCategoryIcon.typeLicense == "free"))
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "This component is not available in free version");
        return;
      }
      Component = this;
      GrasshopperDocument = OnPingDocument();
      // Helpers are attached before any data is read, to Execute (false), Angle (the text "72")
      // and Item Type (the three item type names with index 0).
      if (Component.Params.Input[0].SourceCount == 0)
      {
        CapsulasDeAsistencia.ParamBoolean(false, ref Component, ref GrasshopperDocument, 0);
      }
      if (Component.Params.Input[3].SourceCount == 0)
      {
        CapsulasDeAsistencia.ParamPanel("72", ref Component, ref GrasshopperDocument, 3);
      }
      if (Component.Params.Input[4].SourceCount == 0)
      {
        List<string> itemTypeNames = new List<string>() { "Object", "Group", "SelectedObjects" };
        CapsulasDeAsistencia.ParamList(itemTypeNames, 0, 0, ref Component, ref GrasshopperDocument, 4);
      }

      // Without a wired model nothing is read, and the warning is the only result of the solve.
      if (Component.Params.Input[1].SourceCount == 0)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "CSIModel could not be null, Please connnect to CSIModel"); return;
      }
      else
      {

        bool A_ejecutar = false;
        // GetData returns false when its input has no usable data, which ends the solve silently
        // with no outputs set.
        if (!DA.GetData(0, ref A_ejecutar)) { return; }

        GH_ObjectWrapper ghModel = null;
        if (!DA.GetData(1, ref ghModel)) { return; }

        List<string> objectNames = new List<string>();
        if (!DA.GetDataList(2, objectNames)) { return; }

        double angle = -1;
        if (!DA.GetData(3, ref angle)) { return; }

        int itemType = -1;
        if (!DA.GetData(4, ref itemType)) { return; }
        #region Code
        // With Execute false, the inputs are still read but the model is untouched and the outputs
        // stay unset.
        if (A_ejecutar == true)
        {
          SAFEv1.cSapModel modelo = (SAFEv1.cSapModel)ghModel.Value;
          // The Item Type integer is cast directly to eItemType, so it must follow the SAFE enum
          // numbering; below, 0 is treated as Object and 1 as Group.
          SAFEv1.eItemType myItemType = (SAFEv1.eItemType)(itemType);


          int ret = 0;
          int NumberFrameNames = 0;
          int NumberGroupNames = 0;



          string[] frameNames = new string[0];
          string[] groupNames = new string[0];


          // Both return codes are overwritten without being checked; if a name array comes back
          // empty, every lookup against it fails below.
          ret = modelo.FrameObj.GetNameList(ref NumberFrameNames, ref frameNames);
          ret = modelo.GroupDef.GetNameList(ref NumberGroupNames, ref groupNames);


          // Example: with itemType 1 and names ["G1", "F9"] where only G1 is a group, F9 raises
          // the group warning and G1 is assigned. Any itemType other than 0 or 1 skips both
          // lookups and sends every name to SetLocalAxes.
          for (int i = 0; i < objectNames.Count; i++)
          {
            int indNameFrame = Array.IndexOf(frameNames, objectNames[i]);
            int indNameGroup = Array.IndexOf(groupNames, objectNames[i]);
            if (itemType == 0 & indNameFrame == -1)
            {
              AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Some unique names in the inputs do not exist in SAFE Model. Only the existing unique names will be assigned");
            }
            else if (itemType == 1 & indNameGroup == -1)
            {
              AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Some group names in the inputs do not exist in SAFE Model. Only the existing group names will be assigned");
            }
            else
            {
              // The same angle is applied to every name; a nonzero return stops the loop at once,
              // so later names, the refresh and the outputs are all skipped.
              ret = modelo.FrameObj.SetLocalAxes(objectNames[i], angle, myItemType);
              if (ret != 0)
              {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Data entry error"); return;
              }
            }

          }
          // The view is refreshed once after all assignments, not once per name.
          ret = modelo.View.RefreshView(0, true);
          DA.SetDataList(0, objectNames);
          DA.SetData(1, modelo);
        }
        #endregion
      }
    }
  }
}
