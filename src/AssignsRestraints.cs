/*
 * Registers a Grasshopper component that sets joint restraints on point objects in the SAFE model
 * on the CSI Model input, but only when Execute is true. RegisterInputParams builds five inputs
 * from parallel name and tag lists, with Restraint read as a list of booleans. SolveInstance
 * checks the EULA flag, attaches helpers to unwired Execute and Item Type inputs, and reads the
 * inputs in order. It checks each name against the model's point or group names according to the
 * item type and calls SetRestraint for those that pass. No outputs are declared, so results appear
 * only in the model and in runtime messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using Grasshopper.Kernel;
using System.Windows.Forms;
using Grasshopper.Kernel.Data;
using Grasshopper;
using Rhino.Geometry;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Herramientas;

namespace GH_SAFE
{
  /// <summary>
  /// The order in which inputs are registered fixes the indices 0 to 4 that SolveInstance reads.
  /// </summary>
  public class AssignsRestraints : GH_Component
  {
    /// <summary>
    /// Both fields are reassigned on each solve and passed by reference, with an input index, to
    /// the CapsulasDeAsistencia helpers.
    /// </summary>
    GH_Document GrasshopperDocument;
    IGH_Component Component;
    /// <summary>
    /// Registers under category CondorShell and subcategory " Assign", with "AJR" as the canvas
    /// nickname.
    /// </summary>
    public AssignsRestraints()
      : base("Assign Joint Restraint", "AJR",
          "Assigns the restraint assignments for a point object",
          "CondorShell", " Assign")
    {
    }
    /// <summary>
    /// Grasshopper uses this GUID to locate the component in saved definitions, so it has to stay
    /// fixed.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid("8a63a6bd-59e5-48fd-95db-b64a3c994fea"); }
    }

    protected override System.Drawing.Bitmap Icon =>
              GH_SAFE.Properties.Resources.Assign_Joint_Restraint;

    /// <summary>
    /// Primary exposure places the component in the first group of its subcategory on the toolbar.
    /// </summary>
    public override GH_Exposure Exposure { get => GH_Exposure.primary; }
    
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {

      // Each entry holds name, nickname and description, read as [0], [1] and [2] when the
      // parameter is added.
      List<List<string>> inputItems = new List<List<string>>();
      inputItems.Add(new List<string> { "Execute", "E", "Execute the operation" });
      inputItems.Add(new List<string> { "CSI Model", "CSI", "CSI Safe model attached to Grasshopper" });
      inputItems.Add(new List<string> { "Object Name", "ON", "Name of point objects or group name in SAFE that the point restraint will be assigned" });
      inputItems.Add(new List<string> { "Restraint", "R", "Restraint" });
      inputItems.Add(new List<string> { "Item Type", "IT", "If this item is Object, the assignment is made to the point object specified by the Object Name input parameter. If this item is Group, the assignment is made to all point objects in the group specified by the Object Name input parameter. If this item is SelectedObjects, assignment is made to all selected point objects, and the Object Name input parameter is ignored" });




      // Tags are matched to inputItems by index and must stay the same length. Restraint uses the
      // "List<bool>" branch, so it is read as a list of flags.
      List<string> TipoDato = new List<string> { "bool", "generic", "List<string>", "List<bool>", "int" };

      // Exactly one branch matches each tag, and pManager[i] is the parameter just appended at
      // index i.
      for (int i = 0; i < inputItems.Count; i++)
      {
        if ("bool" == TipoDato[i])
        {
          pManager.AddBooleanParameter(inputItems[i][0], inputItems[i][1], inputItems[i][2], GH_ParamAccess.item);
          Param_Boolean param = (Param_Boolean)pManager[i];
          // The stored default is true, but SolveInstance attaches a helper called with false when
          // Execute is unwired.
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
          // The single empty-string default lets GetDataList succeed when unwired; in Object mode
          // it warns unless a point has an empty name.
          param.PersistentData.Append(new GH_String(""));
        }
        if ("List<bool>" == TipoDato[i])
        {
          pManager.AddBooleanParameter(inputItems[i][0], inputItems[i][1], inputItems[i][2], GH_ParamAccess.list);
          Param_Boolean param = (Param_Boolean)pManager[i];
          // The Restraint default is six trues, one per degree of freedom. A wired list is
          // passed as-is to SetRestraint, and its length is not checked here.
          for (int k = 0; k < 6; k++) param.PersistentData.Append(new GH_Boolean(true));
        }
      }
    }

    /// <summary>
    /// With no outputs, downstream components cannot take the model from this one.
    /// </summary>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // Only the EULA flag gates this component; there is no license-type check here.
      if ((MyCategoryIcon.typeEULA == "no"))
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "You must accept the EULA to use this plugin");
        return;
      }
      Component = this;
      GrasshopperDocument = OnPingDocument();
      // Execute and Item Type get helper sources when unwired. Restraint does not, so an unwired
      // Restraint falls back to its stored six trues.
      if (Component.Params.Input[0].SourceCount == 0)
      {
        CapsulasDeAsistencia.ParamBoolean(false, ref Component, ref GrasshopperDocument, 0);
      }
      if (Component.Params.Input[4].SourceCount == 0)
      {
        List<string> itemTypeNames = new List<string>() { "Object", "Group", "SelectedObjects" };
        CapsulasDeAsistencia.ParamList(itemTypeNames, 0, 0, ref Component, ref GrasshopperDocument, 4);
      }

      // Without a wired model nothing is read, and the warning is the whole result.
      if (Component.Params.Input[1].SourceCount == 0)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "CSIModel could not be null, Please connnect to CSIModel"); return;
      }
      else
      {

        bool A_ejecutar = false;
        if (!DA.GetData(0, ref A_ejecutar)) { return; }

        GH_ObjectWrapper ghModel = null;
        if (!DA.GetData(1, ref ghModel)) { return; }

        List<string> objectNames = new List<string>();
        if (!DA.GetDataList(2, objectNames)) { return; }

        List<bool> restraintFlags = new List<bool>();
        // The number of flags is whatever is wired, or six from the stored default.
        if (!DA.GetDataList(3, restraintFlags)) { return; }

        int itemType = -1;
        if (!DA.GetData(4, ref itemType)) { return; }
        #region Code
        if (A_ejecutar == true)
        {
          SAFEv1.cSapModel modelo = (SAFEv1.cSapModel)ghModel.Value;
          // The integer is cast directly to eItemType; below, 0 is tested as Object and 1 as
          // Group.
          SAFEv1.eItemType myItemType = (SAFEv1.eItemType)(itemType);


          int ret = 0;
          int NumberPointNames = 0;
          int NumberGroupNames = 0;
          // The flags are converted to an array once and passed by ref for every name, so each
          // call sees the array as the previous call left it.
          bool[] restraintInput = restraintFlags.ToArray();

          string[] pointNames = new string[0];
          string[] groupNames = new string[0];


          // The return codes are not checked; an empty name array makes every lookup against it
          // fail.
          ret = modelo.PointObj.GetNameList(ref NumberPointNames, ref pointNames);
          ret = modelo.GroupDef.GetNameList(ref NumberGroupNames, ref groupNames);

          // Example: with itemType 0 and names ["1", "99"] where only point 1 exists, "99" raises
          // the warning and "1" gets the restraint. Any other itemType sends every name to
          // SetRestraint.
          for (int i = 0; i < objectNames.Count; i++)
          {
            int indNamePt = Array.IndexOf(pointNames, objectNames[i]);
            int indNameGroup = Array.IndexOf(groupNames, objectNames[i]);
            if (itemType == 0 & indNamePt == -1)
            {
              AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Some unique names in the inputs do not exist in SAFE Model. Only the existing values will be assigned");
            }

            else if (itemType == 1 & indNameGroup == -1)
            {
              AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Some group names in the inputs do not exist in SAFE Model. Only the existing group names will be assigned");

            }


            else
            {
              // A nonzero return stops the loop immediately, so the remaining names and the view
              // refresh are skipped.
              ret = modelo.PointObj.SetRestraint(objectNames[i], ref restraintInput, myItemType);
              if (ret != 0)
              {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Data entry error"); return;
              }
            }
          }
          // The view is refreshed once after the loop, and this is the last step of a successful
          // run.
          ret = modelo.View.RefreshView(0, true);
        }
        #endregion
      }
    }
  }
}
